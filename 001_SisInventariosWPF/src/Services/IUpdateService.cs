/*
 * Contract for reporting the running version, finding a newer release, and installing it with a
 * restart, optionally reporting integer progress.
 */
namespace SisInventarios.WPF.Services;

public interface IUpdateService
{
    string CurrentVersion { get; }
    Task<UpdateAvailableInfo?> CheckForUpdatesAsync();
    Task ApplyAndRestartAsync(UpdateAvailableInfo update, IProgress<int>? progress = null);
}
