/*
 * Backs a kiosk editor tab for the cancel-confirmation dialog. It exposes the French title and
 * message text for two-way binding and writes each edit straight into the shared appearance
 * config, then calls Save. It also keeps the tab re-rendering when that config changes elsewhere.
 * On each parameter update it drops the old PropertyChanged subscriptions and hooks new ones on
 * the border, title, message and both buttons, including the buttons' borders and texts. Dispose
 * removes them. Each handler routes StateHasChanged through InvokeAsync so the render runs on the
 * component's synchronization context.
 */
using System.ComponentModel;
using Brimera.Objects.Kiosk;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

public partial class KioskTab_CancelConfirmation : KioskTabBase
{
    /// <summary>
    /// These delegate instances are stored so the exact same references can be removed later,
    /// because a fresh lambda would not match in a -= call.
    /// </summary>
    private PropertyChangedEventHandler _BorderHandler;
    private PropertyChangedEventHandler _TitleHandler;
    private PropertyChangedEventHandler _MessageHandler;
    private PropertyChangedEventHandler _CancelBtnHandler;
    private PropertyChangedEventHandler _CancelBtnBorderHandler;
    private PropertyChangedEventHandler _CancelBtnTextHandler;
    private PropertyChangedEventHandler _ConfirmBtnHandler;
    private PropertyChangedEventHandler _ConfirmBtnBorderHandler;
    private PropertyChangedEventHandler _ConfirmBtnTextHandler;

    /// <summary>
    /// Re-evaluated on every access, so it is null whenever AppearanceConfig or its
    /// CancelConfirmation section is absent, and every member below tolerates that.
    /// </summary>
    protected KioskCancelConfirmationConfig CC => ConfigService.AppearanceConfig?.CancelConfirmation;

    protected string TitleText
    {
        get => CC?.Title?.TextFR ?? string.Empty;
        // When Title is null the assignment is silently dropped and nothing is saved; otherwise
        // every keystroke-level set is persisted immediately through Save.
        set { if (CC?.Title is { } c) { c.TextFR = value; Save(); } }
    }

    protected string MessageText
    {
        get => CC?.Message?.TextFR ?? string.Empty;
        set { if (CC?.Message is { } c) { c.TextFR = value; Save(); } }
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Unsubscribing first keeps repeated parameter sets from stacking handlers, which would
        // trigger several renders per change.
        UnsubscribeConfigHandlers();
        SubscribeConfigHandlers();
    }

    private void SubscribeConfigHandlers()
    {
        if (CC?.Border is { } b)
        { _BorderHandler = (_, __) => InvokeAsync(StateHasChanged); b.PropertyChanged += _BorderHandler; }
        if (CC?.Title is { } t)
        { _TitleHandler = (_, __) => InvokeAsync(StateHasChanged); t.PropertyChanged += _TitleHandler; }
        if (CC?.Message is { } m)
        { _MessageHandler = (_, __) => InvokeAsync(StateHasChanged); m.PropertyChanged += _MessageHandler; }
        if (CC?.CancelButton is { } cb)
        {
            _CancelBtnHandler = (_, __) => InvokeAsync(StateHasChanged); cb.PropertyChanged += _CancelBtnHandler;
            // The button's Border and Text get their own subscriptions, so changes on those child
            // objects also trigger a render.
            if (cb.Border is { } cbb) { _CancelBtnBorderHandler = (_, __) => InvokeAsync(StateHasChanged); cbb.PropertyChanged += _CancelBtnBorderHandler; }
            if (cb.Text is { } cbt) { _CancelBtnTextHandler = (_, __) => InvokeAsync(StateHasChanged); cbt.PropertyChanged += _CancelBtnTextHandler; }
        }
        if (CC?.ConfirmButton is { } cob)
        {
            _ConfirmBtnHandler = (_, __) => InvokeAsync(StateHasChanged); cob.PropertyChanged += _ConfirmBtnHandler;
            if (cob.Border is { } cobb) { _ConfirmBtnBorderHandler = (_, __) => InvokeAsync(StateHasChanged); cobb.PropertyChanged += _ConfirmBtnBorderHandler; }
            if (cob.Text is { } cobt) { _ConfirmBtnTextHandler = (_, __) => InvokeAsync(StateHasChanged); cobt.PropertyChanged += _ConfirmBtnTextHandler; }
        }
    }

    private void UnsubscribeConfigHandlers()
    {
        // Each removal targets whatever object CC points to now, and the empty catch keeps one
        // failing removal from skipping the rest.
        if (_BorderHandler != null) { try { if (CC?.Border is { } b) b.PropertyChanged -= _BorderHandler; } catch { } }
        if (_TitleHandler != null) { try { if (CC?.Title  is { } t) t.PropertyChanged -= _TitleHandler;  } catch { } }
        if (_MessageHandler != null) { try { if (CC?.Message  is { } m) m.PropertyChanged -= _MessageHandler;  } catch { } }
        if (_CancelBtnHandler != null) { try { if (CC?.CancelButton is { } cb) cb.PropertyChanged -= _CancelBtnHandler; } catch { } }
        if (_CancelBtnBorderHandler != null) { try { if (CC?.CancelButton?.Border is { } cbb) cbb.PropertyChanged -= _CancelBtnBorderHandler; } catch { } }
        if (_CancelBtnTextHandler != null) { try { if (CC?.CancelButton?.Text is { } cbt) cbt.PropertyChanged -= _CancelBtnTextHandler; } catch { } }
        if (_ConfirmBtnHandler != null) { try { if (CC?.ConfirmButton is { } cob) cob.PropertyChanged -= _ConfirmBtnHandler; } catch { } }
        if (_ConfirmBtnBorderHandler != null) { try { if (CC?.ConfirmButton?.Border is { } cobb) cobb.PropertyChanged -= _ConfirmBtnBorderHandler; } catch { } }
        if (_ConfirmBtnTextHandler != null) { try { if (CC?.ConfirmButton?.Text is { } cobt) cobt.PropertyChanged -= _ConfirmBtnTextHandler; } catch { } }
        // Clearing the fields means a later call only tries to remove handlers that the last
        // subscribe actually attached.
        _BorderHandler = _TitleHandler = _MessageHandler = null;
        _CancelBtnHandler = _CancelBtnBorderHandler = _CancelBtnTextHandler = null;
        _ConfirmBtnHandler = _ConfirmBtnBorderHandler = _ConfirmBtnTextHandler = null;
    }

    public override void Dispose()
    {
        // Detaching before base disposal stops config changes from requesting renders on this
        // component after it is gone.
        UnsubscribeConfigHandlers();
        base.Dispose();
    }
}
