/*
 * Supplies bindings from page controls to AccountSettingsViewModel members, one static factory per
 * member, each call building a new binding object. Every command member and IsViewModelNameVisible
 * use string-path bindings named with nameof, which are resolved by name against the binding
 * context when applied. The remaining state properties use Binding.Create with a static lambda
 * typed to an AccountSettingsViewModel source.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

#nullable enable
namespace SelvoLio.Views
{
    public partial class AccountSettingsView : ContentPage
    {
        /// <summary>
        /// nameof ties the path to the property name at compile time, so renaming the property
        /// changes the path too instead of leaving a binding that silently finds nothing.
        /// </summary>
        internal static BindingBase ValidCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.ValidCommand));

        /// <summary>
        /// Unlike the ViewModelName binding beside it, this is a path binding, so any binding
        /// context with a property of this name will satisfy it.
        /// </summary>
        internal static BindingBase IsViewModelNameVisibleBinding()
            => new Binding(nameof(AccountSettingsViewModel.IsViewModelNameVisible));

        /// <summary>
        /// The lambda is static and captures nothing, and its source type is fixed, so the binding
        /// context must be an AccountSettingsViewModel for this binding to produce a value.
        /// </summary>
        internal static BindingBase ViewModelNameBinding()
            => Binding.Create(static (AccountSettingsViewModel source) => source.ViewModelName);

        internal static BindingBase DisplayViewModelNameCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.DisplayViewModelNameCommand));

        internal static BindingBase OptionsCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.OptionsCommand));

        internal static BindingBase IsLocalConnexionAvailableBinding()
            => Binding.Create(static (AccountSettingsViewModel source) => source.IsLocalConnexionAvailable);

        internal static BindingBase IsWebApiModeBinding()
            => Binding.Create(static (AccountSettingsViewModel source) => source.IsWebApiMode);

        internal static BindingBase LogoutCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.LogoutCommand));

        internal static BindingBase SelectThemeCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.SelectThemeCommand));

        internal static BindingBase SelectCultureCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.SelectCultureCommand));

        internal static BindingBase OpenColorPaletteConfigurationCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.OpenColorPaletteConfigurationCommand));

        internal static BindingBase SelectTimeToReloadKioskCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.SelectTimeToReloadKioskCommand));

        internal static BindingBase IsDevModeBinding()
            => Binding.Create(static (AccountSettingsViewModel source) => source.IsDevMode);

        internal static BindingBase ReconnectCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.ReconnectCommand));

        internal static BindingBase ResetPosMachineCommandBinding()
            => new Binding(nameof(AccountSettingsViewModel.ResetPosMachineCommand));
    }
}
