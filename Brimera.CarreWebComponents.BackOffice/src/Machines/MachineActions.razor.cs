using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>
/// Menu d'actions d'une carte borne. On y déclenche les actions
/// courantes sur la borne visée :
/// <list type="bullet">
/// <item>Recharger les données (<see cref="MessageApiService.SendMessageAsync"/>) ;</item>
/// <item>Retour sur l'écran d'attente
/// (<see cref="MessageApiService.SendCommandAsync"/>) ;</item>
/// <item>Message informatif sur l'écran borne (<see cref="MessageApiService.SendCommandAsync"/>) ;</item>
/// <item>Relancer l'application borne (<see cref="MessageApiService.SendCommandAsync"/>) ;</item>
/// <item>Demander la clé d'activation des pièces (ouvre <see cref="LicenceRequestDialog"/>).</item>
/// </list>
/// </summary>
[Authorize]
public partial class MachineActions
{
    private MudMenu? _Menu;

    /// <summary>Ferme le menu puis lance l'action choisie.</summary>
    private async Task FromMenuAsync(Func<Task> gesture)
    {
        // The menu is closed first so it does not stay open over the dialog or notice that the
        // action shows. _Menu stays null until the component has rendered; the action then runs
        // without closing anything.
        if (_Menu is not null) await _Menu.CloseMenuAsync();
        await gesture();
    }

    /// <summary>Borne visée par les actions.</summary>
    [Parameter, EditorRequired]
    public PosMachine Machine { get; set; } = null!;

    /// <summary>Expéditeur des messages envoyés par les actions de service.</summary>
    private string Source => string.IsNullOrWhiteSpace(SystemConfig.MachineName)
        ? PosContext.ServerMachineName
        : SystemConfig.MachineName;

    // Les actions disponibles

    /// <summary>Recharge les données de la borne.</summary>
    private Task ReloadAsync() => SendAsync(MessageApi.SendMessageAsync(
        Message.BuildReloadConfigMessage(
            ETransferConfigDataFlag.Products | ETransferConfigDataFlag.Prices
                | ETransferConfigDataFlag.Images | ETransferConfigDataFlag.Establishments,
            ETransferConfigActionAfterProcessing.WelcomeScreen, false,
            Machine.Name, Source, SystemConfig.AppName)), L["ReloadRequested", Machine.Name]);

    /// <summary>Envoie la borne sur l'écran d'attente après confirmation.</summary>
    private async Task BackToStartAsync()
    {
        // The confirmation is true only when Ok is chosen; Cancel or closing the box yields false
        // or null, and the command is not sent.
        if (!await ConfirmAsync(L["BackToStartConfirm", Machine.Name])) return;
        await SendAsync(Command("ClearCacheAndDisconnect"), L["CommandSent", Machine.Name]);
    }

    /// <summary>Affiche un message informatif sur l'écran borne.</summary>
    private async Task ShowMessageAsync()
    {
        string? text = await TextPromptDialog.AskAsync(DialogService,
            L["ShowMessage"], L["MessageText"], "");
        // A null result means the prompt was cancelled, so nothing is sent. An empty string is not
        // null and is still sent to the machine as a message.
        if (text is null) return;
        await SendAsync(Command("SimpleMessage", text), L["CommandSent", Machine.Name]);
    }

    /// <summary>Relance l'application borne après confirmation.</summary>
    private async Task RestartAsync()
    {
        // The application restart goes out only after the same explicit confirmation.
        if (!await ConfirmAsync(L["RestartConfirm", Machine.Name])) return;
        await SendAsync(Command("RestartApp"), L["CommandSent", Machine.Name]);
    }

    /// <summary>Demande de confirmation d'une action sensible.</summary>
    private async Task<bool> ConfirmAsync(string text) =>
        await DialogService.ShowMessageBoxAsync(L["Confirm"], text,
            L["Ok"], null, L["Cancel"]) == true;

    /// <summary>Construit une commande d'administration vers cette borne.</summary>
    private Task<ApiResult<Message>> Command(string action, string? content = null) =>
        MessageApi.SendCommandAsync(Machine.Name, Source, SystemConfig.AppName, action, content);

    /// <summary>Émet une commande et signale le résultat dans un snackbar.</summary>
    private async Task SendAsync(Task<ApiResult<Message>> sending, string done)
    {
        // The request is already under way when this method is called, because the caller builds
        // the task as an argument; awaiting here only waits for its result. A failure reports the
        // machine name and an empty text when the API gives no error message.
        ApiResult<Message> result = await sending;
        if (result.IsSuccess) Snackbar.Add(done, Severity.Success);
        else Snackbar.Add(L["CommandFailed", Machine.Name, result.ErrorMessage ?? string.Empty], Severity.Error);
    }

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private MessageApiService MessageApi { get; set; } = null!;
    [Inject] private IStringLocalizer<MachinesText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
}
