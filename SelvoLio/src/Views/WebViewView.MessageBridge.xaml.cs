/*
 * Adds two things to the web view page: a theme-aware spinner style, and the handler for JSON
 * messages that the page's script posts to .NET. The handler acts only when the stored page URL is
 * a known host. It then routes each message by the first matching key: voice, speak, stopSpeech or
 * close. Anything else is treated as a file export, which is decoded into the cache folder and
 * opened.
 */
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using SelvoLio.Services;

namespace SelvoLio.Views;

public partial class WebViewView : ContentPage
{
    private Style CreateActivityIndicatorStyle()
    {
        // The spinner colour follows the app theme, using the Primary resource in light mode and
        // White in dark mode.
        var style = new Style(typeof(ActivityIndicator));
        style.Setters.Add(new Setter
        {
            Property = ActivityIndicator.ColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = Resources["Primary"],
                Dark = Resources["White"]
            })
        });
        return style;
    }

    private async Task HandleMessageAsync(string json)
    {
        // SEC-C1 : cette fonction est le pont JS -> .NET : son contrôleur ne doit agir
        // QUE sur des messages venus de notre propre page, jamais de tout contenu tiers.
        if (!Uri.TryCreate(_TrustedPageUrl, UriKind.Absolute, out var _pageUri)
            || !WebViewTrust.IsKnownHost(_pageUri))
            return;

        try
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            // Keys are tested in order and the first match returns, so a message such as
            // {"voice":true,"speak":"x"} only toggles voice.
            if (root.TryGetProperty("voice", out var voiceEl))
            {
                // Only a JSON true enables voice; false, "true" or 1 all disable it.
                HandleVoiceMessage(voiceEl.ValueKind == JsonValueKind.True);
                return;
            }

            if (root.TryGetProperty("speak", out var speakEl))
            {
                // Speech is started without awaiting it, and a null string becomes empty text.
                _ = SpeakAsync(speakEl.GetString() ?? "");
                return;
            }

            if (root.TryGetProperty("stopSpeech", out _))
            {
                // Annulation explicite déclenchée côté JS.
                _Speech?.Cancel();
                return;
            }

            if (root.TryGetProperty("close", out _))
            {
                MainThread.BeginInvokeOnMainThread(() => _ViewModel.GoBackwardCommand.Execute(null));
                return;
            }

            // Web options match property names case-insensitively, so "filename" and "base64"
            // bind.
            var fileMsg = JsonSerializer.Deserialize<FileDownloadMessage>(json, JsonSerializerOptions.Web);
            if (fileMsg is not null && !string.IsNullOrWhiteSpace(fileMsg.Filename) && !string.IsNullOrWhiteSpace(fileMsg.Base64))
            {
                // SEC-M7 : assainissement du nom (single-segment) avant de chemin FS.
                var safeName = WebViewTrust.SafeFileName(fileMsg.Filename);
                // A rejected name drops the message without any dialog.
                if (safeName is not null)
                {
                    // An earlier export with the same name is overwritten.
                    var filePath = Path.Combine(FileSystem.Current.CacheDirectory, safeName);
                    var bytes = Convert.FromBase64String(fileMsg.Base64);
                    await File.WriteAllBytesAsync(filePath, bytes);

                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(filePath)
                    });
                }
            }
        }
        catch (Exception)
        {
            // Any failure shows this export dialog, including malformed JSON or a bad non-file
            // message.
            await _ViewModel.ViewModelService.ShowInfoDialog("Erreur", "Impossible d'ouvrir le fichier exporté.");
        }
    }
}
