using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// Messages the keyboard overlay listens to: open it on a keyboard view-model, show it, hide it.
/// </summary>
public sealed record OpenKbHidMessage(KeyboardOverlayViewModel value);
public sealed record ShowKbHidMessage;
public sealed record HideKbHidMessage;
