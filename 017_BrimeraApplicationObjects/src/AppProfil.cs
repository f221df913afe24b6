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
    // The kitchen display: its login offers only the cloud connection.
    KDS,
    // The name the till's login screen gives to the kiosk profile.
    KIOSK = CarreKiosk,
    // Names the tablet login gives to the till and kiosk profiles.
    SuperTab = CarreTAB,
    SuperKiosk = CarreKiosk,
}
