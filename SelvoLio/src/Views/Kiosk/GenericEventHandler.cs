namespace SelvoLio.Views;

/// <summary>
/// Event handler whose argument is typed: the cart overlay raises one per line command (plus, minus, delete, edit)
/// with the order line it applies to.
/// </summary>
public delegate void GenericEventHandler<T>(object sender, T e);
