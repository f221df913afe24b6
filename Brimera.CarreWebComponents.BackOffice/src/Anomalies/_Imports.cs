/*
 * Declares an authorization-required class in the Anomalies namespace that asks injection for a
 * localizer over AnomaliesText and the establishment currency. Its Execute method has an empty
 * body. Alongside it, AnomaliesText holds the resource keys for anomaly descriptions.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Anomalies.Resources;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using System.Text.Json;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Text.Json.Serialization;
using static MudBlazor.CategoryTypes;
using static System.Net.WebRequestMethods;

namespace Brimera.CarreWebComponents.BackOffice.Anomalies
{
  [Authorize]
  public class _Imports
  {
    [Inject] IStringLocalizer<AnomaliesText> L { get; set; } = null!;
    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    protected void Execute()
    {
    }
  }
}

namespace Brimera.CarreWebComponents.BackOffice.Anomalies.Resources
{
  /// <summary>
  /// Serves as the resource type for IStringLocalizer&lt;AnomaliesText&gt;, both here and in
  /// AnomalyDetailDialog. Each constant's value equals its own name, so CancelDescription holds
  /// "CancelDescription", and L[AnomaliesText.CancelDescription] looks up the resource with that
  /// same key.
  /// </summary>
  public sealed class AnomaliesText
  {
    // Keys the pages name through nameof.
    public const string CancelDescription = nameof(CancelDescription);
    public const string DetailCancelDescription = nameof(DetailCancelDescription);
    public const string DrawerDescription = nameof(DrawerDescription);
    public const string DuplicataDescription = nameof(DuplicataDescription);
    public const string MinusDescription = nameof(MinusDescription);
    public const string MultiNoteDescription = nameof(MultiNoteDescription);
    public const string NegativeDescription = nameof(NegativeDescription);
    public const string PaymentMinusDescription = nameof(PaymentMinusDescription);
  }
}
