/*
 * Renders the kiosk configurator page over the shared KioskConfigStateService. It lays out the
 * MudBlazor providers, then a header with the title, the optional appearance-mode label, the last
 * error and a close button. Below the header it shows either a wait spinner or the tab strip,
 * followed by a KioskDialogHost. The component subscribes to OnConfigChanged when initialized and
 * unsubscribes on dispose, re-rendering on each change. Closing awaits any pending save and then
 * calls the host's CloseDialog callback, and the tabs appear only once AppearanceConfig is set.
 */
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;
using Brimera.CarreWebComponents.KioskManager.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

/// <summary>
/// Root component of the kiosk configuration page (KioskConfigBlazorDialog): the tabs of the
/// configurator over the state the host set up, and the host's close callback.
/// </summary>
public class KioskOrderConfigAppHost : ComponentBase, IDisposable
{
    [Inject] private KioskConfigStateService ConfigService { get; set; } = null!;

    /// <summary>The tabs of the configurator, in their order, with the title each one's panel gives itself.</summary>
    private static readonly (string Title, Type Tab)[] S_Tabs =
    [
        ("Attente", typeof(KioskTab_Welcome)),
        ("Commande", typeof(KioskTab_Order_Vertical)),
        ("Menu (set)", typeof(KioskTab_ProductSet)),
        ("Modificateur produit", typeof(KioskTab_ProductModifier)),
        ("Commentaires produit", typeof(KioskTab_ProductAdjective)),
        ("Upsell article", typeof(KioskTab_ItemUpSell)),
        ("Upsell article externe", typeof(KioskTab_ExternalUpSell)),
        ("Upsell encaissement", typeof(KioskTab_CheckoutUpSell)),
        ("Confirmation", typeof(KioskTab_Confirmation)),
        ("Confirmation annulation", typeof(KioskTab_CancelConfirmation)),
        ("Dialogues", typeof(KioskTab_Dialogs)),
        ("Inactivité", typeof(KioskTab_InactivityDialog)),
        ("Toasts", typeof(KioskTab_ToastAppearance)),
    ];

    /// <summary>
    /// Paired with the unsubscription in Dispose: the service's event holds a reference to this
    /// component, so without it a disposed page would keep receiving Refresh calls.
    /// </summary>
    protected override void OnInitialized() => ConfigService.OnConfigChanged += Refresh;

    public void Dispose() => ConfigService.OnConfigChanged -= Refresh;

    /// <summary>The host may set the state up from another thread.</summary>
    private void Refresh() => InvokeAsync(StateHasChanged);

    /// <summary>A save still pending is finished before the host closes the page.</summary>
    private async Task CloseAsync()
    {
        if (ConfigService.PendingSaveTask is { } pending)
            await pending;
        // With no CloseDialog callback nothing happens; the close button is also disabled in that
        // case, so this path is only reached once the host has provided one.
        if (ConfigService.CloseDialog is { } close)
            await close();
    }

    /// <summary>
    /// Sequence numbers are fixed constants, one per call site, so the renderer can match frames
    /// across renders even when the optional label, error or spinner branches come and go; nested
    /// RenderFragments have their own builders, so their numbers only need to be distinct within
    /// them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudPopoverProvider>(1);
        builder.CloseComponent();
        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();
        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "kiosk-config");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "kiosk-config-hd");
        builder.AddAttribute(8, "style", "display:flex;align-items:center;gap:12px;padding:8px 12px;");
        builder.OpenComponent<MudText>(9);
        builder.AddComponentParameter(10, "Typo", Typo.h6);
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(t => t.AddContent(12, "Configuration Kiosk")));
        builder.CloseComponent();
        // The mode caption is emitted only for a non-empty label, so an empty or null label leaves
        // no gap in the header.
        if (!string.IsNullOrEmpty(ConfigService.AppearanceModeLabel))
        {
            builder.OpenComponent<MudText>(13);
            builder.AddComponentParameter(14, "Typo", Typo.caption);
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(t => t.AddContent(16, ConfigService.AppearanceModeLabel)));
            builder.CloseComponent();
        }
        builder.OpenComponent<MudSpacer>(17);
        builder.CloseComponent();
        // The last error sits between the spacer and the button, so it appears on the right next
        // to Fermer.
        if (!string.IsNullOrEmpty(ConfigService.LastError))
        {
            builder.OpenComponent<MudText>(18);
            builder.AddComponentParameter(19, "Typo", Typo.body2);
            builder.AddComponentParameter(20, "Color", Color.Error);
            builder.AddComponentParameter(21, "ChildContent", (RenderFragment)(t => t.AddContent(22, ConfigService.LastError)));
            builder.CloseComponent();
        }
        builder.OpenComponent<MudButton>(23);
        builder.AddComponentParameter(24, "Variant", Variant.Filled);
        builder.AddComponentParameter(25, "Color", Color.Primary);
        builder.AddComponentParameter(26, "Disabled", ConfigService.CloseDialog is null);
        // The MouseEventArgs of the click is accepted and ignored; CloseAsync takes no argument.
        builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CloseAsync));
        builder.AddComponentParameter(28, "ChildContent", (RenderFragment)(t => t.AddContent(29, "Fermer")));
        builder.CloseComponent();
        builder.CloseElement();

        if (ConfigService.AppearanceConfig is null)
        {
            // The host sets the state up when its page is shown: until then, a wait indicator.
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "style", "display:flex;justify-content:center;padding:48px;");
            builder.OpenComponent<MudProgressCircular>(32);
            builder.AddComponentParameter(33, "Indeterminate", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            // Elevation 0 keeps the tab strip flat, and PanelClass puts the kiosk-config-tab class
            // on every panel.
            builder.OpenComponent<MudTabs>(34);
            builder.AddComponentParameter(35, "Elevation", 0);
            builder.AddComponentParameter(36, "PanelClass", "kiosk-config-tab");
            builder.AddComponentParameter(37, "ChildContent", (RenderFragment)(tabs =>
            {
                // Every panel reuses sequence number 38, so SetKey(title) is what gives each one a
                // stable identity across renders. Tab titles must therefore stay unique in S_Tabs,
                // because Blazor rejects duplicate sibling keys.
                foreach (var (title, tab) in S_Tabs)
                {
                    tabs.OpenComponent<MudTabPanel>(38);
                    tabs.SetKey(title);
                    tabs.AddComponentParameter(39, "Text", title);
                    tabs.AddComponentParameter(40, "ChildContent", (RenderFragment)(panel =>
                    {
                        // The tab component is created from its runtime Type with no parameters.
                        panel.OpenComponent(41, tab);
                        panel.CloseComponent();
                    }));
                    tabs.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        // The dialog host is rendered last, inside the kiosk-config container, after the header
        // and the tabs.
        builder.OpenComponent<KioskDialogHost>(42);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
