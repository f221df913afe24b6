// Stand-in for the CommunityToolkit.Maui package, which no registry here serves. No touch input
// reaches this view here, so no line is ever drawn and there is no image to give (null).
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

public class DrawingView : View
{
    public static readonly BindableProperty LineColorProperty =
        BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(DrawingView), Colors.Black);

    public static readonly BindableProperty LineWidthProperty =
        BindableProperty.Create(nameof(LineWidth), typeof(float), typeof(DrawingView), 5f);

    public static readonly BindableProperty IsMultiLineModeEnabledProperty =
        BindableProperty.Create(nameof(IsMultiLineModeEnabled), typeof(bool), typeof(DrawingView), false);

    public static readonly BindableProperty ShouldClearOnFinishProperty =
        BindableProperty.Create(nameof(ShouldClearOnFinish), typeof(bool), typeof(DrawingView), false);

    public Color LineColor
    {
        get => (Color)GetValue(LineColorProperty);
        set => SetValue(LineColorProperty, value);
    }

    public float LineWidth
    {
        get => (float)GetValue(LineWidthProperty);
        set => SetValue(LineWidthProperty, value);
    }

    public bool IsMultiLineModeEnabled
    {
        get => (bool)GetValue(IsMultiLineModeEnabledProperty);
        set => SetValue(IsMultiLineModeEnabledProperty, value);
    }

    public bool ShouldClearOnFinish
    {
        get => (bool)GetValue(ShouldClearOnFinishProperty);
        set => SetValue(ShouldClearOnFinishProperty, value);
    }

    public ObservableCollection<IDrawingLine> Lines { get; } = new();

    public void Clear() => Lines.Clear();

    /// <summary>
    /// Ignores the requested size and token; the toolkit draws the current lines into an image
    /// stream of that size.
    /// </summary>
    public Task<Stream> GetImageStream(double desiredWidth, double desiredHeight, CancellationToken token = default) =>
        Task.FromResult<Stream>(null);
}
