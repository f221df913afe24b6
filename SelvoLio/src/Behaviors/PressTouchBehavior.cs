/*
 * A TouchBehavior preset for press feedback: a 100 ms animation, opacity 0.4 while pressed, and
 * unchanged scale. It re-reads the view's background color as the default whenever it changes
 * while the view is not being touched.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using System.ComponentModel;

namespace SelvoLio.Behaviors;

public class PressTouchBehavior : TouchBehavior
{
    public PressTouchBehavior()
    {
        DefaultAnimationDuration = 100;
        DefaultAnimationEasing = Easing.Default;
        PressedOpacity = 0.4;
        PressedScale = 1;
    }

    protected override void OnViewPropertyChanged(VisualElement sender, PropertyChangedEventArgs e)
    {
        base.OnViewPropertyChanged(sender, e);
        // Changes that arrive mid-touch are ignored, so DefaultBackgroundColor only follows colors
        // set while the view is at rest.
        if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName && CurrentTouchState == TouchState.Normal)
        {
            DefaultBackgroundColor = sender.BackgroundColor;
        }
    }
}
