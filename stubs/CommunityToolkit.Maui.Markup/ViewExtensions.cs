// Stand-in for the CommunityToolkit.Maui.Markup package, which no registry here serves: layout,
// size, colour, text and accessibility helpers for views built in C#. Holds only what the app calls.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Markup;

/// <summary>
/// Each helper sets one or two layout, size, colour, text or accessibility properties on the
/// element it is given and returns that same element, so calls chain as they do in the library.
/// </summary>
public static class ViewExtensions
{
    public static TView Center<TView>(this TView view) where TView : View
    {
        view.HorizontalOptions = LayoutOptions.Center;
        view.VerticalOptions = LayoutOptions.Center;
        return view;
    }

    public static TView CenterVertical<TView>(this TView view) where TView : View
    {
        view.VerticalOptions = LayoutOptions.Center;
        return view;
    }

    public static TView Start<TView>(this TView view) where TView : View
    {
        view.HorizontalOptions = LayoutOptions.Start;
        return view;
    }

    public static TView Top<TView>(this TView view) where TView : View
    {
        view.VerticalOptions = LayoutOptions.Start;
        return view;
    }

    public static TElement Width<TElement>(this TElement element, double width) where TElement : VisualElement
    {
        element.WidthRequest = width;
        return element;
    }

    public static TElement Height<TElement>(this TElement element, double height) where TElement : VisualElement
    {
        element.HeightRequest = height;
        return element;
    }

    public static TElement BackgroundColor<TElement>(this TElement element, Color color) where TElement : VisualElement
    {
        element.BackgroundColor = color;
        return element;
    }

    public static TBindable SemanticDescription<TBindable>(this TBindable bindable, string description) where TBindable : BindableObject
    {
        SemanticProperties.SetDescription(bindable, description);
        return bindable;
    }
}

/// <summary>Text helpers for the views that show text (Label, Button, Entry, Editor, SearchBar, Span).</summary>
public static class TextExtensions
{
    public static TBindable Text<TBindable>(this TBindable bindable, string text) where TBindable : BindableObject =>
        Set(bindable, text, bindable switch
        {
            Label => Label.TextProperty, Button => Button.TextProperty, InputView => InputView.TextProperty, Span => Span.TextProperty, _ => null
        });

    public static TBindable TextColor<TBindable>(this TBindable bindable, Color color) where TBindable : BindableObject =>
        Set(bindable, color, bindable switch
        {
            Label => Label.TextColorProperty, Button => Button.TextColorProperty, InputView => InputView.TextColorProperty, Span => Span.TextColorProperty, _ => null
        });

    public static TBindable FontSize<TBindable>(this TBindable bindable, double size) where TBindable : BindableObject =>
        Set(bindable, size, bindable switch
        {
            Label => Label.FontSizeProperty, Button => Button.FontSizeProperty, InputView => InputView.FontSizeProperty, Span => Span.FontSizeProperty, _ => null
        });

    public static TBindable Bold<TBindable>(this TBindable bindable) where TBindable : BindableObject =>
        Set(bindable, FontAttributes.Bold, bindable switch
        {
            Label => Label.FontAttributesProperty, Button => Button.FontAttributesProperty, InputView => InputView.FontAttributesProperty, Span => Span.FontAttributesProperty, _ => null
        });

    /// <summary>
    /// Only Label and Entry match here, so an Editor or any other view throws ArgumentException at
    /// run time, where the library accepts any element with text alignment.
    /// </summary>
    public static TBindable TextCenterHorizontal<TBindable>(this TBindable bindable) where TBindable : BindableObject =>
        Set(bindable, TextAlignment.Center, bindable switch
        {
            Label => Label.HorizontalTextAlignmentProperty, Entry => Entry.HorizontalTextAlignmentProperty, _ => null
        });

    public static TBindable TextCenterVertical<TBindable>(this TBindable bindable) where TBindable : BindableObject =>
        Set(bindable, TextAlignment.Center, bindable switch
        {
            Label => Label.VerticalTextAlignmentProperty, Entry => Entry.VerticalTextAlignmentProperty, _ => null
        });

    private static TBindable Set<TBindable>(TBindable bindable, object value, BindableProperty property) where TBindable : BindableObject
    {
        if (property is null)
            throw new ArgumentException($"{bindable.GetType().Name} has no such text property.");
        bindable.SetValue(property, value);
        return bindable;
    }
}
