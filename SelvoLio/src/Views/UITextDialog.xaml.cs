/*
 * Builds a text-style editor dialog by wiring each XAML control to a UITextDialogModel. Buttons
 * and cells receive the view model's commands directly. Their text, switch state and enabled state
 * are bound to paths on the view model's TextConfig and to its CanEdit flags. The BindingContext
 * set in the constructor is what every path binding resolves against. Two converters turn an
 * alignment enum into a bool that drives the visibility of the alignment preview images.
 */
using System.Globalization;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using Label = Microsoft.Maui.Controls.Label;


namespace SelvoLio.Views;

public partial class UITextDialog : ContentPage
{
    public UITextDialog(UITextDialogModel viewModel)
    {
        // InitializeComponent creates the controls declared in XAML, and every named control used
        // below is null until it has run.
        InitializeComponent();

        // Commands are assigned, not bound, so each control keeps the command instance the view
        // model holds at construction time.
        COkModel.Command = viewModel.CloseCommand;

        // Path bindings like this one stay unresolved until BindingContext is set, and they update
        // once it is assigned.
        lTitle.SetBinding(Label.TextProperty, new Binding(nameof(UITextDialogModel.Title)));

        this.BindingContext = viewModel;

        // The page itself is passed as the command parameter, after the binding context is already
        // in place.
        viewModel.DisplayViewModelNameCommand.Execute(this);

        #region Font size
        EUpFontSizeModel.Command = viewModel.UpFontSizeCommand;
        // The lambda form gives a typed binding whose property access is checked at compile time,
        // unlike the string paths used for TextConfig.
        EUpFontSizeModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditFontSize);
        // A string path is resolved at runtime, so a misspelled or renamed property yields no
        // value instead of a build error; the alignment bindings build their paths with nameof
        // instead.
        lFontSize.SetBinding(Label.TextProperty, new Binding("TextConfig.FontSize"));
        EDownFontSizeModel.Command = viewModel.DownFontSizeCommand;
        EDownFontSizeModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditFontSize);
        #endregion

        #region Bold
        SBoldModel.SetBinding(SwitchCell.OnProperty, new Binding("TextConfig.IsBold"));
        // The switch displays IsBold through the binding, while a toggle is handled by
        // SelectBoldCommand.
        SBoldModel.Command = viewModel.SelectBoldCommand;
        SBoldModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditBold);

        #endregion
        #region ForeColor
        EForeColorModel.SetBinding(Entry.TextProperty, new Binding("TextConfig.ForeColor"));
        EForeColorModel.Command = viewModel.SelectForeColorCommand;
        EForeColorModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditForeColor);
        #endregion
        #region Italic
        SItalicModel.SetBinding(SwitchCell.OnProperty, new Binding("TextConfig.IsItalic"));
        SItalicModel.Command = viewModel.SelectItalicCommand;
        SItalicModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditItalic);
        #endregion
        #region UnderLine
        SUnderlineModel.SetBinding(SwitchCell.OnProperty, new Binding("TextConfig.IsUnderLine"));
        SUnderlineModel.Command = viewModel.SelectUnderlineCommand;
        SUnderlineModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditUnderline);
        #endregion
        #region StrikeThrough
        SStrikeThroughModel.SetBinding(SwitchCell.OnProperty, new Binding("TextConfig.IsStrikethrough"));
        SStrikeThroughModel.Command = viewModel.SelectStrikeThroughCommand;
        SStrikeThroughModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditStrikeThrough);
        #endregion
        #region HorizontalTextAlignment
        EHTextAlignmentModel.Command = viewModel.SelectHorizontalOptionCommand;
        EHTextAlignmentModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditHorizontalTextAlignment);
        // For example, the image is visible when HorizontalTextAlignment is Left; if it is any
        // other value, the converter returns false and the image is hidden.
        IHorizontalImageView.SetBinding(IsVisibleProperty, new Binding(nameof(UITextDialogModel.TextConfig) + "." + nameof(UITextConfig.HorizontalTextAlignment), converter: new HorizontalAlignmentDesignerConverter(), converterParameter: EHorizontalAlignment.Left));

        #endregion
        #region VerticalTextAlignment
        EVTextAlignmentModel.Command = viewModel.SelectVerticalOptionCommand;
        EVTextAlignmentModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditVerticalTextAlignment);
        IVerticalImageView.SetBinding(IsVisibleProperty, new Binding(nameof(UITextDialogModel.TextConfig) + "." + nameof(UITextConfig.VerticalTextAlignment), converter: new VerticalAlignmentDesignerConverter(), converterParameter: EVerticalAlignment.Top));
        #endregion
        #region Height
        EHeightModel.SetBinding(Entry.TextProperty, new Binding("TextConfig.Height"));
        EHeightModel.Command = viewModel.SelectHeightCommand;
        EHeightModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditHeight);
        // The clear button has no IsEnabled binding, so CanEditHeight does not govern it.
        OClearHeightModel.Command = viewModel.ClearHeightCommand;
        #endregion
        #region Width
        EWidthModel.SetBinding(Entry.TextProperty, new Binding("TextConfig.Width"));
        EWidthModel.Command = viewModel.SelectWidthCommand;
        EWidthModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditWidth);
        OClearWidthModel.Command = viewModel.ClearWidthCommand;
        #endregion
        #region Margin
        EMarginModel.SetBinding(Entry.TextProperty, new Binding("TextConfig.Margin"));
        EMarginModel.SetBinding(IsEnabledProperty, static (UITextDialogModel x) => x.CanEditMargin);
        OClearMarginModel.Command = viewModel.ClearMarginCommand;
        #endregion

    }
}

/// <summary>
/// Returns true only when the bound horizontal alignment equals the converter parameter.
/// </summary>
internal class HorizontalAlignmentDesignerConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or a value of any other type gives false, so the bound control stays hidden.
        if (value is EHorizontalAlignment eHorizontalAlignment)
        {
            // The cast requires the parameter to be an EHorizontalAlignment, and any other type
            // throws InvalidCastException.
            var eHorizontalAlignmentParameter = (EHorizontalAlignment)parameter;
            return eHorizontalAlignment == eHorizontalAlignmentParameter;
        }
        return false;
    }
    /// <summary>
    /// The conversion is one-way only, so the binding must not push values back from IsVisible.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>
/// Mirrors the horizontal converter for EVerticalAlignment; with parameter Top, a value of Top
/// gives true and Bottom gives false.
/// </summary>
internal class VerticalAlignmentDesignerConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is EVerticalAlignment eVerticalAlignment)
        {
            var eVerticalAlignmentParameter = (EVerticalAlignment)parameter;
            return eVerticalAlignment == eVerticalAlignmentParameter;
        }
        return false;
    }
    /// <summary>
    /// Like the horizontal converter, it supports only target-ward conversion.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
