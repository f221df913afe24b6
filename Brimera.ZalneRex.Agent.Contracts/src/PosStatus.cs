namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>L'état de la caisse tel que vu par l'outil IA.</summary>
public enum PosStatus
{
    /// <summary>
    /// Zero is the default, so an unset status reads as Unknown, never as Online.
    /// </summary>
    Unknown = 0,
    Online = 1,
    Offline = 2,
    /// <summary>The name the agent pages give to <see cref="Offline"/>.</summary>
    Down = Offline,
}
