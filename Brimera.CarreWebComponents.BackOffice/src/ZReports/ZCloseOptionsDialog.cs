/*
 * Shows a dialog for editing the end-of-service (Z close) options and saves them when the user
 * leaves it. OnInitializedAsync loads the configuration state into _Manager. Select and switch
 * edits change _Manager.Options in place through Change, which sets _Changed. A new close time is
 * saved at once through ZReportApi, and the other options are kept across that save. Back and the
 * closed-periods button save pending edits with SaveAsync. They then close the dialog if anything
 * changed or cancel it if not, and ShowAsync turns that outcome into its bool.
 */
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports
{
    [Authorize]
    public class ZCloseOptionsDialog : ComponentBase
    {
        /// <summary>
        /// SVG path markup, passed unchanged as the Icon of the header button and the StartIcon of
        /// the periods button.
        /// </summary>
        private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
        private const string PeriodsIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16.53 11.06L15.47 10l-4.88 4.88-2.12-2.12-1.06 1.06L10.59 17l5.94-5.94zM19 3h-1V1h-2v2H8V1H6v2H5c-1.11 0-1.99.9-1.99 2L3 19c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm0 16H5V8h14v11z\"/>";

        /// <summary>
        /// Stays null until the load succeeds, and while it is null the body shows a progress bar.
        /// It is replaced by a new instance after every successful close-time save.
        /// </summary>
        private EndOfServiceSystemConfigurationStateManager? _Manager;
        /// <summary>
        /// Only Change sets this, so a close-time edit alone leaves it false. It decides whether
        /// SaveAsync sends anything and whether leaving closes or cancels the dialog.
        /// </summary>
        private bool _Changed;
        /// <summary>
        /// True while a request is awaited. It disables the Back button, the time picker and the
        /// periods button on the next render.
        /// </summary>
        private bool _Saving;

        [Inject] NavigationManager NavigationManager { get; set; } = null!;
        [Inject] ISnackbar Snackbar { get; set; } = null!;
        [Inject] ZReportApiService ZReportApi { get; set; } = null!;
        [Inject] SystemConfigurationStateApiService ConfigApi { get; set; } = null!;
        [Inject] IStringLocalizer<ZReportsText> L { get; set; } = null!;
        [Inject] EstablishmentCurrency Currency { get; set; } = null!;

        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = null!;

        /// <summary>
        /// Returns true only when the dialog was closed rather than cancelled, which this component
        /// does only after option edits were saved. Escape, a failed load, or leaving without edits
        /// all give false. The title is empty because NoHeader hides it.
        /// </summary>
        public static async Task<bool> ShowAsync(IDialogService dialogService)
        {
            DialogResult r = await (await dialogService.ShowAsync<ZCloseOptionsDialog>(
                string.Empty,
                new DialogOptions {
                    MaxWidth = MaxWidth.Medium,
                    FullWidth = true,
                    NoHeader = true,
                    BackdropClick = false,
                    CloseOnEscapeKey = true,
                })).Result;
            return r != null && !r.Canceled;
        }

        /// <summary>
        /// On a failed or empty load, the dialog reports the error and cancels itself, so the
        /// caller of ShowAsync gets false.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ApiResult<SystemConfigurationState> result = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(
                SystemConfigurationItem.EndOfServiceManager.Code);
            if (result != null && result.IsSuccess && result.Data != null)
            {
                _Manager = new EndOfServiceSystemConfigurationStateManager(result.Data);
            }
            else
            {
                Snackbar.Add(L["LoadFailed"], Severity.Error);
                MudDialog.Cancel();
            }
        }

        /// <summary>
        /// Every select and switch edit goes through here, so one flag tracks whether a save is
        /// needed on leaving.
        /// </summary>
        private void Change(Action apply)
        {
            apply();
            _Changed = true;
        }

        /// <summary>
        /// Does nothing for a cleared picker or an unchanged time. Otherwise the time is saved
        /// straight away, without waiting for Back.
        /// </summary>
        private async Task ChangeCloseTimeAsync(TimeSpan? time)
        {
            if (_Manager == null || time == null || time == _Manager.Options.CloseTime)
                return;

            _Saving = true;
            ApiResult<SystemConfigurationState> result = await ZReportApi.SetCloseTimeAsync(time.Value);
            _Saving = false;
            if (result != null && result.IsSuccess && result.Data != null)
            {
                // The manager is rebuilt from the returned state. The four dialog-edited options
                // are copied over from the old instance so edits not yet saved survive the
                // rebuild. For example, a mode chosen before the time change is still shown and
                // saved later.
                EndOfServiceOptions previous = _Manager.Options;
                _Manager = new EndOfServiceSystemConfigurationStateManager(result.Data);
                _Manager.Options.ActionBeforeClose = previous.ActionBeforeClose;
                _Manager.Options.Mode = previous.Mode;
                _Manager.Options.ActionAfterClose = previous.ActionAfterClose;
                _Manager.Options.IsHourDescending = previous.IsHourDescending;
            }
            else
            {
                // On failure, _Manager is kept, so the picker re-renders with the previous close
                // time.
                Snackbar.Add(L["ZCloseTimeSaveError", result?.ErrorMessage ?? string.Empty], Severity.Error);
            }
        }

        /// <summary>
        /// If the save fails, the dialog stays open with its edits so the user can retry.
        /// </summary>
        private async Task BackAsync()
        {
            if (!await SaveAsync()) return;
            if (_Manager != null && _Changed)
                MudDialog.Close();
            else
                MudDialog.Cancel();
        }

        /// <summary>
        /// The dialog is closed or cancelled first, then the app navigates to the closed-periods
        /// page. If the save fails, neither happens.
        /// </summary>
        private async Task OpenPeriodsAsync()
        {
            if (!await SaveAsync()) return;
            if (_Changed)
                MudDialog.Close();
            else
                MudDialog.Cancel();
            NavigationManager.NavigateTo("zreports/periods");
        }

        /// <summary>
        /// Returns true when there is nothing to send. Synchronize runs before sending, so the
        /// options edited in _Manager.Options are carried into SystemConfigurationState.
        /// </summary>
        private async Task<bool> SaveAsync()
        {
            if (_Manager == null || !_Changed) return true;
            _Saving = true;
            _Manager.Synchronize();
            ApiResult<SystemConfigurationState> result = await ConfigApi.SaveSystemConfigurationStateApiAsync(_Manager.SystemConfigurationState);
            _Saving = false;
            // On failure, _Changed stays true, so a later Back or periods click tries the save
            // again.
            if (result.IsSuccess) return true;
            Snackbar.Add(L["ZCloseOptionsSaveError", result.ErrorMessage ?? string.Empty], Severity.Error);
            return false;
        }

        /// <summary>
        /// Hosts the content inside MudDialog with the padding class pa-0; BuildContent supplies
        /// what is shown.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "ContentClass", "pa-0");
            builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The header's Back button is always present. The body is a progress bar until _Manager
        /// exists, then five option rows and the closed-periods button.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageHeader>(0);
            builder.AddComponentParameter(1, "Title", L["ZCloseConfigTitle"].Value);
            builder.AddAttribute(2, "LeftSection", (RenderFragment)(header =>
            {
                header.OpenComponent<HeaderButton>(0);
                header.AddComponentParameter(1, "Icon", BackIcon);
                header.AddComponentParameter(2, "Label", L["Back"].Value);
                header.AddComponentParameter(3, "Disabled", _Saving);
                header.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, BackAsync));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "pa-4");
            if (_Manager == null)
            {
                builder.OpenComponent<MudProgressLinear>(5);
                builder.AddComponentParameter(6, "Color", Color.Primary);
                builder.AddComponentParameter(7, "Indeterminate", true);
                builder.CloseComponent();
            }
            else
            {
                // Options is read once per render. The lambdas below capture this instance, so an
                // edit applies to the options shown at that render.
                EndOfServiceOptions options = _Manager.Options;

                // Each row gets its own outer sequence number, from 8 to 12. AddFieldRow wraps it
                // in a region so the inner numbering restarts at 0.
                AddFieldRow(builder, 8, L["ZCloseCondition"], L["ZCloseConditionHelp"],
                    SelectField(options.ActionBeforeClose, value => options.ActionBeforeClose = value,
                        () => ActionBeforeCloseCondition.GetConditions().Select(c => (c.Condition, c.Label))));

                AddFieldRow(builder, 9, L["ZCheckMode"], L["ZCheckModeHelp"],
                    SelectField(options.Mode, value => options.Mode = value,
                        () => CheckMode.GetCheckModes().Select(m => (m.Mode, m.Label))));

                AddFieldRow(builder, 10, L["ZAfterClose"], L["ZAfterCloseHelp"],
                    SelectField(options.ActionAfterClose, value => options.ActionAfterClose = value,
                        () => AfterZCloseAction.GetActions().Select(a => (a.Action, a.Label))));

                // The switch follows the same Change path as the selects, so toggling it marks the
                // dialog as changed.
                AddFieldRow(builder, 11, L["ZHourDescending"], L["ZHourDescendingHelp"], field =>
                {
                    field.OpenComponent<MudSwitch<bool>>(0);
                    field.AddComponentParameter(1, "Value", options.IsHourDescending);
                    field.AddComponentParameter(2, "ValueChanged",
                        EventCallback.Factory.Create<bool>(this, value => Change(() => options.IsHourDescending = value)));
                    field.AddComponentParameter(3, "Color", Color.Primary);
                    field.CloseComponent();
                });

                // The time picker uses a 24-hour clock (AmPm false). It bypasses Change, because
                // ChangeCloseTimeAsync saves the value itself.
                AddFieldRow(builder, 12, L["ZCloseTime"], L["ZCloseTimeHelp"], field =>
                {
                    field.OpenComponent<MudTimePicker>(0);
                    field.AddComponentParameter(1, "Time", (TimeSpan?)options.CloseTime);
                    field.AddComponentParameter(2, "TimeChanged",
                        EventCallback.Factory.Create<TimeSpan?>(this, ChangeCloseTimeAsync));
                    field.AddComponentParameter(3, "AmPm", false);
                    field.AddComponentParameter(4, "Disabled", _Saving);
                    field.AddComponentParameter(5, "Variant", Variant.Outlined);
                    field.AddComponentParameter(6, "Margin", Margin.Dense);
                    field.CloseComponent();
                });

                builder.OpenComponent<MudButton>(13);
                builder.AddComponentParameter(14, "Variant", Variant.Outlined);
                builder.AddComponentParameter(15, "Color", Color.Primary);
                builder.AddComponentParameter(16, "StartIcon", PeriodsIcon);
                builder.AddComponentParameter(17, "Disabled", _Saving);
                builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenPeriodsAsync));
                builder.AddComponentParameter(19, "Class", "mt-2");
                builder.AddAttribute(20, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["ClosedPeriods"].Value)));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Opening a region here lets every row use sequence numbers from 0 without clashing with
        /// the outer builder's numbers.
        /// </summary>
        private static void AddFieldRow(RenderTreeBuilder builder, int sequence, string label, string help, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CaisseFieldRow>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "Help", help);
            builder.AddAttribute(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The current value is captured when the fragment is built. The items function is called
        /// each time the list content renders, producing one MudSelectItem per pair. A selection
        /// runs apply through Change, so the value is written into the options and _Changed is set.
        /// </summary>
        private RenderFragment SelectField(string value, Action<string> apply, Func<IEnumerable<(string Value, string Label)>> items) => field =>
        {
            field.OpenComponent<MudSelect<string>>(0);
            field.AddComponentParameter(1, "Value", value);
            field.AddComponentParameter(2, "ValueChanged",
                EventCallback.Factory.Create<string>(this, selected => Change(() => apply(selected))));
            field.AddComponentParameter(3, "Variant", Variant.Outlined);
            field.AddComponentParameter(4, "Margin", Margin.Dense);
            field.AddAttribute(5, "ChildContent", (RenderFragment)(list =>
            {
                foreach ((string Value, string Label) item in items())
                {
                    list.OpenComponent<MudSelectItem<string>>(0);
                    list.AddComponentParameter(1, "Value", item.Value);
                    list.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.Label)));
                    list.CloseComponent();
                }
            }));
            field.CloseComponent();
        };
    }
}
