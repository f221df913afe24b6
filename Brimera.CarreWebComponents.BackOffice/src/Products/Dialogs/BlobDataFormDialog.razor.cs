using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Images;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

/// <summary>
/// The form of one image slot, shared by the image library and the image picker: it shows the
/// slot's picture, replaces it with a chosen file (squared to the slot's size) or removes it,
/// edits its name and description, and saves. It closes with true once a save went through,
/// false otherwise.
/// </summary>
[Authorize]
public partial class BlobDataFormDialog
{
    /// <summary>Larger files are refused by the read stream.</summary>
    private const long MaxUploadBytes = 20 * 1024 * 1024;

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Parameter] public BlobDataLine Line { get; set; } = null!;
    [Inject] private BlobDataApiService BlobDataApiService { get; set; } = null!;
    [Inject] private IImageResizer Resizer { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;

    private BlobData? _Blob;
    private string? _Error;
    private bool _Changed;
    private bool _Busy;

    /// <summary>
    /// ProductMin slots hold 128-pixel squares, the others 512, as the caisse stores them. The
    /// preview shows ProductNormal at 192 and every other category at 48, as the caisse does.
    /// </summary>
    private bool IsProductMin => _Blob?.Category == nameof(BlobDataCategory.ProductMin);
    private int Side => _Blob?.Category == nameof(BlobDataCategory.ProductNormal) ? 192 : 48;

    public static async Task<bool> OpenAsync(IDialogService dialogService, BlobDataLine line)
    {
        var parameters = new DialogParameters<BlobDataFormDialog> { { x => x.Line, line } };
        DialogResult? result = await (await dialogService.ShowAsync<BlobDataFormDialog>(line.Code, parameters)).Result;
        return result is { Canceled: false, Data: true };
    }

    protected override async Task OnInitializedAsync()
    {
        ApiResult<BlobData> result = await BlobDataApiService.GetBlobDataApiAsync(Line.Code);
        if (result.IsSuccess && result.Data is not null)
            _Blob = result.Data;
        else
            _Error = ApiMessages.ForDisplay(result.ErrorMessage) ?? L["Error"].Value;
    }

    private async Task UploadAsync(IBrowserFile? file)
    {
        if (file is null || _Blob is null)
            return;
        try
        {
            using MemoryStream memory = new();
            await using Stream stream = file.OpenReadStream(MaxUploadBytes);
            await stream.CopyToAsync(memory);
            // A file that does not decode as an image gives no square and leaves the slot as it was.
            byte[]? square = Resizer.ToSquarePng(memory.ToArray(), IsProductMin ? 128 : 512);
            if (square is null)
            {
                Snackbar.Add($"{file.Name} : {L["InvalidImage"]}", Severity.Warning);
                return;
            }
            _Blob.Data = square;
            _Changed = true;
        }
        catch (IOException exception)
        {
            Snackbar.Add($"{file.Name} : {exception.Message}", Severity.Warning);
        }
    }

    private void RemoveImage()
    {
        if (_Blob is null)
            return;
        _Blob.Data = null!;
        _Changed = true;
    }

    private async Task SaveAsync()
    {
        if (_Blob is null || _Busy)
            return;
        _Busy = true;
        try
        {
            ApiResult<BlobData> result = await BlobDataApiService.SaveBlobDataApiAsync(_Blob);
            if (!result.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                return;
            }
            MudDialog.Close(DialogResult.Ok(true));
        }
        finally
        {
            _Busy = false;
        }
    }
}
