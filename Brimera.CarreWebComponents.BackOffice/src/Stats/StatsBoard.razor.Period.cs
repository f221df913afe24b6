using Brimera.Blazor.Core.Period;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

public partial class StatsBoard
{
}
