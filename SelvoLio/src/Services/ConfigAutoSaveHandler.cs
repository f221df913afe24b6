using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.Services;

/// <summary>
/// Handles automatic debounced saving for a configuration object that implements INotifyPropertyChanged.
/// Automatically subscribes to nested INotifyPropertyChanged properties.
/// </summary>
/// <typeparam name="T">The type of configuration object (must implement INotifyPropertyChanged)</typeparam>
public class ConfigAutoSaveHandler<T> where T : INotifyPropertyChanged
{
    private readonly IDispatcher _Dispatcher;
    private readonly Func<Task> _SaveCallback;
    private readonly int _DelayMilliseconds;
    private IDispatcherTimer? _Timer;
    private T? _CurrentConfig;

    /// <summary>
    /// Indicates whether there are unsaved changes.
    /// </summary>
    public bool HasChanges { get; private set; }

    /// <summary>
    /// Initializes a new instance with automatic nested INotifyPropertyChanged support.
    /// </summary>
    /// <param name="dispatcher">The dispatcher for thread-safe operations</param>
    /// <param name="saveCallback">The callback to execute when saving is triggered</param>
    /// <param name="delayMilliseconds">Delay before saving after last change (default: 2000ms)</param>
    public ConfigAutoSaveHandler(IDispatcher dispatcher, Func<Task> saveCallback, int delayMilliseconds = 2000)
    {
        _Dispatcher = dispatcher;
        _SaveCallback = saveCallback;
        _DelayMilliseconds = delayMilliseconds;
    }

    /// <summary>
    /// Attaches to a configuration object and subscribes to property changed events.
    /// Automatically subscribes to nested INotifyPropertyChanged properties.
    /// </summary>
    public void Attach(T config)
    {
        // Unsubscribe from previous config if any
        if (_CurrentConfig != null)
        {
            UnsubscribeFromNestedChanges(_CurrentConfig);
        }

        _CurrentConfig = config;
        // A new config starts clean even if the previous one had unsaved changes, which are
        // dropped.
        HasChanges = false;

        // Attach(null) only detaches the previous config.
        if (_CurrentConfig != null)
        {
            SubscribeToNestedChanges(_CurrentConfig);
        }
    }

    /// <summary>
    /// Detaches from the current configuration and stops the timer.
    /// </summary>
    public void Detach()
    {
        _Timer?.Stop();

        if (_CurrentConfig != null)
        {
            UnsubscribeFromNestedChanges(_CurrentConfig);
            // A save already scheduled is stopped here, so changes pending at detach are not
            // saved.
            _CurrentConfig = default;
        }
    }

    /// <summary>
    /// Subscribes to PropertyChanged events for the object and all nested INotifyPropertyChanged properties.
    /// </summary>
    private void SubscribeToNestedChanges(object obj)
    {
        if (obj is not INotifyPropertyChanged npc)
            return;

        // Subscribe to this object's PropertyChanged
        npc.PropertyChanged -= OnPropertyChanged; // Avoid duplicate subscriptions
        npc.PropertyChanged += OnPropertyChanged;

        // Recursively subscribe to nested properties that implement INotifyPropertyChanged
        foreach (var prop in PlainProperties(obj))
        {
            var value = prop.GetValue(obj);
            if (value != null && value is INotifyPropertyChanged)
            {
                SubscribeToNestedChanges(value);
            }
        }
    }

    /// <summary>
    /// Unsubscribes from PropertyChanged events for the object and all nested properties.
    /// </summary>
    private void UnsubscribeFromNestedChanges(object obj)
    {
        if (obj is not INotifyPropertyChanged npc)
            return;

        npc.PropertyChanged -= OnPropertyChanged;

        foreach (var prop in PlainProperties(obj))
        {
            var value = prop.GetValue(obj);
            if (value != null && value is INotifyPropertyChanged)
            {
                UnsubscribeFromNestedChanges(value);
            }
        }
    }

    /// <summary>
    /// The public instance properties of the object, without indexers.
    /// </summary>
    private static IEnumerable<PropertyInfo> PlainProperties(object o) =>
        o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0);

    /// <summary>
    /// Handles property changed events and triggers the auto-save timer.
    /// </summary>
    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        var changedProp = sender is null ? null : PlainProperties(sender).FirstOrDefault(p => p.Name == e.PropertyName);
        if (changedProp?.GetValue(sender) is INotifyPropertyChanged nested)
        {
            SubscribeToNestedChanges(nested);
        }

        HasChanges = true;
        ScheduleSave();
    }

    /// <summary>
    /// Schedules a save operation after the configured delay.
    /// </summary>
    private void ScheduleSave()
    {
        // Each change restarts the delay, so saving happens once, the set delay after the last
        // change; e.g. edits 1 s apart with 2000 ms save 2 s after the final edit.
        _Timer?.Stop();

        if (_Timer == null)
        {
            _Timer = _Dispatcher.CreateTimer();
            _Timer.Interval = TimeSpan.FromMilliseconds(_DelayMilliseconds);
            _Timer.Tick += async (_, _) =>
            {
                // Stopped first so a slow save is not ticked again; a change during the save
                // restarts the timer.
                _Timer?.Stop();
                try
                {
                    await _SaveCallback();
                    // Cleared after the save, so a change made while it awaited is also marked saved.
                    HasChanges = false;
                }
                catch (Exception)
                {
                    // A failed save must not escape this async void handler; HasChanges stays set,
                    // so the changes still count as unsaved and the next change or close saves again.
                }
            };
        }

        _Timer.Start();
    }
}
