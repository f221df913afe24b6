namespace Brimera.Objects.Kiosk
{
    public enum EKioskThemeButtonShape
    {
        /// <summary>Coins arrondis (valeur par défaut héritée)</summary>
        Rounded = 0,
        /// <summary>Coins carrés</summary>
        Square = 1,
        /// <summary>Ovale (pilule)</summary>
        Pill = 2,
    }
}
