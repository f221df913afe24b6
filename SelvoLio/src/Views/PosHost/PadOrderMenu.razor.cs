using System;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Menu de la commande en cours, affiché dans une carte PadMenuSheet.
/// </summary>
public partial class PadOrderMenu : ComponentBase
{
    /// <summary>
    /// Read on each access, so every render picks up the current language rather than the one set
    /// when the menu opened.
    /// </summary>
    private bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    /// <summary>La commande en cours d’édition.</summary>
    [Parameter, EditorRequired]
    public ViewModels.PosOrderViewModel Vm { get; set; } = null!;

    /// <summary>Montrer la ligne du type de tarif.</summary>
    [Parameter]
    public bool ShowPriceType { get; set; }

    /// <summary>Appelé une fois l’action lancée par Run terminée.</summary>
    [Parameter, EditorRequired]
    public EventCallback OnDone { get; set; }

    /// <summary>Refermer le conteneur avant d’activer un bouton.</summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Refermer le conteneur, puis lancer l’action.
    /// </summary>
    private async Task Edit(Func<Task> action)
    {
        // The container closes before the action starts, so any dialog the action opens appears
        // over the order screen and not under the menu card.
        await OnClose.InvokeAsync();
        await action();
    }

    /// <summary>
    /// Refermer le conteneur, puis exécuter la commande.
    /// </summary>
    private async Task Leave(System.Windows.Input.ICommand command)
    {
        await OnClose.InvokeAsync();
        // Execute is not awaited; unlike Edit and Run, control returns as soon as the command
        // starts.
        command.Execute(null);
    }

    /// <summary>
    /// Refermer le conteneur, lancer l’action, puis signaler la fin par OnDone.
    /// </summary>
    private async Task Run(Func<Task> action)
    {
        await OnClose.InvokeAsync();
        await action();
        // OnDone is raised only after the action completes; if the action throws, OnDone is never
        // called.
        await OnDone.InvokeAsync();
    }
}
