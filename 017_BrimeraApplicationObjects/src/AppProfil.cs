namespace Brimera.ApplicationObjects;

/// <summary>
/// Members have implicit values from 0 in declaration order, so inserting or reordering changes
/// every later value.
/// </summary>
public enum AppProfil
{
    CarreTAB,
    CarreKiosk,
    CarreManager,
    Peltarix,
    CarreBO,
    CarreMultiSite,
    CarreTimeTracking,
    // The name the till's login screen gives to the kiosk profile.
    KIOSK = CarreKiosk,
}
