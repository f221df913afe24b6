/*
 * Back-office page at /settings/web-api that edits the WebApiManager configuration item and also
 * reports the state of the ZalneRex and RenriLiaPlus managers. Editing goes through
 * MachineSettingsFrame: it builds a WebApiSystemConfigurationStateManager from the stored state
 * with the Create factory, passes that manager to the form as context, and calls BeforeSave before
 * it saves. The two status sections are read-only. ReadStatusesAsync fills _WebApp and _Plus at
 * initialization and again whenever either refresh button is pressed. A failed read leaves both
 * fields as they were and shows a warning.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
   /// <summary>
   /// Only an authorized user can reach the page.
   /// </summary>
   [Authorize]
   [Route("/settings/web-api")]
   public class WebApiSettings : ComponentBase
   {
      [Inject] private ISnackbar Snackbar { get; set; } = null!;
      [Inject] private IDialogService DialogService { get; set; } = null!;
      [Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = null!;
      [Inject] private IStringLocalizer<DevicesText> L { get; set; } = null!;
      [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
      /// <summary>
      /// Snapshots shown in the status sections. Each is null before the first successful read, or
      /// when the server returned no data; while null, its status text renders empty.
      /// </summary>
      private ZalneRexConfig? _WebApp;
      private RenriLiaPlusConfig? _Plus;

      /// <summary>
      /// Joins two localized parts: activation state and whether a key is present. For example,
      /// UseZalneRex true with an empty ApiKey gives the texts for Active and KeyMissing, separated
      /// by " · ".
      /// </summary>
      private string WebAppStatus
         => _WebApp is null ? string.Empty : $"{(_WebApp.UseZalneRex ? L["Active"] : L["Inactive"])} · {(string.IsNullOrEmpty(_WebApp.ApiKey) ? L["KeyMissing"] : L["KeyConfigured"])}";

      private string PlusStatus
         => _Plus is null ? string.Empty : $"{(_Plus.UseRenriLiaPlus ? L["Active"] : L["Inactive"])} · {(string.IsNullOrEmpty(_Plus.ApiKey) ? L["KeyMissing"] : L["KeyConfigured"])}";

      /// <summary>
      /// The boolean result is dropped here. A failed first read shows only the warning snackbar
      /// and leaves both statuses empty.
      /// </summary>
      protected override Task OnInitializedAsync()
         => ReadStatusesAsync();

      /// <summary>
      /// Deactivating also resets AuxiliaryServerIndex to -1, while activating leaves it alone. So
      /// switching off and back on does not bring back the previous auxiliary index.
      /// </summary>
      private static void SetActive(WebApiManagerConfig config, bool active)
      {
         config.IsActive = active;
         if (!active) config.AuxiliaryServerIndex = -1; // serveur auxiliaire suit l'activité
      }

      /// <summary>
      /// Offers two choices whose values are "1" and "0", with the current ServerIndex preselected
      /// through its string form. A cancelled dialog, or a choice with no value, leaves ServerIndex
      /// unchanged.
      /// </summary>
      private async Task ChooseServerAsync(WebApiManagerConfig config)
      {
         var choices = new List<ChoiceDialog.Choice>
         {
            new(L["Server1"], "1"),
            new(L["CustomServer"], "0")
         };
         var chosen = await ChoiceDialog.AskAsync(DialogService, L["ChooseServer"], choices, selectedValue: config.ServerIndex.ToString());
         if (chosen?.Value is not null) config.ServerIndex = int.Parse(chosen.Value);
      }

      /// <summary>
      /// Reports success itself. The failure warning comes from ReadStatusesAsync, so a failed
      /// refresh shows only one snackbar.
      /// </summary>
      private async Task RefreshAsync()
      {
         if (await ReadStatusesAsync())
            Snackbar.Add(L["Refreshed"], Severity.Info);
      }

      /// <summary>
      /// Both reads must succeed before either field is assigned. This keeps one status from being
      /// fresh while the other is stale after a partial failure.
      /// </summary>
      private async Task<bool> ReadStatusesAsync()
      {
         var webApp = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.ZalneRexManager.Code);
         var plus = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.RenriLiaPlusManager.Code);
         if (!webApp.IsSuccess || !plus.IsSuccess)
         {
            Snackbar.Add(L["RefreshFailed"], Severity.Warning);
            return false;
         }

         // Each status is rebuilt through its manager type, and missing Data clears the matching
         // field.
         _WebApp = webApp.Data is { } wa ? new ZalneRexSystemConfigurationStateManager(wa).Config : null;
         _Plus = plus.Data is { } pl ? new RenriLiaPlusSystemConfigurationStateManager(pl).RenriLiaPlusConfig : null;
         return true;
      }

      /// <summary>
      /// Each Add or Open call carries a fixed sequence number that Blazor uses to match elements
      /// between renders. The numbers stay constant and increasing within the method.
      /// </summary>
      protected override void BuildRenderTree(RenderTreeBuilder __builder)
      {
         __builder.OpenComponent<MachineSettingsFrame<WebApiSystemConfigurationStateManager>>(0);
         __builder.AddComponentParameter(1, "Title", (string?)L["WebApiTitle"]);
         __builder.AddComponentParameter(2, "Item", SystemConfigurationItem.WebApiManager);
         // The frame calls this factory to wrap the loaded SystemConfigurationState. The resulting
         // manager becomes the context of ChildContent and the argument of BeforeSave.
         __builder.AddComponentParameter(3, "Create", (Func<SystemConfigurationState, WebApiSystemConfigurationStateManager>)((SystemConfigurationState state) => new WebApiSystemConfigurationStateManager(state)));
         __builder.AddComponentParameter(4, "BeforeSave", (WebApiSystemConfigurationStateManager manager) =>
         {
            // Set on every save, whatever else was edited, so a saved configuration is always
            // flagged as initialized.
            manager.Config.IsInitialized = true;
         });
         // The form controls edit context.Config in place. Changes stay on the manager until the
         // frame saves it.
         __builder.AddAttribute(5, "ChildContent", (RenderFragment<WebApiSystemConfigurationStateManager>)((WebApiSystemConfigurationStateManager context) => delegate (RenderTreeBuilder __builder2)
         {
            __builder2.OpenComponent<FormSection>(6);
            __builder2.AddComponentParameter(7, "Title", (string?)L["Activation"]);
            __builder2.AddAttribute(8, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder3)
            {
               __builder3.OpenComponent<FormSwitch>(9);
               __builder3.AddComponentParameter(10, "Title", (string?)L["UseWebApi"]);
               __builder3.AddComponentParameter(11, "Description", (string?)L["UseWebApiHelp"]);
               __builder3.AddComponentParameter(12, "Value", context.Config.IsActive);
               // Routes the switch through SetActive rather than a plain assignment, so turning it
               // off also clears the auxiliary server index.
               __builder3.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) =>
                  {
                     SetActive(context.Config, value);
                  }));
               __builder3.CloseComponent();
               __builder3.AddMarkupContent(14, "\r\n        ");
               __builder3.OpenComponent<FormTapField>(15);
               __builder3.AddComponentParameter(16, "Label", (string?)L["ServerIndex"]);
               __builder3.AddComponentParameter(17, "Description", (string?)L["ServerIndexHelp"]);
               // Shows the raw number, not the localized choice label.
               __builder3.AddComponentParameter(18, "Value", context.Config.ServerIndex.ToString());
               // After ChooseServerAsync completes, the EventCallback rerenders the component, so
               // the new index appears in this field.
               __builder3.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create(this, () => ChooseServerAsync(context.Config)));
               __builder3.CloseComponent();
            });
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(20, "\r\n\r\n    ");
            __builder2.OpenComponent<FormSection>(21);
            __builder2.AddComponentParameter(22, "Title", "ZALNEREX");
            __builder2.AddAttribute(23, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder3)
            {
               __builder3.OpenComponent<MudStack>(24);
               __builder3.AddComponentParameter(25, "Row", true);
               __builder3.AddComponentParameter(26, "AlignItems", (AlignItems?)AlignItems.Center);
               __builder3.AddComponentParameter(27, "Class", "px-1");
               __builder3.AddAttribute(28, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder4)
               {
                  __builder4.OpenComponent<MudText>(29);
                  __builder4.AddComponentParameter(30, "Typo", Typo.body2);
                  __builder4.AddComponentParameter(31, "Class", "flex-grow-1");
                  __builder4.AddAttribute(32, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder5)
                  {
                     // Re-evaluated on every render, so the text follows _WebApp after each
                     // refresh.
                     __builder5.AddContent(33, WebAppStatus);
                  });
                  __builder4.CloseComponent();
                  __builder4.AddMarkupContent(34, "\r\n            ");
                  __builder4.OpenComponent<MudIconButton>(35);
                  __builder4.AddComponentParameter(36, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.690-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>".Replace("2.690-6", "2.69-6"));
                  __builder4.AddComponentParameter(37, "Size", Size.Small);
                  // Both refresh buttons call the same method, which rereads both statuses
                  // together.
                  __builder4.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshAsync));
                  __builder4.AddComponentParameter(39, "aria-label", L["Refresh"]);
                  __builder4.CloseComponent();
               });
               __builder3.CloseComponent();
               __builder3.AddMarkupContent(40, "\r\n        ");
               __builder3.OpenComponent<MudText>(41);
               __builder3.AddComponentParameter(42, "Typo", Typo.button);
               __builder3.AddComponentParameter(43, "Class", "px-1");
               __builder3.AddAttribute(44, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder4)
               {
                  __builder4.AddContent(45, L["WebAppStatusHelp"]);
               });
               __builder3.CloseComponent();
            });
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(46, "\r\n\r\n    ");
            __builder2.OpenComponent<FormSection>(47);
            __builder2.AddComponentParameter(48, "Title", "RENRILIA.PLUS");
            __builder2.AddAttribute(49, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder3)
            {
               __builder3.OpenComponent<MudStack>(50);
               __builder3.AddComponentParameter(51, "Row", true);
               __builder3.AddComponentParameter(52, "AlignItems", (AlignItems?)AlignItems.Center);
               __builder3.AddComponentParameter(53, "Class", "px-1");
               __builder3.AddAttribute(54, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder4)
               {
                  __builder4.OpenComponent<MudText>(55);
                  __builder4.AddComponentParameter(56, "Typo", Typo.body2);
                  __builder4.AddComponentParameter(57, "Class", "flex-grow-1");
                  __builder4.AddAttribute(58, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder5)
                  {
                     __builder5.AddContent(59, PlusStatus);
                  });
                  __builder4.CloseComponent();
                  __builder4.AddMarkupContent(60, "\r\n            ");
                  __builder4.OpenComponent<MudIconButton>(61);
                  __builder4.AddComponentParameter(62, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>");
                  __builder4.AddComponentParameter(63, "Size", Size.Small);
                  __builder4.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshAsync));
                  __builder4.AddComponentParameter(65, "aria-label", L["Refresh"]);
                  __builder4.CloseComponent();
               });
               __builder3.CloseComponent();
               // Copies _Plus into a local that the child fragment captures. The extra line is
               // rendered only when the RenriLiaPlus configuration has been loaded.
               RenriLiaPlusConfig? plus = _Plus;
               if (plus is not null)
               {
                  __builder3.OpenComponent<MudText>(66);
                  __builder3.AddComponentParameter(67, "Typo", Typo.body2);
                  __builder3.AddComponentParameter(68, "Class", "px-1");
                  __builder3.AddAttribute(69, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder4)
                  {
                     // With a start date, the date is formatted as dd/MM/yyyy and passed as the
                     // argument of the TransmissionStart text. Without one, TransmissionDisabled
                     // is shown.
                     __builder4.AddContent(70, (string)(plus.ArchiveTransmissionStartDate.HasValue ? L["TransmissionStart", plus.ArchiveTransmissionStartDate.GetValueOrDefault().ToString("dd/MM/yyyy")] : L["TransmissionDisabled"]));
                  });
                  __builder3.CloseComponent();
               }
            });
            __builder2.CloseComponent();
         }));
         __builder.CloseComponent();
      }
   }
}
