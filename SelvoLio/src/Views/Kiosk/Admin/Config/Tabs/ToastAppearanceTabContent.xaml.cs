/*
 * Scrolling view whose content is declared in paired XAML markup, with no logic of its own.
 */
using SelvoLio.ViewModels;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs {
public partial class ToastAppearanceTabContent : global::Microsoft.Maui.Controls.ScrollView
{
    public ToastAppearanceTabContent()
    {
        // Builds the XAML-declared elements, which must happen before any named element is
        // accessed.
        InitializeComponent();
    }
}

}
