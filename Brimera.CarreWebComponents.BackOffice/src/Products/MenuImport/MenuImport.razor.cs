/*
 * Drives a four-stage page for importing a menu image into the catalog. The user chooses a VAT
 * rate and supplies an image from the camera, the picker or an upload. ReadAsync sends the image
 * to AiApi and merges the products it reads with the current catalog into a MenuImportPlan for
 * review. After confirmation, ValidateAsync hands the plan to Writer and shows progress. _Stage
 * decides what is shown: errors and cancellation send it back to Setup, and reading and writing
 * both need a selected tax.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Products.Images;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Custom.Ai;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.BackOffice.Products.MenuImport.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.MenuImport
{
    /// <summary>
    /// Lit une carte du restaurant par l'IA et crée le catalogue : aperçu,
    /// rapprochement des doublons, validation section par section.
    /// </summary>
    [Authorize]
    [Route("/products/import-menu")]
    public partial class MenuImport : ComponentBase
    {
        /// <summary>
        /// Taken from the service provider rather than injected, so it stays null when no image
        /// source is registered.
        /// </summary>
        private IBackOfficeMenuImageSource? _Source;
        private List<Tax> _Taxes = new();
        private Guid? _TaxId;
        /// <summary>
        /// The full-size bytes that are sent for reading, while _Preview holds only a data URI for
        /// display.
        /// </summary>
        private byte[]? _Image;
        private string? _Preview;
        private Stage _Stage = Stage.Setup;
        private MenuImportPlan? _Plan;
        private string? _Error;
        /// <summary>
        /// A new token source is made for each read, and both CancelReading and QuitAsync cancel
        /// it.
        /// </summary>
        private CancellationTokenSource? _Cts;
        /// <summary>
        /// Write progress reported by the Writer callback, starting at 0 of RetainedCount.
        /// </summary>
        private int _Done;
        private int _Total;

        /// <summary>
        /// 20 × 1024 × 1024 = 20,971,520 bytes, the limit passed to OpenReadStream.
        /// </summary>
        private const long MaxUploadBytes = 20 * 1024 * 1024;

        // Nombre d'échecs listés dans le résultat.
        private const int MaxListedFailures = 20;

        /// <summary>
        /// Null when no tax is chosen or when _TaxId matches none of the loaded taxes, and this
        /// blocks both reading and writing.
        /// </summary>
        private Tax? SelectedTax => _Taxes.FirstOrDefault(tax => tax.TaxId == _TaxId);

        protected override async Task OnInitializedAsync()
        {
            _Source = Services.GetService(typeof(IBackOfficeMenuImageSource)) as IBackOfficeMenuImageSource;

            var taxes = await TaxApi.GetTaxesApiAsync();

            if (taxes is not null && taxes.IsSuccess && taxes.Data is not null)
            {
                // Inactive taxes and the Tax.EmptyTaxId placeholder are dropped, and the rest are
                // sorted by rate, then by code.
                _Taxes = taxes.Data.Where(tax => tax.IsActive && tax.TaxId != Tax.EmptyTaxId)
                                   .OrderBy(tax => tax.Value)
                                   .ThenBy(tax => tax.Code)
                                   .ToList();

                // A single tax is selected for the user, none sets a blocking error, and two or
                // more leave the choice open.
                if (_Taxes.Count == 1)
                {
                    _TaxId = _Taxes[0].TaxId;
                }
                else if (_Taxes.Count == 0)
                {
                    _Error = M["NoVat"];
                }
            }
            else
            {
                _Error = ApiMessages.ForDisplay(taxes.ErrorMessage) ?? M["TaxesUnavailable"];
            }
        }

        private async Task CaptureAsync()
        {
            Accept(await _Source!.CaptureAsync());
        }

        private async Task PickAsync()
        {
            Accept(await _Source!.PickAsync());
        }

        /// <summary>
        /// A result can carry both a warning and bytes: the warning is shown and the image is still
        /// accepted.
        /// </summary>
        private void Accept(MenuImageResult result)
        {
            if (result.Error is not null)
            {
                Snackbar.Add(result.Error, Severity.Warning);
            }

            if (result.Bytes is { Length: > 0 } bytes)
            {
                SetImage(bytes);
            }
        }

        private async Task UploadAsync(IBrowserFile? file)
        {
            if (file is null)
            {
                return;
            }

            using var memory = new MemoryStream();

            try
            {
                // A file larger than MaxUploadBytes makes the read throw IOException, which the
                // catch below reports.
                await using var stream = file.OpenReadStream(MaxUploadBytes);
                await stream.CopyToAsync(memory);
            }
            catch (IOException exception)
            {
                Snackbar.Add($"{M["Error"]} : {exception.Message}", Severity.Error);
                return;
            }

            // A zero-length copy is refused, so a previously set image stays in place.
            if (memory.Length == 0)
            {
                Snackbar.Add(M["EmptyImage"], Severity.Warning);
                return;
            }

            SetImage(memory.ToArray());
        }

        private void SetImage(byte[] bytes)
        {
            _Image = bytes;
            // The preview is labelled as JPEG whatever the source format was.
            _Preview = "data:image/jpeg;base64," + Convert.ToBase64String(Resizer.ToTransportBytes(bytes, 480, 70));
            // Clearing the error lets a new image replace a failed read.
            _Error = null;
        }

        private async Task ReadAsync()
        {
            if (_Image is null || SelectedTax is not { } tax)
            {
                return;
            }

            // This source is created before the stage changes, so a cancel issued while Reading
            // has a token to act on.
            _Cts = new CancellationTokenSource();
            var token = _Cts.Token;

            _Stage = Stage.Reading;
            _Error = null;
            // This renders the Reading stage before the long request is awaited.
            StateHasChanged();

            try
            {
                // La requête attend la lecture de l'IA : elle est annulable.
                var read = await AiApi.ImportMenuCardAsync(new ImportMenuCardPayload
                {
                    Image = Resizer.ToTransportBytes(_Image, 2400, 85),
                    TaxCode = tax.Code ?? string.Empty,
                    TaxRate = (decimal)tax.Value,
                }, token);

                // The checks run in order: a transport failure, then an error reported by the
                // reader, then an empty product list. Each one returns to Setup with its own
                // message.
                if (!read.IsSuccess)
                {
                    Fail(ApiMessages.ForDisplay(read.ErrorMessage) ?? M["ReadFailed"]);
                    return;
                }

                if (!string.IsNullOrWhiteSpace(read.Data?.Error))
                {
                    Fail($"{M["ReadFailed"]} {read.Data!.Error}");
                    return;
                }

                if (read.Data?.Products is not { Count: > 0 } products)
                {
                    Fail(M["NothingRead"]);
                    return;
                }

                // Le catalogue actuel : celui de l'établissement, pas la liste de la page.
                var catalog = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.All });

                // The catalog request takes no token, so a cancel made while it ran is caught here
                // before a plan is built.
                token.ThrowIfCancellationRequested();

                if (catalog is null || !catalog.IsSuccess || catalog.Data is not { } config)
                {
                    Fail(ApiMessages.ForDisplay(catalog.ErrorMessage) ?? M["CatalogUnavailable"]);
                    return;
                }

                // The plan is built from the read products and the establishment's products,
                // categories and subcategories.
                _Plan = MenuImportPlan.Build(products, config.Products, config.ProductCategories, config.ProductSubCategories);
                _Stage = Stage.Review;
            }
            catch (OperationCanceledException)
            {
                _Stage = Stage.Setup;
            }
            catch (Exception exception)
            {
                Fail($"{M["ReadFailed"]} {exception.Message}");
            }
        }

        private void Fail(string message)
        {
            _Error = message;
            _Stage = Stage.Setup;
        }

        private void CancelReading()
        {
            _Cts?.Cancel();
        }

        /// <summary>
        /// Marks every duplicate in the plan for update or not, then re-renders.
        /// </summary>
        private Task SetDuplicatesAsync(bool update)
        {
            _Plan?.SetUpdateForAllDuplicates(update);

            return InvokeAsync(StateHasChanged);
        }

        private async Task ValidateAsync()
        {
            if (_Plan is not { } plan || SelectedTax is not { } tax)
            {
                return;
            }

            // Writing needs at least one retained entry and no unresolved section, and both checks
            // happen before any confirmation is asked.
            if (plan.RetainedCount == 0)
            {
                Snackbar.Add(M["NothingRetained"], Severity.Warning);
                return;
            }

            if (plan.UnresolvedSections.Count > 0)
            {
                await DialogService.ShowMessageBoxAsync(M["Title"], M["UnresolvedSections", plan.UnresolvedSections.Count], yesText: "OK");

                return;
            }

            var summary = plan.Summary;
            // The create count is always listed, while updates and new categories are listed only
            // when there are some.
            var lines = new List<string> { M["ToCreate", summary.ToCreate] };

            if (summary.ToUpdate > 0)
            {
                lines.Add(M["ToUpdate", summary.ToUpdate]);
            }

            if (summary.CategoriesToCreate.Count > 0)
            {
                lines.Add(M["CategoriesToCreate", summary.CategoriesToCreate.Count, string.Join(", ", summary.CategoriesToCreate)]);
            }

            lines.Add($"{M["Vat"]} : {tax.Name} ({tax.Value:P2})");

            // Both Cancel and dismissing the dialog (null) abort, because only true goes ahead.
            if (await DialogService.ShowMessageBoxAsync(M["ConfirmTitle"], Html(lines), yesText: M["Confirm"], cancelText: M["Cancel"]) != true)
            {
                return;
            }

            _Stage = Stage.Writing;
            _Done = 0;
            // The total starts at RetainedCount until the first callback from the writer updates
            // it.
            _Total = plan.RetainedCount;
            StateHasChanged();

            var report = await Writer.WriteAsync(plan, tax, (done, total) =>
            {
                _Done = done;
                _Total = total;
                // The re-render is queued through InvokeAsync without being awaited, so the
                // writer's progress report does not wait on rendering.
                _ = InvokeAsync(StateHasChanged);
            });

            var results = new List<string> { M["Created", report.Created] };

            if (report.Updated > 0)
            {
                results.Add(M["Updated", report.Updated]);
            }

            if (report.Failures.Count > 0)
            {
                results.Add(M["Failed", report.Failures.Count]);
                // Only the first MaxListedFailures are listed. For example, 27 failures give 20
                // bullet lines and then AndMore with 7.
                results.AddRange(report.Failures.Take(MaxListedFailures).Select(failure => "• " + failure.Name + " : " + failure.Reason));

                if (report.Failures.Count > MaxListedFailures)
                {
                    results.Add(M["AndMore", report.Failures.Count - MaxListedFailures]);
                }
            }

            await DialogService.ShowMessageBoxAsync(M["Done"], Html(results), yesText: M["Ok"]);

            await BackOfficeNavigation.BackAsync(Navigation);
        }

        /// <summary>
        /// Each line is HTML-encoded before being joined, so names and reasons show as text and
        /// &lt;br /&gt; is the only markup.
        /// </summary>
        private static MarkupString Html(IEnumerable<string> lines)
        {
            return new MarkupString(string.Join("<br />", lines.Select(System.Net.WebUtility.HtmlEncode)));
        }

        /// <summary>
        /// A read that is still running is cancelled before leaving the page.
        /// </summary>
        private async Task QuitAsync()
        {
            if (_Stage == Stage.Reading)
            {
                _Cts?.Cancel();
            }

            await BackOfficeNavigation.BackAsync(Navigation);
        }

        /// <summary>
        /// The forward path is Setup → Reading → Review → Writing. Fail and a cancelled read return
        /// to Setup.
        /// </summary>
        private enum Stage
        {
            Setup,
            Reading,
            Review,
            Writing,
        }
    }
}
