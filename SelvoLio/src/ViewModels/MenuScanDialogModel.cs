/*
 * Holds the dialog's displayed state in two phases. While IsFraming is true, ApplyLiveQuality
 * recolours the hint and frame from each preview report. Once it is false, IsReviewing turns true
 * and ApplyReviewQuality sets the review title, detail, colour and blocking flag. Cancel and
 * ConfirmAsync close the dialog first, then report through Callback.
 */
using SelvoLio.Services;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

/// <summary>
/// View model of the menu scan dialog:
/// live quality hint over the preview, then a review pane (title · detail · image).
/// </summary>
public partial class MenuScanDialogModel : BaseViewModel
{
    private readonly IDialogService _DialogService;

    [ObservableProperty]
    private string _Title;

    /// <summary>
    /// NotifyPropertyChangedFor also raises a change for IsReviewing whenever this flag changes,
    /// because IsReviewing is computed from it and has no field of its own.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsReviewing))]
    private bool _IsFraming = true;

    [ObservableProperty]
    private bool _CanSwitchCam;

    [ObservableProperty]
    private bool _IsFrontCamera;

    [ObservableProperty]
    private string _LiveHint = "Cadrez la carte dans le repère";

    [ObservableProperty]
    private Color _LiveHintColor = Colors.White;

    [ObservableProperty]
    private Color _FrameColor = Colors.White;

    [ObservableProperty]
    private string _ReviewTitle = string.Empty;

    [ObservableProperty]
    private string _ReviewDetail = string.Empty;

    [ObservableProperty]
    private Color _ReviewColor = Colors.White;

    [ObservableProperty]
    private bool _IsReviewBlocking;

    [ObservableProperty]
    private ImageSource? _ReviewImage;

    [ObservableProperty]
    private bool _IsAnalyzing;

    /// <summary>True while reviewing a captured frame (drives the bottom area).</summary>
    public bool IsReviewing => !IsFraming;

    /// <summary>Completion callback delivering the confirmed image bytes (null if cancelled).</summary>
    public Action<bool, byte[]?>? Callback { get; set; }

    private IDialogService DialogService => _DialogService;

    public MenuScanDialogModel(IDialogService dialogService, string title)
    {
        _DialogService = dialogService;
        _Title = title;
    }

    /// <summary>Applies a live (preview) quality report.</summary>
    public void ApplyLiveQuality(MenuScanQuality quality)
    {
        // On a Good verdict, the report's hint is replaced by a fixed prompt; any other verdict
        // shows quality.Hint as given.
        LiveHint = quality.Verdict == EMenuScanVerdict.Good ? "Prêt — déclenchez" : quality.Hint;
        var color = ColorFor(quality.Verdict);
        LiveHintColor = color;
        FrameColor = color;
    }

    /// <summary>Applies the review (captured frame) quality report.</summary>
    public void ApplyReviewQuality(MenuScanQuality quality)
    {
        // Blocking follows IsUsable, not the verdict, so the two are set independently.
        IsReviewBlocking = !quality.IsUsable;
        ReviewColor = ColorFor(quality.Verdict);
        ReviewTitle = quality.Verdict switch
        {
            EMenuScanVerdict.Good => "Photo exploitable",
            EMenuScanVerdict.Warning => "Photo dégradée",
            _ => "Photo inexploitable",
        };
        // Two issues, for example, show as one line with " · " between them; an empty list gives
        // the fixed all-correct message.
        ReviewDetail = quality.Issues.Count == 0
            ? "Netteté, éclairage et cadrage corrects."
            : string.Join(" · ", quality.Issues);
    }

    /// <summary>
    /// Good maps to green and Warning to amber; every other verdict falls through to red, like the
    /// default arm of the title switch.
    /// </summary>
    private static Color ColorFor(EMenuScanVerdict verdict) => verdict switch
    {
        EMenuScanVerdict.Good => Color.FromArgb("#22C55E"),
        EMenuScanVerdict.Warning => Color.FromArgb("#F59E0B"),
        _ => Color.FromArgb("#EF4444"),
    };

    [RelayCommand]
    private async Task Cancel()
    {
        // The null-conditional call means a dialog with no Callback set just closes.
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }

    /// <summary>Confirms the captured frame and returns its image bytes.</summary>
    public async Task ConfirmAsync(byte[] imageBytes)
    {
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(true, imageBytes);
    }
}
