/*
 * Runs the web product list screen. It loads the current business's web products through the
 * mediator into a private collection and shows them through a filtered view that the search text
 * drives. Publishing toggles and deactivations send commands, reload the list and report the
 * outcome in a snackbar. A form view model is created on demand with save and cancel callbacks,
 * and IsFormVisible switches the screen between the list and that form.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.UseCases.Web.WebProducts.DeleteWebProduct;
using SisInventarios.Application.UseCases.Web.WebProducts.GetAllWebProducts;
using SisInventarios.Application.UseCases.Web.WebProducts.SetWebProductPublished;
using SisInventarios.Application.DTOs.Web;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.WebPortal
{
    public partial class WebProductListViewModel : ObservableObject, INavigationTarget
    {
        /// <summary>
        /// Screen key passed to HasScreen; together with the system admin flag it decides
        /// CanCreate, CanEdit and CanDelete.
        /// </summary>
        private const string Screen = "web_productos";
        private readonly IScopedMediator _mediator;
        private readonly ISnackbarService _snackbar;
        private readonly ICurrentUserService _currentUser;

        // ── Vistas ────────────────────────────────────────────────────────────────

        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsListVisible))]
        private bool _isFormVisible;

        /// <summary>
        /// Always the opposite of IsFormVisible, so the list and the form are never shown together.
        /// </summary>
        public bool IsListVisible => !IsFormVisible;

        /// <summary>
        /// ResultLabel depends on IsLoading because it returns an empty string while a load is
        /// running.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(ResultLabel))]
        private bool _isLoading;

        public bool IsNotLoading => !IsLoading;
        public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

        [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
        private string _errorMessage = string.Empty;

        // ── DataGrid ──────────────────────────────────────────────────────────────

        private readonly ObservableCollection<WebProductDto> _source = new();
        /// <summary>
        /// Filtered view over _source: _source.Count is the total and ProductsView.Count is what
        /// passes the filter.
        /// </summary>
        public ListCollectionView ProductsView { get; }

        [ObservableProperty, NotifyPropertyChangedFor(nameof(ResultLabel), nameof(IsFiltered))]
        private string _searchText = string.Empty;

        public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);
        /// <summary>
        /// These are plain getters with no change notification, so they are read when bound and are
        /// not refreshed later.
        /// </summary>
        public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasScreen(Screen);
        public bool CanEdit   => CanCreate;
        public bool CanDelete => CanCreate;

        public string ResultLabel
        {
            get
            {
                // For example, 3 of 10 items visible under a search gives "3 de 10 resultados" and
                // 1 visible gives "1 de 10 resultado"; with no search, 0 items gives an empty
                // label and 1 item gives "1 producto web".
                if (IsLoading) return string.Empty;
                int total = _source.Count;
                int visible = ProductsView.Count;
                if (IsFiltered)
                    return $"{visible} de {total} resultado{(visible == 1 ? "" : "s")}";
                return total == 0 ? string.Empty : $"{total} producto{(total == 1 ? "" : "s")} web";
            }
        }

        // ── Formulario ────────────────────────────────────────────────────────────

        [ObservableProperty]
        private WebProductFormViewModel? _formViewModel;

        // ── Constructor ───────────────────────────────────────────────────────────

        public WebProductListViewModel(
            IScopedMediator mediator,
            ISnackbarService snackbar,
            ICurrentUserService currentUser)
        {
            _mediator = mediator;
            _snackbar = snackbar;
            _currentUser = currentUser;

            // The filter is attached before the first load, so every item added later passes
            // through FilterPredicate.
            ProductsView = new ListCollectionView(_source);
            ProductsView.Filter = FilterPredicate;

            LoadAsync();
        }

        /// <summary>
        /// Keeps an item only if every space-separated search term appears in its name, slug,
        /// category name or core product name, ignoring case. "roja camisa" matches "Camisa Roja"
        /// because terms may match in any order. An empty search keeps everything, and any object
        /// that is not a WebProductDto is rejected.
        /// </summary>
        private bool FilterPredicate(object obj)
        {
            if (string.IsNullOrWhiteSpace(SearchText)) return true;
            if (obj is not WebProductDto p) return false;

            string[] terms = SearchText.Trim().ToLowerInvariant()
                .Split(' ', StringSplitOptions.RemoveEmptyEntries);

            string name     = p.Name.ToLowerInvariant();
            string slug     = p.Slug.ToLowerInvariant();
            // A missing category or core name becomes empty, which never contains a non-empty
            // term.
            string cat      = p.WebCategoryName?.ToLowerInvariant() ?? string.Empty;
            string core     = p.CoreProductName?.ToLowerInvariant() ?? string.Empty;

            return terms.All(t =>
                name.Contains(t) || slug.Contains(t) ||
                cat.Contains(t)  || core.Contains(t));
        }

        /// <summary>
        /// Refresh runs the predicate again so ProductsView.Count matches the new text before
        /// ResultLabel is raised.
        /// </summary>
        partial void OnSearchTextChanged(string value)
        {
            ProductsView.Refresh();
            OnPropertyChanged(nameof(ResultLabel));
        }

        // ── Comandos ──────────────────────────────────────────────────────────────

        [RelayCommand]
        private async Task LoadAsync()
        {
            IsLoading = true;
            // Clears the previous failure so a retry starts without a stale message.
            ErrorMessage = string.Empty;
            try
            {
                // With no business the method returns early; finally still resets IsLoading, and
                // the list keeps its earlier items.
                if (_currentUser.BusinessId is not Guid businessId) return;
                var items = await _mediator.Send(
                    new GetAllWebProductsQuery(businessId, WebCategoryId: null));

                // Replaces the contents in place so ProductsView stays attached to the same
                // collection.
                _source.Clear();
                foreach (var p in items) _source.Add(p);
                // Changes to the collection do not raise ResultLabel on their own, so it is raised
                // here.
                OnPropertyChanged(nameof(ResultLabel));
            }
            catch (Exception ex)
            {
                // If the query throws, _source keeps its earlier items and the message appears
                // through HasErrorMessage.
                ErrorMessage = ex.Message;
            }
            finally
            {
                IsLoading = false;
            }
        }

        [RelayCommand]
        private void New() => ShowForm(null);

        [RelayCommand]
        private void Edit(WebProductDto? product)
        {
            ShowForm(product);
        }

        [RelayCommand]
        private async Task TogglePublishAsync(WebProductDto? product)
        {
            try
            {
                // The new status is the opposite of the flag on the row as currently shown, so
                // publishing a draft sends true.
                bool newStatus = !product!.IsPublished;
                await _mediator.Send(new SetWebProductPublishedCommand(
                    product.Id,
                    _currentUser.BusinessId ?? Guid.Empty,
                    _currentUser.UserId,
                    newStatus));
                // LoadAsync catches its own errors, so the catch below only covers the command and
                // the snackbar.
                await LoadAsync();
                _snackbar.Show(
                    newStatus ? "Producto publicado" : "Producto despublicado",
                    $"\"{product.Name}\" {(newStatus ? "ya es visible en el portal." : "volvió a borrador.")}",
                    newStatus ? ControlAppearance.Success : ControlAppearance.Caution,
                    new SymbolIcon(newStatus ? SymbolRegular.Globe24 : SymbolRegular.Globe20, 14),
                    TimeSpan.FromSeconds(3));
            }
            catch (Exception ex)
            {
                _snackbar.Show("Error", ex.Message, ControlAppearance.Danger,
                    new SymbolIcon(SymbolRegular.ErrorCircle24, 14), TimeSpan.FromSeconds(4));
            }
        }

        [RelayCommand]
        private async Task DeleteAsync(WebProductDto? product)
        {
            // Asks the user to confirm first; any result other than the primary button returns
            // without sending anything.
            var dialog = new Wpf.Ui.Controls.MessageBox
            {
                Title = "Desactivar producto web",
                Content = $"¿Desactivar el producto web \"{product!.Name}\"?\n\nDejará de aparecer en el portal. No afecta el producto del catálogo interno.",
                PrimaryButtonText = "Desactivar",
                CloseButtonText = "Cancelar",
            };
            if (await dialog.ShowDialogAsync() != Wpf.Ui.Controls.MessageBoxResult.Primary) return;

            try
            {
                // The dialog text calls this a deactivation and says the internal catalog product
                // is not affected.
                await _mediator.Send(new DeleteWebProductCommand(
                    product.Id,
                    _currentUser.BusinessId ?? Guid.Empty,
                    _currentUser.UserId));
                await LoadAsync();
                _snackbar.Show("Producto web desactivado", $"\"{product.Name}\" fue desactivado correctamente.",
                    ControlAppearance.Caution,
                    new SymbolIcon(SymbolRegular.Archive24, 14),
                    TimeSpan.FromSeconds(3));
            }
            catch (Exception ex)
            {
                _snackbar.Show("Error al desactivar", ex.Message, ControlAppearance.Danger,
                    new SymbolIcon(SymbolRegular.ErrorCircle24, 14), TimeSpan.FromSeconds(4));
            }
        }

        /// <summary>
        /// Builds a new form each time: null opens an empty form for creating and a product opens
        /// it for editing. With no business, nothing opens.
        /// </summary>
        private void ShowForm(WebProductDto? existing)
        {
            if (_currentUser.BusinessId is not Guid businessId) return;
            FormViewModel = new WebProductFormViewModel(
                _mediator,
                businessId,
                _currentUser.UserId,
                existing,
                OnFormSaved,
                OnFormCancelled);
            IsFormVisible = true;
        }

        /// <summary>
        /// Called by the form after it saves. It hides and discards the form before reloading, and
        /// wasEditing selects the snackbar text and icon.
        /// </summary>
        private async void OnFormSaved(bool wasEditing)
        {
            IsFormVisible = false;
            FormViewModel = null;
            await LoadAsync();
            _snackbar.Show(
                wasEditing ? "Producto web actualizado" : "Producto web creado",
                wasEditing ? "Los cambios fueron guardados correctamente." : "El producto web fue registrado como borrador.",
                ControlAppearance.Success,
                new SymbolIcon(wasEditing ? SymbolRegular.Checkmark24 : SymbolRegular.Add24, 14),
                TimeSpan.FromSeconds(3));
        }

        /// <summary>
        /// Cancelling only discards the form, with no reload.
        /// </summary>
        private void OnFormCancelled()
        {
            IsFormVisible = false;
            FormViewModel = null;
        }

        /// <summary>
        /// Reloads on every navigation to this screen; the returned task is not awaited.
        /// </summary>
        public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
    }
}
