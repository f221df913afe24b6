using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.KioskManager.KioskManager;

    #region WebPublishJsInterop

    /// <summary>
    /// Both calls go through the browser Clipboard API, which may reject the request depending on
    /// the page context and permissions; that error surfaces as an exception from the JS call.
    /// </summary>
    public class WebPublishJsInterop
    {
        private IJSRuntime _JsRuntime;

        public WebPublishJsInterop(IJSRuntime jsRuntime)
        {
            _JsRuntime = jsRuntime;
        }

        public async ValueTask CopyToClipboardAsync(string text)
        {
            await _JsRuntime.InvokeVoidAsync("navigator.clipboard.writeText", text);
        }

        public async ValueTask<string> PasteFromClipboardAsync()
        {
            return await _JsRuntime.InvokeAsync<string>("navigator.clipboard.readText");
        }
    }

    #endregion
