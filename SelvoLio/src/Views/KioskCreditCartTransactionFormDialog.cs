/*
 * Builds item templates whose labels show each bound item, styled from the page's resources or,
 * failing that, the application's.
 */
using Microsoft.Maui.Controls;
using SelvoLio.LocalServices.AppServices;
using SelvoLio.LocalServices.BarcodeScanner;
using SelvoLio.LocalServices.Globalization;
using SelvoLio.LocalServices.Localization;
using SelvoLio.LocalServices.Logging;
using SelvoLio.ViewModels;
using SelvoLio.Services.HumanInput;
namespace SelvoLio.Views
{
    public partial class KioskCreditCartTransactionFormDialog : ContentPage
    {

        private DataTemplate CreateSettingsLabelTemplate()
        {
            // The factory runs per templated item, so each gets its own Label.
            return new DataTemplate(() =>
            {
                Label label = new Label();
                // Path "." binds the item itself, showing its string form.
                label.SetBinding(Label.TextProperty, new Binding("."));
                // A missing or non-Style resource yields null, leaving default styling.
                label.Style = this.FindSettingsResource("KioskSettingsLabelStyle") as Style;
                return label;
            });
        }

        private object FindSettingsResource(string key)
        {
            // Page resources override application resources sharing the key.
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
