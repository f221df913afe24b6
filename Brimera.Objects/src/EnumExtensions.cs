/*
 * Sets or clears EMachineRole flags and turns enum values into display text through an optional
 * resource lookup.
 */
using System;
using Brimera.ApplicationObjects;
using Brimera.Objects;

public static class EnumExtensions
{
    public static IEnumResourceManager ResourceManager;
    public static EMachineRole SetFlag( this EMachineRole flags, EMachineRole flag, bool value )
    {
        if ( value ) { flags |= flag; } else { flags &= ~flag; }
        return ( flags );
    }
    
    public static string GetDisplayName(this Enum e)
    {
        return InternalGetDisplayName(e);
    }
    
    public static string InternalGetDisplayName(Enum e)
    {
        if (e == null) { return string.Empty; }
        if (ResourceManager == null) { return string.Format("{0}", e); }
        // Looks up keys of the form TypeName_Value; a blank or missing entry falls back to the
        // value's own text.
        string s = ResourceManager.GetString(e.GetType().Name + "_" + e);
        if (!string.IsNullOrWhiteSpace(s)) { return s; }
        return string.Format("{0}", e);
    }
}
