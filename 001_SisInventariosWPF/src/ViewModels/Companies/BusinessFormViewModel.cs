/*
 * Backs a create-or-edit form for a company. The constructor seeds the fields from an optional
 * existing record, and passing one switches the form into edit mode. Picking a logo or banner
 * reads the file, rejects anything over 2 MB, and keeps both the raw bytes and a frozen preview.
 * Saving trims the text, sends an update or create command through the mediator, and hands control
 * back through the saved callback. Failures stay on the form as an error message. Name and
 * IsLoading drive CanSave, which gates the save command.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using Microsoft.Win32;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Companies.CreateBusiness;
using SisInventarios.Application.UseCases.Companies.UpdateBusiness;
using System.IO;

using System.Windows.Media;
using System.Windows.Media.Imaging;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Companies;

public partial class BusinessFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly Guid? _editId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;
    /// <summary>
    /// Set on the first change to Name so the blank-name error stays hidden until the user edits
    /// the field. The constructor writes the backing field directly, so a loaded name never sets
    /// it.
    /// </summary>
    private bool _nameTouched;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    /// <summary>
    /// Changing this re-evaluates SaveCommand's CanExecute, so the save button disables itself
    /// while a save is in flight.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(SaveCommand)), NotifyPropertyChangedFor(nameof(IsNotLoading)), NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    public bool IsNotLoading => !IsLoading;
    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar empresa" : "Nueva empresa";
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(SaveCommand)), NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;
    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        // ShowNameError is a computed property, so its change must be raised by hand here.
        OnPropertyChanged(nameof(ShowNameError));
    }

    [ObservableProperty] private string _address = string.Empty;

    // ── Logo ─────────────────────────────────────────────────────────────────

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasLogo))] private byte[]? _logoData;
    [ObservableProperty] private ImageSource? _logoPreview;
    public bool HasLogo => LogoData is { Length: > 0 };

    [RelayCommand]
    private void PickLogo()
    {
        var dialog = new OpenFileDialog
        {
            Title  = "Seleccionar logo de la empresa",
            Filter = "Imágenes (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp"
        };

        if (dialog.ShowDialog() != true) return;

        try
        {
            var bytes = File.ReadAllBytes(dialog.FileName);
            // The limit is 2,097,152 bytes, and a file of exactly that size is accepted. The whole
            // file is read before the check.
            if (bytes.Length > 2 * 1024 * 1024)
            {
                _snackbar.Show("Logo demasiado grande", "El archivo no puede superar los 2 MB.",
                    ControlAppearance.Caution, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(3));
                return;
            }

            LogoData    = bytes;
            // LoadImageSource returns null for undecodable bytes, so a readable non-image file is
            // kept as LogoData with no preview instead of reaching the catch.
            LogoPreview = LoadImageSource(bytes);
        }
        catch
        {
            _snackbar.Show("Error", "No se pudo cargar la imagen.",
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.Warning24), TimeSpan.FromSeconds(3));
        }
    }

    [RelayCommand]
    private void RemoveLogo()
    {
        LogoData    = null;
        LogoPreview = null;
    }

    // ── Banner ────────────────────────────────────────────────────────────────

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasBanner))] private byte[]? _bannerData;
    [ObservableProperty] private ImageSource? _bannerPreview;
    public bool HasBanner => BannerData is { Length: > 0 };

    [RelayCommand]
    private void PickBanner()
    {
        var dialog = new OpenFileDialog
        {
            Title  = "Seleccionar banner de la empresa",
            Filter = "Imágenes (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp"
        };

        if (dialog.ShowDialog() != true) return;

        try
        {
            var bytes = File.ReadAllBytes(dialog.FileName);
            // The banner uses the same 2,097,152-byte limit as the logo.
            if (bytes.Length > 2 * 1024 * 1024)
            {
                _snackbar.Show("Banner demasiado grande", "El archivo no puede superar los 2 MB.",
                    ControlAppearance.Caution, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(3));
                return;
            }

            BannerData    = bytes;
            BannerPreview = LoadImageSource(bytes);
        }
        catch
        {
            _snackbar.Show("Error", "No se pudo cargar la imagen.",
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.Warning24), TimeSpan.FromSeconds(3));
        }
    }

    [RelayCommand]
    private void RemoveBanner()
    {
        BannerData    = null;
        BannerPreview = null;
    }

    public BusinessFormViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        BusinessDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _onSaved     = onSaved;
        _onCancelled = onCancelled;

        // Backing fields are assigned instead of properties, so no change notifications fire and
        // _nameTouched stays false during construction.
        if (existing is not null)
        {
            _editId    = existing.Id;
            _name      = existing.Name;
            _address   = existing.Address ?? string.Empty;

            if (existing.LogoData is { Length: > 0 })
            {
                _logoData    = existing.LogoData;
                _logoPreview = LoadImageSource(existing.LogoData);
            }

            if (existing.BannerData is { Length: > 0 })
            {
                _bannerData    = existing.BannerData;
                _bannerPreview = LoadImageSource(existing.BannerData);
            }
        }
    }

    [RelayCommand(CanExecute = nameof(CanSave))]
    private async Task SaveAsync()
    {
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // A blank address is sent as null. For example, "  " becomes null and " Av. 1 "
            // becomes "Av. 1".
            var address = string.IsNullOrWhiteSpace(Address) ? null : Address.Trim();

            // IsEditing is exactly _editId.HasValue, so the Value read in this branch is always
            // present.
            if (IsEditing)
                await _mediator.Send(new UpdateBusinessCommand(_editId!.Value, Name.Trim(), address, LogoData, BannerData));
            else
                await _mediator.Send(new CreateBusinessCommand(Name.Trim(), address, LogoData, BannerData));

            // Reached only when the command returns without throwing. The argument tells the
            // caller whether this was an edit.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // Any exception keeps the form open with its message shown. The finally block still
            // clears IsLoading, so the user can retry.
            ErrorMessage = ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();

    /// <summary>
    /// This is a plain property, so Name and IsLoading each raise its change and the command's
    /// CanExecute explicitly.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && !IsLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))] private string _errorMessage = string.Empty;

    private static ImageSource? LoadImageSource(byte[] bytes)
    {
        try
        {
            using var ms = new MemoryStream(bytes);
            var bmp      = new BitmapImage();
            bmp.BeginInit();
            // OnLoad decodes the whole image inside EndInit, so disposing the stream on return is
            // fine. Freeze then makes the bitmap immutable and usable from other threads.
            bmp.CacheOption   = BitmapCacheOption.OnLoad;
            bmp.StreamSource  = ms;
            bmp.EndInit();
            bmp.Freeze();
            return bmp;
        }
        catch { return null; }
    }
}
