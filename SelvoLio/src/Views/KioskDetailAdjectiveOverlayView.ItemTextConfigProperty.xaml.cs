/*
 * Declares an attached bindable property that lets any bindable object carry a UITextConfig, read
 * and written through the static GetItemTextConfig and SetItemTextConfig accessors.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Maui;
using Microsoft.Maui.Controls;
using System.ComponentModel;
using Application = Microsoft.Maui.Controls.Application;

namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : ContentView
{
    /// <summary>
    /// The default is null, so an object never given a value returns null from GetItemTextConfig.
    /// </summary>
    public static readonly BindableProperty ItemTextConfigProperty =
        BindableProperty.CreateAttached("ItemTextConfig", typeof(UITextConfig), typeof(KioskDetailAdjectiveOverlayView), null);

    public static UITextConfig GetItemTextConfig(BindableObject view) => (UITextConfig)view.GetValue(ItemTextConfigProperty);

    public static void SetItemTextConfig(BindableObject view, UITextConfig value) => view.SetValue(ItemTextConfigProperty, value);

}
