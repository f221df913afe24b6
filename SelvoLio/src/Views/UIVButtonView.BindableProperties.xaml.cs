/*
 * Declares the bindable properties of the button view: two configuration objects, a command and
 * its parameter, a forced image, text, and layout and text-wrapping settings. Every property binds
 * one-way by default. Changes to the image-button config, button config and forced image are sent
 * to static change handlers, while the other properties only store their values.
 */
namespace SelvoLio.Views;

using SelvoLio.Services;
using Brimera.CarreWebComponents.Agent;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent;
using Brimera.ZalneRex.Agent.Contracts;
using RenriLia;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using System.Windows.Input;

public partial class UIVButtonView : ContentView
{
    /// <summary>
    /// Defaults to null, and each change to it runs OnImageButtonConfigChanged.
    /// </summary>
    public static readonly BindableProperty ImageButtonConfigProperty =
        BindableProperty.Create("ImageButtonConfig",
        typeof(UIImageButtonConfig),
        typeof(UIVButtonView),
        null,
        BindingMode.OneWay,
        null,
        propertyChanged: OnImageButtonConfigChanged);

    /// <summary>
    /// The creator gives each view its own new UIButtonConfig, so ButtonConfig reads as non-null
    /// before it is set and no instance is shared between views; each change runs
    /// OnButtonConfigChanged.
    /// </summary>
    public static readonly BindableProperty ButtonConfigProperty =
        BindableProperty.Create("ButtonConfig",
        typeof(UIButtonConfig),
        typeof(UIVButtonView),
        null,
        BindingMode.OneWay,
        null,
        propertyChanged: OnButtonConfigChanged
        ,
        defaultValueCreator: d => new UIButtonConfig());

    /// <summary>
    /// Registered through nameof, while the others use string literals that must match their CLR
    /// property names exactly, or bindings by name will not find them.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UIVButtonView),
            null, BindingMode.OneWay, null, null);

    /// <summary>
    /// Typed object, so any value can be bound and is stored as given.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(
                "CommandParameter",
                typeof(object),
                typeof(UIVButtonView),
                null,
                BindingMode.OneWay,
        null);

    /// <summary>
    /// Each change runs OnForcedImageSourceChanged; the default is null.
    /// </summary>
    public static readonly BindableProperty ForcedImageSourceProperty = BindableProperty.Create("ForcedImageSource",
                                                                   typeof(ImageSource),
                                                                   typeof(UIVButtonView),
                                                                   null,
                                                                   BindingMode.OneWay, null,
                                                                   propertyChanged: OnForcedImageSourceChanged);

    /// <summary>
    /// Has no change handler and defaults to null.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(
            "Text",
                typeof(string),
                typeof(UIVButtonView),
                null,
                BindingMode.OneWay,
    null);

    /// <summary>
    /// Defaults to LayoutOptions.Center when nothing is bound.
    /// </summary>
    public static readonly BindableProperty ButtonHorizontalOptionsProperty =
        BindableProperty.Create(
                "ButtonHorizontalOptions",
                typeof(LayoutOptions),
                typeof(UIVButtonView),
                LayoutOptions.Center,
                BindingMode.OneWay,
        null);

    /// <summary>
    /// Also defaults to LayoutOptions.Center.
    /// </summary>
    public static readonly BindableProperty ButtonVerticalOptionsProperty =
        BindableProperty.Create(
                "ButtonVerticalOptions",
                typeof(LayoutOptions),
                typeof(UIVButtonView),
                LayoutOptions.Center,
                BindingMode.OneWay,
        null);

    /// <summary>
    /// Defaults to LineBreakMode.WordWrap.
    /// </summary>
    public static readonly BindableProperty LineBreakModeProperty =
        BindableProperty.Create(
                "LineBreakMode",
            typeof(LineBreakMode),
                typeof(UIVButtonView),
                LineBreakMode.WordWrap,
                BindingMode.OneWay,
        null);

    /// <summary>
    /// Defaults to -1, the same default that MAUI's Label uses for MaxLines.
    /// </summary>
    public static readonly BindableProperty MaxLinesProperty =
        BindableProperty.Create(
                "MaxLines",
                typeof(int),
                typeof(UIVButtonView),
                -1,
                BindingMode.OneWay,
        null);
}
