/*
 * Backs a dialog that shows a blob's bytes as an image under a title. It closes itself through the
 * view-model service when the Valid command runs. The constructor sets the generated properties'
 * backing fields directly, so no change notifications fire while it runs.
 */
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System;
using System.Threading.Tasks;
using Brimera.Objects;

namespace SelvoLio.ViewModels;

public partial class ImagePreviewDialogModel : BaseBusinessDialogViewModel
{
    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private BlobData _SelectedBlob;

    [ObservableProperty]
    private ImageSource _PreviewImageSource;

    [ObservableProperty]
    private string _Title;

    public ImagePreviewDialogModel(ViewModelService viewModelService, string title, BlobData blobData) : base(viewModelService)
    {
        _Title = title;
        _SelectedBlob = blobData;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        // The lambda builds a new MemoryStream over blobData.Data each time the image source asks
        // for a stream, so the image can be loaded again.
        _PreviewImageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(blobData.Data));
    }

    [RelayCommand]
    private async Task Valid()
    {
        await ViewModelService.CloseDialogAsync();
    }
}
