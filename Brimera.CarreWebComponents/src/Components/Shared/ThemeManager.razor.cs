/*
 * Keeps the theme service and the browser's theme in step in both directions. On the first render,
 * a theme query value of dark or light is applied directly. Otherwise the browser's reported theme
 * is copied into the service, and the component registers with a page-wide listener. That listener
 * forwards cross-window messages and storage changes to SetThemeFromJs, while the service's
 * ThemeChanged events push themes back through ApplyThemeAsync.
 */
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;

namespace Brimera.CarreWebComponents.Components.Shared;

public partial class ThemeManager : ComponentBase, IDisposable
{
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;
    [Inject] private IThemeService ThemeService { get; set; } = default!;
    [Inject] private ILogger<ThemeManager> Logger { get; set; } = default!;

    /// <summary>
    /// This is the handle the JS listener uses to call SetThemeFromJs. It is created only on the
    /// listener path of the first render and is released in Dispose.
    /// </summary>
    private DotNetObjectReference<ThemeManager>? _ObjRef;

    protected override void OnInitialized()
    {
        // The subscription is removed in Dispose; otherwise the service would keep calling into a
        // disposed component.
        ThemeService.ThemeChanged += OnThemeChanged;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            var queryTheme = GetQueryParameter(NavigationManager.Uri, "theme");

            if (!string.IsNullOrWhiteSpace(queryTheme))
            {
                var normalized = queryTheme.ToLowerInvariant();
                // Any other value, such as blue, falls through to browser detection.
                if (normalized == "dark" || normalized == "light")
                {
                    var themeEnum = normalized == "dark" ? Theme.Dark : Theme.Light;
                    await ThemeService.SetThemeAsync(themeEnum);
                    await ApplyThemeAsync(themeEnum);
                    // Returning here skips listener registration, so _ObjRef stays null and
                    // cross-window changes are not received.
                    return;
                }
            }

            var detectedThemeStr = await JS.InvokeAsync<string>("window.appTheme.get");
            // Any value other than "dark", including null, counts as light.
            var detectedTheme = detectedThemeStr == "dark" ? Theme.Dark : Theme.Light;

            if (ThemeService.CurrentTheme != detectedTheme)
            {
                await ThemeService.SetThemeAsync(detectedTheme);
            }

            _ObjRef = DotNetObjectReference.Create(this);
            
            // The guard defines the listener once per page. Later instances only join helpers, and
            // the initialized flag stops message and storage handlers from being added twice. For
            // storage events, a new value of "dark" or "true" on either key means dark.
            await JS.InvokeVoidAsync("eval", @"
                if (!window.themeManagerListener) {
                    window.themeManagerListener = {
                        helpers: [],
                        init: function(helper) {
                            this.helpers.push(helper);
                            if (this.initialized) return;
                            this.initialized = true;

                            const notifyAll = (isDark) => {
                                this.helpers.forEach(h => {
                                    try {
                                        h.invokeMethodAsync('SetThemeFromJs', isDark);
                                    } catch (e) {}
                                });
                            };

                            window.addEventListener('message', (event) => {
                                if (event.data && event.data.type === 'theme-changed') {
                                    const isDark = event.data.theme === 'dark';
                                    notifyAll(isDark);
                                }
                            });

                            window.addEventListener('storage', (event) => {
                                if (event.key === 'webapp-theme' || event.key === 'renrilia_plus_darkmode') {
                                    const isDark = event.newValue === 'dark' || event.newValue === 'true';
                                    notifyAll(isDark);
                                }
                            });
                        },
                        destroy: function(helper) {
                            this.helpers = this.helpers.filter(h => h !== helper);
                        }
                    };
                }
            ");
            
            await JS.InvokeVoidAsync("window.themeManagerListener.init", _ObjRef);
        }
    }

    [JSInvokable("SetThemeFromJs")]
    public async Task SetThemeFromJs(bool isDark)
    {
        var newTheme = isDark ? Theme.Dark : Theme.Light;
        // Skipping an unchanged theme avoids a redundant store and re-render when several
        // notifications repeat the same value.
        if (ThemeService.CurrentTheme != newTheme)
        {
            await ThemeService.SetThemeAsync(newTheme);
            await InvokeAsync(StateHasChanged);
        }
    }

    private void OnThemeChanged(object? sender, Theme newTheme)
    {
        // InvokeAsync runs the JS call on the component's dispatcher whatever thread raised the
        // event. The task is discarded.
        _ = InvokeAsync(async () =>
        {
            await ApplyThemeAsync(newTheme);
        });
    }

    private async Task ApplyThemeAsync(Theme theme)
    {
        var themeStr = theme == Theme.Dark ? "dark" : "light";
        await JS.InvokeVoidAsync("window.appTheme.set", themeStr);
    }
    
    /// <summary>
    /// Returns the first case-insensitive key match, unescaped, or null if nothing matches. For
    /// example, "?Theme=Dark&amp;x=1" with key "theme" gives "Dark", and "?theme" gives an empty
    /// string.
    /// </summary>
    private static string? GetQueryParameter(string url, string key)
    {
        var uri = new Uri(url);
        var query = uri.Query;

        if (string.IsNullOrEmpty(query))
        {
            return null;
        }

        var trimmed = query.StartsWith('?') ? query[1..] : query;
        var segments = trimmed.Split('&');
        foreach (var segment in segments)
        {
            var pair = segment.Split('=');
            if (pair.Length == 0)
            {
                continue;
            }

            if (string.Equals(pair[0], key, StringComparison.OrdinalIgnoreCase))
            {
                return Uri.UnescapeDataString(pair.Length > 1 ? pair[1] : string.Empty);
            }
        }

        return null;
    }

    public void Dispose()
    {
        ThemeService.ThemeChanged -= OnThemeChanged;
        // _ObjRef is null when the query path returned early, leaving nothing to unregister.
        if (_ObjRef != null)
        {
            try
            {
                _ = JS.InvokeVoidAsync("window.themeManagerListener.destroy", _ObjRef);
            }
            catch (Exception ex)
            {
                // Ignoré lors de la fermeture du composant quand le JS n'est plus dispo
                Logger.LogDebug(ex, "Arrêt de l'écoute du thème ignoré");
            }
            // The destroy call above is not awaited, so the reference is released right after the
            // request is sent.
            _ObjRef.Dispose();
        }
    }
}
