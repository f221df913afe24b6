/*
 * Declares a class that requires authorization, in the Administration namespace. It asks injection
 * for a localizer over AdministrationText and for the establishment currency. Its Execute method
 * has an empty body, so the class does no work of its own.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using static System.Net.WebRequestMethods;

namespace Brimera.CarreWebComponents.BackOffice.Administration
{
  [Authorize]
  public class _Imports
  {
    [Inject] IStringLocalizer<AdministrationText> L { get; set; } = null!;
    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    protected void Execute()
    {
    }
  }
}
