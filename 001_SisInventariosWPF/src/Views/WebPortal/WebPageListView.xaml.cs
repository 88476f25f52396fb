/*
 * Drives a markdown editor with a live preview: every text change rebuilds a FlowDocument, and
 * toolbar buttons wrap or replace the selection with markdown. The alignment blocks written by the
 * toolbar use the same div form that AlignRegex recognizes. BuildPreview splits the text around
 * those blocks and applies their alignment to the converted output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Markdig.Wpf;
using WpfCtl = System.Windows.Controls;
using WpfDoc = System.Windows.Documents;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebPageListView : UserControl
{
    public WebPageListView()
    {
        InitializeComponent();
    }

    private void MdEditor_TextChanged(object sender, WpfCtl.TextChangedEventArgs e)
    {
        // TextChanged can be raised during InitializeComponent before the preview element is
        // connected. Any exception while rendering leaves the previous preview showing.
        if (mdPreview is null) return;
        try { mdPreview.Document = BuildPreview(mdEditor.Text ?? string.Empty); } catch { }
    }

    /// <summary>
    /// Given a, then a centered div holding b, then c, this appends the blocks of a unaligned, b
    /// centered, and c unaligned, in that order.
    /// </summary>
    private static WpfDoc.FlowDocument BuildPreview(string md)
    {
        var doc = new WpfDoc.FlowDocument();
        int last = 0;
        foreach (Match m in AlignRegex.Matches(md))
        {
            if (m.Index > last)
                AppendBlocks(doc, md[last..m.Index], null);
            var align = m.Groups[1].Value.ToLowerInvariant() switch
            {
                "center" => TextAlignment.Center,
                "right"  => TextAlignment.Right,
                "justify" => TextAlignment.Justify,
                _         => TextAlignment.Left
            };
            AppendBlocks(doc, m.Groups[2].Value, align);
            last = m.Index + m.Length;
        }
        if (last < md.Length)
            AppendBlocks(doc, md[last..], null);
        return doc;
    }

    /// <summary>
    /// Blocks are detached from the parsed document before being added, because a WPF block can
    /// belong to only one document. The ToList copy lets the loop remove items while iterating.
    /// </summary>
    private static void AppendBlocks(WpfDoc.FlowDocument target, string markdown, TextAlignment? align)
    {
        var parsed = Markdown.ToFlowDocument(markdown ?? string.Empty);
        foreach (var block in parsed.Blocks.ToList())
        {
            parsed.Blocks.Remove(block);
            if (align.HasValue) block.TextAlignment = align.Value;
            target.Blocks.Add(block);
        }
    }

    private void Format_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not WpfCtl.Button btn) return;
        var tag = btn.Tag?.ToString();
        var editor = mdEditor;
        int start = editor.SelectionStart;
        int len   = editor.SelectionLength;
        var sel   = editor.SelectedText;

        string replacement;
        int cursorPos;

        switch (tag)
        {
            case "bold":
                replacement = "**" + (string.IsNullOrEmpty(sel) ? "texto" : sel) + "**";
                cursorPos   = replacement.Length;
                break;
            case "h2":
                replacement = "## " + (string.IsNullOrEmpty(sel) ? "Título" : sel);
                cursorPos   = replacement.Length;
                break;
            case "list":
                replacement = string.IsNullOrEmpty(sel)
                    ? "- Elemento 1\n- Elemento 2"
                    : string.Join("\n", sel.Split('\n').Select(l => "- " + l));
                cursorPos   = replacement.Length;
                break;
            case "link":
                replacement = "[" + (string.IsNullOrEmpty(sel) ? "texto" : sel) + "](https://)";
                cursorPos   = replacement.Length;
                break;
            case "align-left":
            case "align-center":
            case "align-right":
            case "align-justify":
            {
                // Drops the six-character align- prefix, so align-center becomes center.
                var alignVal = tag[6..];
                var content  = string.IsNullOrEmpty(sel) ? "Tu texto acá" : sel;
                replacement  = $"<div style=\"text-align:{alignVal}\">\n\n{content}\n\n</div>";
                cursorPos    = replacement.Length;
                break;
            }
            default: return;
        }

        // The selection is cut and the replacement inserted at its start, leaving the caret at the
        // end of the inserted text. For example, selecting hola at index 5 and pressing bold gives
        // **hola** with the caret at 13.
        editor.Text = editor.Text.Remove(start, len).Insert(start, replacement);
        editor.CaretIndex = start + cursorPos;
        editor.Focus();
    }

    /// <summary>
    /// The lazy .*? with Singleline lets a block span lines and end at the first following
    /// &lt;/div&gt;. IgnoreCase also accepts upper-case values, which the switch lowercases.
    /// </summary>
    private static readonly Regex AlignRegex = new(
        "<div\\s+style=\"text-align:\\s*(left|right|center|justify)\"\\s*>(.*?)</div>",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
}
