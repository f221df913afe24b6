/*
 * Connects the controls of the item up-sell appearance tab to the ItemUpSell section of a
 * KioskConfigDialogModel's appearance config, using typed CommunityToolkit.Maui.Markup bindings.
 * Each static helper takes its target views together with the bindable property to bind on each,
 * so the caller picks the control type. Getters read a path from the dialog model. Setters write
 * back only when every link on that path is non-null, and otherwise drop the value. Edit buttons
 * get a model command, with the config object to open as its command parameter.
 */
using CommunityToolkit.Maui.Markup;
using System.Linq.Expressions;
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using View = Microsoft.Maui.Controls.View;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ItemUpSellAppearanceTabContent : ScrollView
{
    /// <summary>
    /// ProductColumns is an int?, so a target that pushes null clears the column count rather than
    /// setting zero.
    /// </summary>
    static void BindProductColumns(View columnsView, BindableProperty columnsProperty, Button selectButton)
    {
        columnsView.Bind(columnsProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.ProductColumns,
            setter: (KioskConfigDialogModel m, int? value) =>
            {
                // If the config or its ItemUpSell section is absent, the value from the view is
                // discarded without error.
                if (m?.KioskAppearanceConfig?.ItemUpSell is { } itemUpSell)
                    itemUpSell.ProductColumns = value;
            });

        // A one-way binding with no setter: the button only picks up whichever command instance
        // the model exposes.
        selectButton.Bind(Button.CommandProperty,
            getter: (KioskConfigDialogModel m) => m.SelectProductColumnsItemUpSellCommand);
    }

    static void BindTitle(Button editButton, View nameView, BindableProperty nameProperty, View textView, BindableProperty textProperty)
    {
        editButton.Bind(Button.CommandProperty,
            getter: (KioskConfigDialogModel m) => m.OpenUITextConfigurationCommand);
        // The parameter tells OpenUITextConfigurationCommand which text config to edit. A value
        // pushed back replaces the whole Title object, while the name and text setters below
        // change fields on the existing Title.
        editButton.Bind(Button.CommandParameterProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.Title,
            setter: (KioskConfigDialogModel m, UITextConfig value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell is { } itemUpSell)
                    itemUpSell.Title = value;
            });

        nameView.Bind(nameProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.Title.ConfigName,
            setter: (KioskConfigDialogModel m, string value) =>
            {
                // The guard also covers a null Title. Without it, editing the name before a Title
                // exists would throw instead of being ignored.
                if (m?.KioskAppearanceConfig?.ItemUpSell?.Title is { } title)
                    title.ConfigName = value;
            });

        textView.Bind(textProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.Title.Text,
            setter: (KioskConfigDialogModel m, string value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell?.Title is { } title)
                    title.Text = value;
            });
    }

    /// <summary>
    /// Four views share the single OverlayBorder object: its name, an edit button, a preview and a
    /// capacity view.
    /// </summary>
    static void BindOverlayBorder(View nameView, BindableProperty nameProperty, Button editButton, View previewView, BindableProperty previewProperty, View capacityView, BindableProperty capacityProperty)
    {
        nameView.Bind(nameProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.OverlayBorder.ConfigName,
            setter: (KioskConfigDialogModel m, string value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell?.OverlayBorder is { } border)
                    border.ConfigName = value;
            });

        editButton.Bind(Button.CommandProperty,
            getter: (KioskConfigDialogModel m) => m.OpenUIBorderConfigurationCommand);
        // The header panel helper uses the same OpenUIBorderConfigurationCommand, so this
        // parameter is what makes the command open the overlay border rather than the header
        // panel.
        editButton.Bind(Button.CommandParameterProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.OverlayBorder,
            setter: (KioskConfigDialogModel m, UIBorderConfig value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell is { } itemUpSell)
                    itemUpSell.OverlayBorder = value;
            });

        // The preview binds the same OverlayBorder property as the edit button's parameter, so a
        // border object pushed from either view replaces the one the other shows.
        previewView.Bind(previewProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.OverlayBorder,
            setter: (KioskConfigDialogModel m, UIBorderConfig value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell is { } itemUpSell)
                    itemUpSell.OverlayBorder = value;
            });

        // Capacity is written onto the current OverlayBorder. If that border was replaced through
        // one of the bindings above, the new object receives later capacity changes.
        capacityView.Bind(capacityProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.OverlayBorder.Capacity,
            setter: (KioskConfigDialogModel m, UIBorderCapacity value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell?.OverlayBorder is { } border)
                    border.Capacity = value;
            });
    }

    /// <summary>
    /// Mirrors BindOverlayBorder step for step, but targets HeaderPanel, so a change to one helper
    /// usually needs the same change in the other.
    /// </summary>
    static void BindHeaderPanel(View nameView, BindableProperty nameProperty, Button editButton, View previewView, BindableProperty previewProperty, View capacityView, BindableProperty capacityProperty)
    {
        nameView.Bind(nameProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.HeaderPanel.ConfigName,
            setter: (KioskConfigDialogModel m, string value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell?.HeaderPanel is { } panel)
                    panel.ConfigName = value;
            });

        editButton.Bind(Button.CommandProperty,
            getter: (KioskConfigDialogModel m) => m.OpenUIBorderConfigurationCommand);
        editButton.Bind(Button.CommandParameterProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.HeaderPanel,
            setter: (KioskConfigDialogModel m, UIBorderConfig value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell is { } itemUpSell)
                    itemUpSell.HeaderPanel = value;
            });

        previewView.Bind(previewProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.HeaderPanel,
            setter: (KioskConfigDialogModel m, UIBorderConfig value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell is { } itemUpSell)
                    itemUpSell.HeaderPanel = value;
            });

        // Like the border's capacity, the value is discarded when HeaderPanel or any link above it
        // is null.
        capacityView.Bind(capacityProperty,
            getter: (KioskConfigDialogModel m) => m.KioskAppearanceConfig.ItemUpSell.HeaderPanel.Capacity,
            setter: (KioskConfigDialogModel m, UIBorderCapacity value) =>
            {
                if (m?.KioskAppearanceConfig?.ItemUpSell?.HeaderPanel is { } panel)
                    panel.Capacity = value;
            });
    }
}
