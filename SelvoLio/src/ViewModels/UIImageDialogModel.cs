/*
 * A dialog view model that edits a UIImageConfig in place: every command writes straight onto the
 * config object passed to the constructor, and each reset command sets its field to null. A picked
 * image file is read into memory and uploaded through the kiosk blob service, and the returned
 * blob code becomes the image Source. Stretch mode can be edited through two paths: the bound
 * StretchModes selection, or a separate choice dialog. Width, height and back colour each go
 * through their own input dialog. Capacity flags on the config decide which edits are available,
 * and Close shuts the dialog before reporting back through the callback.
 */
using System.Collections.ObjectModel;
using Brimera.CarreWebComponents.Components;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel for the UI image dialog
/// </summary>
public partial class UIImageDialogModel : BaseBusinessDialogViewModel
{
    /// <summary>
    /// Replaced wholesale by InitializeStretchModes during construction, so it already holds the
    /// three modes by the time the constructor returns.
    /// </summary>
    public ObservableCollection<ChoiceItem> StretchModes { get; private set; } = new();

    public UIImageDialogModel(ViewModelService viewModelService, string title, UIImageConfig imageConfig, Action<bool?> callback) : base(viewModelService)
    {
        // Backing fields are assigned directly, so no change notifications fire here; ImageConfig
        // must be set before InitializeStretchModes, which reads it.
        _Title = title;
        _ImageConfig = imageConfig;
        Callback = callback;
        InitializeStretchModes();
    }

    private void InitializeStretchModes()
    {
        StretchModes = new ObservableCollection<ChoiceItem>
        {
            new ChoiceItem { Name = "Remplir", Tag = EStretchMode.Fill, Description = "Étire pour remplir" },
            new ChoiceItem { Name = "Uniforme", Tag = EStretchMode.Uniform, Description = "Garde le ratio" },
            new ChoiceItem { Name = "Centrer", Tag = EStretchMode.Center, Description = "Centre sans étirement" }
        };

        // When no stretch mode is stored, or no item matches it, SelectedStretchMode stays null.
        if (ImageConfig.StretchMode.HasValue)
        {
            var selected = StretchModes.FirstOrDefault(m =>
                m.Tag is EStretchMode mode &&
                mode == ImageConfig.StretchMode);

            if (selected != null)
            {
                // This raises OnSelectedStretchModeChanged, which writes the same mode back to
                // ImageConfig, so the config value is unchanged.
                SelectedStretchMode = selected;
            }
        }
    }

    /// <summary>
    /// Builds a blob code from ImageKey and the file name, then saves the bytes through
    /// CallApiAsync. On success, Source takes the code of the returned blob. On failure, the user
    /// is asked whether to retry, and each accepted retry calls this method again with the same
    /// name and data.
    /// </summary>
    private async Task SaveInBlobAsync(string fileName, byte[] data)
    {
        await CallApiAsync<BlobData>(
            () =>
            {
                string fullBlobCode = ViewModelService.KioskConfigBlobService.GetFullBlobCodeForKioskImage(ImageConfig.ImageKey, fileName);
                return ViewModelService.KioskConfigBlobService.SaveKioskImageAsync(
                    fullBlobCode,
                    data,
                    fileName);
            },
            "SaveInBlobAsync",
            (b) =>
            {
                ImageConfig.Source = b.Code;
            },
            (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                {
                    if (result.GetValueOrDefault())
                    {
                        await SaveInBlobAsync(fileName, data);
                    }
                }
                );
            },
            false);
    }

    [ObservableProperty]
    private string _Title;

    [ObservableProperty]
    private UIImageConfig _ImageConfig;
    public Action<bool?> Callback { get; set; }
    /// <summary>
    /// Each property is read from ImageConfig on every access; for example, a Capacity of
    /// Image|Width makes CanEditImage and CanEditWidth true and the other three false.
    /// </summary>
    public UIImageCapacity Capacity => ImageConfig.Capacity;
    public bool CanEditImage => Capacity.HasFlag(UIImageCapacity.Image);
    public bool CanEditStretchMode => Capacity.HasFlag(UIImageCapacity.StretchMode);
    public bool CanEditWidth => Capacity.HasFlag(UIImageCapacity.Width);
    public bool CanEditHeight => Capacity.HasFlag(UIImageCapacity.Height);
    public bool CanEditBackColor => Capacity.HasFlag(UIImageCapacity.BackColor);

    [ObservableProperty]
    private ChoiceItem _SelectedStretchMode;

    /// <summary>
    /// A null value, or a Tag that is not an EStretchMode, leaves the config untouched, which is
    /// why ResetStretchMode clears ImageConfig.StretchMode itself.
    /// </summary>
    partial void OnSelectedStretchModeChanged(ChoiceItem value)
    {
        if (value?.Tag is EStretchMode mode)
        {
            ImageConfig.StretchMode = mode;
        }
    }

    [RelayCommand]
    private async Task SelectBackColor()
    {
        // "#000000" is offered as the starting colour when none is set; only a confirmed,
        // non-blank colour is stored.
        await ViewModelService.ShowColorSelectDialog("Couleur fond", ImageConfig.BackColor ?? "#000000", (dialogResult, color) =>
        {
            if (dialogResult && !string.IsNullOrWhiteSpace(color))
            {
                ImageConfig.BackColor = color;
            }
        });
    }
    [RelayCommand]
    private async Task ResetBackColor()
    {
        ImageConfig.BackColor = null;
    }
    [RelayCommand]
    private async Task ResetImage()
    {
        ImageConfig.Source = null;
    }
    [RelayCommand]
    private async Task SelectImage()
    {
        try
        {
            // Each platform filters differently: file extensions on Windows, the public.image type
            // identifier on Apple platforms, and a MIME pattern on Android.
            var imageTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                { DevicePlatform.WinUI, new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" } },
                { DevicePlatform.MacCatalyst, new[] { "public.image" } },
                { DevicePlatform.iOS, new[] { "public.image" } },
                { DevicePlatform.Android, new[] { "image/*" } },
            });

            // The picker is shown from the main thread.
            var file = await MainThread.InvokeOnMainThreadAsync(() => FilePicker
                .PickAsync(new PickOptions
                {
                    PickerTitle = "Choisir une image",
                    FileTypes = imageTypes
                }));
            // A null file means the picker was cancelled, so nothing is uploaded.
            if (file != null)
            {
                IsBusy = true;
                using var stream = await file.OpenReadAsync();
                // The whole file is buffered in memory, sized from stream.Length; ReadExactlyAsync
                // throws if the stream ends early, and the catch below handles that.
                var data = new byte[stream.Length];
                await stream.ReadExactlyAsync(data);
                await SaveInBlobAsync(file.FileName, data);
            }
        }
        catch (Exception ex)
        {
            // Any failure in picking, reading or uploading is shown with its message; the finally
            // block clears IsBusy in every case.
            await ViewModelService.DisplayInformationAsync($"Une erreur est survenue lors de la sélection de l'image : {ex.Message}");
        }
        finally { IsBusy = false; }
    }
    [RelayCommand]
    private async Task SelectHeight()
    {
        // The current height is shown, or 0 when unset; a confirmed value is cast to int.
        await ViewModelService.ShowNumberInputDialog("Hauteur de l'image", "Sélectionner la hauteur de l'image", Convert.ToString(ImageConfig.Height ?? 0), false, false, false, (dialogResult, value) =>
        {
            if (dialogResult.GetValueOrDefault())
            {
                ImageConfig.Height = (int)value.Value;
            }
        });
    }
    [RelayCommand]
    private async Task ResetHeight()
    {
        ImageConfig.Height = null;
    }

    [RelayCommand]
    private async Task SelectWidth()
    {
        // Same flow as SelectHeight, applied to Width.
        await ViewModelService.ShowNumberInputDialog("Largeur de l'image", "Sélectionner la largeur de l'image", Convert.ToString(ImageConfig.Width ?? 0), false, false, false, (dialogResult, value) =>
        {
            if (dialogResult.GetValueOrDefault())
            {
                ImageConfig.Width = (int)value.Value;
            }
        });
    }
    [RelayCommand]
    private async Task ResetWidth()
    {
        ImageConfig.Width = null;
    }
    [RelayCommand]
    private void ResetStretchMode()
    {
        SelectedStretchMode = null;
        ImageConfig.StretchMode = null;
    }
    [RelayCommand]
    private async Task SelectStretchMode()
    {
        // Each choice carries the enum name in Value, so the preselected
        // ImageConfig.StretchMode?.ToString() can match it and Enum.Parse can turn the picked
        // choice back into the enum.
        var choices = new List<ChoiceItem>
        {
            new() { Name = "Fill", Value = EStretchMode.Fill.ToString() },
            new() { Name = "Uniform", Value = EStretchMode.Uniform.ToString() },
            new() { Name = "Center", Value = EStretchMode.Center.ToString() },
        };

        await ViewModelService.ShowChoiceDialog(
            "Mode d'étirement",
            "Sélectionner le mode d'étirement",
            ImageConfig.StretchMode?.ToString(),
            choices,
            1,
            (dialogResult, choice) =>
            {
                if (dialogResult.GetValueOrDefault() && choice != null)
                {
                    // Writes the config directly; SelectedStretchMode is not changed on this path.
                    ImageConfig.StretchMode = (EStretchMode)Enum.Parse(typeof(EStretchMode), choice.Value);
                }
            });
    }

    [RelayCommand]
    private async Task Close()
    {
        // The dialog is closed before the callback runs, and the callback always receives true.
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true);
    }
}
