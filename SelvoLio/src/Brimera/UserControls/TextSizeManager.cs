using Microsoft.Maui.Controls;

namespace Brimera.UserControls;

/// <summary>
/// TextSizeManager.AutoAdjust="True" on a Label: when the label's text is wider than the label, its font sizes (the
/// label's and its spans') shrink in proportion until the text fits its width.
/// </summary>
public static class TextSizeManager
{
    public static readonly BindableProperty AutoAdjustProperty =
        BindableProperty.CreateAttached("AutoAdjust", typeof(bool), typeof(TextSizeManager), false, propertyChanged: OnAutoAdjustChanged);

    public static bool GetAutoAdjust(BindableObject view) => (bool)view.GetValue(AutoAdjustProperty);

    public static void SetAutoAdjust(BindableObject view, bool value) => view.SetValue(AutoAdjustProperty, value);

    private static void OnAutoAdjustChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not Label label)
            return;
        label.SizeChanged -= OnSizeChanged;
        if ((bool)newValue)
            label.SizeChanged += OnSizeChanged;
    }

    private static void OnSizeChanged(object sender, EventArgs e)
    {
        var label = (Label)sender;
        if (label.Width <= 0)
            return;
        var wanted = label.Measure(double.PositiveInfinity, double.PositiveInfinity).Width;
        if (wanted <= label.Width)
            return;
        var scale = label.Width / wanted;
        if (label.FontSize > 0)
            label.FontSize *= scale;
        if (label.FormattedText != null)
            foreach (var span in label.FormattedText.Spans.Where(s => s.FontSize > 0))
                span.FontSize *= scale;
    }
}
