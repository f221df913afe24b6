/*
 * Hosts a page whose binding context is the view model passed to its constructor, and runs that
 * view model's load and appear hooks when the page shows. The static members return a converter,
 * overlay colors and bindings whose paths come from nameof, so renaming a view model property
 * breaks the build instead of silently breaking a binding.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class BOGroupLaunchView : ContentPage
    {
        public BOGroupLaunchView(BOGroupLaunchViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is a hard cast, so a binding context that is not a BasePageViewModel throws
            // here instead of skipping the hooks.
            var viewModel = (BasePageViewModel)BindingContext;
            // Loaded runs only while IsLoaded is false, but OnAppearing below runs on every
            // appearance.
            if (!viewModel.IsLoaded)
                viewModel.Loaded();
            viewModel.OnAppearing();
        }

        internal static object CreateImageSourceConverter()
        {
            return new StringToImageSourceConverter();
        }

        internal static object CreateOverlayColor()
        {
            // ARGB hex: alpha 0x88 is 136 of 255, about 53 percent opaque black.
            return Color.FromArgb("#88000000");
        }

        internal static object CreateDarkOverlayColor()
        {
            // Alpha 0x99 is 153 of 255, about 60 percent, so this is darker than the overlay
            // above.
            return Color.FromArgb("#99000000");
        }

        internal static BindingBase GoBackwardCommandBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.GoBackwardCommand));
        }

        internal static BindingBase IsViewModelNameVisibleBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.IsViewModelNameVisible));
        }

        internal static BindingBase ViewModelNameBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.ViewModelName));
        }

        internal static BindingBase DisplayViewModelNameCommandBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.DisplayViewModelNameCommand));
        }

        internal static BindingBase OptionsCommandBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.OptionsCommand));
        }

        internal static BindingBase GotoAppCommandBinding(object source)
        {
            // With an explicit source, the path resolves on that object instead of the target's
            // own binding context.
            return new Binding(nameof(BOGroupLaunchViewModel.GotoAppCommand), source: source);
        }

        internal static BindingBase ApplicationItemBinding()
        {
            // The path "." binds to the binding context itself, which is the whole item.
            return new Binding(".");
        }

        internal static BindingBase ApplicationImageBinding(IValueConverter converter)
        {
            return new Binding(nameof(ApplicationObject.Image), converter: converter);
        }

        internal static BindingBase GotoConfigReloadCommandBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.GotoConfigReloadCommand));
        }

        internal static BindingBase IsBusyBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.IsBusy));
        }

        internal static BindingBase BusyMessageBinding()
        {
            return new Binding(nameof(BOGroupLaunchViewModel.BusyMessage));
        }

        internal static BindingBase IsBusyBinding(BindingMode mode)
        {
            // This uses the same path as the overload above, with the binding direction set by the
            // caller.
            return new Binding(nameof(BOGroupLaunchViewModel.IsBusy), mode);
        }
    }
}
