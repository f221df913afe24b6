// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: a header that
// shows or hides its content when tapped. Holds only what the app calls.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public class Expander : Grid
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b).Place((View)o, (View)n, 0));

    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(IView), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b).Place(o as View, n as View, 1));

    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, _, _) => ((Expander)b).ShowContent());

    private readonly TapGestureRecognizer _HeaderTap = new();

    public Expander()
    {
        // The header always sits in the first row with the content below it; the toolkit's
        // Direction can also put the header under the content.
        RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        // A tap only flips IsExpanded; the toolkit also runs its Command and raises
        // ExpandedChanged.
        _HeaderTap.Tapped += (_, _) => IsExpanded = !IsExpanded;
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    /// <summary>Any element, as the toolkit takes it; only a view is placed in the expander.</summary>
    public IView Content
    {
        get => (IView)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    private void Place(View oldView, View newView, int row)
    {
        if (oldView is not null)
        {
            Children.Remove(oldView);
            if (row == 0)
                oldView.GestureRecognizers.Remove(_HeaderTap);
        }
        if (newView is null)
            return;
        SetRow((BindableObject)newView, row);
        Children.Add(newView);
        if (row == 0)
            newView.GestureRecognizers.Add(_HeaderTap);
        else
            ShowContent();
    }

    private void ShowContent()
    {
        if (Content is View content)
            content.IsVisible = IsExpanded;
    }
}
