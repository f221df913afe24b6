/*
 * Supplies the printer settings page with binding, converter and style factories, and a helper
 * that runs the view model's USB printer selection command. The string-path bindings resolve
 * against the page's BindingContext at runtime, while the lambda-based ones are typed to
 * PrintersSettingsViewModel. Each factory call returns a new object.
 */
using System;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views
{
    public partial class PrintersSettingsView : ContentPage
    {
        /// <summary>
        /// Being async void, the method returns to its caller at the first await, and the catch is
        /// the only place a command failure is observed.
        /// </summary>
        private async void AttemptUsbAutoSetup()
        {
            try
            {
                // A BindingContext of any other type makes the cast null, so nothing runs.
                var vm = BindingContext as PrintersSettingsViewModel;
                if (vm != null)
                    await vm.SelectUSBPrinterNameCommand.ExecuteAsync(vm);
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace.
                Console.WriteLine($"[AttemptUsbAutoSetup] : {ex.Message}");
            }
        }

        /// <summary>
        /// nameof keeps the path in step with a renamed property, but the path is still looked up
        /// by name at runtime.
        /// </summary>
        internal static BindingBase CreateSelectUsbPrinterCommandBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.SelectUSBPrinterNameCommand));

        internal static BindingBase CreateTestMainPrinterCommandBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.TestMainPrinterCommand));

        /// <summary>
        /// Binding.Create takes a typed lambda, so the path is checked at compile time.
        /// </summary>
        internal static BindingBase CreateIsBluetoothTabSelectedBinding() =>
            Binding.Create(static (PrintersSettingsViewModel vm) => vm.IsBluetoothSettingsTabSelected);

        internal static BindingBase CreateSelectBluetoothPrinterCommandBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.SelectBluetoothPrinterNameCommand));

        internal static BindingBase CreateBluetoothPrinterNameBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.BluetoothPrinterName));

        internal static BindingBase CreateTestBluetoothPrinterCommandBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.TestBluetoothPrinterCommand));

        internal static BindingBase CreateIsBusyBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.IsBusy));

        internal static BindingBase CreateBusyMessageBinding() =>
            new Binding(nameof(PrintersSettingsViewModel.BusyMessage));

        /// <summary>
        /// This overload lets the caller pick the mode, for example TwoWay.
        /// </summary>
        internal static BindingBase CreateIsBusyBinding(BindingMode mode) =>
            Binding.Create(static (PrintersSettingsViewModel vm) => vm.IsBusy, mode);

        internal static object CreateSelectedBackgroundConverter() =>
            new BoolToSelectedBackgroundColorConverter();

        /// <summary>
        /// Thickness takes left, top, right, bottom, so the margin is 4 on top and right only and
        /// the padding 4 on each side.
        /// </summary>
        internal static Style CreateTabBorderStyle()
        {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 4, 4, 0) });
            style.Setters.Add(new Setter { Property = Border.PaddingProperty, Value = new Thickness(4, 0, 4, 0) });
            // The d suffix makes the value a double, matching the property's type.
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(10) } });
            // A stroke thickness of 0 draws no outline, so the 10-radius shape only rounds the
            // corners.
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 0d });
            return style;
        }
    }
}
