/*
 * Wraps the Velopack UpdateManager, which is created only when AppSettings:UpdateUrl is set;
 * without it, checks return null and applying does nothing. CheckForUpdatesAsync must run first,
 * because it stores the release it finds in _pendingUpdate, and ApplyAndRestartAsync downloads and
 * applies only that stored release.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;
using Velopack;

namespace SisInventarios.WPF.Services
{
    // CheckForUpdatesAsync no lanza; ApplyAndRestartAsync informa el progreso
    // de descarga.

    public record UpdateAvailableInfo(string Version, bool IsMandatory);

    public sealed class VelopackUpdateService : IUpdateService
    {
        private readonly UpdateManager? _manager;
        private UpdateInfo? _pendingUpdate;

        public VelopackUpdateService(IConfiguration configuration)
        {
            var url = configuration["AppSettings:UpdateUrl"];
            if (!string.IsNullOrWhiteSpace(url))
                _manager = new UpdateManager(url);
        }

        public string CurrentVersion => _manager?.CurrentVersion?.ToString() ?? "0.0.0";

        public async Task<UpdateAvailableInfo?> CheckForUpdatesAsync()
        {
            if (_manager == null) return null;
            try
            {
                var update = await _manager.CheckForUpdatesAsync();
                if (update == null) return null;
                _pendingUpdate = update;
                // Every update found is reported as mandatory.
                return new UpdateAvailableInfo(
                    update.TargetFullRelease.Version.ToString(),
                    IsMandatory: true
                );
            }
            catch
            {
                // Any failure, such as a network error, is reported the same way as having no
                // update.
                return null;
            }
        }

        public async Task ApplyAndRestartAsync(UpdateAvailableInfo update, IProgress<int>? progress = null)
        {
            if (_manager == null || _pendingUpdate == null) return;

            // Turns the IProgress into the Action<int> callback that Velopack calls during the
            // download.
            Action<int>? velopackProgress = progress != null
                ? p => progress.Report(p)
                : null;

            await _manager.DownloadUpdatesAsync(_pendingUpdate, velopackProgress);
            // Runs only after the download has finished, then replaces the installed version and
            // restarts the app.
            _manager.ApplyUpdatesAndRestart(_pendingUpdate);
        }
    }
}
