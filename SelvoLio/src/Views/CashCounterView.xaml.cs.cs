/*
 * Builds MAUI styles in code for a bold title label and a rounded card border, reading colours and
 * font sizes from the page's Resources. Each themed colour is an AppThemeBindingExtension resolved
 * against a SetterTarget that wraps the setter receiving it, so the extension sees that setter and
 * its property as its target. Every resource key used must be present and hold the type it is cast
 * to.
 */
using System;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
namespace SelvoLio.Views;
/// <summary>表示 CashCounterView 的代码隐藏逻辑。</summary>
public partial class CashCounterView: ContentPage
{

/// <summary>
/// Minimal service provider that answers only IProvideValueTarget requests and returns null for any
/// other service type.
/// </summary>
private sealed class SetterTarget : IServiceProvider, IProvideValueTarget
{
private readonly Setter setter;

public SetterTarget(Setter setter)
{
this.setter = setter;
}

public object TargetObject => setter;

public object TargetProperty => setter.Property;

public object GetService(Type serviceType)
{
return serviceType == typeof(IProvideValueTarget) ? this : null;
}
}

private BindingBase ThemedColor(Setter setter, string lightKey, string darkKey)
{
var extension = new AppThemeBindingExtension
{
	Light = (Color)Resources[lightKey],
	Dark = (Color)Resources[darkKey]
};
// The light and dark colours are read when this runs, and the returned binding is meant to become
// the Value of the same setter passed in.
return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new SetterTarget(setter));
}

/// <summary>Builds the bold, centred title label style.</summary>
internal Style CreateTitleLabelStyle()
{
var style = new Style(typeof(Label));
style.Setters.Add(new Setter
{
	Property = Label.FontFamilyProperty,
	Value = "NunitoRegular"
});
var textColor = new Setter
{
	Property = Label.TextColorProperty
};
// The setter is created before its Value is set because ThemedColor needs that setter as its
// target.
textColor.Value = ThemedColor(textColor, "Gray900", "White");
style.Setters.Add(textColor);
style.Setters.Add(new Setter
{
	Property = Label.FontAttributesProperty,
	Value = FontAttributes.Bold
});
style.Setters.Add(new Setter
{
	Property = Label.HorizontalTextAlignmentProperty,
	Value = TextAlignment.Center
});
style.Setters.Add(new Setter
{
	Property = Label.VerticalTextAlignmentProperty,
	Value = TextAlignment.Center
});
var large = (double)Resources["FontSizeLarge"];
var medium = (double)Resources["FontSizeMedium"];
// The size is picked once, when the style is built: phones get FontSizeMedium and every other
// idiom gets FontSizeLarge.
style.Setters.Add(new Setter
{
	Property = Label.FontSizeProperty,
	Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? medium : large
});
return style;
}

/// <summary>Builds the rounded card border style.</summary>
internal Style CreateCardBorderStyle()
{
var style = new Style(typeof(Border));
var stroke = new Setter
{
	Property = Border.StrokeProperty
};
// Both themes use the same key, so the stroke colour does not change with the theme.
stroke.Value = ThemedColor(stroke, "Gray200", "Gray200");
style.Setters.Add(stroke);
style.Setters.Add(new Setter
{
	Property = Border.StrokeShapeProperty,
	Value = new RoundRectangle
	{
		CornerRadius = new CornerRadius(8.0)
	}
});
style.Setters.Add(new Setter
{
	Property = View.MarginProperty,
	Value = new Thickness(0.0)
});
style.Setters.Add(new Setter
{
	Property = Border.StrokeThicknessProperty,
	Value = 1.0
});
var background = new Setter
{
	Property = VisualElement.BackgroundColorProperty
};
background.Value = ThemedColor(background, "White", "Gray900");
style.Setters.Add(background);
return style;
}
}
