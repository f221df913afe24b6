namespace Brimera.Objects.UIConfig
{
    public enum EStretchMode
    {
        /// <summary>
        /// Uniform = 0 is the default.
        /// </summary>
        Uniform,
        Fill,
        Center
    }
}
