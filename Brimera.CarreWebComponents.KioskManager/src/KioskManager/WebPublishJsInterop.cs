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

        /// <summary>
        /// Wires the dialog's drop zone: the script reports drag enter and leave, and the dropped
        /// files (name, size, base64 content) to the component's invokable methods.
        /// </summary>
        public async ValueTask InitWebPublishDialog<T>(DotNetObjectReference<T> dotNetRef) where T : class
        {
            await _JsRuntime.InvokeVoidAsync("webPublish.init", dotNetRef);
        }
    }

    #endregion
