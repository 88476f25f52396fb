/*
 * Backs a form that creates or renames a product status through the mediator. Passing an existing
 * DTO switches the form to edit mode and pre-fills the name. SaveAsync validates the name, then
 * sends either the update command or the create command. On success it reports through onSaved; on
 * failure it shows the error message. IsLoading, Name and ErrorMessage drive the derived flags
 * CanSave, ShowNameError and HasErrorMessage.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.ProductStatuses.CreateProductStatus;
using SisInventarios.Application.UseCases.ProductStatuses.UpdateProductStatus;

namespace SisInventarios.WPF.ViewModels.ProductStatuses;

/// <summary>
/// ViewModel para el formulario de crear/editar estatus de producto.
/// </summary>
public partial class ProductStatusFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid _businessId;
    /// <summary>
    /// This is set only from an existing status, and whether it is set alone decides edit mode and
    /// which command gets sent.
    /// </summary>
    private readonly Guid? _editId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading => !IsLoading;

    /// <summary>
    /// Keeps the required-name error hidden until the user edits the name or tries to save.
    /// </summary>
    private bool _nameTouched;

    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar Estado" : "Nuevo Estado";
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowNameError))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public ProductStatusFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        ProductStatusDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _businessId = businessId;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        if (existing is not null)
        {
            _editId = existing.Id;
            // Writing the backing field skips OnNameChanged, so a pre-filled name does not mark
            // the field as touched.
            _name = existing.Name;
        }
    }

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Forces the error to show on save even when the name was never edited.
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));

        if (!CanSave) return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            if (IsEditing)
            {
                await _mediator.Send(new UpdateProductStatusCommand(_editId!.Value, _businessId, Name.Trim()));
            }
            else
            {
                await _mediator.Send(new CreateProductStatusCommand(_businessId, Name.Trim()));
            }

            // This is reached only after the command succeeds, and it passes true when an existing
            // status was updated.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // Prefers the wrapped exception's message so the underlying cause is shown.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs after both success and failure, re-enabling the form.
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel()
    {
        _onCancelled();
    }

    /// <summary>
    /// A blank or whitespace-only name, or a save in progress, blocks saving; Name and IsLoading
    /// both raise change notices for this property.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && !IsLoading;

    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }
}
