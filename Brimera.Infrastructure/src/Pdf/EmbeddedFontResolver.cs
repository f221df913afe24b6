using System.Reflection;
using PdfSharpCore.Fonts;

namespace Brimera.Infrastructure.Pdf;

/// <summary>
/// Résolveur de police PDFsharp réservé aux polices embarquées comme ressources de l'assembly.
/// <para>
/// Rend le rendu PDF indépendant des polices installées sur la machine cliente.
/// </para>
/// <para>
/// Initialisé une seule fois, à la première génération PDF ; ne
/// dépend d'aucun type propre à l'application cliente.
/// </para>
/// </summary>
public class EmbeddedFontResolver : IFontResolver
{
    // --------------------------------------------------------------------------------
    // Noms des familles embarquées
    // --------------------------------------------------------------------------------
    private const string MonoFamily = "VeraMono";
    /// <summary>
    /// These family keys must match the prefixes in the GetFont switch; renaming one without the
    /// other routes that family to the fallback face.
    /// </summary>
    private const string SansFamily = "OpenSans";

    /// <inheritdoc />
    public string DefaultFontName => SansFamily;

    /// <inheritdoc />
    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
    {
        // Courier, Consolas et toute famille contenant « Mono » sont servies par la police mono
        // embarquée. Toute autre famille demandée (Arial, SansSerif, etc.) est ramenée à la sans embarquée.
        string lkFamilyKey = IsMonospaceRequest(familyName) ? MonoFamily : SansFamily;

        // Builds the face name that PDFsharp hands back to GetFont, for example "OpenSans#BI" for
        // a bold italic sans request.
        string lstrStyle = bold && italic ? "BI" : bold ? "B" : italic ? "I" : "R";
        return new FontResolverInfo($"{lkFamilyKey}#{lstrStyle}");
    }

    /// <inheritdoc />
    public byte[] GetFont(string faceName)
    {
        // Bold maps to the Semibold files for OpenSans. Any face name not listed falls back to
        // regular VeraMono instead of throwing.
        string strFileName = faceName switch
        {

            #region Courier New (Mono)
            "VeraMono#R" => "VeraMono.ttf",
            "VeraMono#B" => "VeraMono-Bold.ttf",
            "VeraMono#I" => "VeraMono-Italic.ttf",
            "VeraMono#BI" => "VeraMono-Bold-Italic.ttf",
            #endregion
            #region Sans Serif Open Sans
            "OpenSans#R" => "OpenSans-Regular.ttf",
            "OpenSans#B" => "OpenSans-Semibold.ttf",
            "OpenSans#I" => "OpenSans-Italic.ttf",
            "OpenSans#BI" => "OpenSans-Semibold-Italic.ttf",
                #endregion
            _ => "VeraMono.ttf",
        };

        // Fonts are read from the assembly resources on each call, with no caching in this class.
        return ReadEmbeddedFont(strFileName);
    }

    private static bool IsMonospaceRequest(string? familyName)
    {
        // A null or empty family counts as a sans request.
        if (string.IsNullOrEmpty(familyName)) return false;
        // All three tests ignore case, so "courier new" and "DejaVu Sans Mono" both resolve to the
        // mono family.
        return familyName.StartsWith("Courier", StringComparison.OrdinalIgnoreCase)
            || familyName.Contains("Mono", StringComparison.OrdinalIgnoreCase)
            || familyName.Equals("Consolas", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Lit une police embarquée comme ressource de l'assembly et retourne ses octets.
    /// </summary>
    private static byte[] ReadEmbeddedFont(string fileName)
    {
        Assembly lkAssembly = typeof(EmbeddedFontResolver).Assembly;
        // Resources are matched by an ordinal, case-sensitive suffix, because manifest names carry
        // the namespace and folder prefix. The first match wins.
        string? strManifestName = Array.Find(
            lkAssembly.GetManifestResourceNames(),
            name => name.EndsWith(fileName, StringComparison.Ordinal));

        // A missing resource fails loudly here rather than letting PDFsharp substitute a font.
        if (strManifestName == null)
            throw new InvalidOperationException(
                $"Police embarquée introuvable : {fileName}. " +
                "Vérifier l'entrée EmbeddedResource de Pdf/Fonts dans Brimera.Infrastructure.csproj.");

        using Stream lkStream = lkAssembly.GetManifestResourceStream(strManifestName)!;
        using MemoryStream lkMemory = new();
        lkStream.CopyTo(lkMemory);
        return lkMemory.ToArray();
    }
}
