/*
 * Builds two Label styles in code for the login overlay, with font sizes that depend on the device
 * type. Each builder fetches size values by key through FindResource, which looks in the view's
 * own resources and then in the application's. OnIdiom then picks the phone, tablet or default
 * value. A new Style object is created on every call.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{
    /// <summary>
    /// Heading label style: title font, large size (medium on phones), bold and centred.
    /// </summary>
    private Style BuildTitleLabelStyle()
    {
        // If neither resource dictionary holds a key, null is passed on and becomes the setter's
        // value.
        object? fontSizeLarge = FindResource("FontSizeLarge");
        object? fontSizeMedium = FindResource("FontSizeMedium");

        Style style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        // Phones get the medium size, while tablets and every other idiom, such as desktop, get
        // the large size.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = OnIdiom(fontSizeLarge, phone: fontSizeMedium, tablet: fontSizeLarge) });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        return style;
    }

    /// <summary>
    /// Body label style: default font, normal size, left-aligned at the bottom with no margin.
    /// </summary>
    private Style BuildBodyLabelStyle()
    {
        object? fontSizeNormal = FindResource("FontSizeNormal");

        Style style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        // The phone value and the default are the same resource, so every idiom gets
        // FontSizeNormal.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = OnIdiom(fontSizeNormal, phone: fontSizeNormal) });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty, Value = LayoutOptions.End });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
        return style;
    }

    /// <summary>
    /// A key in the view's own resources wins over the same key at application level.
    /// </summary>
    private object? FindResource(string key)
    {
        if (Resources.TryGetValue(key, out object value))
        {
            return value;
        }

        // Comparing with true turns a null Application.Current into false, so the lookup falls
        // through to returning null.
        if (Application.Current?.Resources.TryGetValue(key, out value) == true)
        {
            return value;
        }

        return null;
    }

    /// <summary>
    /// A null override counts as not given; for example, on a desktop idiom the call returns
    /// defaultValue even when phone and tablet are set.
    /// </summary>
    private static object? OnIdiom(object? defaultValue, object? phone = null, object? tablet = null)
    {
        DeviceIdiom idiom = DeviceInfo.Current.Idiom;
        if (idiom == DeviceIdiom.Phone && phone is not null)
        {
            return phone;
        }

        if (idiom == DeviceIdiom.Tablet && tablet is not null)
        {
            return tablet;
        }

        return defaultValue;
    }
}
