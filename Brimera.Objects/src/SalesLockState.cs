namespace Brimera.Objects
{
    /// <summary>État d'affichage du verrou d'une tablette.</summary>
    public class SalesLockState
    {
        /// <summary>
        /// Only carries values; nothing here ties Text to Kind.
        /// </summary>
        public ESalesLockKind Kind { get; set; }
        public string Text { get; set; }
    }
}
