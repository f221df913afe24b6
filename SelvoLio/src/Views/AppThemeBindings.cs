using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

/// <summary>
/// MAUI's AppThemeBinding type is internal: the pages build theirs through the public markup extension, as XAML does.
/// The values are given already typed (colours, images), so the extension is told no particular target property.
/// </summary>
public static class AppThemeBindings
{
    public static BindingBase Create(AppThemeBindingExtension extension) =>
        ((IMarkupExtension<BindingBase>)extension).ProvideValue(AnyTarget.Instance);

    private sealed class AnyTarget : IServiceProvider, IProvideValueTarget
    {
        public static readonly AnyTarget Instance = new();
        private static readonly BindableProperty AnyProperty =
            BindableProperty.Create("Any", typeof(object), typeof(AnyTarget));

        public object TargetObject => null;
        public object TargetProperty => AnyProperty;
        public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
