/*
 * Picks a list item template by device idiom: phones get the phone template, and every other idiom
 * gets the tablet one.
 */
namespace SelvoLio.Views;

public partial class BlobDataListNormalView : ContentPage
{
}
public class BlobDataListTemplateSelector : DataTemplateSelector
{
    public DataTemplate BlobDataListTabletTemplate { get; set; } = new DataTemplate();

    public DataTemplate BlobDataListPhoneTemplate { get; set; } = new DataTemplate();

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // The item is not inspected, and desktop, TV and unknown idioms fall through to the tablet
        // template.
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            return this.BlobDataListPhoneTemplate;
        }
        return this.BlobDataListTabletTemplate;
    }
}
