using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// Overlay "dev" identifiant l'ecran courant : affiche la route et le nom de la
/// page (sa ViewModel) et propose de copier ce nom.
///
/// Declenche depuis le JS (devScreen.attach) via <see cref="Show"/>, actif
/// seulement en mode dev (SystemConfig.IsDevMode). Un clic sur le veil ou le
/// bouton "Fermer" retire l'overlay.
///
/// Copie en deux temps : MAUI Essentials d'abord, l'interop JS
/// (navigator.clipboard) en repli.
/// </summary>
public class DevScreenName : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Titles is sent to devScreen.attach once, on first render, so later changes to it never reach
    /// the script.
    /// </summary>
    [Parameter, EditorRequired] public string Titles { get; set; } = string.Empty;
    /// <summary>
    /// PageName is read when the overlay opens, and again when copying if no name was captured
    /// then.
    /// </summary>
    [Parameter, EditorRequired] public Func<string?> PageName { get; set; } = null!;

    /// <summary>
    /// Route affichee a la place de <see cref="NavigationManager.Uri"/>.
    /// Fallback sur Uri quand null.
    /// </summary>
    [Parameter] public Func<string?>? Route { get; set; }

    /// <summary>
    /// Null means the overlay is hidden. Any non-null text renders the veil and the box.
    /// </summary>
    private string? _Text;
    private string? _CurrentPageName;
    private bool _Copied;
    private DotNetObjectReference<DevScreenName>? _Self;

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IJSRuntime JS { get; set; } = null!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Attaching only on the first render keeps one script registration and one object
        // reference per instance.
        if (!firstRender) return;
        // The reference lets the script call Show. It is released in DisposeAsync.
        _Self = DotNetObjectReference.Create(this);
        await JS.InvokeVoidAsync("devScreen.attach", _Self, Titles);
    }

    /// <summary>
    /// Appele depuis le JS : pose le texte de l'overlay (route et page courantes),
    /// en mode dev uniquement.
    /// </summary>
    [JSInvokable]
    public Task Show() => InvokeAsync(() =>
    {
        // Outside dev mode the call changes no state, so the overlay never opens.
        if (!SystemConfig.IsDevMode) return;
        // Reset so a reopened overlay shows the copy label rather than an earlier confirmation.
        _Copied = false;
        _CurrentPageName = PageName();
        // Example: with no Route and the Uri at base + "pos/cart", the text is "Route :
        // /pos/cart", then a line "Page : " followed by the name.
        _Text = $"Route : {Route?.Invoke() ?? "/" + NavigationManager.ToBaseRelativePath(NavigationManager.Uri)}\nPage : {_CurrentPageName}";
        StateHasChanged();
    });

    /// <summary>
    /// Copie le nom de page : MAUI Essentials, window.navigator.clipboard en repli
    /// quand MAUI echoue. Le retour "Copié !" s'efface apres 2 s.
    /// </summary>
    private async Task CopyPageNameAsync()
    {
        // The name captured at Show is preferred, so the copied value matches the displayed text.
        var name = _CurrentPageName ?? PageName?.Invoke();
        if (string.IsNullOrEmpty(name)) return;
        try
        {
            await Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.Default.SetTextAsync(name);
        }
        catch
        {
            // Any failure of the MAUI clipboard falls back to the browser clipboard API.
            try
            {
                await JS.InvokeVoidAsync("navigator.clipboard.writeText", name);
            }
            catch
            {
                // Aucun presse-papiers disponible.
            }
        }

        // The confirmation shows even when both clipboard attempts failed.
        _Copied = true;
        StateHasChanged();
        // The 2000 ms reset is not awaited and goes back through InvokeAsync to change state. Each
        // click starts its own timer, so the first timer to end clears the flag.
        _ = Task.Delay(2000).ContinueWith(_ => InvokeAsync(() =>
        {
            _Copied = false;
            StateHasChanged();
        }));
    }

    private Task Close()
    {
        // Clearing the text removes the whole overlay on the next render.
        _Text = null;
        return InvokeAsync(StateHasChanged);
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            // The script is detached before the reference is released, so it stops calling into
            // this instance.
            await JS.InvokeVoidAsync("devScreen.detach");
        }
        catch (JSDisconnectedException)
        {
            // Circuit deja clos : rien a detacher.
        }
        _Self?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (_Text != null)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "dsn-veil");
            __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "dsn-box");
            // Clicks inside the box must not reach the veil, whose click closes the overlay.
            __builder.AddEventStopPropagationAttribute(5, "onclick", true);
            __builder.OpenElement(6, "textarea");
            __builder.AddAttribute(7, "readonly");
            __builder.AddAttribute(8, "rows", "2");
            // Selecting the text on focus lets it be copied by hand when neither clipboard works.
            __builder.AddAttribute(9, "onfocus", "this.select()");
            __builder.AddContent(10, _Text);
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\r\n            ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "dsn-actions");
            __builder.OpenElement(14, "button");
            __builder.AddAttribute(15, "type", "button");
            __builder.AddAttribute(16, "class", "dsn-btn " + (_Copied ? "dsn-copied" : null));
            __builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyPageNameAsync));
            __builder.AddContent(18, _Copied ? "Copié !" : "Copier le ViewModel");
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\r\n                ");
            __builder.OpenElement(20, "button");
            __builder.AddAttribute(21, "type", "button");
            __builder.AddAttribute(22, "class", "dsn-btn dsn-close-btn");
            __builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            __builder.AddContent(24, "Fermer");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        // The styles render even while the overlay is hidden, so the classes exist before the
        // first Show.
        __builder.AddMarkupContent(25, "<style>\r\n"
            + "    .dsn-veil { position: fixed; top: 0; right: 0; bottom: 0; left: 0; z-index: 9800; display: flex; align-items: center; justify-content: center; background: rgba(0,0,0,.4); touch-action: manipulation; cursor: pointer; }\r\n"
            + "    .dsn-box { display: flex; flex-direction: column; width: 90%; max-width: 480px; padding: 12px; border-radius: 8px; background: #fff; color: #000; cursor: default; }\r\n"
            + "    .dsn-box textarea { width: 100%; box-sizing: border-box; margin-bottom: 8px; font: 14px monospace; resize: none; }\r\n"
            + "    .dsn-actions { display: flex; justify-content: flex-end; }\r\n"
            + "    .dsn-actions > button + button { margin-left: 8px; }\r\n"
            + "    .dsn-btn { padding: 8px 16px; border: 1px solid #c9c9d0; border-radius: 6px; background: #f0f0f4; color: #1e1e2e; font-size: 14px; font-weight: 600; cursor: pointer; touch-action: manipulation; user-select: none; }\r\n"
            + "    .dsn-btn:active { background: #d0d0d8; }\r\n"
            + "    .dsn-copied { background: #e6f4ea; border-color: #34a853; color: #137333; }\r\n"
            + "</style>");
    }
}
