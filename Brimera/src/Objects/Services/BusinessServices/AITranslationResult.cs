/*
 * Carries three strings as one immutable record that compares by value and has no behaviour of its
 * own.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Brimera.Common;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects.Services.BusinessServices;

public sealed record AITranslationResult(string EN, string ES, string DE);
