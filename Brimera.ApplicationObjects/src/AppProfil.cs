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
    // Profiles the tablet login tells apart: SuperTab pairs itself from CarreBO as a kiosk and
    // never gets the web API mode; SuperKiosk connects only through the web API.
    SuperTab,
    SuperKiosk,
    // The name the till's login screen gives to the kiosk profile.
    KIOSK = CarreKiosk,
}
