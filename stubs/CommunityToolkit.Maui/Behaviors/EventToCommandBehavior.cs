// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: runs a command
// when the view raises the event named by EventName. The behaviour takes the view's binding
// context, so its Command can be bound to the view-model. Holds only what the app calls.
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Behaviors;

/// <summary>
/// Attaching builds a delegate by reflection, typed as the named event's handler and pointing at
/// OnEvent, and hooks it; this binds for any event whose arguments derive from EventArgs. Detaching
/// unhooks it, and Command runs only when CanExecute allows.
/// </summary>
public class EventToCommandBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

    private VisualElement _View;
    private EventInfo _Event;
    private Delegate _Handler;

    public string EventName { get; set; }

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

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        _View = bindable;
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnViewBindingContextChanged;

        _Event = bindable.GetType().GetEvent(EventName)
            ?? throw new ArgumentException($"{bindable.GetType().Name} has no event {EventName}.");
        _Handler = Delegate.CreateDelegate(_Event.EventHandlerType, this,
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic));
        _Event.AddEventHandler(bindable, _Handler);
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        bindable.BindingContextChanged -= OnViewBindingContextChanged;
        _Event?.RemoveEventHandler(bindable, _Handler);
        _View = null;
        base.OnDetachingFrom(bindable);
    }

    private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _View?.BindingContext;

    private void OnEvent(object sender, EventArgs e)
    {
        var command = Command;
        if (command?.CanExecute(CommandParameter) == true)
            command.Execute(CommandParameter);
    }
}
