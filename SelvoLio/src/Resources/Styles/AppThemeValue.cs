using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Resources.Styles;

/// <summary>
/// A light/dark value for the styles built in C#, made the public way: MAUI's
/// AppThemeBindingExtension (what {AppThemeBinding} is in XAML) gives the binding, whose own type
/// is internal to MAUI.
/// </summary>
internal static class AppThemeValue
{
    public static BindingBase Binding(object light, object dark) =>
        ((IMarkupExtension<BindingBase>)new AppThemeBindingExtension { Light = light, Dark = dark }).ProvideValue(NoTarget.Instance);

    /// <summary>
    /// The extension asks for the property it gives a value to (to convert text values to its
    /// type); the values here are resources of the right type already, so an object-typed
    /// property takes them as they are.
    /// </summary>
    private sealed class NoTarget : IServiceProvider, IProvideValueTarget
    {
        public static readonly NoTarget Instance = new();
        private static readonly BindableProperty s_AnyValueProperty = BindableProperty.Create("Value", typeof(object), typeof(NoTarget));
        public object TargetObject => null!;
        public object TargetProperty => s_AnyValueProperty;
        public object? GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
