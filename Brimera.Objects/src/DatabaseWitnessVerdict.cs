namespace Brimera.Objects
{
    /// <summary>
    /// What the family database says about a device that announces itself.
    /// </summary>
    public enum DatabaseWitnessVerdict
    {
        /// <summary>Nothing on the disk: this device adopts the database.</summary>
        Adopt,

        /// <summary>This is its own database: start normally.</summary>
        Ok,

        /// <summary>Another device's database: refuse.</summary>
        OtherBase,

        /// <summary>This is its own database saved before a restoration: refuse, but offer the backup.</summary>
        OldCopy,
    }
}
