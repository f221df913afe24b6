namespace Brimera.TechnicalServices;

/// <summary>
/// Represents the connection state of a POS terminal identified by Main.PosId.
/// </summary>
/// <param name="Connected">True when the POS terminal has an active SignalR connection.</param>
/// <param name="LastSeenUtc">UTC timestamp of the last connection or disconnection event; null if unknown.</param>
public sealed record PosHubStatus(bool Connected, DateTime? LastSeenUtc);
