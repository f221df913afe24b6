/*
 * Turns an Entry into a tap target: on focus it hides the soft keyboard, drops focus at once and
 * runs the bound Command. The behavior mirrors the Entry's BindingContext. It takes it at attach
 * and refreshes it on every change, so bindings on Command and CommandParameter resolve against
 * the Entry's view model. OnDetachingFrom removes both event handlers that OnAttachedTo adds.
 */
using System.Windows.Input;
using CommunityToolkit.Maui.Core.Platform;

namespace SelvoLio.Behaviors;

public class EntryFocusCommandBehavior : Behavior<Entry>
{
    public static readonly BindableProperty CommandProperty =
       BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EntryFocusCommandBehavior));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EntryFocusCommandBehavior));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttachedTo(Entry bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.Focused += OnFocused;
        // A behavior does not pick up its host's BindingContext by itself; without this copy a
        // bound Command would have no source.
        BindingContext = bindable.BindingContext;

        bindable.BindingContextChanged += OnEntryBindingContextChanged;
    }

    private void OnEntryBindingContextChanged(object? sender, EventArgs e)
    {
        // Synchronise le BindingContext de l'entry vers le behavior
        BindingContext = (sender as Entry)?.BindingContext;
    }

    protected override void OnDetachingFrom(Entry bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.Focused -= OnFocused;
        bindable.BindingContextChanged -= OnEntryBindingContextChanged;
    }

    private void OnFocused(object? sender, FocusEventArgs e)
    {
        // The hide task is discarded, not awaited, so unfocusing and the Command go ahead without
        // waiting for the keyboard to close.
        if (sender is Entry entry)
            _ = entry.HideKeyboardAsync(CancellationToken.None);

        // Releasing focus lets the next tap raise Focused again; an Entry that stayed focused
        // would raise no new Focused event on later taps.
        if (sender is Entry textBox)
        {
            textBox.Unfocus(); // Supprime le focus visuel
        }

        // Command runs with CommandParameter, and only when CanExecute(CommandParameter) returns true.
        if (Command?.CanExecute(CommandParameter) == true)
        {
            Command.Execute(CommandParameter);
        }
    }
}
