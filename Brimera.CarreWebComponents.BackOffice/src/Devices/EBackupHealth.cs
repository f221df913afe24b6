namespace Brimera.CarreWebComponents.BackOffice.Devices;

/// <summary>État des sauvegardes de la caisse.</summary>
public enum EBackupHealth
{
    Unknown,
    NotConfigured,
    Ok,
    /// <summary>La dernière sauvegarde réussie est trop ancienne.</summary>
    Old,
    Failed,
}
