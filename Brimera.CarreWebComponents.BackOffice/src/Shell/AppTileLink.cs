namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>An app-bar tile entry: a text <c>Label</c>, the <c>Href</c> it navigates to and
/// its SVG <c>Icon</c>.</summary>
public sealed record AppTileLink(string Label, string Href, string Icon);
