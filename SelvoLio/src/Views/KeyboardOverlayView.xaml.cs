/*
 * Takes the key pad out of its parent layout and holds it in a field, then adds it to the root
 * layout on a later dispatcher pass after the view loads.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class KeyboardOverlayView : ContentView
{
    private View? _DeferredKeyPad;

    private void DetachKeyPad()
    {
        var parentLayout = KeyPad.Parent as Layout;
        // With no layout parent nothing is deferred, so OnLoaded adds nothing later.
        if (parentLayout is null) return;

        _DeferredKeyPad = KeyPad;
        parentLayout.Remove(KeyPad);
    }

    private void OnLoaded(object? sender, EventArgs e)
    {
        // Unsubscribing first limits the handler to one run per subscription.
        Loaded -= OnLoaded;

        if (_DeferredKeyPad is null) return;

        // Dispatch to ensure it happens after all parent measure passes
        Dispatcher.Dispatch(() =>
        {
            // Checked again inside the callback because the field may be cleared, or the view
            // already added, before the dispatch runs.
            if (_DeferredKeyPad is null || RootLayout.Children.Contains(_DeferredKeyPad))
            {
                return;
            }

            RootLayout.Children.Add(_DeferredKeyPad);
            _DeferredKeyPad = null;
        });
    }
}
