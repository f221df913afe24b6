namespace Brimera.Objects
{
    /// <summary>
    /// Explicit values keep the numbering stable if it is stored or serialised.
    /// </summary>
    public enum EMergeMode
    {
        New = 0,
        Merge = 1,
        Read = 2
    }
}
