/*
 * Fills the page's resource dictionary with two value converters, named colors and an implicit
 * CheckBox style, so markup and code on this page can look them up by key. Entries must exist
 * before anything resolves them as static resources, and each key can be added only once, since
 * adding an existing key throws.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class MainView : ContentPage
    {
        private void AddViewResources()
        {
            Resources.Add("InverseBoolConverter", new SelvoLio.Converters.InverseBoolConverter());
            Resources.Add("EnumToDisplayNameConverter", new SelvoLio.Converters.EnumToDisplayNameConverter());

            // Six-digit hex strings give fully opaque colors.
            Resources.Add("Gray400", Color.FromArgb("#ACACAC"));
            Resources.Add("Gray200", Color.FromArgb("#E1E1E1"));
            Resources.Add("Gray900", Color.FromArgb("#212121"));
            Resources.Add("Gray600", Color.FromArgb("#6E6E6E"));
            Resources.Add("Gray500", Color.FromArgb("#919191"));

            Resources.Add("DangerColor", Color.FromArgb("#E24B4A"));
            Resources.Add("SuccessColor", Color.FromArgb("#27AE60"));

            Resources.Add("LightSurfaceColor", Color.FromArgb("#F1F1F1"));
            Resources.Add("DarkSurfaceColor", Color.FromArgb("#303030"));
            Resources.Add("LightBorderColor", Color.FromArgb("#C8C8C8"));
            Resources.Add("DarkBorderColor", Color.FromArgb("#404040"));

            // Added without a key, the style becomes implicit and applies to every CheckBox in
            // this page's scope that sets no explicit style.
            var checkBoxStyle = new Style(typeof(CheckBox));
            checkBoxStyle.Setters.Add(new Setter
            {
                Property = View.VerticalOptionsProperty,
                Value = LayoutOptions.Center
            });
            checkBoxStyle.Setters.Add(new Setter
            {
                Property = VisualElement.MaximumWidthRequestProperty,
                Value = 20d
            });
            Resources.Add(checkBoxStyle);

            // Eight-digit strings lead with alpha, so 88 hex is 136 of 255, about 53 percent
            // opaque black; 99 hex is 60 percent.
            Resources.Add("OverlayColor", Color.FromArgb("#88000000"));
            Resources.Add("DialogOverlayColor", Color.FromArgb("#99000000"));

            Resources.Add("WhiteColor", Colors.White);
            Resources.Add("BlackColor", Colors.Black);
            Resources.Add("DarkBackgroundColor", Color.FromArgb("#141414"));
            Resources.Add("DarkCardColor", Color.FromArgb("#404040"));
            Resources.Add("ShadowColor", Color.FromArgb("#40000000"));
            Resources.Add("PageBackgroundColor", Color.FromArgb("#F8F8F8"));
        }
    }
}
