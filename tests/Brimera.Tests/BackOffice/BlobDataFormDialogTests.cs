/*
 * Drives the blob image dialog end to end in bUnit, with MudBlazor's dialog provider hosting it. A
 * server object answers every get-by-id with one blob and records what is posted, and a resizer
 * answers byte arrays of the requested length. The test uploads a three-byte file, waits for the
 * validate button to enable and clicks it. It then checks that the dialog's task reports success
 * and that the saved blob holds 128 bytes for a ProductMin slot.
 */
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Images;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class BlobDataFormDialogTests
{
    /// <summary>Reads back the slot's blob and records what is saved.</summary>
    private sealed class Server(BlobData blob) : IUniversalApiService
    {
        public object? Saved { get; private set; }
        public DateTime ServerDateTimeNow => DateTime.Now;
        /// <summary>
        /// Returns the constructor's blob for any route and id; the cast through object satisfies
        /// the generic signature and fails if T is not BlobData.
        /// </summary>
        public Task<ApiResult<T>> ExecuteGetWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Task.FromResult(ApiResult<T>.Success((T)(object)blob));
        public Task<ApiResult<T>> ExecutePost<T>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default)
        {
            Saved = obj;
            // Echoes the posted object back as the result, so the caller gets back exactly what it
            // sent.
            return Task.FromResult(ApiResult<T>.Success((T)obj));
        }
        /// <summary>
        /// The remaining members throw NotSupportedException, so any request other than a get-by-id
        /// or a post fails the test.
        /// </summary>
        public Task<ApiResult<T>> ExecutePut<T>(string route, object obj, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGetWithObject<T>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGet<T>(string route, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecutePostWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
    }

    /// <summary>Answers a square of the asked size in one byte per pixel side.</summary>
    private sealed class Resizer : IImageResizer
    {
        /// <summary>
        /// The returned length equals the requested size, so the saved Data length reveals which
        /// square size the dialog asked for.
        /// </summary>
        public byte[] ToSquarePng(byte[] image, int size) => new byte[size];
        public byte[] ToTransportBytes(byte[] image, int maxDimension = 1600, int quality = 85) => image;
    }

    [Fact]
    public async Task AChosenFileIsSquaredToTheSlotSizeAndSaved()
    {
        await using var context = new BunitContext();
        // Loose mode lets MudBlazor's JS interop calls return defaults instead of throwing for
        // lack of setups.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        // The blob's category is the slot, and the final assertion expects a 128-byte square for
        // this category.
        var server = new Server(new BlobData { Code = "MIN01", Category = nameof(BlobDataCategory.ProductMin) });
        context.Services.AddSingleton(new BlobDataApiService(server));
        context.Services.AddSingleton<IImageResizer, Resizer>();
        context.Services.AddSingleton<Brimera.ApplicationObjects.EstablishmentCurrency>();
        var provider = context.Render<MudDialogProvider>();
        var dialogs = context.Services.GetRequiredService<MudBlazor.IDialogService>();

        // Assigned inside InvokeAsync because the dialog is opened on the renderer's dispatcher;
        // null! keeps nullable analysis quiet until then.
        Task<bool> saved = null!;
        await provider.InvokeAsync(() => { saved = BlobDataFormDialog.OpenAsync(dialogs, new BlobDataLine { Code = "MIN01" }); });
        // The dialog renders asynchronously, so the test waits until its file input component
        // exists before uploading.
        provider.WaitForAssertion(() => provider.FindComponent<InputFile>());
        provider.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary([1, 2, 3], "photo.png"));
        // Waits until the button found by its text no longer carries the disabled attribute, which
        // only happens after the upload has been processed.
        provider.WaitForAssertion(() => Assert.False(provider.FindAll("button").First(b => b.TextContent.Contains("Valid")).HasAttribute("disabled")));
        provider.FindAll("button").First(b => b.TextContent.Contains("Valid")).Click();

        // The five-second limit turns a dialog that never closes into a failure rather than a
        // hang.
        Assert.True(await saved.WaitAsync(TimeSpan.FromSeconds(5)));
        // 128 is the Resizer's byte count for the size it was asked for, so this proves the chosen
        // file was squared to the slot size before saving.
        Assert.Equal(128, ((BlobData)server.Saved!).Data.Length);
    }
}
