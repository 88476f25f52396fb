/*
 * Confirmation window that lists pending price edits and lets the user drop rows before saving.
 * The constructor wraps each incoming edited row in a PriceConfirmItem and binds the window to
 * itself. Every change to Items recomputes the button label, subtitle and empty flags. Only the
 * confirm button sets Confirmed, so any other way of closing leaves it false.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SisInventarios.WPF.Views.PriceConfig;

public partial class PriceConfirmDialog : Window, INotifyPropertyChanged
{
    private string _confirmText = "Guardar";
    private bool   _canConfirm;
    private string _subtitleText = string.Empty;
    private bool   _isEmpty;

    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// CallerMemberName fills p with the calling property's name, so each setter announces its own
    /// change.
    /// </summary>
    private void Notify([CallerMemberName] string? p = null)
        => PropertyChanged?.Invoke(this, new(p));

    // ── Resultado del diálogo ─────────────────────────────────────────

    public bool Confirmed { get; private set; }

    // ── Items editables en el cuadro ──────────────────────────────────

    public ObservableCollection<PriceConfirmItem> Items { get; }

    // ── Propiedades bindables ─────────────────────────────────────────

    public string ConfirmText
    {
        get => _confirmText;
        private set { _confirmText = value; Notify(); }
    }

    public bool CanConfirm
    {
        get => _canConfirm;
        private set { _canConfirm = value; Notify(); }
    }

    public string SubtitleText
    {
        get => _subtitleText;
        private set { _subtitleText = value; Notify(); }
    }

    public bool IsEmpty
    {
        get => _isEmpty;
        private set { _isEmpty = value; Notify(); }
    }

    public string EmptyHint => "Todos los cambios fueron excluidos.";

    // ── Constructor ───────────────────────────────────────────────────

    public PriceConfirmDialog(
        IEnumerable<ViewModels.PriceConfig.EditablePrice> dirtyRows)
    {
        InitializeComponent();

        // Each edited row gets one wrapper. Filling the collection here raises no
        // CollectionChanged, which is why UpdateState is called explicitly after subscribing.
        Items = new ObservableCollection<PriceConfirmItem>(
            dirtyRows.Select(r => new PriceConfirmItem(r)));
        // The window is its own binding source for Items and the properties declared above.
        DataContext = this;

        Items.CollectionChanged += OnItemsChanged;
        UpdateState();
    }

    // ── Estado reactivo ───────────────────────────────────────────────

    private void OnItemsChanged(object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        => UpdateState();

    /// <summary>
    /// Derives all display state from Items.Count. With 3 rows, confirm is enabled and the label
    /// reads "Guardar · 3". With 0 rows, confirm is disabled and IsEmpty is set.
    /// </summary>
    private void UpdateState()
    {
        CanConfirm  = Items.Count > 0;
        IsEmpty     = Items.Count == 0;
        ConfirmText = Items.Count > 0
            ? $"Guardar · {Items.Count}"
            : "Guardar";
        SubtitleText = Items.Count == 1
            ? "1 cambio pendiente. Podés excluir los que no querés guardar ahora."
            : $"{Items.Count} cambios pendientes. Podés excluir los que no querés guardar ahora.";
    }

    // ── Acciones ──────────────────────────────────────────────────────

    private void RemoveItem_Click(object sender, RoutedEventArgs e)
    {
        // The clicked element's Tag must hold the row's wrapper. Removing it raises
        // CollectionChanged, which refreshes the state.
        if ((sender as FrameworkElement)?.Tag is PriceConfirmItem item)
            Items.Remove(item);
    }

    private void OnConfirm(object sender, RoutedEventArgs e)
    {
        // Set before Close so the result is readable after the window closes.
        Confirmed = true;
        Close();
    }

    private void OnCancel(object sender, RoutedEventArgs e) => Close();
}

// ── Wrapper sobre EditablePrice ───────────────────────────────────────

public sealed class PriceConfirmItem
{
    /// <summary>
    /// The edited row; the display properties read it live instead of copying its values.
    /// </summary>
    internal ViewModels.PriceConfig.EditablePrice Source { get; }

    public string   ProductName    => Source.ProductName;
    public string   StatusName     => Source.StatusName;
    public decimal  OriginalPrice  => Source.OriginalPrice;
    public decimal  NewPrice       => Source.Price;
    public decimal  OriginalMinPrice => Source.OriginalMinPrice;
    public decimal  NewMinPrice    => Source.MinimunPrice;
    /// <summary>
    /// Decimal equality ignores scale, so 10.0 and 10.00 count as unchanged.
    /// </summary>
    public bool     PriceChanged   => NewPrice    != OriginalPrice;
    public bool     MinPriceChanged => NewMinPrice != OriginalMinPrice;

    public PriceConfirmItem(ViewModels.PriceConfig.EditablePrice source)
        => Source = source;
}
