/*
 * Items that are TextItem with print type QRCode get the QR code template; every other item gets
 * the text template.
 */
using Brimera.Objects;

namespace SelvoLio.Views;

public class TextItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate TextTemplate { get; set; } = new DataTemplate();
    public DataTemplate QRCodeTemplate { get; set; } = new DataTemplate();

    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        if (item is TextItem textItem)
        {
            if (textItem.PrintItemType == EPrintItemType.QRCode)
                return QRCodeTemplate;
            return TextTemplate;
        }
        // Non-text items, including null, fall back to the text template.
        return TextTemplate;          // default
    }
}
