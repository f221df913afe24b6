/*
 * Shows a small modal that lets the user pick the separator for a customer CSV export and hands
 * the choice back to the caller. AskAsync opens it through MudBlazor's dialog service and waits
 * for it to close. The radio group is bound to _Separator, and the Export button closes the dialog
 * with that value as its result.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

[Authorize]
public class CsvSeparatorDialog : ComponentBase
{
    [CascadingParameter] IMudDialogInstance? MudDialog { get; set; }

    // "static": Enables opening from the host component without markup.
    public static async Task<string?> AskAsync(IDialogService dialogService)
    {
        // The empty title is passed because TitleContent below supplies the localized heading.
        var result = await (await dialogService.ShowAsync<CsvSeparatorDialog>(string.Empty, new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraSmall,
            FullWidth = true,
            CloseOnEscapeKey = true
        })).Result;
        // A cancelled dialog yields null, including one closed with Escape. So does result data
        // that is not a string. Otherwise the chosen separator string is returned.
        return result is { Canceled: false } ? result.Data as string : null;
    }

    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Index 2 selects the entry that SeparatorLabels shows as ";", so that option is preselected.
    /// </summary>
    private string _Separator = CustomerCsv.Separators[2];

    /// <summary>
    /// Labels pair with CustomerCsv.Separators by position: label i names Separators[i]. Both
    /// arrays must keep the same order, and Separators needs at least three entries.
    /// </summary>
    private static readonly string[] SeparatorLabels = ["TAB", ",", ";"];

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudBlazor.MudDialog>(0);
        __builder.AddComponentParameter(1, "ContentClass", "pa-2");
        __builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, (string)L["ChooseSeparator"])));
            title.CloseComponent();
        }));
        __builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudRadioGroup<string>>(8);
            content.AddComponentParameter(9, "Value", _Separator);
            content.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Separator = value));
            content.AddAttribute(11, "ChildContent", (RenderFragment)(radios =>
            {
                // Every radio reuses sequence numbers 12–16, since they mark one source position
                // that the renderer diffs per iteration.
                for (var i = 0; i < SeparatorLabels.Length; i++)
                {
                    var label = SeparatorLabels[i];
                    // Whitespace is inserted only between radios, never before the first one.
                    if (i > 0)
                        radios.AddMarkupContent(12, "\r\n            ");
                    radios.OpenComponent<MudRadio<string>>(13);
                    radios.AddComponentParameter(14, "Value", CustomerCsv.Separators[i]);
                    radios.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, label)));
                    radios.CloseComponent();
                }
            }));
            content.CloseComponent();
        }));
        __builder.AddAttribute(17, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(18);
            actions.AddComponentParameter(19, "CanSave", true);
            // Reads _Separator at click time, so the last radio selection is returned. MudDialog
            // is cascaded only when the component is shown as a dialog, as AskAsync does.
            actions.AddComponentParameter(20, "OnSave", EventCallback.Factory.Create(this, () => MudDialog!.Close(DialogResult.Ok(_Separator))));
            actions.AddComponentParameter(21, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog!.Cancel()));
            actions.AddComponentParameter(22, "SaveLabel", (string)L["Export"]);
            actions.AddComponentParameter(23, "CancelLabel", (string)L["Cancel"]);
            actions.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
