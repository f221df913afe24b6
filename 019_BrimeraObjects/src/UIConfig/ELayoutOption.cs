namespace Brimera.Objects.UIConfig
{
    public enum ELayoutOption
    {
        /// <summary>
        /// Start = 0 is the default.
        /// </summary>
        Start,
        Center,
        End
    }
}
