/*
 * Drives the login screen. LoginAsync authenticates through the mediator, stores the user and then
 * their permissions in the shared current-user service, and raises LoginSucceeded only when both
 * queries succeed. Failures become an ErrorMessage: in Development it shows the innermost
 * exception text, and otherwise a generic Spanish message. CheckForUpdatesAsync is called from
 * outside, and when it finds an update it sets UpdateVersion, which disables the login command
 * until UpdateAndRestartAsync applies it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.UseCases.Auth.AuthenticateUser;
using SisInventarios.Application.UseCases.Auth.LoadUserPermissions;
using SisInventarios.WPF.Services;

namespace SisInventarios.WPF.ViewModels.Auth;

public partial class LoginViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;
    private readonly IUpdateService _updateService;
    /// <summary>
    /// Set only by CheckForUpdatesAsync; UpdateAndRestartAsync returns at once while it is null.
    /// </summary>
    private UpdateAvailableInfo? _pendingUpdate;

    /// <summary>
    /// Each change to a credential re-evaluates CanLogin, so the button enables as soon as both
    /// fields are non-blank.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string _userName = string.Empty;

    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string _password = string.Empty;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    [ObservableProperty][NotifyPropertyChangedFor(nameof(IsNotLoading))]
    private bool _isLoading;
    public bool IsNotLoading => !IsLoading;

    /// <summary>
    /// A non-empty value both shows the update banner and disables login through CanLogin.
    /// </summary>
    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasUpdateAvailable))][NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string _updateVersion = string.Empty;
    public bool HasUpdateAvailable => !string.IsNullOrEmpty(UpdateVersion);

    public string EnvironmentName { get; }
    public bool IsDevelopment { get; }
    public string AppVersion { get; }
    public string DownloadUrl { get; }

    public event Action? LoginSucceeded;

    public LoginViewModel(IScopedMediator mediator, ICurrentUserService currentUser, IUpdateService updateService, IHostEnvironment env, IConfiguration configuration)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        _updateService = updateService;
        IsDevelopment = env.IsDevelopment();
        EnvironmentName = IsDevelopment ? "DESARROLLO" : "PRODUCCIÓN";

        var version = updateService.CurrentVersion;
        // An empty version or "0.0.0" is shown as "dev".
        AppVersion = string.IsNullOrEmpty(version) || version == "0.0.0" ? "dev" : version;
        // When the configuration key is absent, a fixed address is used instead.
        DownloadUrl = configuration["AppSettings:UpdateUrl"]
            ?? "https://updates.example/inventarios/releases";
    }

    [RelayCommand]
    private void OpenDownloadUrl()
        => System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(DownloadUrl) { UseShellExecute = true });

    [RelayCommand(CanExecute = nameof(CanLogin))]
    private async Task LoginAsync()
    {
        IsLoading = true;
        // Clears the previous error so a stale message is not shown during the new attempt.
        ErrorMessage = string.Empty;

        try
        {
            var user = await _mediator.Send(new AuthenticateUserQuery(UserName, Password));
            // A null result means the credentials did not match, not a failure. The password is
            // cleared so it must be retyped, and LoginSucceeded is not raised.
            if (user is null)
            {
                ErrorMessage = "Usuario o contraseña incorrectos.";
                Password = string.Empty;
                return;
            }

            // The identity is stored before the permissions query, which takes the same user id
            // and role id.
            _currentUser.SetUser(user.UserId, user.UserName, user.BusinessId, user.RoleId, user.IsSysAdmin);

            var perms = await _mediator.Send(new LoadUserPermissionsQuery(user.UserId, user.RoleId));
            _currentUser.SetPermissions(perms.ScreenButtonNames, perms.ActionButtonNames, perms.ActionsByScreen, perms.BranchOfficeIds, perms.CanDeleteSales, perms.CanViewInventoryBranch, perms.CanViewSalesBranch, perms.CanViewInvestedValue);
        }
        catch (Exception ex) when (IsConnectionError(ex))
        {
            ErrorMessage = IsDevelopment
                ? "[Conexión] " + GetRootMessage(ex)
                : "No se pudo conectar al servidor. Verificá tu conexión e intentá de nuevo.";
            return;
        }
        catch (Exception ex)
        {
            ErrorMessage = IsDevelopment
                ? "[Error] " + GetRootMessage(ex)
                : "Ocurrió un error inesperado. Intentá de nuevo más tarde.";
            return;
        }
        finally
        {
            // Runs on every path, including the early returns, so the form becomes usable again.
            IsLoading = false;
        }

        // Raised outside the first try, so an exception from a handler is reported as a window
        // failure rather than a login error.
        try { LoginSucceeded?.Invoke(); }
        catch (Exception uiEx)
        {
            if (IsDevelopment)
            {
                var sb = new System.Text.StringBuilder();
                // Walks the exception and its inner exceptions, writing each type name and message
                // plus only the first line of its stack trace.
                for (Exception? e = uiEx; e != null; e = e.InnerException)
                {
                    sb.AppendLine($"[{e.GetType().Name}] {e.Message}");
                    if (e.StackTrace is { } st)
                        sb.AppendLine(st.Split('\n').FirstOrDefault()?.Trim());
                }
                ErrorMessage = sb.ToString();
            }
            else
            {
                ErrorMessage = "No se pudo abrir la ventana principal. "
                             + "Reiniciá la aplicación.";
            }
        }
    }

    [RelayCommand]
    private async Task UpdateAndRestartAsync()
    {
        if (_pendingUpdate is null) return;
        IsLoading = true;
        try
        {
            await _updateService.ApplyAndRestartAsync(_pendingUpdate);
        }
        catch (Exception ex)
        {
            ErrorMessage = IsDevelopment
                ? "[Actualización] " + GetRootMessage(ex)
                : "No se pudo aplicar la actualización. Intentá de nuevo más tarde.";
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// A failed check is ignored and leaves UpdateVersion empty, so login stays available.
    /// </summary>
    public async Task CheckForUpdatesAsync()
    {
        try
        {
            var update = await _updateService.CheckForUpdatesAsync();
            if (update is null) return;
            _pendingUpdate = update;
            UpdateVersion = update.Version;
        }
        catch { }
    }

    private bool CanLogin() => !string.IsNullOrWhiteSpace(UserName)
                            && !string.IsNullOrWhiteSpace(Password)
                            && !HasUpdateAvailable;

    /// <summary>
    /// Matches exceptions by type name, so no SQL client type is referenced here. The first
    /// SqlException found decides the result from its Number alone, reading Number by reflection
    /// and checking no further inner exceptions. Any SocketException reached earlier in the chain
    /// counts as a connection error.
    /// </summary>
    private static bool IsConnectionError(Exception ex)
    {
        for (Exception? e = ex; e != null; e = e.InnerException)
        {
            var typeName = e.GetType().Name;
            if (typeName == "SqlException")
            {
                var number = e.GetType().GetProperty("Number")?.GetValue(e) as int?;
                return number is -2 or 2 or 53 or 233 or 4060 or 10054 or 11001 or 18456;
            }
            if (typeName == "SocketException") return true;
        }
        return false;
    }

    /// <summary>
    /// Follows InnerException to the deepest exception and returns its message. For example, a
    /// wrapper around a socket failure yields the socket's text.
    /// </summary>
    private static string GetRootMessage(Exception ex)
    {
        var current = ex;
        while (current.InnerException != null)
            current = current.InnerException;
        return current.Message;
    }
}
