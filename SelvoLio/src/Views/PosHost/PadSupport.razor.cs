/*
 * Renders the support page full-screen from a SupportHomeViewModel. It shows a header with a back
 * button, then either an embedded chat frame when ChatUrl is set or one button per configured
 * application, plus a busy overlay while IsBusy is true. The component keeps no state of its own:
 * every model property change re-renders, and the back and application buttons only run model
 * commands. Dispose removes the PropertyChanged handler that OnInitialized adds.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.ComponentModel;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Onglet Assistance : liste des applications configurées, ou la
/// discussion d'assistance intégrée quand elle est ouverte.
/// </summary>
public class PadSupport : ComponentBase, IDisposable
{
    private const string Style = """
        <style>
            .psupport { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }
            .psupport button { min-height: 48px; margin: 4px; padding: 8px; font: inherit; color: inherit; background: var(--p-surface, white); border: 1px solid #aaa; border-radius: 8px; }
            .psupport header button { width: 52px; }
            /* Tablette : le bouton d'assistance garde une largeur de bouton, centrée, au lieu des 2000 px de l'écran. */
            @media (min-width: 900px) { .psupport > button { align-self: center; width: 100%; max-width: 480px; } }
            .psupport iframe { flex: 1; min-height: 0; width: 100%; border: 0; }
        </style>
        """;

    [Parameter, EditorRequired]
    public SupportHomeViewModel Vm { get; set; } = null!;

    protected override void OnInitialized()
    {
        // Vm must be set before this point; the matching unsubscribe is in Dispose.
        Vm.PropertyChanged += Changed;
    }

    // Any view-model change (busy state, chat) re-renders.
    private void Changed(object? sender, PropertyChangedEventArgs args) => InvokeAsync(StateHasChanged);

    // When chatting, back leaves the chat; otherwise it is the page-back.
    private void Back()
    {
        if (Vm.ChatUrl != null) Vm.CloseChatCommand.Execute(null);

        else Vm.GoBackwardCommand.Execute(null);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= Changed;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "psupport");

        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "phd");
        builder.OpenComponent<PadHeaderButton>(4);
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create(this, Back));
        builder.CloseComponent();
        builder.OpenElement(7, "b");
        builder.AddContent(8, PadRes.SupportTitle);
        builder.CloseElement();
        builder.CloseElement();

        // Read once so the null check and the iframe source use the same value within this render.
        string? chatUrl = Vm.ChatUrl;
        if (chatUrl != null)
        {
            builder.OpenElement(9, "iframe");
            builder.AddAttribute(10, "src", chatUrl);
            builder.AddAttribute(11, "title", PadRes.AssistantTitle);
            // no-referrer stops the browser from sending this page's address as the Referer header
            // to the chat site.
            builder.AddAttribute(12, "referrerpolicy", "no-referrer");
            builder.CloseElement();
        }
        else
        {
            foreach (ApplicationObject app in Vm.ApplicationObjects)
            {
                builder.OpenElement(13, "button");
                // Every application button is disabled while IsBusy is true, while the busy
                // overlay below is shown.
                builder.AddAttribute(14, "disabled", Vm.IsBusy);
                // Each lambda captures that iteration's loop variable, so a click passes its own
                // button's application to GotoAppCommand.
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.GotoAppCommand.Execute(app)));
                builder.AddContent(16, app.Name);
                builder.CloseElement();
            }
        }

        // The busy overlay is rendered in both the chat view and the application list view.
        if (Vm.IsBusy)
        {
            builder.OpenComponent<PadBusy>(17);
            builder.AddComponentParameter(18, "Message", Vm.BusyMessage);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.AddMarkupContent(20, Style);
    }
}
