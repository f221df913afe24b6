/*
 * Builds two styles in code for the dialog: one colours activity indicators for the light or dark
 * theme, and the other gives item labels a themed colour, a font, zero padding and margin, a
 * chosen size and a dimmer colour while disabled. Both read their colours from the page's
 * Resources, so those keys must be present before either method runs.
 */
using CommunityToolkit.Maui.Layouts;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

/// <summary>
/// 汎用的な複数テキスト入力ダイアログ
/// </summary>
public partial class MultiTextItemsDialog : ContentPage
{
    /// <summary>
    /// 読み込み中インジケーターのスタイルを生成する
    /// </summary>
    private Style CreateActivityIndicatorStyle()
    {
        var style = new Style(typeof(ActivityIndicator));
        style.Setters.Add(new Setter
        {
            Property = ActivityIndicator.ColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Indexing throws if the key is missing from Resources, and the cast throws if the
                // value is not a Color.
                Light = (Color)Resources["Primary"],
                Dark = (Color)Resources["White"]
            })
        });
        return style;
    }

    /// <summary>
    /// 項目表示用ラベルのスタイルを生成する
    /// </summary>
    private Style CreateItemLabelStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "CourierNew" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        // The caller's size is applied unchanged, so passing 14 gives every label using this style
        // a font size of 14.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        // The group and state names must match those the VisualStateManager uses, or the states
        // are never entered.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so when a label leaves Disabled, the disabled override is dropped
        // and the style's own text colour returns.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray300"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // Attaching the group list through a setter gives each label that uses the style these
        // states.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
        return style;
    }
}
