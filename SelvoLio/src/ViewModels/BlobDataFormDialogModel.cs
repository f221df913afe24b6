/*
 * Edits one BlobData image in a dialog and can link it to products. Edits arrive from a file
 * picker or the camera; the image is cropped and resized to a square PNG, stored in BlobData.Data
 * and written to the blob's local file path. Valid saves through the API and returns the blob
 * through Callback. Cancel asks for confirmation when there are changes, reloads the blob and
 * restores its local file. LinkProduct saves every linked and unlinked product one after another.
 * Loaded must run before Cancel, because it captures the original bytes that Cancel falls back on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.ViewModels;

public partial class BlobDataFormDialogModel : BaseBusinessPageViewModel
{
	private readonly BlobDataService _BlobDataService;
	public BlobDataService BlobDataService => _BlobDataService;

	/// <summary>
	/// Width and height depend on the blob's Category, so replacing the blob also notifies both of
	/// them.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(ImageWidth))]
	[NotifyPropertyChangedFor(nameof(ImageHeight))]
	private BlobData _BlobData;

	/// <summary>
	/// Set by any property change on the blob passed to the constructor, by an image save and after
	/// product linking; Cancel uses it to decide whether to confirm first.
	/// </summary>
	[ObservableProperty]
	private bool _HasChanges;

	/// <summary>
	/// Captured in Loaded; Cancel writes these bytes back to disk when the reloaded blob has no
	/// Data.
	/// </summary>
	private byte[] _OriginalData;


	[ObservableProperty]
	private string _LinkedProductName = string.Empty;

	public BlobDataFormDialogModel(ViewModelService viewModelService, BlobDataService blobDataService, BlobData blobData) : base(viewModelService)
	{
		_BlobDataService = blobDataService;
		_BlobData = blobData;

		// Subscribing here means any edit to the blob, including Data set by SaveImage, marks the
		// dialog as changed.
		_BlobData.PropertyChanged += OnBlobDataChanged;
	}

	/// <summary>
	/// Chooses the 128-pixel resize in SaveImage; every other category gets 512 pixels.
	/// </summary>
	bool IsProductMin => BlobData.Category == "ProductMin";
	/// <summary>
	/// 192 pixels for ProductNormal; every other category, including ProductMin, is shown at 48.
	/// </summary>
	public int ImageHeight => BlobData.Category switch
	{
		"ProductNormal" => 192,

		_ => 48,
	};

	public int ImageWidth => BlobData.Category switch
	{
		"ProductNormal" => 192,

		_ => 48,
	};

	/// <summary>
	/// First argument is true after a successful save and false on cancel; the second is the saved
	/// blob or null.
	/// </summary>
	public Action<bool?, BlobData?> Callback { get; set; }


	public override void Loaded()
	{
		base.Loaded();

		_OriginalData = BlobData.Data;
		ResolveLinkedProductName();
	}

	void OnBlobDataChanged(object? sender, PropertyChangedEventArgs e) => HasChanges = true;




	[RelayCommand]
	async Task Cancel()
	{
		// With no changes the dialog closes at once, without any API call.
		if (!HasChanges)
		{
			await ViewModelService.CloseDialogAsync();
			Callback?.Invoke(false, null);
		}
		else
		{
			await ViewModelService.ShowConfirmDialog("ANNULER?", "", null, "Cancel", "Ok"
				, async dialogResult =>
					{
						if (dialogResult == true)
						{
							// Reloads the stored blob from the API, which discards the unsaved
							// edits in memory.
							await CallApiAsync(
								() => BlobDataService.GetBlobDataApiAsync(BlobData.Code),
								"Cancel",
								async data =>
								{
									if (data is not null)
									{
										BlobData = data;


										var imagePath = BlobDataService.GetBlobDataPath(BlobData.Code);
										// Puts the local file back in line with the reloaded blob:
										// its Data if present, else the bytes captured in Loaded,
										// and deletes the file when both are null.
										var imageBytes = BlobData.Data ?? _OriginalData;

										if (imageBytes is not null)
										{
											File.WriteAllBytes(imagePath, imageBytes);
										}
										else if (File.Exists(imagePath))
										{
											File.Delete(imagePath);
										}
									}

									// The dialog closes even when the API returns no blob; in that
									// case the local file is left as it is.
									await ViewModelService.CloseDialogAsync();
									Callback?.Invoke(false, null);
									return;
								},
								(errorMessage, error)
			  => ConfirmRetryAbord(
			   AppRes.ConfirmRetry,
								 errorMessage,
								 error,
								 async result =>
							   {
								   // Retry re-enters Cancel, which shows the confirmation again
								   // while HasChanges is still true.
								   if (result == true)
								   {
									   await Cancel();
									   return;
								   }
								   else
								   {
									   // False closes without restoring anything; any other result
									   // leaves the dialog open.
									   if (result == false)
									   {
										   await ViewModelService.CloseDialogAsync();
										   Callback?.Invoke(false, null);
										   return;
									   }
								   }
							   }),
								true, AppRes.Processing);
						}
					});
		}
	}
	[RelayCommand]
	public async Task Valid()
	{
		IsBusy = true;
		BusyMessage = "Traitement en cours ...";

		// On success the dialog closes and the same BlobData instance goes back through Callback.
		await CallApiAsync(
			() => BlobDataService.SaveBlobDataApiAsync(BlobData, false),
			"Valid",
			async data =>
			{
				await ViewModelService.CloseDialogAsync();
				Callback?.Invoke(true, BlobData);
				return;
			},
	(errorMessage, error)
			=> ConfirmRetryAbord(
				 AppRes.ConfirmRetry,
				 errorMessage,
				 error,
				 async result =>
			   {
				   // Only true retries; any other answer leaves the dialog open with the edits
				   // kept.
				   if (result == true)
				   {
					   await Valid();
					   return;
				   }
			   }),
			true, AppRes.Processing);
	}

	[RelayCommand]
	public async Task LinkProduct()
	{
		var products = ViewModelService.ProductService.GetProducts(new());
		// A ProductMin blob is matched against ImageSource and any other category against
		// ImagePath; these products open the dialog preselected.
		var preselectedProducts = BlobData.Category == "ProductMin"
			? products.Where(p => p.ImageSource == BlobData.Code).ToArray()
			: products.Where(p => p.ImagePath == BlobData.Code).ToArray();

		await ViewModelService.ShowEntryProductDialog("Lier à un produit", null, async (dialogResult, selectedProducts) =>
		{
			if (dialogResult != true)
				return;

			selectedProducts ??= [];

			// The category is checked only after the user confirms the selection.
			if (BlobData.Category is not ("ProductMin" or "ProductNormal"))
			{
				await ViewModelService.ShowInfoDialog("Liaison impossible", "Cette image ne peut pas être liée à un produit.", "OK");
				return;
			}

			// Produits à supprimer : ceux qui étaient liés avant mais ne sont plus dans la sélection
			var selectedIds = selectedProducts.Select(p => p.ProductId).ToHashSet();
			// Set difference by ProductId; e.g. preselected {1,2} and selected {2,3} unlink
			// product 1, and the save list becomes [2,3,1].
			var productsToUnlink = preselectedProducts.Where(p => !selectedIds.Contains(p.ProductId)).ToList();


			// Assigner le blob aux produits sélectionnés
			foreach (var product in selectedProducts)
			{
				if (BlobData.Category == "ProductMin")
					product.ImageSource = BlobData.Code;
				else
					product.ImagePath = BlobData.Code;
			}

			// Retirer le blob des produits déliés
			foreach (var product in productsToUnlink)
			{
				if (BlobData.Category == "ProductMin")
					product.ImageSource = string.Empty;
				else
					product.ImagePath = string.Empty;
			}

			// Sauvegarder sélectionnés + déliés séquentiellement
			var allProducts = selectedProducts.Concat(productsToUnlink).ToList();
			// Sets HasChanges only once the whole chain has been saved.
			await SaveLinkedProductsAsync(allProducts);
		}
			, true, preselectedProducts);
	}

	/// <summary>
	/// Saves the products strictly in order: each success callback starts the next index. After the
	/// last one it marks changes and refreshes the displayed names. With an empty list it only does
	/// that final step.
	/// </summary>
	Task SaveLinkedProductsAsync(List<Product> selectedProducts, int index = 0)
	{
		if (index >= selectedProducts.Count)
		{
			HasChanges = true;
			ResolveLinkedProductName(); // Mettre à jour le nom affiché après les liaisons
			return Task.CompletedTask;
		}

		var selectedProduct = selectedProducts[index]; // garder la référence originale

		return CallApiAsync(
			() => ViewModelService.ProductService.SaveProductApiAsync(selectedProduct),
			"LinkProduct",
			async data =>
			{
				var saved = data ?? selectedProduct;
				// Stores the API's copy in the list when one is returned, otherwise the local
				// product.
				selectedProducts[index] = saved;
				await SaveLinkedProductsAsync(selectedProducts, index + 1);
				return;
			},
			(errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
			{
				if (result == true)
				{
					// Retry resumes at the failed index, so earlier products are not saved again;
					// any other answer stops the chain without refreshing the names.
					await SaveLinkedProductsAsync(selectedProducts, index);
				}
			}),
			true, AppRes.Processing);
	}
	[RelayCommand]
	public async Task ImportImage()
	{
		try
		{
			var title = "Choisir image";
			// Limits the picker to images: UTType on Apple platforms, a MIME type on Android and
			// extensions on Windows.
			var customFileType = new FilePickerFileType(
							new Dictionary<DevicePlatform, IEnumerable<string>>
							{
					{ DevicePlatform.MacCatalyst, new[] { "public.image" } },  // UTType values
					{ DevicePlatform.iOS, new[] { "public.image" } }, // UTType values
					{ DevicePlatform.Android, new[] { "image/*" } },  // MIME type
					{ DevicePlatform.WinUI, new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" } }, // file extension
							});
			var option = new PickOptions
			{
				PickerTitle = title,
				FileTypes = customFileType,
			};


			var result = await FilePicker.Default.PickAsync(option);

			// A null result means the user closed the picker without choosing.
			if (result is null)
				return;

			if (BlobData is null)
			{
				ViewModelService.ShowPopupAsync("Erreur : aucune donnée Blob");
				return;
			}

			// The file is buffered in memory so an empty or unreadable file can be caught before
			// any processing.
			await using var fileStream = await result.OpenReadAsync();
			using var memoryStream = new MemoryStream();
			await fileStream.CopyToAsync(memoryStream);

			if (memoryStream.Length == 0)
			{
				await ViewModelService.ShowInfoDialog("Erreur", "Le fichier image sélectionné est vide ou inaccessible.", "OK");
				return;
			}

			await ImportImageBytesAsync(memoryStream.ToArray());
		}
		catch (Exception ex)
		{
			// Any failure while picking, reading or resizing is shown to the user as an error
			// dialog.
			await ShowImageImportErrorAsync("Impossible d'importer l'image : " + ex.Message);
		}
	}



	[RelayCommand]
	public async Task SelectImage()
	{
		try
		{
			await ViewModelService.ShowCameraInputDialog("Prendre une photo", string.Empty, false, callback: async (dialogResult, image) =>
					{
						try
						{
							if (BlobData is null)
							{
								Console.WriteLine("Error: BlobData == null");
								return;
							}

							if (image is null)
							{
								Console.WriteLine("Error: image == null");
								return;
							}

							IsBusy = true;

							// The photo is encoded as PNG and then goes through the same path as
							// an imported file.
							await ImportImageBytesAsync(image.AsBytes(ImageFormat.Png, 1.0f));
						}
						catch (Exception ex)
						{
							Console.WriteLine("Erreur : " + ex.Message);
						}
					});
		}
		catch (Exception ex)
		{
			Console.WriteLine("Erreur : " + ex.Message);
		}
	}

	public async Task ImportImageBytesAsync(byte[] imageData)
	{
		// Repeats the empty check because the camera path arrives here without one.
		if (imageData is null || imageData.Length == 0)
		{
			await ViewModelService.ShowInfoDialog("Erreur", "Le fichier image sélectionné est vide ou inaccessible.", "OK");
			return;
		}

		IsBusy = true;

		try
		{
			await SaveImage(imageData);
		}
		finally
		{
			// Busy is cleared even when the resize or the file write throws.
			IsBusy = false;
		}
	}

	public Task ShowImageImportErrorAsync(string message)
	{
		return ViewModelService.ShowInfoDialog("Erreur", message, "OK");
	}

	Task SaveImage(byte[] imageData)
	{
		// Decoding, resizing and the file write run on a thread pool thread.
		return Task.Run(async () =>
		{
			if (IsProductMin)
			{
				// Copy to file
				var picturePath = BlobDataService.GetBlobDataPath(BlobData.Code);
				if (File.Exists(picturePath)) File.Delete(picturePath);

				// ProductMin images are stored as 128x128 PNG.
				BlobData.Data = ResizeImage(imageData, 128, 128);
				await File.WriteAllBytesAsync(picturePath, BlobData.Data);

				HasChanges = true;
				ReloadImage();
			}
			else
			{
				var normalMinPicturePath = BlobDataService.GetBlobDataPath(BlobData.Code);

				if (File.Exists(normalMinPicturePath)) File.Delete(normalMinPicturePath);

				// Every other category is stored as 512x512 PNG.
				BlobData.Data = ResizeImage(imageData, 512, 512);
				File.WriteAllBytes(normalMinPicturePath, BlobData.Data);

				HasChanges = true;
				ReloadImage();

			}
		});
	}

	void ReloadImage()
	{
		// nameof(BlobData.Code) yields "Code", so bindings on both names refresh and show the new
		// image.
		OnPropertyChanged(nameof(BlobData));
		OnPropertyChanged(nameof(BlobData.Code));
	}

    /// <summary>
    /// Crops to the target aspect ratio before scaling, so the image is not distorted, and returns
    /// PNG bytes. Empty input gives an empty array; input that fails to decode or to resize comes
    /// back unchanged.
    /// </summary>
    public static byte[] ResizeImage(byte[] imageData, int width, int height)
    {
        if (imageData is null || imageData.Length == 0)
            return Array.Empty<byte>();

        using var stream = new SkiaSharp.SKMemoryStream(imageData);
        using var original = SkiaSharp.SKBitmap.Decode(stream);

        if (original is null || original.Width == 0 || original.Height == 0)
            return imageData;

        // 1. Calcul des dimensions source (zone à extraire avant resize)
        float sourceAspect = (float)original.Width / original.Height;
        float targetAspect = (float)width / height;

        int srcWidth, srcHeight, srcX, srcY;

        // For example 400x300 into 128x128: the source is wider, so a 300x300 region at x=50, y=0
        // is kept. For 300x400 the else branch keeps the bottom 300 rows (y=100), because srcY
        // anchors the crop to the bottom edge.
        if (sourceAspect > targetAspect)
        {
            // Image plus large → on recadre sur la hauteur
            srcHeight = original.Height;
            srcWidth = (int)(srcHeight * targetAspect);
            srcX = (original.Width - srcWidth) / 2;
            srcY = original.Height - srcHeight;
        }
        else
        {
            // Image plus haute → on recadre sur la largeur
            srcWidth = original.Width;
            srcHeight = (int)(srcWidth / targetAspect);
            srcX = 0;
            srcY = original.Height - srcHeight;
        }
        // Clamps the region so that rounding in the int casts cannot push it outside the source
        // bitmap.
        srcX = Math.Max(0, srcX);
        srcY = Math.Max(0, srcY);
        srcWidth = Math.Min(srcWidth, original.Width - srcX);
        srcHeight = Math.Min(srcHeight, original.Height - srcY);

        // 2. On clone uniquement la zone source dans un bitmap intermédiaire
        //    Ce bitmap a les bonnes proportions, donc le resize ne déforme pas
        var sourceRect = new SkiaSharp.SKRectI(srcX, srcY, srcX + srcWidth, srcY + srcHeight);
        using var cropped = new SkiaSharp.SKBitmap(sourceRect.Width, sourceRect.Height, original.ColorType, original.AlphaType);
        using (var canvas = new SkiaSharp.SKCanvas(cropped))
        {
            canvas.DrawBitmap(original, sourceRect, new SkiaSharp.SKRect(0, 0, sourceRect.Width, sourceRect.Height));
        }

        // 3. Resize du bitmap déjà correctement proportionné — pas de déformation possible
        var info = new SkiaSharp.SKImageInfo(width, height, original.ColorType, original.AlphaType);
        // Linear filtering without mipmaps, applied once to the cropped bitmap.
        var sampling = new SkiaSharp.SKSamplingOptions(SkiaSharp.SKFilterMode.Linear, SkiaSharp.SKMipmapMode.None);

        using var resized = cropped.Resize(info, sampling);
		if (resized is null)
			return imageData;

        using var skImage = SkiaSharp.SKImage.FromBitmap(resized);
        using var ms = new MemoryStream();
        skImage.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).SaveTo(ms);

        return ms.ToArray();
    }
	#region Get Product Liee

	/// <summary>
	/// Joins the names of the products that use this blob, e.g. "A, B"; any category other than
	/// ProductMin or ProductNormal yields an empty string.
	/// </summary>
	void ResolveLinkedProductName()
	{
		var allProducts = ViewModelService.ProductService.GetProducts(new());

		var linked = new List<Product>();

		if (BlobData.Category == "ProductMin")
			linked = allProducts.Where(it => it.ImageSource == BlobData.Code).ToList();
		else if (BlobData.Category == "ProductNormal")
			linked = allProducts.Where(it => it.ImagePath == BlobData.Code).ToList();

		LinkedProductName = linked.Count > 0
			? string.Join(", ", linked.Select(p => p.Name))
			: string.Empty;
	}
	#endregion Get Product Liee

}
