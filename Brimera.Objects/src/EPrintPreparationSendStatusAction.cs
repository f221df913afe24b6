namespace Brimera.Objects;

/// <summary>
/// Each value matches the ESendStatus number it forces, for example SetReady = 4 = Ready. Sended
/// (1) has no action. Change both enums together.
/// </summary>
public enum EPrintPreparationSendStatusAction
{
    /// <summary>
    /// Ne fait rien
    /// </summary>
    Nothing = 0,
    /// <summary>
    /// Force le statut SendStatus à Requested (2). 
    /// </summary>
    SetRequested = 2,
    /// <summary>
    /// Force le statut SendStatus à Preparing (3).
    /// </summary>
    SetPreparing = 3,
    /// <summary>
    /// Force le statut SendStatus à Ready (4).
    /// </summary>
    SetReady = 4,
    /// <summary>
    /// Force le statut SendStatus à Shipped (5).
    /// </summary>
    SetShipped = 5,
    /// <summary>
    /// Force le statut SendStatus à Prepared (30).
    /// </summary>
    SetPrepared = 30
}
