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

    /// <summary>The extension asks for a value target; a style setter has no target object yet.</summary>
    private sealed class NoTarget : IServiceProvider, IProvideValueTarget
    {
        public static readonly NoTarget Instance = new();
        public object TargetObject => null!;
        public object TargetProperty => null!;
        public object? GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
