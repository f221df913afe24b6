/*
 * Shows the back-office list of labels loaded from LabelApiService, sorted by code, with a keyword
 * search, a translation dialog for each label and a menu to reinitialise, reload or reassign
 * labels. The render tree is built by hand: BuildRenderTree wraps BuildContent, which shows a
 * progress bar, an error panel or BuildList depending on _Loading and _LoadError. LoadAsync is the
 * only method that fills _Labels and resets both flags. ReInit, the refresh item and the retry
 * button call it, and Edit calls it after the dialog reports a change. The search box writes
 * _Keyword, and Filtered derives the visible list from it on each render.
 */
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Labels;

/// <summary>
/// BackOffice — liste des libellés et traductions par langue.
/// </summary>
[Authorize]
[Route("/products/labels")]
public class LabelList : ComponentBase
{
    /// <summary>
    /// Inline icon markup strings, passed unchanged as the Icon, StartIcon and AdornmentIcon
    /// parameters of the components built below.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string AssignIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,7h-9v2h9V7z M22,15h-9v2h9V15z M5.54,11L2,7.46l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,11z M5.54,19L2,15.46 l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,19z\"/>";
    private const string ReInitIcon = "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><g><path d=\"M12,5V2L8,6l4,4V7c3.31,0,6,2.69,6,6c0,2.97-2.17,5.43-5,5.91v2.02c3.95-0.49,7-3.85,7-7.93C20,8.58,16.42,5,12,5z\"/><path d=\"M6,13c0-1.65,0.67-3.15,1.76-4.24L6.34,7.34C4.9,8.79,4,10.79,4,13c0,4.08,3.05,7.44,7,7.93v-2.02 C8.17,18.43,6,15.97,6,13z\"/></g></g>";
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";
    private const string EmptyIcon = "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><g><path d=\"M21.41,11.41l-8.83-8.83C12.21,2.21,11.7,2,11.17,2H4C2.9,2,2,2.9,2,4v7.17c0,0.53,0.21,1.04,0.59,1.41l8.83,8.83 c0.78,0.78,2.05,0.78,2.83,0l7.17-7.17C22.2,13.46,22.2,12.2,21.41,11.41z M12.83,20L4,11.17V4h7.17L20,12.83L12.83,20z\"/><circle cx=\"6.5\" cy=\"6.5\" r=\"1.5\"/></g></g>";

    [Inject] private NavigationOrchestratorService Navigation { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    /// <summary>
    /// Used only after a successful reinitialisation, to record that label data changed.
    /// </summary>
    [Inject] private BackOfficeChanges Changes { get; set; }
    [Inject] private LabelApiService LabelApiService { get; set; }
    [Inject] private IStringLocalizer<ProductsText> L { get; set; }
    [Inject] private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Sorted by Code after each successful load. A failed load leaves the previous contents in
    /// place.
    /// </summary>
    private List<Label> _Labels = new();
    private string _Keyword;
    /// <summary>
    /// Starts as true so the first render, before OnInitializedAsync completes, shows the progress
    /// bar instead of an empty list.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Non-null only after a failed load. While _Loading is false, it switches the page to the
    /// error panel.
    /// </summary>
    private string _LoadError;

    /// <summary>
    /// Recomputed on every read, so callers that need the same list twice (BuildList, Edit) read it
    /// once into a local.
    /// </summary>
    private List<Label> Filtered
    {
        get
        {
            // Surrounding spaces are ignored, so " tva " searches for "tva" and would match a Code
            // of "TVA20" case-insensitively.
            string keyword = _Keyword?.Trim();
            // With no keyword, the backing list itself is returned, not a copy. A label whose Name
            // or Code is null simply fails that half of the test.
            return string.IsNullOrEmpty(keyword)
                ? _Labels
                : _Labels
                    .Where(l => (l.Name?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false)
                                || (l.Code?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false))
                    .ToList();
        }
    }

    protected override Task OnInitializedAsync()
        => LoadAsync();

    private async Task LoadAsync()
    {
        // Clearing the error first means a retry goes back to the progress bar, not the old error
        // message.
        _Loading = true;
        _LoadError = null;
        var result = await LabelApiService.GetLabelsApiAsync();
        if (result.IsSuccess)
        {
            // A successful result with null Data gives an empty list. Ordinal ordering puts "B10"
            // before "a1" because uppercase letters sort first.
            _Labels = (result.Data ?? Array.Empty<Label>()).OrderBy(l => l.Code, StringComparer.Ordinal).ToList();
        }
        else
        {
            _LoadError = ApiMessages.ForDisplay(result.ErrorMessage);
        }
        // Reset on both branches, so the menu and the list become usable again even after a
        // failure.
        _Loading = false;
    }

    private async Task Edit(Label label)
    {
        if (label == null)
            return;

        // The dialog gets the visible list and the label's position in it, so it works on the same
        // subset the user was browsing.
        var filtered = Filtered;
        // The list is reloaded only when the dialog returns true. Otherwise the current data is
        // kept.
        if (await LabelTranslationDialog.OpenAsync(DialogService, filtered, filtered.IndexOf(label)))
            await LoadAsync();
    }

    private async Task ReInit()
    {
        // The message box yields a nullable bool: null when it is dismissed without a choice.
        var confirm = await DialogService.ShowMessageBoxAsync(
            L["Confirm"],
            L["ReInitLabelsConfirm"],
            yesText: L["Yes"], cancelText: L["No"]);

        // Comparing with true treats both No and dismissal as a cancel.
        if (confirm != true)
            return;

        // Setting this before the call hides the list and disables the options menu, which blocks
        // a second reinitialisation while the first is in progress.
        _Loading = true;
        var result = await LabelApiService.ReInitLabelsApiAsync();
        if (result.IsSuccess)
        {
            // On failure, no change is marked and only a snackbar reports the error.
            Changes.Mark(ETransferConfigDataFlag.Labels);
        }
        else
        {
            Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
        }
        // Runs on both outcomes. It reloads the list and is also what sets _Loading back to false.
        await LoadAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor uses to diff renders. They must stay
        // unique and unchanged across the helper methods, which is why the gaps are left as they
        // are.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["LabelsTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();

        // Emitted after the content, at its own sequence number, whatever state the page is in.
        builder.OpenComponent<ListStyles>(84);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(6);
        builder.AddComponentParameter(7, "Title", L["LabelsTitle"].Value);
        builder.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(9);
            left.AddComponentParameter(10, "Icon", BackIcon);
            left.AddComponentParameter(11, "Label", L["Back"].Value);
            left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddAttribute(13, "RightSection", (RenderFragment)BuildOptionsMenu);
        builder.CloseComponent();

        // Loading takes priority over an error, and an error takes priority over the list.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(32);
            builder.AddComponentParameter(33, "Color", Color.Primary);
            builder.AddComponentParameter(34, "Indeterminate", true);
            builder.CloseComponent();
        }
        else if (_LoadError != null)
        {
            builder.OpenComponent<MudStack>(35);
            builder.AddComponentParameter(36, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(37, "Spacing", 4);
            builder.AddComponentParameter(38, "Class", "pa-8");
            builder.AddAttribute(39, "ChildContent", (RenderFragment)BuildLoadError);
            builder.CloseComponent();
        }
        else
        {
            BuildList(builder);
        }
    }

    private void BuildOptionsMenu(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeaderMenu>(14);
        builder.AddComponentParameter(15, "Label", L["Options"].Value);
        // While a load or reinitialisation is running, all three menu actions are unavailable.
        builder.AddComponentParameter(16, "Disabled", _Loading);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<HeaderMenuItem>(18);
            menu.AddComponentParameter(19, "Icon", AssignIcon);
            menu.AddComponentParameter(20, "Label", L["AssignLabels"].Value);
            // Navigates away without changing this page's state.
            menu.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo("products/labels/assignment")));
            menu.CloseComponent();

            menu.OpenComponent<HeaderMenuItem>(23);
            menu.AddComponentParameter(24, "Icon", ReInitIcon);
            menu.AddComponentParameter(25, "Label", L["ReInitLabels"].Value);
            menu.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create(this, ReInit));
            menu.CloseComponent();

            menu.OpenComponent<HeaderMenuItem>(28);
            menu.AddComponentParameter(29, "Icon", RefreshIcon);
            menu.AddComponentParameter(30, "Label", L["RefreshList"].Value);
            menu.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
            menu.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildLoadError(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(40);
        builder.AddComponentParameter(41, "Typo", Typo.h6);
        builder.AddComponentParameter(42, "Color", Color.Error);
        builder.AddAttribute(43, "ChildContent", (RenderFragment)(text => text.AddContent(44, L["PosUnreachable"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(46);
        builder.AddComponentParameter(47, "Typo", Typo.body1);
        builder.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddContent(49, _LoadError)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(51);
        builder.AddComponentParameter(52, "Variant", Variant.Filled);
        builder.AddComponentParameter(53, "Color", Color.Primary);
        builder.AddComponentParameter(54, "StartIcon", RefreshIcon);
        builder.AddComponentParameter(55, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
        builder.AddAttribute(56, "ChildContent", (RenderFragment)(text => text.AddContent(57, L["Retry"].Value)));
        builder.CloseComponent();
    }

    private void BuildList(RenderTreeBuilder builder)
    {
        // Computed once so that the empty check, the cards and the dialog index all use the same
        // list.
        var filtered = Filtered;

        builder.OpenComponent<MudTextField<string>>(58);
        builder.AddComponentParameter(59, "Placeholder", L["LabelSearch"].Value);
        builder.AddComponentParameter(60, "Adornment", Adornment.Start);
        builder.AddComponentParameter(61, "AdornmentIcon", SearchIcon);
        // With Immediate set, ValueChanged fires on each keystroke, so the list refilters as the
        // user types.
        builder.AddComponentParameter(62, "Immediate", true);
        builder.AddComponentParameter(63, "Clearable", true);
        builder.AddComponentParameter(64, "Variant", Variant.Outlined);
        builder.AddComponentParameter(65, "Margin", Margin.Dense);
        builder.AddComponentParameter(66, "Class", "mx-2 mt-1");
        builder.AddComponentParameter(67, "Value", _Keyword);
        builder.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Keyword = value));
        builder.CloseComponent();

        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "bo-list");
        // When there is no match, only the empty placeholder renders, because the loop below then
        // has nothing to add.
        if (filtered.Count == 0)
        {
            builder.OpenComponent<ListEmpty>(72);
            builder.AddComponentParameter(73, "Icon", EmptyIcon);
            builder.AddComponentParameter(74, "Text", L["NoLabelFound"].Value);
            builder.CloseComponent();
        }
        foreach (var label in filtered)
        {
            // Captures the label for this card's click handler.
            var item = label;
            builder.OpenComponent<ListCard>(75);
            // A name that is blank or only spaces falls back to the localized placeholder, and the
            // code stays as the subtitle.
            builder.AddComponentParameter(76, "Title", string.IsNullOrWhiteSpace(item.Name) ? L["NoLabel"].Value : item.Name);
            builder.AddComponentParameter(77, "Subtitle", item.Code);
            builder.AddComponentParameter(78, "OnClick", EventCallback.Factory.Create(this, () => Edit(item)));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "bo-footer");
        // Counts all loaded labels, not the filtered ones. With 120 loaded and 3 matching, the
        // footer still shows 120.
        builder.AddContent(82, L["Total", _Labels.Count].Value);
        builder.CloseElement();
    }
}
