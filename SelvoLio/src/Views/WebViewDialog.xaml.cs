/*
 * Builds a MAUI page that hands a nullable-bool callback to its view model and makes that model
 * the binding context. It also holds code that fills the page's resource dictionary with colors, a
 * converter and two keyed styles, and factories for compiled typed bindings to two commands on the
 * model.
 */
using System;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class WebViewDialog : ContentPage
{
  public WebViewDialog(WebViewDialogModel viewModel, Action<bool?> callback)
  {
    InitializeComponent();

    // The page keeps no reference to the callback; only the view model holds it.
    viewModel.Callback = callback;
    BindingContext = viewModel;
  }

  /// <summary>
  /// ResourceDictionary.Add throws on a key already present, so this fails if run twice or if the
  /// page already defines any of these keys.
  /// </summary>
  private void AddPageResources()
  {
    Resources.Add("OverlayColor", Color.FromArgb("#88000000"));
    Resources.Add("DialogOverlayColor", Color.FromArgb("#99000000"));
    Resources.Add("StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter());
    Resources.Add("Gray300", Color.FromArgb("#ACACAC"));
    Resources.Add("Gray700", Color.FromArgb("#404040"));
    Resources.Add("Gray900", Color.FromArgb("#212121"));
    Resources.Add("White", Colors.White);
    Resources.Add("Black", Colors.Black);
    Resources.Add("Gray200", Color.FromArgb("#C8C8C8"));
    Resources.Add("Gray500", Color.FromArgb("#6E6E6E"));
    Resources.Add("Gray100", Color.FromArgb("#E1E1E1"));
    Resources.Add("Gray400", Color.FromArgb("#919191"));
    Resources.Add("Gray950", Color.FromArgb("#141414"));
    Resources.Add("ShadowColor", Color.FromArgb("#40000000"));

    var closeIcon = new FontImageSource
    {
      FontFamily = "MaterialIcons",
      Glyph = "\uE5CD",
      Size = 36d
    };
    // Resolves to Black under the light app theme and White under the dark one, and follows theme
    // changes at run time.
    closeIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

    // BaseResourceKey looks up "HeaderButtonStyle" dynamically through the resource hierarchy, so
    // the inherited setters apply only where that key resolves.
    var closeButtonStyle = new Style(typeof (Button))
    {
      BaseResourceKey = "HeaderButtonStyle"
    };
    closeButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = closeIcon });
    Resources.Add("CloseButtonStyle", closeButtonStyle);

    // Keyed rather than implicit, so only Grids that reference it lose their margin, padding and
    // spacing.
    var noSpacingGridStyle = new Style(typeof (Grid));
    noSpacingGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
    noSpacingGridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
    noSpacingGridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
    noSpacingGridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
    Resources.Add("NoSpacingGridStyle", noSpacingGridStyle);
  }

  private static BindingBase CreateDisplayViewModelNameCommandBinding()
  {
    // The getter always reports success, the null setter makes the binding one-way, and the
    // handler pair subscribes to PropertyChanged on the model for this command's name.
    return new TypedBinding<WebViewDialogModel, IRelayCommand>(
      source => (source.DisplayViewModelNameCommand, true),
      null,
      new[]
      {
        new Tuple<Func<WebViewDialogModel, object>, string>(source => source, nameof (WebViewDialogModel.DisplayViewModelNameCommand))
      });
  }

  private static BindingBase CreateCancelCommandBinding()
  {
    // Same pattern as the binding above, for the asynchronous CancelCommand.
    return new TypedBinding<WebViewDialogModel, IAsyncRelayCommand>(
      source => (source.CancelCommand, true),
      null,
      new[]
      {
        new Tuple<Func<WebViewDialogModel, object>, string>(source => source, nameof (WebViewDialogModel.CancelCommand))
      });
  }
}
