using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Storage;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// The action rail's persisted shape, per rail (keys left to right): the fixed slot count, each
/// slot's action code, and the authored rail height.
///
/// Nothing here decides anything semantically: the rail is a projection of the very commands the
/// order pad's buttons execute (<see cref="RailCatalog"/>). The store holds only the layout PRESET
/// — which action sits on which key — and the authored height in device-independent DIPs.
/// </summary>
public static class RailStore
{
    /// <summary>The fixed, authorable slot count — the full surface (bottom 6 + right 6).</summary>
    public const int Slots = 12;

    /// <summary>The rails' authorable heights, DIPs (0 = the position's default).</summary>
    public static readonly int[] Heights = { 0, 48, 64, 80 };

    /// <summary>
    /// The rail id is the key suffix, so the bottom and right rails persist independently. Renaming
    /// an id orphans its saved preset, and the next load falls back to the defaults.
    /// </summary>
    private static string Key(string railId) => "PosHost.Rail." + railId;

    /// <summary>
    /// This key prefix is separate from the slot key, so Reset can clear a height without touching
    /// the preset, and each can be saved on its own.
    /// </summary>
    private static string HeightKey(string railId) => "PosHost.RailHeight." + railId;

    /// <summary>Load a rail's slot codes, falling back to the given defaults, padded to
    /// <see cref="Slots"/> with the empty sentinel (so growing the surface later is non-destructive).
    /// A legacy "Note" code is upgraded to "Edit", and dropped where "Edit" is already present,
    /// so the toolbar offers no duplicate.</summary>
    public static string[] Load(string railId, string[] defaults)
    {
        // An absent key yields the empty string. That is read below as "never authored" and
        // selects the defaults.
        var saved = Preferences.Default.Get(Key(railId), string.Empty);
        // An authored preset replaces the defaults entirely; it is never merged with them. The
        // codes are joined with ';' by Save, so a code containing ';' would not round-trip. The
        // legacy upgrade runs on defaults too, so a stale default list is corrected the same way.
        string[] codes = Merge(saved.Length == 0 ? defaults : saved.Split(';'));

        // Shorter lists are padded with the empty sentinel, and anything past Slots is cut off.
        // With 7 saved codes, slots 7–11 become "None". With 14 codes, the last two are dropped
        // and are lost on the next Save. Codes that RailCatalog.Find does not know are kept as
        // they are.
        return Enumerable.Range(0, Slots).Select(i => i < codes.Length ? codes[i] : RailCatalog.Empty).ToArray();
    }

    // Legacy "Note" → "Edit".
    private static string[] Merge(string[] codes)
    {
        // This is the common path: no legacy code, so the array is returned as-is with no copy and
        // no reordering.
        if (!codes.Contains("Note"))
        {
            // The caller gets back the same array it passed in, which may be the defaults array
            // itself. Padding in Load copies it, so the defaults are never changed.
            return codes;
        }

        // This checks whether "Edit" was present before the rewrite. Two "Note" codes with no
        // "Edit" both become "Edit", so a duplicate can remain in that case. For example, [Note,
        // Plus, Note] gives [Edit, Plus, Edit]. [Edit, Note] gives [Edit]: the list is shortened
        // and later slots shift left one place.
        bool hasKept = codes.Contains("Edit");

        // "Edit" already in the authored preset: drop every "Note" so no command is offered twice;
        // otherwise each "Note" becomes "Edit" in place.
        return codes.Where(code => code != "Note" || !hasKept)
                    .Select(code => code == "Note" ? "Edit" : code)
                    .ToArray();
    }

    /// <summary>Persist a rail's complete slot layout (what the editor ends on).</summary>
    public static void Save(string railId, IEnumerable<string> codes) => Preferences.Default.Set(Key(railId), string.Join(';', codes));

    /// <summary>Load a rail's authored height in DIPs (0 when unauthored = the rail's default size).</summary>
    public static int LoadHeight(string railId) => Preferences.Default.Get(HeightKey(railId), 0);

    /// <summary>Persist a rail's authored height in DIPs (what the resize handle ends on).</summary>
    public static void SaveHeight(string railId, int height) => Preferences.Default.Set(HeightKey(railId), height);

    /// <summary>Clear a rail's preset and height, so the next load resolves the defaults.</summary>
    public static void Reset(string railId)
    {
        // Both keys are removed together. Removing only one would leave a stale height over the
        // default preset, or the reverse.
        Preferences.Default.Remove(Key(railId));
        // After this, LoadHeight returns 0, meaning the position's default height, not a
        // zero-height rail.
        Preferences.Default.Remove(HeightKey(railId));
    }
}

/// <summary>One page dot of a pad setup sheet — a named TAB of its page navigator.</summary>
/// <param name="Number">The page number, 1-indexed.</param>
/// <param name="Name">The tab's display name.</param>
/// <param name="IsSelected">The TAB being edited right now.</param>
/// <param name="IsCompleted">Whether the tab is marked as completed.</param>
/// <param name="Select">Flush the tab being left, then switch — reached by the PAGE being tapped,
/// but equally by a hardware key and a program's own command, so no input path may skip the flush.</param>
public sealed record PadStepDot(int Number, string Name, bool IsSelected, bool IsCompleted, Action Select);
