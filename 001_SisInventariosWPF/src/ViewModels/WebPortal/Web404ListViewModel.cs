/*
 * Keeps the list of not-found URLs logged for the current user's business, plus the loading, error
 * and summary state a view binds to. Loading starts from the constructor without being awaited,
 * and runs again through LoadCommand on each navigation. Each run replaces the whole Entries
 * collection with the query result. Failures never propagate: the exception message goes into
 * ErrorMessage, and IsLoading is reset in the finally block.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.UseCases.Web.Web404.GetWeb404Log;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class Web404ListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;

    public ObservableCollection<SisInventarios.Application.DTOs.Web.Web404LogDto> Entries { get; } = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;
    public bool IsNotLoading => !IsLoading;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsEmpty => !IsLoading && Entries.Count == 0;
    /// <summary>
    /// With 1 entry this reads "1 URL no encontrada (más reciente primero)"; with 3 it reads "3
    /// URLs no encontradas (más reciente primero)".
    /// </summary>
    public string ResultLabel => IsLoading ? "Cargando…"
        : Entries.Count == 0 ? "Sin URLs rotas registradas"
        : $"{Entries.Count} URL{(Entries.Count == 1 ? "" : "s")} no encontrada{(Entries.Count == 1 ? "" : "s")} (más reciente primero)";

    public Web404ListViewModel(
        IScopedMediator mediator,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        _ = LoadAsync();
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Without a business id the method returns early and leaves Entries as they were; the
            // finally block still clears IsLoading.
            if (_currentUser.BusinessId is not { } businessId) return;
            var items = await _mediator.Send(new GetWeb404LogQuery(businessId));
            Entries.Clear();
            foreach (var item in items) Entries.Add(item);
            // Changes to Entries raise no notification for these computed properties, so they are
            // raised here by hand.
            OnPropertyChanged(nameof(IsEmpty));
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
