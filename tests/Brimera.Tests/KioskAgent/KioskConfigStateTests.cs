/*
 * Tests for the kiosk configuration state service, text-config serialization, the default
 * cancel-confirmation texts, the config auto-save handler and the product modifier tab. Each test
 * builds its own objects. The image tests feed Setup a resolver delegate that counts its calls.
 * The auto-save test fires a hand-driven dispatcher timer under a capturing synchronization
 * context, so that a failure on the asynchronous save path shows up where the test can check it.
 */
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.Views.Kiosk.Admin.Config.Tabs;
using Microsoft.Maui.Controls;
using static Brimera.Tests.App.Views.IdentificationWindowOverlayViewTests;
using Xunit;

namespace Brimera.Tests.KioskAgent;

public class KioskConfigStateTests
{
    [Fact]
    public void Setup_takes_the_hosts_state_and_a_change_is_announced()
    {
        var state = new KioskConfigStateService();
        var changes = 0;
        state.OnConfigChanged += () => changes++;
        var appearance = new KioskAppearanceConfig();

        state.Setup(new KioskAppConfig(), appearance, saveConfig: () => Task.CompletedTask);
        state.NotifyChanged();

        Assert.Same(appearance, state.AppearanceConfig);
        Assert.NotNull(state.SaveConfig);
        // Two announcements: one raised by Setup and one by NotifyChanged.
        Assert.Equal(2, changes);
    }

    [Fact]
    public void An_image_source_is_resolved_once_then_served_from_the_cache()
    {
        var state = new KioskConfigStateService();
        var calls = 0;
        // The resolver counts its calls, so the assertion below can prove that the second lookup
        // of the same source never reaches it.
        state.Setup(new KioskAppConfig(), new KioskAppearanceConfig(), resolveImageUrl: source => { calls++; return "data:image/png;base64,AA=="; });

        Assert.Equal("data:image/png;base64,AA==", state.ResolveImageUrl("images/logo.png"));
        Assert.Equal("data:image/png;base64,AA==", state.ResolveImageUrl("images/logo.png"));
        // A bare file name maps to the packaged default path without calling the resolver.
        Assert.Equal("/_content/Brimera.CarreWebComponents/defaults/logo.png", state.ResolveImageUrl("logo.png"));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void An_uploaded_image_survives_the_invalidation_of_the_cache()
    {
        var state = new KioskConfigStateService();
        // The resolver cannot produce the blob URL, so the value read back can only come from the
        // cached upload.
        state.Setup(new KioskAppConfig(), new KioskAppearanceConfig(), resolveImageUrl: _ => "");

        state.CacheImageUrl("global-logo", "blob:local/1");
        state.InvalidateImageCache();

        Assert.Equal("blob:local/1", state.ResolveImageUrl("global-logo"));
    }

    [Fact]
    public void A_text_keeps_its_own_font_under_a_chosen_one_after_a_save()
    {
        var text = new UITextConfig { FontFamily = "Roboto", OverrideFontFamily = "Lobster" };

        var saved = ObjectHelper.DeserializeObject<UITextConfig>(ObjectHelper.SerializeObject(text));
        // After the round trip FontFamily reads the override; clearing the override then shows
        // whether the text's own font was kept.
        Assert.Equal("Lobster", saved.FontFamily);
        saved.OverrideFontFamily = null;

        Assert.Equal("Roboto", saved.FontFamily);
    }

    [Fact]
    public void The_cancel_confirmations_cancel_button_says_no_and_its_confirm_button_yes()
    {
        var confirmation = KioskCancelConfirmationConfig.CreateDefault();

        // Collects the four language texts in FR, EN, ES, DE order to match the expected arrays.
        string[] Texts(UIButtonConfig button) => [button.Text.TextFR, button.Text.TextEN, button.Text.TextES, button.Text.TextDE];
        Assert.Equal(["Non", "No", "No", "Nein"], Texts(confirmation.CancelButton));
        Assert.Equal(["Oui", "Yes", "Sí", "Ja"], Texts(confirmation.ConfirmButton));
    }

    /// <summary>Runs what an async void handler posts to it and keeps the exception it throws.</summary>
    private sealed class CatchingContext : SynchronizationContext
    {
        public Exception Escaped { get; private set; }
        /// <summary>
        /// Runs the callback inline, so it executes before the test restores the previous context.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) { try { d(state); } catch (Exception e) { Escaped = e; } }
    }

    [Fact]
    public void A_failing_auto_save_stays_in_its_timer_and_leaves_the_changes_unsaved()
    {
        var dispatcher = new ManualDispatcher();
        // The save delegate fails on every call, simulating a full disk.
        var autoSave = new ConfigAutoSaveHandler<KioskAppConfig>(dispatcher, () => Task.FromException(new IOException("disk full")));
        var config = new KioskAppConfig();
        autoSave.Attach(config);
        config.IsLoyaltyActive = true;
        var context = new CatchingContext();
        var previous = SynchronizationContext.Current;

        // Installed only around the timer firing and restored in finally, so other tests keep
        // their own context.
        SynchronizationContext.SetSynchronizationContext(context);
        try { dispatcher.Timer.Fire(); }
        finally { SynchronizationContext.SetSynchronizationContext(previous); }

        // Nothing escaped and HasChanges is still true, so a failed save leaves the change
        // pending.
        Assert.Null(context.Escaped);
        Assert.True(autoSave.HasChanges);
    }

    [Fact]
    public void The_product_modifier_tab_shows_the_configs_image_capacity()
    {
        var appearance = new KioskAppearanceConfig();
        appearance.ProductModifier.Image.Capacity = UIImageCapacity.CanEditImage;

        // The anonymous context exposes a KioskAppearanceConfig property, through which the tab's
        // picker is expected to read the capacity.
        var tab = new ProductModifierTabContent { BindingContext = new { KioskAppearanceConfig = appearance } };

        // Assert.Single fails if the tab holds no Picker or more than one.
        var picker = Assert.Single(tab.GetVisualTreeDescendants().OfType<Picker>());
        Assert.Equal(UIImageCapacity.CanEditImage, picker.SelectedItem);
    }
}
