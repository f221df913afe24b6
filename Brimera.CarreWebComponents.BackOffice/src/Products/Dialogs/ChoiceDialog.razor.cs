using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

/// <summary>
/// Generic "pick one of N" option list dialog, used by both the new-file wizard and
/// the sort dialog. <br/>
/// Renders one full-width <see cref="MudButton"/> per <see cref="Choice"/>; closes with
/// <see cref="DialogResult.Ok{T}(T)"/> carrying the chosen <see cref="Choice"/>,
/// or cancels if dismissed without choosing.
/// </summary>
[Authorize]
public partial class ChoiceDialog
{
    /// <summary>
    /// Number of choices above which a search field is shown.
    /// </summary>
    private const int SearchThreshold = 20;

    /// <summary>
    /// Text typed in the search field.
    /// </summary>
    private string? _Search;

    /// <summary>
    /// The dialog instance is cascaded by MudDialog and is the only way the buttons close or cancel
    /// the dialog.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// Dialogue title.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Option to show.
    /// </summary>
    [Parameter]
    public IReadOnlyList<Choice> Choices { get; set; } = [];

    /// <summary>
    /// How many side-by-side columns to spread the Choices over ; 1 for a single column,
    /// 2 for two columns.
    /// </summary>
    [Parameter]
    public int Columns { get; set; } = 1;

    /// <summary>
    /// Optional instructional text shown just under the title.
    /// </summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// Returns the column count for the tile grid : one per choice up to three,
    /// then balanced rows with the extra choices going to the first ones
    /// (for 5, 3 + 2, not 4 + 1).
    /// </summary>
    public static int TileColumns(int count)
    {
        // Zero choices still return one column, so the CSS width `100% / var(--ch-cols)` never
        // divides by zero.
        if (count <= 3) return Math.Max(count, 1); // 0, 1, 2 or 3 choices : up to three, in a single row
        if (count <= 6) return count == 4 ? 2 : 3; // 4 in two columns ; 5 and 6 in three columns
        // Rows hold at most four tiles, and the columns are spread evenly over them. For 7 choices
        // this gives rows = 10 / 4 = 2 and columns = 8 / 2 = 4, so 4 + 3. For 9 it gives rows = 3
        // and columns = 11 / 3 = 3, so 3 + 3 + 3.
        int rows = (count + 3) / 4; // 7 and more : rows of at most four columns, balanced
        // This is a ceiling division, so the columns always cover all choices in `rows` rows.
        return (count + rows - 1) / rows;
    }

    /// <summary>
    /// Whether to show the tile grid (icon above the label, wrapping, rows balanced, <see cref="TileColumns"/>)
    /// instead of one full-width button per choice : every choice carries an <see cref="Choice.Icon"/> and
    /// none is multiple (the check boxes keep to <see cref="MudGrid"/>).
    /// </summary>
    private bool Tiles => !Multiple && Choices.Count > 0 && Choices.All(c => c.Icon is not null);

    /// <summary>
    /// When true, each <see cref="Choice"/> is shown with a check box instead of closing
    /// the dialog on a single click, and the dialog closes on a "Save" button with all
    /// checked <see cref="Choice"/>s (<see cref="DialogResult.Data"/> is a <see cref="List{Choice}"/>)
    /// or cancels without (e.g. colours and seasonality).
    /// </summary>
    [Parameter]
    public bool Multiple { get; set; }

    /// <summary>
    /// The <see cref="Choice.Value"/> of an already-selected <see cref="Choice"/>,
    /// shown highlighted (e.g. the currently-toggled colour or season).
    /// </summary>
    [Parameter]
    public string? SelectedValue { get; set; }

    /// <summary>
    /// The values pre-checked when <see cref="Multiple"/> is true : a <see cref="Choice"/> is
    /// pre-checked when its <see cref="Choice.Value"/> is one of these (e.g. the currently-toggled
    /// colours), ignored otherwise (<see cref="SelectedValue"/> does the same for a single selection).
    /// </summary>
    [Parameter]
    public IReadOnlyCollection<string> SelectedValues { get; set; } = [];

    /// <summary>
    /// The checked <see cref="Choice"/>s, when <see cref="Multiple"/>.
    /// </summary>
    private HashSet<Choice> _Checked = [];

    /// <summary>
    /// The <see cref="Choices"/> whose <see cref="Choice.Name"/> contains <see cref="_Search"/>
    /// (case-insensitive) ; all of them when there's no search.<br/>
    /// Goes through the same check box / full-width button rendering as the rest.
    /// </summary>
    private IEnumerable<Choice> Visible => string.IsNullOrWhiteSpace(_Search)
        ? Choices
        : Choices.Where(c => c.Name.Contains(_Search, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The checked set holds the instances from Choices, so Save can filter Choices by it and
    /// return them in list order. Values in SelectedValues that match no choice are ignored. Choice
    /// is a record, so two choices with equal fields count as one. This runs only on
    /// initialisation, so later parameter changes are not re-read.
    /// </summary>
    protected override void OnInitialized() => _Checked = [..Choices.Where(c => SelectedValues.Contains(c.Value))];

    private void Toggle(Choice choice, bool isChecked)
    {
        // The set makes a repeated add or remove a no-op.
        if (isChecked) _Checked.Add(choice);
        else _Checked.Remove(choice);
    }

    /// <summary>
    /// Opens the dialog for a single selection.
    /// </summary>
    /// <returns>
    /// The chosen <see cref="Choice"/>, or null if the user dismissed the dialog without
    /// choosing.
    /// </returns>
    public static async Task<Choice?> AskAsync(IDialogService dialogService, string title, IReadOnlyList<Choice> choices, int columns = 1, string? message = null, string? selectedValue = null)
    {
        // The first await opens the dialog and the second waits until it closes.
        DialogResult? result = await (await dialogService.ShowAsync<ChoiceDialog>(title, Parameters(title, choices, false, columns, message, selectedValue))).Result;
        // Data is read with `as`, so a result of another type also yields null, the same as a
        // cancel.
        return result is null || result.Canceled ? null : result.Data as Choice;
    }

    /// <summary>
    /// Opens the dialog for a multiple selection.
    /// </summary>
    /// <returns>
    /// The checked <see cref="Choice"/>s, or null if the user dismissed the dialog without
    /// confirming.
    /// </returns>
    public static async Task<List<Choice>?> AskManyAsync(IDialogService dialogService, string title, IReadOnlyList<Choice> choices, int columns = 1, string? message = null, IReadOnlyCollection<string>? selectedValues = null)
    {
        // No single SelectedValue is passed, because the pre-checked values go through
        // SelectedValues instead.
        DialogParameters<ChoiceDialog> parameters = Parameters(title, choices, true, columns, message, null);
        // Null becomes an empty collection, so the Contains call in OnInitialized always has a
        // collection.
        parameters.Add(x => x.SelectedValues, selectedValues ?? []);
        DialogResult? result = await (await dialogService.ShowAsync<ChoiceDialog>(title, parameters)).Result;
        // The list is the one built on Save: the checked choices in their Choices order, possibly
        // empty.
        return result is null || result.Canceled ? null : result.Data as List<Choice>;
    }

    private static DialogParameters<ChoiceDialog> Parameters(string title, IReadOnlyList<Choice> choices, bool multiple, int columns, string? message, string? selectedValue)
    {
        // Every parameter is set explicitly, nulls included, so both AskAsync and AskManyAsync
        // build the dialog the same way.
        DialogParameters<ChoiceDialog> parameters = [];
        parameters.Add(x => x.Title, title);
        parameters.Add(x => x.Choices, choices);
        parameters.Add(x => x.Multiple, multiple);
        parameters.Add(x => x.Columns, columns);
        parameters.Add(x => x.Message, message);
        parameters.Add(x => x.SelectedValue, selectedValue);
        return parameters;
    }

    /// <summary>
    /// One selectable row of the dialog : the text shown, the value captured as <see cref="DialogResult.Data"/>
    /// and, optionally, an <see cref="ImageUrl"/> drawn left of <see cref="Name"/> (e.g. a colour swatch),
    /// a <see cref="Description"/> shown small and grey under it (e.g. a colour's RAL code)
    /// and/or an <see cref="Icon"/> above it (the tile grid only).
    /// </summary>
    public sealed record Choice(string Name, string Value, string? ImageUrl = null, string? Description = null, string? Icon = null);
}
