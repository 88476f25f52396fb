/*
 * Backs the form for creating or editing a category. The constructor fills the fields from an
 * existing category, or leaves them empty for a new one. Save checks the name and sends an update
 * or create command through the mediator. The owner learns the result only through the two
 * callbacks it supplied. The name error stays hidden until the user edits the name or tries to
 * save.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Categories.CreateCategory;
using SisInventarios.Application.UseCases.Categories.UpdateCategory;

namespace SisInventarios.WPF.ViewModels.Categories;

public partial class CategoryFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid            _businessId;
    /// <summary>
    /// Null means the form creates a new category. A value switches Save, IsEditing and Title to
    /// edit mode.
    /// </summary>
    private readonly Guid?           _editId;
    private readonly Action<bool>    _onSaved;
    private readonly Action          _onCancelled;

    [ObservableProperty]
    private string? _description;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    /// <summary>
    /// The constructor writes _name directly and skips OnNameChanged, so an edit form opens with no
    /// error shown.
    /// </summary>
    private bool _nameTouched;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading    => !IsLoading;
    public bool IsEditing       => _editId.HasValue;
    public string Title         => IsEditing ? "Editar Categoría" : "Nueva Categoría";

    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowNameError))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public CategoryFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        CategoryDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator    = mediator;
        _businessId  = businessId;
        _onSaved     = onSaved;
        _onCancelled = onCancelled;

        if (existing is not null)
        {
            _editId      = existing.Id;
            _name        = existing.Name;
            _description = existing.Description;
        }
    }

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Marking the name as touched makes an untouched empty form show its error on the first
        // save attempt, rather than doing nothing silently.
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));

        // Blank names and a save already in progress stop here, because the command itself has no
        // CanExecute guard.
        if (!CanSave) return;

        IsLoading    = true;
        ErrorMessage = string.Empty;

        try
        {
            if (IsEditing)
            {
                // Both values are trimmed before sending. A whitespace-only description becomes an
                // empty string, not null.
                await _mediator.Send(new UpdateCategoryCommand(
                    _editId!.Value, _businessId, Name.Trim(), Description?.Trim()));
            }
            else
            {
                await _mediator.Send(new CreateCategoryCommand(
                    _businessId, Name.Trim(), Description?.Trim()));
            }

            // This runs only after the command succeeds. The owner closes the form in response.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // The inner exception's message is used when there is one. The form stays open and
            // shows the text.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();

    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && !IsLoading;

    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }
}
