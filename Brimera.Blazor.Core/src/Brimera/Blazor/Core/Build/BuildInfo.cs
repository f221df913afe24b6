using System.Globalization;
using System.Reflection;

namespace Brimera.Blazor.Core.Build;

/// <summary>
/// What is known of the build of the application assembly: its product name and version, the source
/// revision the SDK appends to the informational version ("1.2.3+&lt;commit&gt;"), whether that revision
/// carried local changes (a "-dirty" suffix), and when the assembly file was written. Registered once by
/// the host; the about board and the pad's home show it.
/// </summary>
public sealed class BuildInfo
{
    public BuildInfo() : this(Assembly.GetEntryAssembly())
    {
    }

    public BuildInfo(Assembly? assembly)
    {
        if (assembly is null)
            return;

        Product = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name;
        string? informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        if (string.IsNullOrWhiteSpace(informational))
        {
            Version = assembly.GetName().Version?.ToString();
        }
        else
        {
            int plus = informational.IndexOf('+');
            Version = plus < 0 ? informational : informational[..plus];
            string? revision = plus < 0 ? null : informational[(plus + 1)..];
            if (revision is not null && (revision.EndsWith("-dirty", StringComparison.OrdinalIgnoreCase) || revision.EndsWith(".dirty", StringComparison.OrdinalIgnoreCase)))
            {
                IsModified = true;
                revision = revision[..^6];
            }
            Revision = string.IsNullOrWhiteSpace(revision) ? null : revision;
        }

        if (!string.IsNullOrEmpty(assembly.Location) && File.Exists(assembly.Location))
            BuiltAt = File.GetLastWriteTime(assembly.Location);
    }

    public string? Product { get; }
    public string? Version { get; }

    /// <summary>The source revision (commit) the build was made from.</summary>
    public string? Revision { get; }

    /// <summary>True when the build was made from a working tree with uncommitted changes.</summary>
    public bool IsModified { get; }

    /// <summary>Local time the assembly file was written.</summary>
    public DateTime? BuiltAt { get; }

    /// <summary>True once the build's source revision is known.</summary>
    public bool IsKnown => Revision is not null;

    /// <summary>"Product version", or null when neither is known.</summary>
    public string? ApplicationLine => Product is null && Version is null ? null : $"{Product} {Version}".Trim();

    private string ShortRevision => Revision is { Length: > 7 } r ? r[..7] : Revision ?? string.Empty;

    private string Date => BuiltAt?.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture) ?? string.Empty;

    /// <summary>One short line: the short revision, the modified mark, the build date.</summary>
    public string Line(string modifiedLabel) => Join(" · ", ShortRevision + Mark(modifiedLabel), Date);

    /// <summary>The full line: version, full revision, the modified mark, the build date.</summary>
    public string Details(string modifiedLabel) => Join(" · ", Version, Revision + Mark(modifiedLabel), Date);

    /// <summary>A sentence for the about board: "<paramref name="buildOf"/> date · revision (modified)".</summary>
    public string Text(string buildOf, string modifiedLabel)
        => Join(" · ", BuiltAt is null ? null : $"{buildOf} {Date}", ShortRevision + Mark(modifiedLabel));

    private string Mark(string modifiedLabel) => IsModified ? $" ({modifiedLabel})" : string.Empty;

    private static string Join(string separator, params string?[] parts)
        => string.Join(separator, parts.Where(part => !string.IsNullOrWhiteSpace(part)));
}
