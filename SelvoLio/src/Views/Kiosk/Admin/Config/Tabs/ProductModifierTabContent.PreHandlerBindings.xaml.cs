/*
 * Connects the product modifier tab's controls to the product modifier appearance settings of a
 * KioskConfigDialogModel: the finish button's capacity, image and text, and the header and body
 * panels' name, border and capacity. All the wiring happens once, in the constructor, through a
 * single pre-handler registration on the BindingContext property, which pairs each model path with
 * a control or control property.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductModifierTabContent : ScrollView
{
    public ProductModifierTabContent()
    {
        // The binding expressions below name controls declared in the XAML, so the generated
        // component setup runs before they are registered.
        InitializeComponent();
        // Each select control gets two entries: an OpenUI…ConfigurationCommand is bound to the
        // control itself, and the setting it edits is bound to that control's ResourceReference
        // (or, for the text button, TradKey). Capacity values go to the matching radio group's
        // Selection, and ConfigName values go to an entry's Text.
        BindingContextProperty.AddPreHandler<KioskConfigDialogModel>(this,
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.FinishButton.Capacity)
                .To(_ => _.FinishButtonCapacityRodioButtonGroup.Selection),
            h => h
                .Bind(_ => _.OpenUIImageConfigurationCommand)
                .To(_ => _.SelectButtonImage),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.FinishButton.Image)
                .To(_ => _.SelectButtonImage.ResourceReference),
            h => h
                .Bind(_ => _.OpenUITextConfigurationCommand)
                .To(_ => _.SelectButtonText),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.FinishButton.Text)
                .To(_ => _.SelectButtonText.TradKey),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.HeaderPanel.ConfigName)
                .To(_ => _.HeaderPanelEntry.Text),
            h => h
                .Bind(_ => _.OpenUIBorderConfigurationCommand)
                .To(_ => _.HeaderPanelSelect),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.HeaderPanel)
                .To(_ => _.HeaderPanelSelect.ResourceReference),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.HeaderPanel)
                .To(_ => _.HeaderPanelSelect.ResourceReference),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.HeaderPanel.Capacity)
                .To(_ => _.HeaderPanelCapacityRodioButtonGroup.Selection),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.BodyPanel.ConfigName)
                .To(_ => _.BodyPanelEntry.Text),
            h => h
                .Bind(_ => _.OpenUIBorderConfigurationCommand)
                .To(_ => _.BodyPanelSelect),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.BodyPanel)
                .To(_ => _.BodyPanelSelect.ResourceReference),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.BodyPanel)
                .To(_ => _.BodyPanelSelect.ResourceReference),
            h => h
                .Bind(_ => _.KioskAppearanceConfig.ProductModifier.BodyPanel.Capacity)
                .To(_ => _.BodyPanelCapacityRodioButtonGroup.Selection)
        );
    }
}
