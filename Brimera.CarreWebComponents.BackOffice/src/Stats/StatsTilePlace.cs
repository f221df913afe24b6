using System.Text.Json;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// What the store keeps about one tile: its identity, by key, whether it shows
/// and how wide it sits.
/// </summary>
public sealed record StatsTilePlace(string Id, bool Visible, StatsTileSize Size);
