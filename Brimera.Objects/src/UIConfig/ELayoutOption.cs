namespace Brimera.Objects.UIConfig
{
    public enum ELayoutOption
    {
        /// <summary>
        /// Start = 0 is the default.
        /// </summary>
        Start,
        Center,
        End,
        // Names another version gives to these options.
        eLayoutOptionStart = Start,
        eLayoutOptionCenter = Center,
        eLayoutOptionEnd = End
    }
}
