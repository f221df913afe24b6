/*
 * Edits one sales type in a Blazor form built by hand in BuildRenderTree, and saves each field as
 * soon as it changes. OnInitializedAsync loads, in parallel, the data the form needs: taxes,
 * preparation profiles, price types, product pages, keyboard names, POS machines and the shared
 * sales-type options. It then clears _Loading so the fields appear. Field handlers go through
 * SetAsync for values stored on the sales type, SetOptionAsync for values stored in the shared
 * options configuration, or SetKeyboardAsync, which may touch both. Every save runs inside
 * WriteAsync, which holds a one-slot semaphore, re-reads the stored record, reapplies the change,
 * writes it back and, on success, notifies the parent.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products;
using Brimera.CarreWebComponents.BackOffice.Products.Keyboards;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Collections.Immutable;

namespace Brimera.CarreWebComponents.BackOffice.Administration.SalesTypes
{
    [Authorize]
    public class SalesTypeForm : ComponentBase
    {
        // Free-form name / table prefix ceilings (displayed via Counter).
        private const int MaxNameLength = 10;

        /// <summary>
        /// Checked in SetAsync against PromptSalesLocationItemName_Letters, and also passed to the
        /// table-prefix text field as its MaxLength and Counter.
        /// </summary>
        private const int MaxPrefixLength = 5;

        // Toutes les écritures du formulaire passent par une SEULE opération
        // (apply + save + notify). Un commutateur peut changer vite : Blazor
        // n'attend pas la fin du handler asynchrone, donc plusieurs clics
        // peuvent s'exécuter en parallèle. Sans ce verrou on lit/modifie/écrit
        // la même option à même moment → écrasements croisés. Le verrou garantit
        // qu'au plus une opération tourne à la fois.
        private readonly SemaphoreSlim _Writing = new(1, 1);

        /// <summary>
        /// The lists start empty rather than null, so when a fetch fails the matching select still
        /// renders, just with no items.
        /// </summary>
        private List<PreparationProfil> _Profils = new();
        private List<Tax> _Taxes = new();
        private List<PriceTypeMode> _PriceTypes = new();
        private Brimera.Objects.ProductPageOptions _PageOptions;
        private KeyboardNameConfig _KeyboardNames = new KeyboardNameConfig();
        /// <summary>
        /// The three after-send choices offered by the "AfterSending" select; each is cast to int?
        /// there, because SalesType.AfterSendOption is an int?.
        /// </summary>
        private static readonly EAfterSendOption[] S_AfterSendOptions = { EAfterSendOption.None, EAfterSendOption.PrintOnly, EAfterSendOption.PrintAndCreatePeriphObject };
        private bool _Loading = true;
        /// <summary>
        /// Stays null when the options configuration could not be read; the option switches, the
        /// special-offer switch and keyboard persistence are then skipped.
        /// </summary>
        private SalesTypeOptionsConfigurationStateManager? _SalesTypeOptions;
        /// <summary>
        /// The keyboard shown in the select; SetKeyboardAsync updates it before any write, so the
        /// select follows the user's choice even when nothing is saved.
        /// </summary>
        private EProductPageType? _Keyboard;
        /// <summary>
        /// Null when this server's machine is not found or has no licence key; the location switch
        /// is then hidden.
        /// </summary>
        private LicenceReader? _Licence;

        // Selectable mode ids for the sales type's code.
        private static int[] ModeIds(string code) => code switch
        {
            "SP" or "TER" => new[] { 0, 1 },
            "DIR" => new[] { 0, 1, 2 },
            _ => Array.Empty<int>()
        };

        /// <summary>
        /// The form mutates this same instance in SetAsync and SaveAsync, so the parent's object
        /// sees the edited values.
        /// </summary>
        [Parameter, EditorRequired] public SalesType SalesType { get; set; } = new();
        /// <summary>
        /// Raised by WriteAsync after each successful write, while the write lock is still held.
        /// </summary>
        [Parameter] public EventCallback Saved { get; set; }

        [Inject] private IPosContext PosContext { get; set; } = default!;
        [Inject] private PosMachineApiService PosMachineApi { get; set; } = default!;
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [Inject] private BackOfficeChanges Changes { get; set; } = default!;
        [Inject] private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; } = default!;
        [Inject] private TaxApiService TaxApiService { get; set; } = default!;
        [Inject] private SalesTypeApiService SalesTypeApiService { get; set; } = default!;
        [Inject] private IStringLocalizer<AdministrationText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        // The operation categories to offer: the two standard ones plus the one
        // the type currently resolves to.
        private IEnumerable<int> OperationCategoryChoices =>
            new[] { 1, 2 }.Union(new[] { Brimera.Objects.OperationCategories.Resolve(SalesType.IsOnSite, SalesType.DefaultOperationCategory) });

        // The service rate is a 0–1 fraction in the model; the field speaks percent.
        private double ServiceRatePercent => Math.Round((SalesType.ServiceRate ?? 0) * 100.0, 4);

        /// <summary>
        /// Shared by the four configuration fetches: on failure it shows a snackbar naming the
        /// configuration code and returns null, so the caller just skips that section.
        /// </summary>
        private async Task<SystemConfigurationState?> ConfigAsync(string code)
        {
            var result = await SystemConfigurationStateApiService.GetBusinessEntitySystemConfigurationStateApiAsync(code);
            if (result is { IsSuccess: true, Data: { } state }) return state;
            Snackbar.Add($"{L["Error"]} : {code} : {result.ErrorMessage}", Severity.Error);
            return null;
        }

        protected override async Task OnInitializedAsync()
        {
            // The seven fetches are independent: issue them together and await once.
            Task<ApiResult<Tax[]>> taxes = TaxApiService.GetTaxesApiAsync();
            // The ConfigAsync calls run concurrently with the other fetches; each one reports its
            // own error, so WhenAll below does not need to inspect their results.
            Task<SystemConfigurationState?> profils = ConfigAsync(SystemConfigurationItem.PreparationProfilsManager.Code);
            Task<SystemConfigurationState?> pricing = ConfigAsync(SystemConfigurationItem.PricingManager.Code);
            Task<SystemConfigurationState?> pages = ConfigAsync(SystemConfigurationItem.ProductPage.Code);
            Task<SystemConfigurationState?> options = ConfigAsync(SystemConfigurationItem.SalesTypeOptions.Code);
            Task<ApiResult<PosMachine[]>> machines = PosMachineApi.GetPosMachinesApiAsync();
            var keyboardNames = KeyboardNames.GetKeyboardNameManagerAsync(SystemConfigurationStateApiService);
            // Every task is awaited here, so reading .Result below does not block.
            await Task.WhenAll(taxes, profils, pricing, pages, options, machines, keyboardNames);
            _KeyboardNames = keyboardNames.Result.Config;
            // The licence comes from the POS machine whose name matches the server machine name,
            // compared case-insensitively; FirstOrDefault takes the first match when several
            // exist.
            var thisMachine = machines.Result.Data?.FirstOrDefault(m => string.Equals(m.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase));
            _Licence = string.IsNullOrEmpty(thisMachine?.LicenceKey) ? null : new LicenceReader(thisMachine.LicenceKey);

            var taxResult = taxes.Result;
            if (taxResult is { IsSuccess: true })
            {
                // Drops the empty tax and inactive taxes, but keeps an inactive tax that this
                // sales type already uses so its current VAT rate can still be shown. The rest are
                // sorted by rate.
                _Taxes = [.. (taxResult.Data ?? [])
                    .Where(t => t.TaxId != Tax.EmptyTaxId && (t.IsActive || t.TaxId == SalesType.TaxId))
                    .OrderBy(t => t.Value)];
            }
            else Snackbar.Add($"{L["Error"]} : {taxes.Result.ErrorMessage}", Severity.Error);

            if (profils.Result is { } profilsState)
                _Profils = [.. new PreparationProfilsSystemConfigurationStateManager(profilsState).Profils.AllProfils];

            if (pricing.Result is { } pricingState)
                _PriceTypes = [.. new PricingSystemConfigurationStateManager(pricingState).PricingOptions.GetEnabledPriceTypeModes()];

            if (pages.Result is { } pagesState)
                _PageOptions = new ProductPageConfigurationStateManager(pagesState).ProductPageOptions;

            // Only the options configuration also drives the keyboard choice, so _Keyboard stays
            // null when this fetch fails.
            if (options.Result is { } optionsState)
            {
                _SalesTypeOptions = new SalesTypeOptionsConfigurationStateManager(optionsState);
                _Keyboard = (EProductPageType?)_SalesTypeOptions.SalesTypeOptions.GetProductPagesType(SalesType);
            }

            // Set even when some fetches failed, so the form always leaves the progress bar and
            // shows whatever data it has.
            _Loading = false;
        }

        // Applies a change to the form's copy, then persists the SalesType via
        // GetAsync→patch→PUT (single writer). `apply` re-applies the same change
        // onto the freshly fetched aggregate. Free-form text (name / table prefix)
        // is validated against its ceiling before write.
        private async Task SetAsync(Action<SalesType> apply)
        {
            // The change goes onto the form's copy first, so a value rejected by the checks below
            // stays visible in the form; only the save is skipped.
            apply(SalesType);
            // The name must be non-blank and at most MaxNameLength characters. For example, an
            // 11-character name is rejected with a warning and nothing is written.
            if (string.IsNullOrWhiteSpace(SalesType.Name) || SalesType.Name.Length > MaxNameLength)
            {
                Snackbar.Add(L["SalesTypeLabelInvalid", MaxNameLength], Severity.Warning);
                return;
            }
            // A null prefix counts as length 0 and passes.
            if ((SalesType.PromptSalesLocationItemName_Letters?.Length ?? 0) > MaxPrefixLength)
            {
                Snackbar.Add(L["TablePrefixInvalid", MaxPrefixLength], Severity.Warning);
                return;
            }
            // The same apply delegate is handed on so it can be replayed on the freshly read
            // record inside the lock.
            await WriteAsync(() => SaveAsync(apply));
        }

        // Persists via GetAsync→patch→PUT (single writer, race-free).
        private async Task<string?> SaveAsync(Action<SalesType> apply)
        {
            // Reads the stored record by id inside the lock, so the change lands on the latest
            // saved state rather than on the form's possibly older copy.
            var read = await SalesTypeApiService.GetSalesTypeByIdApiAsync(SalesType.SalesTypeId);
            if (read is not { IsSuccess: true, Data: { } fresh })
                return read.ErrorMessage ?? L["SalesTypeReadFailed"];

            apply(fresh);
            var write = await SalesTypeApiService.SaveSalesTypeApiAsync(fresh);
            // On failure the form's copy keeps the applied change, but neither the parent nor the
            // change tracker is notified.
            if (!write.IsSuccess) return write.ErrorMessage;

            // Mirror the on-site flag and operation category of the saved copy
            // onto the form's instance.
            SalesType.IsOnSite = fresh.IsOnSite;
            // Only these two fields are copied back. The on-site switch is read-only, so the form
            // displays whatever the saved record holds, and the operation-category select is
            // computed from both values.
            SalesType.DefaultOperationCategory = fresh.DefaultOperationCategory;
            return null;
        }

        // The whole SalesTypeOptions aggregate, for the per-option editors below.
        private SalesTypeOptions Options => _SalesTypeOptions!.SalesTypeOptions;

        // Preparation-time flag, stored per type code (EMP, LIV, otherwise SP).
        private bool PreparationTimeRequired
        {
            // Any code other than EMP or LIV reads the SP slot; the switch is rendered only for
            // EMP, LIV and SP.
            get => SalesType.Code switch
            {
                "EMP" => Options.EMP_PreparationDateRequired,
                "LIV" => Options.LIV_PreparationDateRequired,
                _ => Options.SP_PreparationDateRequired
            };
        }

        /// <summary>
        /// Writes into the options instance passed in, which is the freshly fetched one inside
        /// PatchOptionsAsync, not the cached copy.
        /// </summary>
        private void SetPreparationTimeRequired(SalesTypeOptions o, bool value)
        {
            switch (SalesType.Code)
            {
                case "EMP": o.EMP_PreparationDateRequired = value; break;
                case "LIV": o.LIV_PreparationDateRequired = value; break;
                default: o.SP_PreparationDateRequired = value; break;
            }
        }

        /// <summary>
        /// Any code other than EMP reads the LIV slot; the switch is rendered only for EMP and LIV.
        /// </summary>
        private bool NoteAfterRequest =>
            SalesType.Code == "EMP" ? Options.EMP_PrintNoteAfterRequest : Options.LIV_PrintNoteAfterRequest;

        private void SetNoteAfterRequest(SalesTypeOptions o, bool value)
        {
            if (SalesType.Code == "EMP") o.EMP_PrintNoteAfterRequest = value;
            else o.LIV_PrintNoteAfterRequest = value;
        }

        // The location-required flag is backed per code: DIR/TER/LIV/SP/EMP/BAR
        // each have their own slot.
        private static bool HasLocationOption(string code) =>
            code is "DIR" or "TER" or "LIV" or "SP" or "EMP" or "BAR";

        /// <summary>
        /// Unlisted codes fall to the BAR slot, but HasLocationOption keeps the switch hidden for
        /// codes with no slot of their own.
        /// </summary>
        private bool LocationRequired => SalesType.Code switch
        {
            "DIR" => Options.DIR_IsLocationRequired,
            "TER" => Options.TER_IsLocationRequired,
            "LIV" => Options.LIV_IsLocationRequired,
            "SP" => Options.SP_IsLocationRequired,
            "EMP" => Options.EMP_IsLocationRequired,
            _ => Options.BAR_IsLocationRequired
        };

        private void SetLocationRequired(SalesTypeOptions o, bool value)
        {
            switch (SalesType.Code)
            {
                case "DIR": o.DIR_IsLocationRequired = value; break;
                case "TER": o.TER_IsLocationRequired = value; break;
                case "LIV": o.LIV_IsLocationRequired = value; break;
                case "SP": o.SP_IsLocationRequired = value; break;
                case "EMP": o.EMP_IsLocationRequired = value; break;
                default: o.BAR_IsLocationRequired = value; break;
            }
        }

        // Options live on the shared SalesTypeOptions aggregate, not on SalesType —
        // same read→patch→PUT, single-writer pattern, against its own endpoint.
        private async Task SetOptionAsync(Action<SalesTypeOptions> apply) =>
            await WriteAsync(() => PatchOptionsAsync(apply));

        // The read→patch→PUT of the shared options, run inside WriteAsync. A write error is
        // prefixed with the localized writePrefixKey text when one is given.
        private async Task<string?> PatchOptionsAsync(Action<SalesTypeOptions> apply, string? writePrefixKey = null)
        {
            // Re-reads the whole options configuration inside the lock, so an edit from elsewhere
            // made since page load is kept and only the one option changes.
            var fetch = await SystemConfigurationStateApiService.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.SalesTypeOptions.Code);
            if (fetch is not { IsSuccess: true, Data: { } state })
                return fetch.ErrorMessage ?? L["SalesTypeReadFailed"];

            var manager = new SalesTypeOptionsConfigurationStateManager(state);
            apply(manager.SalesTypeOptions);
            // Flush the edited options into the configuration state before saving.
            manager.Synchronize();
            var write = await SystemConfigurationStateApiService.SaveSystemConfigurationStateApiAsync(manager.SystemConfigurationState);
            // Example with a prefix key: a failed keyboard save reads "<ProductKeyboard text> :
            // <server message>".
            if (!write.IsSuccess) return writePrefixKey is null ? write.ErrorMessage : $"{L[writePrefixKey]} : {write.ErrorMessage}";

            // The cached manager is replaced only after a successful save, so the switches
            // re-render from the stored values; on failure they keep showing the old ones.
            _SalesTypeOptions = manager;
            return null;
        }

        // The product-page keyboard is stored in SalesTypeOptions; an override
        // already set on the sales type itself is updated as well.
        private async Task SetKeyboardAsync(EProductPageType? keyboard)
        {
            _Keyboard = keyboard;
            // A null keyboard, or options that never loaded, changes only the displayed value;
            // nothing is persisted.
            if (keyboard is not { } typed || _SalesTypeOptions is null) return;

            // SaveAsync and PatchOptionsAsync are called directly here rather than through
            // SetAsync or SetOptionAsync, because those enter WriteAsync again, and the one-slot
            // semaphore would then wait on itself.
            await WriteAsync(async () =>
            {
                // An existing type-level override is persisted on the sales type
                // via GetAsync→patch→PUT, same as every other ordinary field.
                if (SalesType.Kb.HasValue)
                {
                    // The form's copy is updated too, because SaveAsync replays the lambda only on
                    // the fetched record.
                    SalesType.Kb = (int)typed;
                    var saved = await SaveAsync(s => s.Kb = (int)typed);
                    // A failed sales-type save stops here, so the options are not patched and the
                    // error reaches WriteAsync.
                    if (saved != null) return saved;
                }

                // Runs both when there is no type-level override and after the override was saved,
                // so the options always hold the chosen keyboard.
                return await PatchOptionsAsync(o => o.SetProductPagesType(SalesType.Code, typed), "ProductKeyboard");
            });
        }

        // Single carrier for every write: serializes the mutation, surfaces any
        // error, and on success marks the sales types as changed and notifies the
        // parent. At most one op runs at a time.
        private async Task WriteAsync(Func<Task<string?>> write)
        {
            // Handlers that arrive while a write runs wait here and then run one by one in arrival
            // order.
            await _Writing.WaitAsync();
            try
            {
                var error = await write();
                if (error != null)
                {
                    Snackbar.Add($"{L["Error"]} : {error}", Severity.Error);
                    return;
                }
                // Marking and notifying happen only after a write succeeds; an error only shows a
                // snackbar.
                Changes.Mark(ETransferConfigDataFlag.SalesType);
                await Saved.InvokeAsync();
            }
            finally
            {
                // Released in finally, so an exception thrown by the write does not leave later
                // edits waiting forever.
                _Writing.Release();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (_Loading)
            {
                // Shown until OnInitializedAsync finishes, in place of every field.
                builder.OpenComponent<MudProgressLinear>(0);
                builder.AddComponentParameter(1, "Color", Color.Primary);
                builder.AddComponentParameter(2, "Indeterminate", true);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "ad-fields");

                // Each helper call gets its own region, so the sequence numbers inside the helpers
                // can restart at 0 without clashing with those used here.
                AddTextField(builder, 5, SalesType.Name, v => SetAsync(s => s.Name = v),
                    L["SalesTypeLabel"], L["SalesTypeLabelHelp"], MaxNameLength);

                // A null profile id shows as the empty entry, and the profile with an empty id is
                // labelled "Default".
                AddSelect(builder, 6, SalesType.ProfilId ?? string.Empty, id => SetAsync(s => s.ProfilId = id), L["PrintProfile"],
                    _Profils.Select(profil => (profil.Id, string.IsNullOrEmpty(profil.Id) ? L["Default"].Value : profil.FullDisplayName)));

                AddSwitch(builder, 7, SalesType.IsMultiOrdersEnabled, v => SetAsync(s => s.IsMultiOrdersEnabled = v), L["SimultaneousSales"]);
                AddSwitch(builder, 8, SalesType.PromptSalesLocationItemName, v => SetAsync(s => s.PromptSalesLocationItemName = v), L["RequestTable"]);

                AddTextField(builder, 9, SalesType.PromptSalesLocationItemName_Letters, v => SetAsync(s => s.PromptSalesLocationItemName_Letters = v),
                    L["TablePrefix"], L["TablePrefixHelp"], MaxPrefixLength);

                AddSwitch(builder, 10, SalesType.IsNameAutogenerated, v => SetAsync(s => s.IsNameAutogenerated = v), L["AutoTableNumber"]);
                AddSwitch(builder, 11, SalesType.IsCustomerRequired, v => SetAsync(s => s.IsCustomerRequired = v), L["RequestCustomer"]);
                AddSwitch(builder, 12, SalesType.PromptGuestCount, v => SetAsync(s => s.PromptGuestCount = v), L["RequestCovers"]);

                AddSelect(builder, 13, SalesType.GuestCountBehaviour, v => SetAsync(s => s.GuestCountBehaviour = v), L["CoversStrategy"],
                    GuestCountBehaviour.GuestCountBehaviours.Select(item => (item.Id, item.Name)));

                // An empty array, returned for codes other than SP, TER and DIR, hides the
                // sales-type mode select.
                int[] modeIds = ModeIds(SalesType.Code);
                if (modeIds != null && modeIds.Length > 0)
                {
                    AddSelect(builder, 14, SalesType.SalesTypeModeId, v => SetAsync(s => s.SalesTypeModeId = v), L["ChangeSalesType"],
                        modeIds.Select(id => (id, SalesTypeMode.GetById(id, SalesType.Code).Name)));
                }

                AddSelect(builder, 15, SalesType.PriceType, v => SetAsync(s => s.PriceType = v), L["PriceRate"],
                    _PriceTypes.Select(price => (price.Id, price.Name)));

                AddSelect(builder, 16, SalesType.LevelMode, v => SetAsync(s => s.LevelMode = v), L["LevelMode"],
                    LevelMode.GetLevelModes().Select(item => (item.Value, item.DisplayName)));

                AddSelect(builder, 17, SalesType.TaxId, v => SetAsync(s => s.TaxId = v), L["VatRate"],
                    _Taxes.Select(tax => (tax.TaxId, $"{tax.Name} · {tax.Value:P2}")));

                // The select works on the mode's Id, and the chosen Id is turned back into the
                // mode object with GetById before saving.
                AddSelect(builder, 18, SalesType.PrintKitchenMode.Id, id => SetAsync(s => s.PrintKitchenMode = PrintKitchenMode.GetById(id)), L["AutoSend"],
                    PrintKitchenMode.PrintKitchenModes.Select(item => (item.Id, item.Name)));

                AddSelect<int?>(builder, 19, SalesType.AfterSendOption, v => SetAsync(s => s.AfterSendOption = v), L["AfterSending"],
                    S_AfterSendOptions.Select(option => ((int?)(int)option, EnumExtensions.GetDisplayName(option))));

                AddSelect(builder, 20, SalesType.AfterSendAction.Id, id => SetAsync(s => s.AfterSendAction = AfterSendAction.GetById(id)), L["Then"],
                    AfterSendAction.AfterSendActions.Select(item => (item.Id, item.Name)));

                AddSelect(builder, 21, SalesType.PrintReceiptModeId, v => SetAsync(s => s.PrintReceiptModeId = v), L["Receipt"],
                    PrintReceiptMode.PrintReceiptModes.Select(item => (item.Id, item.Name)));

                AddSelect(builder, 22, SalesType.CashInModeId, v => SetAsync(s => s.CashInModeId = v), L["Payment"],
                    CashInMode.CashInModes.Select(item => (item.Id, item.Name)));

                // No handler is passed, so the switch is read-only; its value changes only through
                // SaveAsync's copy-back.
                AddSwitch(builder, 23, SalesType.IsOnSite, null, L["OnSite"]);

                // The shown value is the resolved category, which is always one of
                // OperationCategoryChoices.
                AddSelect(builder, 24, Brimera.Objects.OperationCategories.Resolve(SalesType.IsOnSite, SalesType.DefaultOperationCategory),
                    v => SetAsync(s => s.DefaultOperationCategory = v), L["OperationCategory"],
                    OperationCategoryChoices.Select(category => (category, L[$"OperationCategory{category}"].Value)));

                AddSelect(builder, 25, SalesType.OpeningBehaviour, v => SetAsync(s => s.OpeningBehaviour = v), L["OpeningOption"],
                    OpeningBehaviour.GetOpeningBehaviours().Select(item => (item.Value, item.DisplayName)));

                AddSelect(builder, 26, SalesType.AfterCashInBehaviour, v => SetAsync(s => s.AfterCashInBehaviour = v), L["Closing"],
                    AfterCashInBehaviour.GetAfterCashInBehaviours().Select(item => (item.Value, item.DisplayName)));

                // Uses SetKeyboardAsync directly instead of SetAsync, because the keyboard can
                // live in the options configuration, on the sales type, or in both.
                AddSelect<EProductPageType?>(builder, 27, _Keyboard, SetKeyboardAsync, L["ProductKeyboard"],
                    KeyboardNameConfig.KeyboardPageTypes.Select(type => ((EProductPageType?)type, _KeyboardNames.GetName(type, _PageOptions))),
                    L["ProductKeyboardHelp"]);

                // Both option-backed switches read through Options, so they are rendered only when
                // the options configuration loaded.
                if (_SalesTypeOptions != null)
                {
                    if (SalesType.Code == "EMP" || SalesType.Code == "LIV" || SalesType.Code == "SP")
                        AddSwitch(builder, 28, PreparationTimeRequired, v => SetOptionAsync(o => SetPreparationTimeRequired(o, v)), L["AskTime"]);

                    if (SalesType.Code == "EMP" || SalesType.Code == "LIV")
                        AddSwitch(builder, 29, NoteAfterRequest, v => SetOptionAsync(o => SetNoteAfterRequest(o, v)), L["NoteAfterRequest"]);
                }

                AddSwitch(builder, 30, SalesType.IsBipperRequired, v => SetAsync(s => s.IsBipperRequired = v), L["RequestBuzzer"]);

                // Shown only when the shared options enable special-offer computation; false when
                // those options failed to load.
                if (_SalesTypeOptions?.SalesTypeOptions.ComputeSpecialOfferSet ?? false)
                    AddSwitch(builder, 31, SalesType.ComputeSpecialOfferSet, v => SetAsync(s => s.ComputeSpecialOfferSet = v), L["ComputeSpecialOffer"]);

                // Needs the options, a pro licence on this server's machine, and a code that has
                // its own location slot.
                if (_SalesTypeOptions != null && (_Licence?.IsLicencePro ?? false) && HasLocationOption(SalesType.Code))
                    AddSwitch(builder, 32, LocationRequired, v => SetOptionAsync(o => SetLocationRequired(o, v)), L["AskLocation"]);

                // Rendered inline with its own sequence numbers 33–41 because no helper covers a
                // numeric field.
                builder.OpenComponent<BoNumericField<double>>(33);
                builder.AddComponentParameter(34, "Value", ServiceRatePercent);
                builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<double>(this,
                    v => SetAsync(s => s.ServiceRate = v > 0 ? Math.Round(v / 100.0, 6) : null)));
                builder.AddComponentParameter(36, "Label", (string)L["ServiceRate"]);
                builder.AddComponentParameter(37, "HelperText", (string)L["ServiceRateHelp"]);
                builder.AddComponentParameter(38, "Min", 0.0);
                builder.AddComponentParameter(39, "Max", 100.0);
                builder.AddComponentParameter(40, "Variant", Variant.Outlined);
                builder.AddComponentParameter(41, "Margin", Margin.Dense);
                builder.CloseComponent();

                builder.CloseElement();
            }
            // Emitted outside the if/else, so the grid style is present in both the loading and
            // the loaded states.
            builder.AddMarkupContent(42, "<style>\r\n    .ad-fields { display: grid; grid-template-columns: repeat(auto-fit, minmax(240px, 1fr)); grid-gap: 4px 16px; align-items: center; }\r\n</style>");
        }

        private void AddTextField(RenderTreeBuilder builder, int region, string value, Func<string, Task> changed, string label, string helperText, int maxLength)
        {
            // OpenRegion gives each helper call its own sequence-number scope, which lets the same
            // helper be used many times in one render tree.
            builder.OpenRegion(region);
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddComponentParameter(1, "Value", value);
            builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, changed));
            builder.AddComponentParameter(3, "Label", label);
            builder.AddComponentParameter(4, "HelperText", helperText);
            builder.AddComponentParameter(5, "MaxLength", maxLength);
            // Counter takes an int?, so the cast picks that parameter type; passing a plain int
            // would not match it.
            builder.AddComponentParameter(6, "Counter", (int?)maxLength);
            builder.AddComponentParameter(7, "Variant", Variant.Outlined);
            builder.AddComponentParameter(8, "Margin", Margin.Dense);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        // A switch without a change handler is shown read-only.
        private void AddSwitch(RenderTreeBuilder builder, int region, bool value, Func<bool, Task>? changed, string label)
        {
            builder.OpenRegion(region);
            builder.OpenComponent<MudSwitch<bool>>(0);
            builder.AddComponentParameter(1, "Value", value);
            // ReadOnly and ValueChanged use different sequence numbers, so Blazor's diff can tell
            // the two kinds of switch apart.
            if (changed is null)
                builder.AddComponentParameter(2, "ReadOnly", true);
            else
                builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<bool>(this, changed));
            builder.AddComponentParameter(4, "Label", label);
            builder.AddComponentParameter(5, "Color", Color.Primary);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddSelect<T>(RenderTreeBuilder builder, int region, T value, Func<T, Task> changed, string label,
            IEnumerable<(T Value, string Text)> items, string? helperText = null)
        {
            builder.OpenRegion(region);
            builder.OpenComponent<MudSelect<T>>(0);
            builder.AddComponentParameter(1, "Value", value);
            builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<T>(this, changed));
            builder.AddComponentParameter(3, "Label", label);
            if (helperText != null)
                builder.AddComponentParameter(4, "HelperText", helperText);
            builder.AddComponentParameter(5, "Variant", Variant.Outlined);
            builder.AddComponentParameter(6, "Margin", Margin.Dense);
            // The items are enumerated when the fragment renders, so the Select projections passed
            // in by BuildRenderTree are evaluated at that moment.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                foreach (var item in items)
                {
                    // Reusing sequence 8 inside the loop is allowed: each iteration emits the same
                    // frame shape, and Blazor matches items by position.
                    content.OpenComponent<MudSelectItem<T>>(8);
                    content.AddComponentParameter(9, "Value", item.Value);
                    content.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(11, item.Text)));
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
