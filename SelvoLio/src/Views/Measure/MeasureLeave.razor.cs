/*
 * Renders one Close button. Clicking it asks the injected session for a stored return Shell item
 * on the main thread and, if there is one, makes it Shell's current item again.
 */
namespace SelvoLio.Views.Measure;

/// <summary>
/// Sortie de l'hôte vide : remet l'onglet d'avant la mesure.
/// </summary>
public class MeasureLeave : Microsoft.AspNetCore.Components.ComponentBase
{
    [Microsoft.AspNetCore.Components.Inject]
    private SelvoLio.Views.BlazorShared.BlazorHostSession Session { get; set; } = null!;

    private void Leave()
    {
        // Shell navigation has to run on the UI thread, and BeginInvokeOnMainThread only queues
        // the work, so Leave returns before the tab changes.
        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
        {
            Microsoft.Maui.Controls.ShellItem? item = Session.TakeReturnItem();
            // Trace avant de rétablir l'onglet.
            System.Console.WriteLine($"[mesure] fermeture hôte vide : retour {item?.Route ?? "aucun"}");
            // When no item comes back, the trace prints "aucun" and the current tab stays as it
            // is.
            if (item is not null) Microsoft.Maui.Controls.Shell.Current.CurrentItem = item;
        });
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "id", "leave");
        // The callback is bound to this component, so Blazor re-renders it after each click.
        builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(2, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Leave));
        builder.AddContent(3, "Fermer");
        builder.CloseElement();
    }
}
