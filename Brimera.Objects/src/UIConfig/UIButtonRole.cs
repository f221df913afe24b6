namespace Brimera.Objects.UIConfig
{
    public enum UIButtonRole
    {
        /// <summary>
        /// None = 0; the other roles are implicit, so append new ones at the end.
        /// </summary>
        None = 0,
        Primary,
        Secondary,
        Background,
        Surface,
        Transparent,
        Success,
        Danger,
        Warning,
        Info,
        Selectable,
        StepIndicator,
        PrimaryTransparent,
        SurfaceTransparent,
        /// <summary>Another version's name for None: the colours stay as configured.</summary>
        Free = None
    }
}
