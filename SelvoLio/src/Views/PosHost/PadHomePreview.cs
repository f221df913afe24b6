/*
 * Renders a read-only preview of a sign-in screen over a wallpaper, followed by an optional button
 * for picking a new wallpaper. The parent supplies the wallpaper path, version and code, and it
 * owns both callbacks. The component never changes IsSettingsVisible itself; it only mirrors the
 * parameter. WallpaperUrl is read on every render and caches its result in _Url, keyed on the last
 * path seen in _Path.
 */
namespace SelvoLio.Views.PosHost;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

public class PadHomePreview : ComponentBase
{
    /// <summary>
    /// Default wallpaper. It is also returned while Wallpaper stays null, because null equals the
    /// initial null _Path and the recomputation below is skipped.
    /// </summary>
    private string _Url = "img/fond.png";
    private string _Path;

    /// <summary>
    /// Rebuilds the URL only when Wallpaper differs from the path seen last, so each distinct path
    /// is read once rather than on every render. A rooted path to an existing file is embedded
    /// whole as a base64 data URI, labelled PNG whatever the file's format. An empty, relative or
    /// missing path falls back to the default image.
    /// </summary>
    private string WallpaperUrl
    {
        get
        {
            if (_Path != Wallpaper)
            {
                _Path = Wallpaper;
                _Url = (string.IsNullOrEmpty(Wallpaper) == false) && System.IO.Path.IsPathRooted(Wallpaper) && System.IO.File.Exists(Wallpaper) ? $"data:image/png;base64,{Convert.ToBase64String(System.IO.File.ReadAllBytes(Wallpaper))}" : "img/fond.png";
            }

            return _Url;
        }
    }

    [Parameter, EditorRequired]
    public string Wallpaper { get; set; }

    [Parameter, EditorRequired]
    public string Version { get; set; }

    [Parameter, EditorRequired]
    public string Code { get; set; }

    [Parameter]
    public bool IsSettingsVisible { get; set; }

    [Parameter]
    public EventCallback OnToggle { get; set; }

    [Parameter]
    public EventCallback OnPick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "class", "phv");
        __builder.AddAttribute(2, "style", "background-image:url('" + WallpaperUrl + "')");
        __builder.OpenElement(3, "button");
        __builder.AddAttribute(4, "type", "button");
        __builder.AddAttribute(5, "class", "phv-eye");
        __builder.AddAttribute(6, "aria-label", IsSettingsVisible ? "Masquer" : "Afficher");
        // The eye button only raises OnToggle; its label and glyph switch when the parent passes a
        // new IsSettingsVisible.
        __builder.AddAttribute(7, "onclick",
Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggle)
);
        __builder.AddContent(8, IsSettingsVisible ? "◉" : "○");
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\r\n    ");
        __builder.AddMarkupContent(10, "<h2>Pointeuse</h2>\r\n    <input readonly placeholder=\"Nom de la pointeuse\">\r\n    <input readonly placeholder=\"Ip Carré POS\">\r\n    <input readonly type=\"password\" placeholder=\"Clé secrète\">\r\n    ");
        __builder.AddMarkupContent(11, "<button type=\"button\" disabled>Connexion</button>\r\n    ");
        __builder.OpenElement(12, "small");
        __builder.AddContent(13, "V");
        __builder.AddContent(14, Version);
        __builder.CloseElement();
        __builder.CloseElement();

        // Rendered after the section closes, so the pick button sits below the preview instead of
        // inside the wallpaper area.
        if (IsSettingsVisible)
        {
            __builder.OpenElement(15, "button");
            __builder.AddAttribute(16, "type", "button");
            __builder.AddAttribute(17, "class", "phv-pick");
            __builder.AddAttribute(18, "onclick",
Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnPick)
);
            __builder.AddMarkupContent(19, "Choisir un fond d'écran : ");
            __builder.AddContent(20, Code);
            __builder.CloseElement();
        }

        __builder.AddMarkupContent(21, "<style>\r\n    .phv { position: relative; display: flex; flex-direction: column; align-items: center; justify-content: center; min-height: 360px; padding: 16px; background-position: center; background-size: cover; border-radius: 8px; }\r\n    .phv input { width: 100%; max-width: 500px; }\r\n    .phv button:not(.phv-eye) { width: 100%; max-width: 500px; }\r\n    .phv-eye { position: absolute; top: 4px; right: 4px; min-width: 44px; }\r\n</style>");
    }
}
