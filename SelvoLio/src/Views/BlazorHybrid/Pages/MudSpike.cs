/*
 * Blazor page component, routed at /mudspike under AdminOnlyLayout, that builds its entire UI in
 * C# render-tree code to try out MudBlazor controls and a set of touch dialogs and keyboards on
 * the device. Private fields hold the form values, the table rows and one visibility flag per
 * dialog. Buttons and EventCallbacks change those fields, Blazor re-renders, and BuildRenderTree
 * then BuildContent read them back. After the first render, OnAfterRenderAsync records the elapsed
 * time, reads navigator.userAgent through JS interop, parses the Chrome major version and forces
 * one more render so the alert and caption show the results. The small Add* helpers wrap each
 * child in a region, so their inner sequence numbers can restart at 0 without clashing with the
 * caller's.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Blazor.Core.Controls;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Color = MudBlazor.Color;
using SelectionMode = MudBlazor.SelectionMode;
using Size = MudBlazor.Size;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>
/// The layout attribute names AdminOnlyLayout, while the cascading parameter below is typed
/// AdminLayout. It stays null unless some ancestor cascades a value of that type.
/// </summary>
[Microsoft.AspNetCore.Components.Layout(typeof(AdminOnlyLayout))]
[Route("/mudspike")]
public class MudSpike : ComponentBase
{
    /// <summary>
    /// Used only once, to set the page title after the first render. The null-conditional call at
    /// that point tolerates a missing layout.
    /// </summary>
    [CascadingParameter]
    private AdminLayout? Layout { get; set; }
    private string? _Name;
    private string? _Category;
    /// <summary>
    /// Starts at today's date and is two-way bound to the date picker through Date/DateChanged.
    /// </summary>
    private DateTime? _Date = DateTime.Today;
    private bool _Active = true;
    /// <summary>
    /// Placeholder shown during the first render, until the user agent is read from JavaScript.
    /// </summary>
    private string _UserAgent = "…";
    /// <summary>
    /// 0 means "not detected". The alert shows "inconnu" and keeps Info severity for 0.
    /// </summary>
    private int _ChromeVersion;
    /// <summary>
    /// Starts when the component is constructed. The first OnAfterRenderAsync reads it once, so
    /// _RenderMs measures construction to first completed render.
    /// </summary>
    private readonly Stopwatch _Watch = Stopwatch.StartNew();
    private long _RenderMs;
    /// <summary>
    /// _RowCount and _Rows must stay in step: both start at 25 and only SetRowCount changes them
    /// together. Changing one alone would make the selected chip disagree with the table.
    /// </summary>
    private int _RowCount = 25;
    private bool _Virtualize;
    private List<SpikeRow> _Rows = BuildRows(25);
    /// <summary>
    /// Layout of the inline KeyboardInput. It is independent of _DialogLayout, which drives the
    /// keyboard dialog.
    /// </summary>
    private EVirtualKeyboardLayout _KeyboardLayout = EVirtualKeyboardLayout.Numeric;
    private bool _KeyboardNewLine;
    private string _KeyboardValue = string.Empty;
    /// <summary>
    /// Placeholder until the inline keyboard reports its first key press.
    /// </summary>
    private string _LastKey = "—";
    private EVirtualKeyboardLayout _DialogLayout = EVirtualKeyboardLayout.Numeric;
    /// <summary>
    /// True for every layout except Azerty, so Numeric and Decimal both count as PIN entry. This
    /// one flag picks the dialog title, message, max length (4 vs 40), password masking and
    /// auto-confirm at max length.
    /// </summary>
    private bool _DialogPin => _DialogLayout != EVirtualKeyboardLayout.Azerty;

    private bool _DialogVisible;

    /// <summary>
    /// Image paths cycled by row index in BuildRows (index modulo 5).
    /// </summary>
    private static readonly string[] S_Images =
    [
        "img/kiosk/emp05.png",
        "img/kiosk/fond_kiosk.png",
        "img/kiosk/kioskpayment05.png",
        "img/kiosk/drapeau_france.png",
        "img/kiosk/drapeau_espagne.png"
    ];
    /// <summary>
    /// Product names cycled by row index in BuildRows (index modulo 10).
    /// </summary>
    private static readonly string[] S_Names =
    [
        "Espresso", "Latte", "Croissant", "Sandwich poulet", "Salade Cesar",
        "Jus d'orange", "Muffin", "The vert", "Quiche", "Brownie"
    ];
    /// <summary>
    /// Sets the layout before the visibility flag so the render that shows the dialog already uses
    /// the matching PIN or text settings. This overload differs from the parameterless OpenDialog,
    /// which shows a MudBlazor message box instead.
    /// </summary>
    private void OpenDialog(EVirtualKeyboardLayout layout)
    {
        _DialogLayout = layout;
        _DialogVisible = true;
    }

    /// <summary>
    /// Options for the multiple-choice dialog, which is capped at two selections by MaxSelection.
    /// </summary>
    private static readonly ChoiceOption[] S_Allergens =
    [
        new("Gluten"),
        new("Lactose"),
        new("Arachides"),
        new("Fruits à coque"),
        new("Œuf"),
        new("Soja")
    ];

    /// <summary>
    /// Two-string options, each a label plus a second text, for the single-choice dialog. That
    /// dialog confirms as soon as one option is picked.
    /// </summary>
    private static readonly ChoiceOption[] S_SalesModes =
    [
        new("Sur place", "Service à table"),
        new("À emporter", "Sac fourni"),
        new("Livraison", "Adresse à saisir"),
        new("Drive", "Retrait véhicule")
    ];

    /// <summary>
    /// One flag per touch dialog. Its button sets it to true, and the dialog's OnClose/OnCancel
    /// callback or submit handler sets it back to false.
    /// </summary>
    private bool _InfoVisible;
    private bool _ConfirmVisible;
    private bool _ChoiceVisible;
    private bool _MultiVisible;
    private bool _DateVisible;
    private bool _TimeVisible;
    private bool _DateTimeVisible;

    /// <summary>
    /// Hides the keyboard dialog, then shows the entered string unchanged in an info snackbar.
    /// </summary>
    private void OnDialogSubmit(string saisie)
    {
        _DialogVisible = false;
        Snackbar.Add($"Saisie : {saisie}", Severity.Info);
    }

    /// <summary>
    /// Closes the dialog and joins the chosen labels. For example, Gluten and Soja give "Sélection
    /// : Gluten, Soja". An empty list leaves nothing after the colon.
    /// </summary>
    private void OnMultiSubmit(IReadOnlyList<ChoiceOption> choisis)
    {
        _MultiVisible = false;
        Snackbar.Add($"Sélection : {string.Join(", ", choisis.Select(c => c.Label))}", Severity.Info);
    }

    /// <summary>
    /// Same join as OnMultiSubmit, used for the single-choice dialog, whose list normally holds one
    /// option.
    /// </summary>
    private void OnChoiceSubmit(IReadOnlyList<ChoiceOption> choisis)
    {
        _ChoiceVisible = false;
        Snackbar.Add($"Choix : {string.Join(", ", choisis.Select(c => c.Label))}", Severity.Info);
    }

    /// <summary>
    /// Rebuilds the whole row list on every change. It is called by the row-count chip set, so
    /// selecting 500 creates 500 new records.
    /// </summary>
    private void SetRowCount(int count)
    {
        _RowCount = count;
        _Rows = BuildRows(count);
    }

    /// <summary>
    /// Reads the major version after "Chrome/" in the user agent. Returns 0 when it is absent.
    /// </summary>
    private static int ParseChromeVersion(string? userAgent)
    {
        // Ordinal, case-sensitive search. A null user agent short-circuits to -1, so the next
        // check returns 0.
        var Index = userAgent?.IndexOf("Chrome/", StringComparison.Ordinal) ?? -1;
        if (Index < 0)
        {
            return 0;
        }
        // Index + 7 skips the seven characters of "Chrome/", then keeps the leading digits.
        // "Chrome/87.0.4280.141" yields "87". If no digit follows, the string is empty and
        // TryParse fails, giving 0. A digit run too large for int also fails and gives 0.
        var Digits = new string(userAgent!.Skip(Index + 7).TakeWhile(char.IsDigit).ToArray());
        return int.TryParse(Digits, out var Version) ? Version : 0;
    }

    /// <summary>
    /// Deterministic fake rows. For i = 13: name S_Names[3] + " n°14", price 1.5 + (13 % 12) = 2.5,
    /// stock 91 % 60 = 31, image S_Images[3]. Prices span 1.5 to 12.5 and stock 0 to 59. A count of
    /// 0 gives an empty list, and a negative count makes Enumerable.Range throw.
    /// </summary>
    private static List<SpikeRow> BuildRows(int count)
        => Enumerable.Range(0, count)
            .Select(i => new SpikeRow($"{S_Names[i % S_Names.Length]} n°{i + 1}", 1.5m + (i % 12), (i * 7) % 60, S_Images[i % S_Images.Length]))
            .ToList();

    /// <summary>
    /// Runs its work only once. Field changes made here do not re-render by themselves, which is
    /// why StateHasChanged is called at the end.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
        {
            return;
        }

        Layout?.SetTitle("Spike MudBlazor", "/");
        // Captured before awaiting the JS call, so the interop round trip is not counted in the
        // displayed render time.
        _RenderMs = _Watch.ElapsedMilliseconds;
        // Evaluates the expression "navigator.userAgent" through the global eval function and
        // returns it as a string.
        _UserAgent = await JS.InvokeAsync<string>("eval", "navigator.userAgent");
        _ChromeVersion = ParseChromeVersion(_UserAgent);
        StateHasChanged();
    }

    /// <summary>
    /// Message box with a "yes" button and "Non" as the cancel text, and no separate "no" button.
    /// Only a true result counts as validated; false or null (dismissed) both report "Dialog
    /// fermé".
    /// </summary>
    private async Task OpenDialog()
    {
        var Confirme = await DialogService.ShowMessageBoxAsync("Test dialog", "Le dialog MudBlazor s'affiche-t-il centré, avec fond assombri ?", "Oui", null, "Non");
        Snackbar.Add(Confirme == true ? "Dialog validé" : "Dialog fermé", Severity.Info);
    }

    /// <summary>
    /// Injected services used by the handlers: snackbar notifications, the MudBlazor dialog service
    /// and JS interop.
    /// </summary>
    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;
    [Inject]
    private IDialogService DialogService { get; set; } = default!;
    [Inject]
    private IJSRuntime JS { get; set; } = default!;

    /// <summary>
    /// Root is a small-width MudContainer. Its child content is BuildContent wrapped as a
    /// RenderFragment, so every re-render of this component re-runs BuildContent.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudContainer>(0);
        builder.AddComponentParameter(1, "MaxWidth", MaxWidth.Small);
        builder.AddComponentParameter(2, "Class", "py-4");
        builder.AddComponentParameter(3, "ChildContent", new RenderFragment(BuildContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers in this method are literal constants and must stay unique and increasing
    /// for Blazor's diff to match frames between renders. Helper calls take one number each and
    /// open their own region, so numbers inside helpers or nested lambdas restart at 0.
    /// </summary>
    private void BuildContent(RenderTreeBuilder builder)
    {
        AddText(builder, 0, Typo.h5, TextContent("Spike MudBlazor — A920Pro"));
        AddText(builder, 1, Typo.body2, TextContent(_UserAgent), "mb-2");

        builder.OpenComponent<MudAlert>(2);
        // Warning only for a known version of 90 or lower. For example, 87 gives Warning, 120
        // gives Info, and 0 (unknown) gives Info.
        builder.AddComponentParameter(3, "Severity", _ChromeVersion > 0 && _ChromeVersion <= 90 ? Severity.Warning : Severity.Info);
        builder.AddComponentParameter(4, "Dense", true);
        builder.AddComponentParameter(5, "Class", "mb-4");
        builder.AddComponentParameter(6, "ChildContent", new RenderFragment(alert =>
        {
            alert.AddContent(0, "Chromium détecté : ");
            alert.AddContent(1, _ChromeVersion > 0 ? _ChromeVersion.ToString() : "inconnu");
        }));
        builder.CloseComponent();

        AddText(builder, 7, Typo.subtitle2, TextContent("0. Démarrage de la WebView"));
        // StartupTimings takes no parameters here. The wrapping div only adds bottom margin.
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "mb-4");
        builder.OpenComponent<StartupTimings>(10);
        builder.CloseComponent();
        builder.CloseElement();

        AddText(builder, 11, Typo.subtitle2, TextContent("1. MudStack (flex gap)"));
        builder.OpenComponent<MudStack>(12);
        builder.AddComponentParameter(13, "Row", true);
        builder.AddComponentParameter(14, "Spacing", 2);
        builder.AddComponentParameter(15, "Class", "mb-4");
        builder.AddComponentParameter(16, "ChildContent", new RenderFragment(stack =>
        {
            AddColorChip(stack, 0, Color.Primary, "Un");
            AddColorChip(stack, 1, Color.Secondary, "Deux");
            AddColorChip(stack, 2, Color.Tertiary, "Trois");
        }));
        builder.CloseComponent();

        AddText(builder, 17, Typo.subtitle2, TextContent("2. Formulaire (popovers)"));
        builder.OpenComponent<MudTextField<string>>(18);
        builder.AddComponentParameter(19, "Label", "Nom");
        builder.AddComponentParameter(20, "Variant", Variant.Outlined);
        builder.AddComponentParameter(21, "Margin", Margin.Dense);
        builder.AddComponentParameter(22, "Class", "mb-2");
        // Manual two-way binding: Value feeds the field in, and ValueChanged writes it back.
        // Creating the callback with this as receiver makes the page re-render after the
        // assignment.
        builder.AddComponentParameter(23, "Value", _Name);
        builder.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Name = value));
        builder.CloseComponent();

        builder.OpenComponent<MudSelect<string>>(25);
        builder.AddComponentParameter(26, "Label", "Catégorie");
        builder.AddComponentParameter(27, "Variant", Variant.Outlined);
        builder.AddComponentParameter(28, "Margin", Margin.Dense);
        builder.AddComponentParameter(29, "Class", "mb-2");
        builder.AddComponentParameter(30, "Value", _Category);
        builder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Category = value));
        builder.AddComponentParameter(32, "ChildContent", new RenderFragment(select =>
        {
            AddSelectItem(select, 0, "Boissons");
            AddSelectItem(select, 1, "Plats");
            AddSelectItem(select, 2, "Desserts");
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudDatePicker>(33);
        builder.AddComponentParameter(34, "Label", "Date");
        builder.AddComponentParameter(35, "Variant", Variant.Outlined);
        builder.AddComponentParameter(36, "Margin", Margin.Dense);
        builder.AddComponentParameter(37, "Class", "mb-2");
        builder.AddComponentParameter(38, "Date", _Date);
        builder.AddComponentParameter(39, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => _Date = value));
        builder.CloseComponent();

        // Switch bound to _Active through AddSwitch, which builds the ValueChanged callback from
        // the setter lambda.
        AddSwitch(builder, 40, Color.Primary, "Actif", "mb-4", _Active, value => _Active = value);

        AddText(builder, 41, Typo.subtitle2, TextContent("3. Dialog + Snackbar"));
        builder.OpenComponent<MudStack>(42);
        builder.AddComponentParameter(43, "Row", true);
        builder.AddComponentParameter(44, "Spacing", 2);
        builder.AddComponentParameter(45, "Class", "mb-4");
        builder.AddComponentParameter(46, "ChildContent", new RenderFragment(stack =>
        {
            // The method group resolves to the parameterless OpenDialog, because the other
            // overload takes a keyboard layout, not MouseEventArgs.
            AddButton(stack, 0, Variant.Filled, Color.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialog), "Dialog");
            AddButton(stack, 1, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => Snackbar.Add("Snackbar OK", Severity.Success)), "Snackbar");
        }));
        builder.CloseComponent();

        AddText(builder, 47, Typo.subtitle2, TextContent("4. MudTable — mesure de rendu"));
        // Single-selection chip set whose values 25, 100 and 500 flow into SetRowCount, which
        // rebuilds _Rows.
        builder.OpenComponent<MudChipSet<int>>(48);
        builder.AddComponentParameter(49, "SelectedValue", _RowCount);
        builder.AddComponentParameter(50, "SelectedValueChanged", EventCallback.Factory.Create<int>(this, SetRowCount));
        builder.AddComponentParameter(51, "SelectionMode", SelectionMode.SingleSelection);
        builder.AddComponentParameter(52, "CheckMark", true);
        builder.AddComponentParameter(53, "ChildContent", new RenderFragment(chips =>
        {
            AddValueChip(chips, 0, 25, "25");
            AddValueChip(chips, 1, 100, "100");
            AddValueChip(chips, 2, 500, "500");
        }));
        builder.CloseComponent();

        // Toggles MudTable's Virtualize parameter so the table's rendering can be compared with
        // virtualization on and off.
        AddSwitch(builder, 54, Color.Secondary, "Virtualisation", null, _Virtualize, value => _Virtualize = value);

        // _RenderMs is fixed after the first render, so changing the row count updates only the
        // line count, not the time.
        AddText(builder, 55, Typo.caption, new RenderFragment(caption =>
        {
            caption.AddContent(0, "Rendu de la page : ");
            caption.AddContent(1, _RenderMs);
            caption.AddContent(2, " ms · lignes affichées : ");
            caption.AddContent(3, _Rows.Count);
        }), "mb-2");

        // FixedHeader with a 60vh height keeps the header visible while rows scroll.
        // Breakpoint.None keeps the regular table layout at every screen width.
        builder.OpenComponent<MudTable<SpikeRow>>(56);
        builder.AddComponentParameter(57, "Items", _Rows);
        builder.AddComponentParameter(58, "Dense", true);
        builder.AddComponentParameter(59, "Hover", true);
        builder.AddComponentParameter(60, "Breakpoint", Breakpoint.None);
        builder.AddComponentParameter(61, "Virtualize", _Virtualize);
        builder.AddComponentParameter(62, "FixedHeader", true);
        builder.AddComponentParameter(63, "Height", "60vh");
        builder.AddComponentParameter(64, "Class", "mb-4");
        builder.AddComponentParameter(65, "HeaderContent", new RenderFragment(BuildTableHeader));
        builder.AddComponentParameter(66, "RowTemplate", new RenderFragment<SpikeRow>(BuildTableRow));
        builder.CloseComponent();

        AddText(builder, 67, Typo.subtitle2, TextContent("5. VirtualKeyboard (Blazor.Core)"));
        // Chooses the layout of the inline KeyboardInput below. Values come from the AddValueChip
        // calls typed on EVirtualKeyboardLayout.
        builder.OpenComponent<MudChipSet<EVirtualKeyboardLayout>>(68);
        builder.AddComponentParameter(69, "SelectionMode", SelectionMode.SingleSelection);
        builder.AddComponentParameter(70, "CheckMark", true);
        builder.AddComponentParameter(71, "SelectedValue", _KeyboardLayout);
        builder.AddComponentParameter(72, "SelectedValueChanged", EventCallback.Factory.Create<EVirtualKeyboardLayout>(this, value => _KeyboardLayout = value));
        builder.AddComponentParameter(73, "ChildContent", new RenderFragment(chips =>
        {
            AddValueChip(chips, 0, EVirtualKeyboardLayout.Azerty, "AZERTY");
            AddValueChip(chips, 1, EVirtualKeyboardLayout.Numeric, "Numérique");
            AddValueChip(chips, 2, EVirtualKeyboardLayout.Decimal, "Décimal");
        }));
        builder.CloseComponent();

        AddSwitch(builder, 74, Color.Secondary, "Touche entrée", null, _KeyboardNewLine, value => _KeyboardNewLine = value);

        AddText(builder, 75, Typo.caption, new RenderFragment(caption =>
        {
            caption.AddContent(0, "Dernière touche : ");
            caption.AddContent(1, _LastKey);
        }), "mb-1");

        builder.OpenComponent<KeyboardInput>(76);
        builder.AddComponentParameter(77, "Label", "Saisie / Input");
        builder.AddComponentParameter(78, "Layout", _KeyboardLayout);
        builder.AddComponentParameter(79, "AllowNewLine", _KeyboardNewLine);
        // Formats each reported press as its key followed by its text in French quotes, shown by
        // the caption above the input.
        builder.AddComponentParameter(80, "OnKeyPressed", EventCallback.Factory.Create<VirtualKeyPress>(this, p => _LastKey = $"{p.Key} « {p.Text} »"));
        builder.AddComponentParameter(81, "Class", "mb-4");
        builder.AddComponentParameter(82, "Value", _KeyboardValue);
        builder.AddComponentParameter(83, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _KeyboardValue = value));
        builder.CloseComponent();

        AddText(builder, 84, Typo.subtitle2, TextContent("6. Dialogues tactiles (Blazor.Core)"));
        // Two-column grid of dialog launchers. The class is defined by the style block emitted
        // right after it.
        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "spike-dialog-grid mb-4");
        AddButton(builder, 87, Variant.Filled, Color.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(EVirtualKeyboardLayout.Azerty)), "Texte");
        AddButton(builder, 88, Variant.Filled, Color.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(EVirtualKeyboardLayout.Numeric)), "PIN");
        AddButton(builder, 89, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _InfoVisible = true), "Message");
        AddButton(builder, 90, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _ConfirmVisible = true), "Confirmation");
        AddButton(builder, 91, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _ChoiceVisible = true), "Choix simple");
        AddButton(builder, 92, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _MultiVisible = true), "Choix multiple");
        AddButton(builder, 93, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _DateVisible = true), "Date");
        AddButton(builder, 94, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _TimeVisible = true), "Heure");
        AddButton(builder, 95, Variant.Outlined, null, EventCallback.Factory.Create<MouseEventArgs>(this, () => _DateTimeVisible = true), "Date et heure");
        builder.CloseElement();

        // Raw style markup emitted on every render. It is global CSS keyed only by the
        // spike-dialog-grid class name.
        builder.AddMarkupContent(96, "<style>\n    .spike-dialog-grid {\n        display: grid;\n        grid-template-columns: repeat(2, 1fr);\n        gap: 8px;\n    }\n</style>");

        // Information dialog with a single "Fermer" button, since ShowCancel is false. OnClose
        // clears its flag.
        builder.OpenComponent<TouchMessageDialog>(97);
        builder.AddComponentParameter(98, "Visible", _InfoVisible);
        builder.AddComponentParameter(99, "Title", "Ticket imprimé");
        builder.AddComponentParameter(100, "Message", "Le ticket a été envoyé à l'imprimante.");
        builder.AddComponentParameter(101, "Detail", "Caisse 1 · 3 exemplaires");
        builder.AddComponentParameter(102, "ShowCancel", false);
        builder.AddComponentParameter(103, "ConfirmText", "Fermer");
        builder.AddComponentParameter(104, "OnClose", EventCallback.Factory.Create(this, () => _InfoVisible = false));
        builder.CloseComponent();

        // Confirmation dialog: OnConfirm shows a warning snackbar, and OnClose clears the flag.
        builder.OpenComponent<TouchMessageDialog>(105);
        builder.AddComponentParameter(106, "Visible", _ConfirmVisible);
        builder.AddComponentParameter(107, "Title", "Annuler la commande ?");
        builder.AddComponentParameter(108, "Message", "Les articles saisis seront perdus.");
        builder.AddComponentParameter(109, "ConfirmText", "Annuler la commande");
        builder.AddComponentParameter(110, "CancelText", "Revenir");
        builder.AddComponentParameter(111, "OnConfirm", EventCallback.Factory.Create(this, () => Snackbar.Add("Commande annulée", Severity.Warning)));
        builder.AddComponentParameter(112, "OnClose", EventCallback.Factory.Create(this, () => _ConfirmVisible = false));
        builder.CloseComponent();

        // Value is DateTime.Now evaluated at each render. MinuteStep 5 sets the minute step of the
        // picker.
        builder.OpenComponent<TouchDateTimeDialog>(113);
        builder.AddComponentParameter(114, "Visible", _DateTimeVisible);
        builder.AddComponentParameter(115, "Title", "Rendez-vous");
        builder.AddComponentParameter(116, "Mode", EDateTimeDialogMode.DateAndTime);
        builder.AddComponentParameter(117, "Value", DateTime.Now);
        builder.AddComponentParameter(118, "MinuteStep", 5);
        builder.AddComponentParameter(119, "OnSubmit", EventCallback.Factory.Create<DateTime>(this, d => Snackbar.Add($"Rendez-vous : {d:dd/MM/yyyy HH:mm}", Severity.Info)));
        builder.AddComponentParameter(120, "OnClose", EventCallback.Factory.Create(this, () => _DateTimeVisible = false));
        builder.CloseComponent();

        // Multiple choice over S_Allergens in two columns, limited to two selections. Submit goes
        // to OnMultiSubmit and cancel only hides the dialog.
        builder.OpenComponent<TouchChoiceDialog>(121);
        builder.AddComponentParameter(122, "Visible", _MultiVisible);
        builder.AddComponentParameter(123, "Title", "Allergènes");
        builder.AddComponentParameter(124, "Message", "Deux au maximum");
        builder.AddComponentParameter(125, "Options", S_Allergens);
        builder.AddComponentParameter(126, "ColumnCount", 2);
        builder.AddComponentParameter(127, "Multiple", true);
        builder.AddComponentParameter(128, "MaxSelection", 2);
        builder.AddComponentParameter(129, "OnCancel", EventCallback.Factory.Create(this, () => _MultiVisible = false));
        builder.AddComponentParameter(130, "OnSubmit", EventCallback.Factory.Create<IReadOnlyList<ChoiceOption>>(this, OnMultiSubmit));
        builder.CloseComponent();

        // Date-only picker starting at today. It shows the chosen date as dd/MM/yyyy.
        builder.OpenComponent<TouchDateTimeDialog>(131);
        builder.AddComponentParameter(132, "Visible", _DateVisible);
        builder.AddComponentParameter(133, "Title", "Date de livraison");
        builder.AddComponentParameter(134, "Mode", EDateTimeDialogMode.Date);
        builder.AddComponentParameter(135, "Value", DateTime.Today);
        builder.AddComponentParameter(136, "OnSubmit", EventCallback.Factory.Create<DateTime>(this, d => Snackbar.Add($"Date : {d:dd/MM/yyyy}", Severity.Info)));
        builder.AddComponentParameter(137, "OnClose", EventCallback.Factory.Create(this, () => _DateVisible = false));
        builder.CloseComponent();

        // Time-only picker in 15-minute steps, starting from the current time at render.
        builder.OpenComponent<TouchDateTimeDialog>(138);
        builder.AddComponentParameter(139, "Visible", _TimeVisible);
        builder.AddComponentParameter(140, "Title", "Heure de retrait");
        builder.AddComponentParameter(141, "Mode", EDateTimeDialogMode.Time);
        builder.AddComponentParameter(142, "Value", DateTime.Now);
        builder.AddComponentParameter(143, "MinuteStep", 15);
        builder.AddComponentParameter(144, "OnSubmit", EventCallback.Factory.Create<DateTime>(this, d => Snackbar.Add($"Heure : {d:HH:mm}", Severity.Info)));
        builder.AddComponentParameter(145, "OnClose", EventCallback.Factory.Create(this, () => _TimeVisible = false));
        builder.CloseComponent();

        // Single choice over S_SalesModes. ConfirmOnSelect submits on the first tap, and
        // OnChoiceSubmit hides the dialog.
        builder.OpenComponent<TouchChoiceDialog>(146);
        builder.AddComponentParameter(147, "Visible", _ChoiceVisible);
        builder.AddComponentParameter(148, "Title", "Mode de vente");
        builder.AddComponentParameter(149, "Message", "Choisissez comment la commande est servie");
        builder.AddComponentParameter(150, "Options", S_SalesModes);
        builder.AddComponentParameter(151, "ColumnCount", 2);
        builder.AddComponentParameter(152, "ConfirmOnSelect", true);
        builder.AddComponentParameter(153, "OnCancel", EventCallback.Factory.Create(this, () => _ChoiceVisible = false));
        builder.AddComponentParameter(154, "OnSubmit", EventCallback.Factory.Create<IReadOnlyList<ChoiceOption>>(this, OnChoiceSubmit));
        builder.CloseComponent();

        // Keyboard dialog whose settings all follow _DialogPin. For example, "PIN" (Numeric) gives
        // 4 masked characters with auto-confirm at the fourth, while "Texte" (Azerty) gives up to
        // 40 visible characters.
        builder.OpenComponent<VirtualKeyboardDialog>(155);
        builder.AddComponentParameter(156, "Visible", _DialogVisible);
        builder.AddComponentParameter(157, "Title", _DialogPin ? "Code confidentiel" : "Nom du client");
        builder.AddComponentParameter(158, "Message", _DialogPin ? "Saisissez les 4 chiffres" : "Saisissez le nom à afficher sur le ticket");
        builder.AddComponentParameter(159, "Layout", _DialogLayout);
        builder.AddComponentParameter(160, "MaxLength", _DialogPin ? 4 : 40);
        builder.AddComponentParameter(161, "IsPassword", _DialogPin);
        builder.AddComponentParameter(162, "ConfirmOnMaxLength", _DialogPin);
        builder.AddComponentParameter(163, "OnCancel", EventCallback.Factory.Create(this, () => _DialogVisible = false));
        builder.AddComponentParameter(164, "OnSubmit", EventCallback.Factory.Create<string>(this, OnDialogSubmit));
        builder.CloseComponent();
    }

    /// <summary>
    /// Four header cells in the same order as the four cells of BuildTableRow. The first is empty
    /// because the image column has no title.
    /// </summary>
    private static void BuildTableHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(0);
        builder.CloseComponent();
        AddSortableHeader(builder, 1, "Produit", row => row.Name);
        AddSortableHeader(builder, 2, "Prix", row => row.Price);
        builder.OpenComponent<MudTh>(3);
        builder.AddComponentParameter(4, "ChildContent", TextContent("Stock"));
        builder.CloseComponent();
    }

    /// <summary>
    /// The SortBy delegate returns object, so Price (decimal) is boxed. Each header is wrapped in a
    /// region so its inner sequence numbers start at 0.
    /// </summary>
    private static void AddSortableHeader(RenderTreeBuilder builder, int sequence, string text, Func<SpikeRow, object> sortBy)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", new RenderFragment(cell =>
        {
            cell.OpenComponent<MudTableSortLabel<SpikeRow>>(0);
            cell.AddComponentParameter(1, "SortBy", sortBy);
            cell.AddComponentParameter(2, "ChildContent", TextContent(text));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns one fragment per row that captures the row. Cells use sequences 0, 2, 4 and 6, with
    /// their parameters on the odd numbers in between.
    /// </summary>
    private static RenderFragment BuildTableRow(SpikeRow row) => builder =>
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "ChildContent", new RenderFragment(cell =>
        {
            cell.OpenComponent<MudImage>(0);
            cell.AddComponentParameter(1, "Src", row.Image);
            cell.AddComponentParameter(2, "Width", 40);
            cell.AddComponentParameter(3, "Height", 40);
            cell.AddComponentParameter(4, "ObjectFit", ObjectFit.Cover);
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(2);
        builder.AddComponentParameter(3, "ChildContent", TextContent(row.Name));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(4);
        // Price text comes from the application's SystemConfig.FormatAmount rather than a local
        // format string.
        builder.AddComponentParameter(5, "ChildContent", new RenderFragment(cell => cell.AddContent(0, Brimera.ApplicationObjects.SystemConfig.FormatAmount(row.Price))));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(6);
        builder.AddComponentParameter(7, "ChildContent", new RenderFragment(cell =>
        {
            cell.OpenComponent<MudChip<string>>(0);
            cell.AddComponentParameter(1, "Size", Size.Small);
            // Success colour only above 10. For example, stock 11 is green and stock 10 is red.
            cell.AddComponentParameter(2, "Color", row.Stock > 10 ? Color.Success : Color.Error);
            cell.AddComponentParameter(3, "ChildContent", new RenderFragment(chip => chip.AddContent(0, row.Stock)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Wraps a plain string as a RenderFragment. A null text renders nothing.
    /// </summary>
    private static RenderFragment TextContent(string? text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// Adds a MudText in its own region. The Class parameter is added only when cssClass is not
    /// null; skipping sequence 2 is allowed because sequence numbers need only be unique and
    /// increasing.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, RenderFragment content, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", typo);
        if (cssClass != null)
        {
            builder.AddComponentParameter(2, "Class", cssClass);
        }
        builder.AddComponentParameter(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds a coloured MudChip&lt;string&gt; showing text, used by the flex-gap demo.
    /// </summary>
    private static void AddColorChip(RenderTreeBuilder builder, int sequence, Color color, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudChip<string>>(0);
        builder.AddComponentParameter(1, "Color", color);
        builder.AddComponentParameter(2, "ChildContent", TextContent(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Generic chip whose Value must match the type of the enclosing MudChipSet&lt;T&gt; for
    /// selection to work, such as int for row counts or EVirtualKeyboardLayout for layouts.
    /// </summary>
    private static void AddValueChip<T>(RenderTreeBuilder builder, int sequence, T value, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudChip<T>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "Size", Size.Small);
        builder.AddComponentParameter(3, "ChildContent", TextContent(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds a select item whose value also serves as its displayed text, because no child content
    /// is given.
    /// </summary>
    private static void AddSelectItem(RenderTreeBuilder builder, int sequence, string value)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSelectItem<string>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Instance method, unlike the other helpers, because EventCallback.Factory needs this as
    /// receiver so the page re-renders after setValue runs.
    /// </summary>
    private void AddSwitch(RenderTreeBuilder builder, int sequence, Color color, string label, string? cssClass, bool value, Action<bool> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSwitch<bool>>(0);
        builder.AddComponentParameter(1, "Color", color);
        builder.AddComponentParameter(2, "Label", label);
        if (cssClass != null)
        {
            builder.AddComponentParameter(3, "Class", cssClass);
        }
        builder.AddComponentParameter(4, "Value", value);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Color is optional: when null, no Color parameter is passed and MudButton keeps its default.
    /// </summary>
    private static void AddButton(RenderTreeBuilder builder, int sequence, Variant variant, Color? color, EventCallback<MouseEventArgs> onClick, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Variant", variant);
        if (color.HasValue)
        {
            builder.AddComponentParameter(2, "Color", color.Value);
        }
        builder.AddComponentParameter(3, "OnClick", onClick);
        builder.AddComponentParameter(4, "ChildContent", TextContent(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Immutable row model used both for table items and for the sort delegates.
    /// </summary>
    private record SpikeRow(string Name, decimal Price, int Stock, string Image);
}
