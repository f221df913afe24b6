// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: touch feedback.
// A pointer press on the view sets the pressed state (scale, opacity, background) and release or
// exit sets the normal state back, at once (the animation settings are kept, not played).
// Holds only what the app calls.
using System.ComponentModel;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Behaviors;

public class TouchBehavior : Behavior<VisualElement>
{
    private PointerGestureRecognizer _Pointer;

    public int DefaultAnimationDuration { get; set; }

    public Easing DefaultAnimationEasing { get; set; }

    public double PressedOpacity { get; set; } = 1;

    public double PressedScale { get; set; } = 1;

    public Color DefaultBackgroundColor { get; set; }

    public Color PressedBackgroundColor { get; set; }

    public TouchState CurrentTouchState { get; private set; } = TouchState.Normal;

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.PropertyChanged += OnViewPropertyChanged;
        if (bindable is View view)
        {
            _Pointer = new PointerGestureRecognizer();
            _Pointer.PointerPressed += (_, _) => SetState(bindable, TouchState.Pressed);
            _Pointer.PointerReleased += (_, _) => SetState(bindable, TouchState.Normal);
            _Pointer.PointerExited += (_, _) => SetState(bindable, TouchState.Normal);
            view.GestureRecognizers.Add(_Pointer);
        }
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        bindable.PropertyChanged -= OnViewPropertyChanged;
        if (bindable is View view && _Pointer is not null)
            view.GestureRecognizers.Remove(_Pointer);
        _Pointer = null;
        base.OnDetachingFrom(bindable);
    }

    protected virtual void OnViewPropertyChanged(VisualElement sender, PropertyChangedEventArgs e)
    {
    }

    private void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e) => OnViewPropertyChanged((VisualElement)sender, e);

    private void SetState(VisualElement view, TouchState state)
    {
        if (CurrentTouchState == state)
            return;
        CurrentTouchState = state;
        var pressed = state == TouchState.Pressed;
        view.Scale = pressed ? PressedScale : 1;
        view.Opacity = pressed ? PressedOpacity : 1;
        var background = pressed ? PressedBackgroundColor : DefaultBackgroundColor;
        if (background is not null)
            view.BackgroundColor = background;
    }
}
