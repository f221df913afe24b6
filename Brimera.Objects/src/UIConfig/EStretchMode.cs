namespace Brimera.Objects.UIConfig
{
    public enum EStretchMode
    {
        /// <summary>
        /// Uniform = 0 is the default.
        /// </summary>
        Uniform,
        Fill,
        Center,
        // Names another version gives to these modes: fit without stretching, unscaled, stretched.
        eNoStretchFit = Uniform,
        eNoStretchStartOnTop = Center,
        eStretchWithLimitSize = Fill
    }
}
