/*
 * Builds three editor sections for the kiosk's product-modifier appearance settings, the image,
 * the title and the previous-selections label. Each section is a stack of controls whose bindings
 * have no source of their own, so they resolve against the binding context that the enclosing view
 * inherits. The constant paths name a nested property chain on the dialog model. The controls edit
 * the same config objects that the commands receive as parameters. Each method returns a new view
 * that is not yet attached to anything.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductModifierTabContent : ScrollView
{
    /// <summary>
    /// The path is built with nameof, so the dotted chain follows the real property names, e.g.
    /// KioskAppearanceConfig.ProductModifier, which the binding engine walks one step at a time.
    /// </summary>
    private const string ProductModifierPath = nameof(KioskConfigDialogModel.KioskAppearanceConfig) + "." + nameof(KioskAppearanceConfig.ProductModifier);
    private const string ImagePath = ProductModifierPath + "." + nameof(KioskProductModifierConfig.Image);
    private const string TitlePath = ProductModifierPath + "." + nameof(KioskProductModifierConfig.TitleModifier);
    private const string PreviousSelectionsPath = ProductModifierPath + "." + nameof(KioskProductModifierConfig.PreviousSelectionsLabel);

    private View CreateProductModifierImageSection()
    {
        var imageName = new Label();
        // ConfigName is a literal rather than nameof, so this part of the path is checked only
        // when the binding resolves at run time.
        imageName.SetBinding(Label.TextProperty, ImagePath + ".ConfigName");

        var configureImage = new Button();
        configureImage.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
        // The parameter is the image config object itself, so the command acts on the current
        // object; reset and select pass the same path.
        configureImage.SetBinding(Button.CommandParameterProperty, ImagePath);

        var capacity = new Picker
        {
            ItemsSource = Enum.GetValues(typeof(UIImageCapacity))
        };
        capacity.SetBinding(Picker.SelectedItemProperty, ImagePath + "." + nameof(UIImageConfig.Capacity));

        var resetImage = new Button();
        resetImage.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.ResetUIImageCommand));
        resetImage.SetBinding(Button.CommandParameterProperty, ImagePath);

        var selectImage = new Button();
        selectImage.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.SelectUIImageCommand));
        selectImage.SetBinding(Button.CommandParameterProperty, ImagePath);

        return new VerticalStackLayout
        {
            Children =
            {
                new HorizontalStackLayout { Children = { imageName, configureImage } },
                capacity,
                new HorizontalStackLayout { Children = { resetImage, selectImage } }
            }
        };
    }

    private View CreateProductModifierTitleSection()
    {
        var configureTitle = new Button();
        configureTitle.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        // Title and previous-selections share this command, and only the parameter path tells it
        // which text config to open.
        configureTitle.SetBinding(Button.CommandParameterProperty, TitlePath);

        var titleColor = new Entry();
        // ForeColor is bound to the Entry's text, so the colour is edited as typed text.
        titleColor.SetBinding(Entry.TextProperty, TitlePath + "." + nameof(UITextConfig.ForeColor));

        var titleName = new Label();
        titleName.SetBinding(Label.TextProperty, TitlePath + ".ConfigName");

        var titleText = new Entry();
        titleText.SetBinding(Entry.TextProperty, TitlePath + "." + nameof(UITextConfig.Text));

        return new VerticalStackLayout
        {
            Children =
            {
                new HorizontalStackLayout { Children = { titleName, configureTitle } },
                titleColor,
                titleText
            }
        };
    }

    /// <summary>
    /// Unlike the title section, this one has no name label or text entry, only the configure
    /// button and the colour entry.
    /// </summary>
    private View CreateProductModifierPreviousSelectionsSection()
    {
        var configurePreviousSelections = new Button();
        configurePreviousSelections.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        configurePreviousSelections.SetBinding(Button.CommandParameterProperty, PreviousSelectionsPath);

        var previousSelectionsColor = new Entry();
        previousSelectionsColor.SetBinding(Entry.TextProperty, PreviousSelectionsPath + "." + nameof(UITextConfig.ForeColor));

        return new VerticalStackLayout
        {
            Children =
            {
                configurePreviousSelections,
                previousSelectionsColor
            }
        };
    }
}
