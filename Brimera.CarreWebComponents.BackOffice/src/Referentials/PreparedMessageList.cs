/*
 * Page listing the question-and-answer prepared messages inside a ConfigList, with one ListCard
 * per message; clicking a card or the new button calls OpenAsync. OpenAsync opens
 * ReferenceEditDialog with a save callback, plus a delete callback when the message already
 * exists, and each callback calls the reference-data API. When the dialog reports success, the
 * change is marked under the PreparedMessage flag and the list reloads through the component
 * reference captured while rendering.
 */
namespace Brimera.CarreWebComponents.BackOffice.Referentials;

using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

[Authorize]
[Route("/products/prepared-messages")]
public class PreparedMessageList : ComponentBase
{
    #region parameters / dependency injection

    [Inject]
    private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private BackOfficeChanges Changes { get; set; } = null!;
    [Inject]
    private ReferenceDataApiService ReferenceData { get; set; } = null!;
    [Inject]
    private IStringLocalizer<ReferentialsText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion parameters / dependency injection

    #region private members

    private ConfigList<PreparedMessage> _List = null!;

    #endregion private members

    #region public operations

    /// <summary>
    /// A null message means creation, and the dialog then offers no delete callback, so only
    /// existing messages can be removed.
    /// </summary>
    private async Task OpenAsync(PreparedMessage? message)
    {
        // An existing message is serialized and deserialized, and the dialog edits the object this
        // produces rather than the list item, so a failed or cancelled edit leaves the displayed
        // card unchanged.
        PreparedMessage edited = message is null
            ? new PreparedMessage { Type = EPreparedMessageType.QuestionAnswer }
            : ObjectHelper.DeserializeObject<PreparedMessage>(ObjectHelper.SerializeObject(message, false)!, false)!;
        bool isNew = message is null;
        // The dialog title is the localized new-message label for creation and the current text
        // otherwise; the description field stays hidden, so the save lambda ignores its second
        // argument.
        if (await ReferenceEditDialog.ShowAsync(DialogService, isNew ? L["NewPreparedMessage"] : edited.Message, L["Message"],
            edited.Message, null, false,
            async (text, _) =>
            {
                edited.Message = text;
                var result = isNew
                    ? await ReferenceData.CreatePreparedMessageApiAsync(edited)
                    : await ReferenceData.UpdatePreparedMessageApiAsync(edited);
                return ReferenceEditDialog.Refusal(result);
            },
            isNew ? null : async () => ReferenceEditDialog.Refusal(await ReferenceData.DeletePreparedMessageApiAsync(edited.PreparedMessageId))))
        {
            // This runs only when ShowAsync returns true, meaning a save or delete succeeded; a
            // cancel leaves the list untouched.
            Changes.Mark(ETransferConfigDataFlag.PreparedMessage, null);
            await _List.ReloadAsync();
        }
    }

    #endregion public operations

    #region event / overrides

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigList<PreparedMessage>>(0);
        builder.AddComponentParameter(1, "Title", (string)L["PreparedMessagesTitle"]);
        builder.AddComponentParameter(2, "Flags", ETransferConfigDataFlag.PreparedMessage);
        builder.AddComponentParameter(3, "TotalKey", "TotalMessages");
        // Only QuestionAnswer messages whose text is not exactly "-" are listed; a null
        // PreparedMessages collection yields null rather than an empty sequence.
        builder.AddComponentParameter(4, "Select", new Func<ConfigObject, IEnumerable<PreparedMessage>?>(config =>
            config.PreparedMessages?.Where(m => m.Type == EPreparedMessageType.QuestionAnswer && m.Message != "-")));
        builder.AddComponentParameter(5, "EmptyText", (string)L["NoPreparedMessage"]);
        builder.AddComponentParameter(6, "EmptyIcon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M4 4h16v12H5.17L4 17.17V4m0-2c-1.1 0-1.99.9-1.99 2L2 22l4-4h14c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2H4zm2 10h12v2H6v-2zm0-3h12v2H6V9zm0-3h12v2H6V6z\"/>");
        builder.AddComponentParameter(7, "SearchText", new Func<PreparedMessage, string>(m => m.Message));
        // Sorting uses the current culture and ignores case, so "b" and "B" sort together.
        builder.AddComponentParameter(8, "Sort", new Func<IEnumerable<PreparedMessage>, IEnumerable<PreparedMessage>>(items =>
            items.OrderBy(m => m.Message, StringComparer.CurrentCultureIgnoreCase)));
        builder.AddComponentParameter(9, "OnNew", EventCallback.Factory.Create(this, () => OpenAsync(null)));
        builder.AddComponentParameter(10, "NewLabel", (string)L["NewPreparedMessage"]);
        builder.AddAttribute(11, "Card", (RenderFragment<PreparedMessage>)(message => card =>
        {
            card.OpenComponent<ListCard>(12);
            card.AddComponentParameter(13, "Title", message.Message);
            card.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create(this, () => OpenAsync(message)));
            card.CloseComponent();
        }));
        // _List is set only once ConfigList has rendered, and OpenAsync relies on it for
        // ReloadAsync.
        builder.AddComponentReferenceCapture(15, value => _List = (ConfigList<PreparedMessage>)value);
        builder.CloseComponent();
    }

    #endregion event / overrides
}
