/*
 * Drives a form that creates or edits a web badge. The constructor either prefills the fields from
 * an existing badge, which sets the edit id, or keeps the defaults. SaveAsync then sends an update
 * or a create command through the mediator and reports back through the onSaved callback, passing
 * whether it was an edit. Changes to Name, the colours and IsLoading raise the derived validation,
 * CanSave and preview properties. Cancel only invokes the cancel callback.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebBadges.CreateWebBadge;
using SisInventarios.Application.UseCases.Web.WebBadges.UpdateWebBadge;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebBadgeFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid _businessId;
    private readonly Guid? _editId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;
    /// <summary>
    /// Holds back the name error until the user types in the name or tries to save, so a blank new
    /// form doesn't open already flagged.
    /// </summary>
    private bool _nameTouched = false;

    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar Etiqueta" : "Nueva Etiqueta";
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading => !IsLoading;
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);
    /// <summary>
    /// SaveCommand has no CanExecute guard. SaveAsync checks this itself after marking the name as
    /// touched, so saving with a blank name shows the error.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && !IsLoading;

    /// <summary>
    /// For example, "promo" previews as "PROMO", and a blank name shows the placeholder.
    /// </summary>
    public string PreviewText => string.IsNullOrWhiteSpace(Name) ? "ETIQUETA" : Name.ToUpperInvariant();
    /// <summary>
    /// A blank or unparseable hex falls back to the same red as the default ColorHex.
    /// </summary>
    public System.Windows.Media.Brush PreviewBrush => HexBrush(ColorHex, System.Windows.Media.Color.FromRgb(0xEF, 0x1A, 0x1A));
    public System.Windows.Media.Brush PreviewTextBrush => HexBrush(TextColorHex, System.Windows.Media.Colors.White);

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowNameError))]
    private string _name = string.Empty;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(PreviewBrush))]
    private string _colorHex = "#EF1A1A";

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(PreviewTextBrush))]
    private string _textColorHex = "#FFFFFF";

    [ObservableProperty]
    private int _sortOrder;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public IReadOnlyList<string> ColorOptions { get; } = new[] { "#EF1A1A", "#0078D4", "#107C10", "#C55A11", "#8E44AD", "#00D4FF", "#F59E0B", "#E91E63", "#22C55E", "#000000" };

    /// <summary>
    /// Passing an existing badge puts the form into edit mode, with its fields prefilled. Passing
    /// null keeps the defaults for a new badge.
    /// </summary>
    public WebBadgeFormViewModel(IScopedMediator mediator, Guid businessId, WebBadgeDto? existing,
        Action<bool> onSaved, Action onCancelled)
    {
        _mediator = mediator;
        _businessId = businessId;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        if (existing is not null)
        {
            _editId = existing.Id;
            // Assigns the backing fields directly, so the generated change hooks, including
            // OnNameChanged, don't run and _nameTouched stays false.
            _name = existing.Name;
            // A null stored colour falls back to the same default a new badge uses.
            _colorHex = existing.ColorHex ?? "#EF1A1A";
            _textColorHex = existing.TextColorHex ?? "#FFFFFF";
            _sortOrder = existing.SortOrder;
        }
    }

    [RelayCommand]
    private void PickColor(string hex) => ColorHex = hex;

    [RelayCommand]
    private void PickTextColor(string hex) => TextColorHex = hex;

    [RelayCommand]
    private async Task SaveAsync()
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
        // Stops on a blank name or when a save is already running, once the name error is visible.
        if (!CanSave) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Only the name is trimmed, so "  Oferta " is sent as "Oferta". The colours are sent
            // as they are.
            var input = new WebBadgeInput(Name.Trim(), ColorHex, TextColorHex, SortOrder);
            if (IsEditing)
                await _mediator.Send(new UpdateWebBadgeCommand(_editId!.Value, input));
            else
                await _mediator.Send(new CreateWebBadgeCommand(_businessId, input));
            // Runs only after the command completes. Any exception skips this call.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when one exists, otherwise the outer message.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();

    /// <summary>
    /// ColorConverter throws on text it can't parse. The empty catch turns that into the fallback
    /// colour.
    /// </summary>
    private static System.Windows.Media.Brush HexBrush(string? hex, System.Windows.Media.Color fallback)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(hex))
                return new System.Windows.Media.SolidColorBrush(
                    (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hex));
        }
        catch { }
        return new System.Windows.Media.SolidColorBrush(fallback);
    }

    /// <summary>
    /// Typing marks the name as touched. PreviewText is not in the attribute list, so it is raised
    /// here.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
        OnPropertyChanged(nameof(PreviewText));
    }
}
