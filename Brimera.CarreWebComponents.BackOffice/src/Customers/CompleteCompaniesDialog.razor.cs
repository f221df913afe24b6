/*
 * Runs a step-by-step dialog that fills in customers' company details from a company search. On
 * initialization it loads every customer and splits them with CompanyCompletion.Split into two
 * lists. After the user confirms, StartAsync searches each customer of the first list by an
 * identifier built from AltId1 and saves the first match. NextByNameAsync then walks the second
 * list one customer at a time, searching by the customer's name and waiting for the user to apply,
 * skip or stop. The _Step field selects what RenderContent and RenderActions draw, and _Index, the
 * counters and the candidate fields are shared between the passes and the render code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers
{
    /// <summary>
    /// <para xml:lang="fr">Boîte de dialogue de complétion des sociétés.</para>
    ///
    /// <para xml:lang="en">Company completion dialog.</para>
    /// </summary>
    [Authorize]
    public class CompleteCompaniesDialog : ComponentBase
    {
        /// <summary>
        /// Pause after every company search in both passes, so one search's result and the next
        /// search are at least 250 ms apart. A pass of 40 identifiers therefore spends at least 40
        /// × 250 ms = 10 seconds waiting.
        /// </summary>
        private static readonly TimeSpan S_DelayBetweenSearches = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Loading while customers are fetched, Confirm before anything is written, Auto during the
        /// identifier pass, Choose while one name-pass customer awaits a decision, and Report once
        /// the counters are final.
        /// </summary>
        private enum Step { Loading, Confirm, Auto, Choose, Report }

        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }
        [Inject]
        private CompanySearch Search { get; set; }
        [Inject]
        private CustomerApiService CustomerApi { get; set; }
        [Inject]
        private IStringLocalizer<CustomersText> L { get; set; }
        [Inject]
        private EstablishmentCurrency Currency { get; set; }

        /// <summary>
        /// _ByNumber holds the customers handled automatically in pass 1, and _ByName holds those
        /// handled one by one in pass 2. Both stay empty when the customer list cannot be read.
        /// </summary>
        private List<Customer> _ByNumber = new();
        private List<Customer> _ByName = new();

        private Step _Step = Step.Loading;
        /// <summary>
        /// Position in whichever list the current pass walks. The Auto progress bar and the Choose
        /// heading both read it.
        /// </summary>
        private int _Index;
        /// <summary>
        /// _Completed counts updates that succeeded and _Unknown counts pass-1 identifiers with no
        /// search result. _Skipped counts customers skipped or stopped before by the user,
        /// customers that could not be re-read and updates that failed.
        /// </summary>
        private int _Completed;
        private int _Unknown;
        private int _Skipped;

        /// <summary>
        /// The name-pass customer on screen. _Candidates holds the search results offered for it,
        /// and _Picked holds the selected one, preset to the first candidate.
        /// </summary>
        private Customer _Current;
        private IReadOnlyList<CompanyDetails> _Candidates = Array.Empty<CompanyDetails>();
        private CompanyDetails _Picked;
        /// <summary>
        /// True while a name search or an apply is running. It disables the Choose buttons and
        /// makes ApplyPickedAsync and SkipAsync return at once, so a double click cannot advance
        /// _Index twice.
        /// </summary>
        private bool _Searching;

        /// <summary>
        /// <para xml:lang="fr">Ouvre la boîte de dialogue.</para>
        ///
        /// <para xml:lang="en">Opens the dialog.</para>
        /// </summary>
        public static async Task<bool> ShowAsync(IDialogService dialogService, string title)
        {
            // Escape and backdrop clicks are disabled, so a click outside the dialog or a stray
            // key cannot dismiss it during a pass.
            IDialogReference dialog = await dialogService.ShowAsync<CompleteCompaniesDialog>(title, new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, CloseOnEscapeKey = false, BackdropClick = false });
            DialogResult result = await dialog.Result;
            // Cancel yields a canceled result and the report's Close yields Ok(true), so true
            // means the user reached the report and closed it. A null result or non-bool Data
            // gives false.
            return result != null && !result.Canceled && result.Data is bool done && done;
        }

        /// <inheritdoc/>
        protected override async Task OnInitializedAsync()
        {
            // A failed or empty response leaves both lists empty instead of throwing.
            var customers = await CustomerApi.GetCustomersApiAsync();
            if (customers?.IsSuccess == true && customers.Data != null)
            {
                var split = CompanyCompletion.Split(customers.Data);
                _ByNumber = split.Item1;
                _ByName = split.Item2;
            }
            // With nothing to complete, the dialog skips Confirm and shows a report of three
            // zeros.
            _Step = _ByNumber.Count + _ByName.Count == 0 ? Step.Report : Step.Confirm;
        }

        /// <summary>
        /// Falls back to Login when Description is null, empty or whitespace. For example,
        /// Description "  " with Login "shop42" gives "shop42".
        /// </summary>
        private static string NameOf(Customer customer)
            => string.IsNullOrWhiteSpace(customer.Description) ? customer.Login : customer.Description;

        /// <summary>
        /// <para xml:lang="fr">Passe 1 : les identifiants.</para>
        ///
        /// <para xml:lang="en">Pass 1: the identifiers.</para>
        /// </summary>
        private async Task StartAsync()
        {
            // _Index doubles as the loop variable so the Auto progress bar can read it.
            // StateHasChanged before each search redraws the bar: at _Index 3 of 12 it shows 100 *
            // 3 / 12 = 25% and the text 3 of 12.
            _Step = Step.Auto;
            for (_Index = 0; _Index < _ByNumber.Count; _Index++)
            {
                StateHasChanged();
                Customer customer = _ByNumber[_Index];
                var found = await SearchAsync(CompanyCompletion.Identifier(customer.AltId1));
                // Only the first search result is used. An empty result adds the customer to
                // _Unknown and nothing is saved for it.
                CompanyDetails company = found.FirstOrDefault();
                if (company != null)
                    await SaveAsync(customer, company);
                else
                    _Unknown++;
            }
            // Resetting _Index hands it over to the name pass, which starts at that pass's first
            // customer.
            _Index = 0;
            await NextByNameAsync();
        }

        /// <summary>
        /// <para xml:lang="fr">Passe 2 : on demande le bon nom pour un identifiant introuvable.</para>
        ///
        /// <para xml:lang="en">Pass 2: ask for the right name for an identifier that was not found.</para>
        /// </summary>
        private async Task NextByNameAsync()
        {
            // Past the last customer the pass ends in Report. This also covers an empty _ByName
            // right after pass 1.
            if (_Index >= _ByName.Count)
            {
                _Step = Step.Report;
                return;
            }
            _Current = _ByName[_Index];
            // Clearing the previous pick and candidates before the redraw keeps the last
            // customer's results from showing under the new heading.
            _Picked = null;
            _Candidates = Array.Empty<CompanyDetails>();
            _Step = Step.Choose;
            _Searching = true;
            StateHasChanged();

            // Names shorter than three characters after trimming are not searched and show the
            // no-candidate text. For example, "AB " trims to "AB" and gets no candidates.
            string query = NameOf(_Current).Trim();
            _Candidates = query.Length >= 3 ? await SearchAsync(query) : Array.Empty<CompanyDetails>();
            _Picked = _Candidates.FirstOrDefault();
            _Searching = false;
        }

        private async Task<IReadOnlyList<CompanyDetails>> SearchAsync(string query)
        {
            // Only the companies of the result are passed on, after the fixed pause has elapsed.
            CompanySearchResult result = await Search.SearchAsync(query);
            await Task.Delay(S_DelayBetweenSearches);
            return result.Companies;
        }

        private async Task ApplyPickedAsync()
        {
            // Does nothing without a current customer and a pick, or while a search or an earlier
            // apply is still running.
            if (_Current == null || _Picked == null || _Searching)
                return;
            // Keeps Apply, Skip and Stop disabled until the save and the next search are done.
            _Searching = true;
            await SaveAsync(_Current, _Picked);
            _Index++;
            await NextByNameAsync();
        }

        /// <summary>
        /// Skip counts the current customer and moves on. Stop also counts every later customer as
        /// skipped and goes to Report: stopping at _Index 2 of 10 adds 1 + (10 - 2 - 1) = 8.
        /// </summary>
        private async Task SkipAsync(bool stop)
        {
            if (_Searching)
                return;
            _Skipped++;
            if (stop)
            {
                _Skipped += _ByName.Count - _Index - 1;
                _Step = Step.Report;
                return;
            }
            _Index++;
            await NextByNameAsync();
        }

        /// <summary>
        /// Apply and the update work on the customer returned by GetCustomerByIdApiAsync, not on
        /// the listed entry, and a failed read counts as skipped. When Apply returns false no
        /// update is sent and no counter changes, so that customer appears in none of the report's
        /// three numbers.
        /// </summary>
        private async Task SaveAsync(Customer listed, CompanyDetails company)
        {
            var read = await CustomerApi.GetCustomerByIdApiAsync(listed.CustomerId);
            Customer customer = read?.IsSuccess == true ? read.Data : null;
            if (customer == null)
            {
                _Skipped++;
                return;
            }
            if (!CompanyCompletion.Apply(customer, company))
                return;

            var result = await CustomerApi.UpdateCustomerApiAsync(customer);
            if (result.IsSuccess)
                _Completed++;
            else
                _Skipped++;
        }

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Title, content and actions are separate fragments, and the content and action
            // fragments choose their output from _Step on every render.
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "ContentClass", "pa-2");
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(title => AddText(title, 0, Typo.h6, null, L["CompleteCompanies"])));
            builder.AddAttribute(3, "DialogContent", (RenderFragment)RenderContent);
            builder.AddAttribute(4, "DialogActions", (RenderFragment)RenderActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers are grouped by step (0s, 10s, 20s, 30s, 40s), so each step's elements
        /// keep their own fixed sequence numbers across renders.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            switch (_Step)
            {
                case Step.Loading:
                    builder.OpenComponent<MudProgressLinear>(0);
                    builder.AddComponentParameter(1, "Color", Color.Primary);
                    builder.AddComponentParameter(2, "Indeterminate", true);
                    builder.CloseComponent();
                    break;

                case Step.Confirm:
                    AddText(builder, 10, Typo.body1, null, L["CompleteCount", _ByNumber.Count + _ByName.Count]);
                    AddText(builder, 11, Typo.body2, null, L["CompleteByNumber", _ByNumber.Count]);
                    AddText(builder, 12, Typo.body2, null, L["CompleteByName", _ByName.Count]);
                    AddText(builder, 13, Typo.caption, "mud-text-secondary", L["CompleteNothingReplaced"]);
                    break;

                case Step.Auto:
                    builder.OpenComponent<MudProgressLinear>(20);
                    builder.AddComponentParameter(21, "Color", Color.Primary);
                    // Math.Max keeps the division defined when _ByNumber is empty: 0 identifiers
                    // gives 100 * 0 / 1 = 0%. The 100d literal makes the division a double one, so
                    // 1 of 3 shows 33.3%, not 33%.
                    builder.AddComponentParameter(22, "Value", 100d * _Index / Math.Max(1, _ByNumber.Count));
                    builder.CloseComponent();
                    AddText(builder, 23, Typo.body2, "mt-2", L["CompleteProgress", _Index, _ByNumber.Count]);
                    break;

                case Step.Choose:
                    // _Index + 1 shows a one-based position, so the first customer of 5 reads 1 of
                    // 5.
                    AddText(builder, 30, Typo.subtitle1, null, L["CompleteChoose", _Index + 1, _ByName.Count, NameOf(_Current)]);
                    // While searching, the progress bar replaces both the candidate list and the
                    // no-candidate text.
                    if (_Searching)
                    {
                        builder.OpenComponent<MudProgressLinear>(31);
                        builder.AddComponentParameter(32, "Color", Color.Primary);
                        builder.AddComponentParameter(33, "Indeterminate", true);
                        builder.CloseComponent();
                        break;
                    }
                    if (_Candidates.Count == 0)
                    {
                        AddText(builder, 34, Typo.caption, "mud-text-disabled", L["CompleteNoCandidate"]);
                        break;
                    }
                    builder.OpenComponent<MudRadioGroup<CompanyDetails>>(35);
                    builder.AddComponentParameter(36, "Value", _Picked);
                    // Selecting a radio sets _Picked, which enables Apply on the next render.
                    builder.AddComponentParameter(37, "ValueChanged", EventCallback.Factory.Create<CompanyDetails>(this, picked => _Picked = picked));
                    builder.AddAttribute(38, "ChildContent", (RenderFragment)RenderCandidates);
                    builder.CloseComponent();
                    break;

                case Step.Report:
                    AddText(builder, 40, Typo.body1, null, L["CompleteReport", _Completed, _Unknown, _Skipped]);
                    break;
            }
        }

        /// <summary>
        /// Each radio's value is the CompanyDetails object itself, labelled with its company name,
        /// Siret and city separated by middle dots.
        /// </summary>
        private void RenderCandidates(RenderTreeBuilder builder)
        {
            foreach (CompanyDetails candidate in _Candidates)
            {
                builder.OpenComponent<MudRadio<CompanyDetails>>(0);
                builder.AddComponentParameter(1, "Value", candidate);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(label =>
                {
                    label.AddContent(0, candidate.CompanyName);
                    label.AddMarkupContent(1, " · ");
                    label.AddContent(2, candidate.Siret);
                    label.AddMarkupContent(3, " · ");
                    label.AddContent(4, candidate.City);
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Confirm offers start or cancel, Choose offers skip, stop and apply, and Report offers
        /// close. Loading and Auto have no case here and render no buttons, so a running pass
        /// cannot be left from the dialog.
        /// </summary>
        private void RenderActions(RenderTreeBuilder builder)
        {
            switch (_Step)
            {
                case Step.Confirm:
                    builder.OpenComponent<EditDialogActions>(0);
                    builder.AddComponentParameter(1, "CanSave", true);
                    // The save button of the shared action bar starts pass 1 instead of saving a
                    // form.
                    builder.AddComponentParameter(2, "OnSave", EventCallback.Factory.Create(this, StartAsync));
                    // Cancel closes the dialog as canceled, so ShowAsync returns false.
                    builder.AddComponentParameter(3, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
                    builder.AddComponentParameter(4, "SaveLabel", L["CompleteStart"].Value);
                    builder.AddComponentParameter(5, "CancelLabel", L["Cancel"].Value);
                    builder.CloseComponent();
                    break;

                case Step.Choose:
                    builder.OpenComponent<MudButton>(10);
                    builder.AddComponentParameter(11, "Disabled", _Searching);
                    builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SkipAsync(false)));
                    builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["CompleteSkip"].Value)));
                    builder.CloseComponent();

                    builder.OpenComponent<MudButton>(20);
                    builder.AddComponentParameter(21, "Disabled", _Searching);
                    builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SkipAsync(true)));
                    builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["CompleteStop"].Value)));
                    builder.CloseComponent();

                    builder.OpenComponent<MudButton>(30);
                    builder.AddComponentParameter(31, "Color", Color.Primary);
                    builder.AddComponentParameter(32, "Variant", Variant.Filled);
                    // Apply also needs a pick, so it stays disabled when the search found no
                    // candidate.
                    builder.AddComponentParameter(33, "Disabled", _Searching || _Picked == null);
                    builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplyPickedAsync));
                    builder.AddAttribute(35, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["CompleteApply"].Value)));
                    builder.CloseComponent();
                    break;

                case Step.Report:
                    builder.OpenComponent<MudButton>(40);
                    builder.AddComponentParameter(41, "Color", Color.Primary);
                    // The only close with Ok(true) in this dialog, which ShowAsync turns into
                    // true.
                    builder.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(true))));
                    builder.AddAttribute(43, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["Close"].Value)));
                    builder.CloseComponent();
                    break;
            }
        }

        /// <summary>
        /// Wraps each text in a region opened at the caller's sequence number, so its inner numbers
        /// 0 to 3 cannot clash with the caller's own. A null cssClass adds no Class parameter.
        /// </summary>
        private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, string cssClass, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", typo);
            if (cssClass != null)
                builder.AddComponentParameter(2, "Class", cssClass);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
