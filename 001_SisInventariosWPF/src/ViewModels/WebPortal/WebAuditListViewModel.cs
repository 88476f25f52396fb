/*
 * Loads the current business's web audit entries through the scoped mediator into an observable
 * collection, and exposes flags and a summary label for the loading, empty and error states.
 * Loading starts in the constructor and again on every navigation through the generated
 * LoadCommand. Both paths run LoadAsync, which raises IsLoading, clears the error, replaces the
 * collection and always resets IsLoading at the end. The change attributes cannot see the
 * collection's count, so IsEmpty and ResultLabel are raised by hand once it is filled.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebAudit.GetWebAuditLog;
using System.Collections.ObjectModel;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebAuditListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(IsEmpty), nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public ObservableCollection<WebAuditLogDto> Entries { get; } = new();

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// Stays false while a load runs, so the empty state doesn't flash before the data arrives.
    /// </summary>
    public bool IsEmpty => !IsLoading && Entries.Count == 0;
    /// <summary>
    /// The plural suffix follows the count: 1 entry gives "1 movimiento", 3 give "3 movimientos".
    /// </summary>
    public string ResultLabel => IsLoading ? "Cargando…"
        : Entries.Count == 0 ? "Sin movimientos"
        : $"{Entries.Count} movimiento{(Entries.Count == 1 ? "" : "s")} (más reciente primero)";

    public WebAuditListViewModel(IScopedMediator mediator, ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        // The task is discarded, but LoadAsync catches every exception, so a failure surfaces as
        // ErrorMessage.
        _ = LoadAsync();
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // With no business the query is skipped, and the finally block still clears IsLoading.
            if (_currentUser.BusinessId is null) return;
            var data = await _mediator.Send(new GetWebAuditLogQuery(_currentUser.BusinessId.Value));
            Entries.Clear();
            foreach (var e in data)
                Entries.Add(e);
            // Collection changes don't raise these two properties, so they are raised here after
            // the refill.
            OnPropertyChanged(nameof(IsEmpty));
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex)
        {
            // A failed query leaves Entries as it was before this load.
            ErrorMessage = ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
