// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: a bordered view
// with rounded corners around its content. Holds only what the app calls.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace CommunityToolkit.Maui.Views;

public class AvatarView : Border
{
    public static readonly BindableProperty CornerRadiusProperty =
        BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(AvatarView), default(CornerRadius),
            propertyChanged: (b, _, n) => ((AvatarView)b).StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)n });

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }
}
