/*
 * Chooses a product list item template by device idiom: phones get the phone template, and every
 * other idiom, including desktop and unknown, falls back to the tablet template.
 */
using Brimera.Objects;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public class ProductListTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// If unset in markup, both properties return an empty template rather than null.
    /// </summary>
    public DataTemplate ProductListTabletTemplate { get; set; } = new DataTemplate();

    public DataTemplate ProductListPhoneTemplate { get; set; } = new DataTemplate();

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            return ProductListPhoneTemplate;
        }
        return ProductListTabletTemplate;
    }
}
