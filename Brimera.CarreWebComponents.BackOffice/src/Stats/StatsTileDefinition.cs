using System.Text.Json;
using System.Text.Json.Nodes;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

// ---------------------------------------------------------------------------
// The catalogue: the tiles a variant offers.
// ---------------------------------------------------------------------------

/// <summary>One tile in a catalogue: what it is and how wide it sits.</summary>
public sealed record StatsTileDefinition(
  string Id,
  StatsBoardFamily Family,
  StatsTileSize Size,
  bool Visible = true);
