/*
 * Shows a dialog that collects one value for a bulk assignment and picks its editor from Field: a
 * text box for "Square", a sales-type select, a plan-image picker, a print-profile select, or a
 * non-negative numeric field for any other name. Each editor writes into one of three private
 * fields. Apply packs all three into a BulkValue and closes the cascaded dialog with it, while
 * Cancel closes without a value. The parent must supply Field and, for the two selects, the
 * SalesTypes or Profils to list. CanApply gates the Apply button and is read again on each render
 * after an editor change.
 */
using System;
using System.Collections.Generic;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// Modal value picker of the bulk-assignment toolbar. The field to assign is chosen by the parent; Apply closes with a
/// <see cref="BulkValue"/>.
/// </summary>
[Authorize]
public partial class BulkValuePrompt : ComponentBase
{
    /// <summary>Value for the bulk assignment of one field (square, sales type, image, print profile or number).</summary>
    internal sealed record BulkValue(string? Text, Guid? TypeId, int? Number);

    /// <summary>
    /// Cascaded by MudBlazor when the component is shown through the dialog service; both Apply and
    /// Cancel close the dialog through this instance.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// Chooses both the editor and the localization keys, and in the numeric case Field itself is
    /// the label key; every name other than Square, Type, Image and Profile falls to the numeric
    /// editor.
    /// </summary>
    [Parameter, EditorRequired] public string Field { get; set; } = string.Empty;

    /// <summary>
    /// Options for the "Type" editor; each item's value is its SalesTypeId.
    /// </summary>
    [Parameter] public IReadOnlyList<SalesType> SalesTypes { get; set; } = [];

    /// <summary>
    /// Options for the "Profile" editor; a profile whose Id is null or empty is listed under the
    /// localized "Default" label.
    /// </summary>
    [Parameter] public IReadOnlyList<PreparationProfil> Profils { get; set; } = [];

    [Inject] private IStringLocalizer<ReferentialsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Only the field bound to the shown editor changes, so the BulkValue carries one meaningful
    /// member; for "Type", for example, it is (null, id, null).
    /// </summary>
    private string? _Text;
    private Guid? _TypeId;
    private int? _Number;

    protected override void OnInitialized()
    {
        // Square starts at an empty string rather than null, so applying without typing sends ""
        // for the square; Image and Profile start at null.
        _Text = Field == "Square" ? string.Empty : null;
    }

    /// <summary>
    /// Square, Image and Profile apply even empty (they clear the field); Type and the numbers
    /// need a value, since a null one leaves the rows unchanged.
    /// </summary>
    private bool CanApply => Field switch
    {
        "Square" or "Image" or "Profile" => true,
        "Type" => _TypeId is not null,
        _ => _Number is not null
    };

    private void Apply()
    {
        // Sends all three fields as they stand; the Ok result goes to whoever awaits the dialog,
        // while the Cancel action yields a canceled result instead.
        MudDialog.Close(DialogResult.Ok(new BulkValue(_Text, _TypeId, _Number)));
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can diff frames; inside the
    /// foreach loops the same numbers repeat for every item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            // The title key is "BulkAssign" + Field, for example "BulkAssignSquare".
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["BulkAssign" + Field].Value)));
            title.CloseComponent();
        }));
        builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            switch (Field)
            {
                case "Square":
                    content.OpenComponent<MudTextField<string>>(8);
                    content.AddComponentParameter(9, "Label", L["Square"].Value);
                    content.AddComponentParameter(10, "MaxLength", 100);
                    // Immediate pushes each keystroke into _Text, so Apply sees the current text
                    // without waiting for the field to lose focus.
                    content.AddComponentParameter(11, "Immediate", true);
                    content.AddComponentParameter(12, "Variant", Variant.Outlined);
                    content.AddComponentParameter(13, "Margin", Margin.Dense);
                    content.AddComponentParameter(14, "Value", _Text);
                    // Creating the callback with this as receiver re-renders the component after
                    // the change, which re-evaluates CanApply for the action buttons.
                    content.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Text = value));
                    content.CloseComponent();
                    break;
                case "Type":
                    content.OpenComponent<MudSelect<Guid?>>(16);
                    content.AddComponentParameter(17, "Label", L["SalesType"].Value);
                    content.AddComponentParameter(18, "Variant", Variant.Outlined);
                    content.AddComponentParameter(19, "Margin", Margin.Dense);
                    content.AddComponentParameter(20, "Value", _TypeId);
                    content.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => _TypeId = value));
                    content.AddAttribute(22, "ChildContent", (RenderFragment)(items =>
                    {
                        foreach (SalesType type in SalesTypes)
                        {
                            items.OpenComponent<MudSelectItem<Guid?>>(23);
                            // Cast to Guid? so the item value matches the select's Guid? type and
                            // can be compared with _TypeId.
                            items.AddComponentParameter(24, "Value", (Guid?)type.SalesTypeId);
                            items.AddAttribute(25, "ChildContent", (RenderFragment)(item => item.AddContent(26, type.Name)));
                            items.CloseComponent();
                        }
                    }));
                    content.CloseComponent();
                    break;
                case "Image":
                    content.OpenComponent<PlanImageSelect>(27);
                    content.AddComponentParameter(28, "Value", _Text);
                    content.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Text = value));
                    content.CloseComponent();
                    break;
                case "Profile":
                    content.OpenComponent<MudSelect<string>>(30);
                    content.AddComponentParameter(31, "Label", L["PrintProfile"].Value);
                    content.AddComponentParameter(32, "Variant", Variant.Outlined);
                    content.AddComponentParameter(33, "Margin", Margin.Dense);
                    content.AddComponentParameter(34, "Value", _Text);
                    content.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Text = value));
                    content.AddAttribute(36, "ChildContent", (RenderFragment)(items =>
                    {
                        foreach (PreparationProfil profil in Profils)
                        {
                            items.OpenComponent<MudSelectItem<string>>(37);
                            items.AddComponentParameter(38, "Value", profil.Id);
                            items.AddAttribute(39, "ChildContent", (RenderFragment)(item =>
                                item.AddContent(40, string.IsNullOrEmpty(profil.Id) ? L["Default"].Value : profil.FullDisplayName)));
                            items.CloseComponent();
                        }
                    }));
                    content.CloseComponent();
                    break;
                default:
                    content.OpenComponent<MudNumericField<int?>>(41);
                    content.AddComponentParameter(42, "Label", L[Field].Value);
                    // Min 0 keeps typed numbers non-negative; clearing the field leaves _Number
                    // null, which disables Apply.
                    content.AddComponentParameter(43, "Min", (int?)0);
                    content.AddComponentParameter(44, "Immediate", true);
                    content.AddComponentParameter(45, "Variant", Variant.Outlined);
                    content.AddComponentParameter(46, "Margin", Margin.Dense);
                    content.AddComponentParameter(47, "Value", _Number);
                    content.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => _Number = value));
                    content.CloseComponent();
                    break;
            }
        }));
        builder.AddAttribute(49, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(50);
            // Read on every render, so the button follows the edits made through the callbacks
            // above.
            actions.AddComponentParameter(51, "CanSave", CanApply);
            // Nothing is awaited before closing, so the actions are never shown busy.
            actions.AddComponentParameter(52, "Busy", false);
            actions.AddComponentParameter(53, "OnSave", EventCallback.Factory.Create(this, Apply));
            actions.AddComponentParameter(54, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actions.AddComponentParameter(55, "SaveLabel", L["Apply"].Value);
            actions.AddComponentParameter(56, "CancelLabel", L["Cancel"].Value);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
