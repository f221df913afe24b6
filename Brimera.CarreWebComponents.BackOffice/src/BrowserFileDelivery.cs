/*
 * Sends a byte array to the browser as a file through a JavaScript module, which is imported on
 * first use, cached for this instance, and released on disposal.
 */
using Brimera.CarreWebComponents.BackOffice.Components;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.BackOffice;

/// <summary>
/// Remise de fichier par le navigateur, via le module <c>fileDelivery.js</c>.
/// </summary>
public sealed class BrowserFileDelivery : IFileDelivery, IAsyncDisposable
{
    private readonly IJSRuntime _Js;
    private IJSObjectReference? _Module;

    public BrowserFileDelivery(IJSRuntime js) => _Js = js;

    public async Task DeliverAsync(string fileName, byte[] content, string contentType,
        CancellationToken cancellationToken = default)
    {
        // Imported once per instance; later deliveries reuse the cached module reference.
        _Module ??= await _Js.InvokeAsync<IJSObjectReference>(
            "import", cancellationToken,
            "./_content/Brimera.CarreWebComponents.BackOffice/fileDelivery.js" );

        // The stream goes to JavaScript by reference and is disposed after the call; leaveOpen
        // false closes the MemoryStream with it.
        using var stream = new DotNetStreamReference( new MemoryStream( content ), leaveOpen: false );

        await _Module.InvokeVoidAsync( "deliver", cancellationToken,
                                       fileName, contentType, stream );
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            if (_Module is not null)
                await _Module.DisposeAsync();
        }
        catch (JSDisconnectedException)
        {
            // Le circuit a quitté la page : rien à libérer de plus.
        }
    }
}
