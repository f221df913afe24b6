/*
 * Drives this overlay from messenger messages: one sets its binding context, one fades it out then
 * hides it, one shows it and fades it in.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Layouts;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;

namespace SelvoLio.Views;

public partial class KeyboardOverlayView : ContentView
{
    public KeyboardOverlayView()
    {
        InitializeComponent();
        WeakReferenceMessenger.Default.Register<OpenKbHidMessage>(this, (r, m) =>
        {
            BindingContext = m.value;
        });
        WeakReferenceMessenger.Default.Register<HideKbHidMessage>(this, (r, m) =>
        {
            // IsVisible is cleared only in the continuation, after the 300 ms fade ends.
            _ = this.FadeTo(0, 300).ContinueWith(t =>
            {
                IsVisible = false;
            });
        });
        WeakReferenceMessenger.Default.Register<ShowKbHidMessage>(this, (r, m) =>
        {
            // Visibility comes first so the fade to full opacity can be seen.
            IsVisible = true;
            _ = this.FadeTo(1, 300);
        });

    }
}
