namespace Brimera.Objects.UIConfig
{
    public enum UITextRole
    {
        /// <summary>
        /// None = 0 means no role color.
        /// </summary>
        None = 0,
        Primary,   // utilise texte primaire comme couleur
        Secondary, // utilise texte secondaire comme couleur
        Success,   // utilise texte de validation comme couleur
        Danger,    // utilise texte d'erreur comme couleur
        Warning,   // utilise texte d'avertissement comme couleur
        Info,      // utilise texte informatif comme couleur
        Background,
        Surface,
        /// <summary>Another version's name for None: the colours stay as configured.</summary>
        Free = None
    }
}
