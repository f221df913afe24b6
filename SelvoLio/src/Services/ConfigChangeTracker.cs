using System;
using Brimera.Objects.Kiosk;

namespace SelvoLio.Services;

/// <summary>
/// Tracks pending Kiosk Manager configuration changes and notifies listeners.
/// </summary>
public class ConfigChangeTracker
{
    private EKioskSection _KioskConfigChanges;
    private bool _IsDataReloadPending;

    /// <summary>
    /// Occurs when the tracked change state is updated.
    /// </summary>
    public event Action? Changed;

    /// <summary>
    /// Gets or sets the sections of the kiosk configuration that changed.
    /// </summary>
    public EKioskSection KioskConfigChanges
    {
        get => _KioskConfigChanges;
        set
        {
            _KioskConfigChanges = value;
            // Clearing to None updates the value silently without notifying listeners.
            if (value != EKioskSection.None)
                Changed?.Invoke();
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the PAD configuration changed.
    /// </summary>
    public bool IsPadConfigChanged { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a data reload is pending.
    /// </summary>
    public bool IsDataReloadPending
    {
        get => _IsDataReloadPending;
        set
        {
            _IsDataReloadPending = value;
            // Only a pending reload notifies; clearing the flag is silent.
            if (value)
                Changed?.Invoke();
        }
    }
}
