/*
 * Backs a two-button confirmation dialog. The constructor fills the displayed texts and takes the
 * vertical placement from AppDialogPreferences. Each command first closes the dialog through the
 * dialog service, then reports the user's choice to Callback. If Callback is left null, the dialog
 * still closes but nothing is reported.
 */
using Brimera.TechnicalServices;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using SkiaSharp;

namespace SelvoLio.ViewModels
{
    public partial class MessageDialogModel : BaseViewModel
    {
        #region Fields

        private readonly IDialogService _DialogService;

        #endregion

        #region Observable Properties

        [ObservableProperty]
        private LayoutOptions _VerticalOptions;

        [ObservableProperty]
        private string _Message;

        [ObservableProperty]
        private string _Detail;

        [ObservableProperty]
        private string _Value;

        [ObservableProperty]
        private string _TextCancel;

        [ObservableProperty]
        private string _TextValid;

        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private string _Type;

        #endregion

        #region Constructors

        public MessageDialogModel
        (
            IDialogService dialogService,
            string title,
            string message,
            string detail,
            string textCancel,
            string textValid
        )
        {
            _DialogService = dialogService;

            // Fields are assigned directly rather than through the generated properties, so no
            // change notifications fire during construction.
            _Message = message;
            _Detail = detail;
            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;

            _TextCancel = textCancel;
            _TextValid = textValid;
            _Title = title;
        }

        #endregion

        #region Properties

        private IDialogService DialogService => _DialogService;

        #endregion

        #region Callback

        /// <summary>
        /// Receives the user's answer: Cancel passes false and Valid passes true.
        /// </summary>
        public Action<bool?> Callback { get; set; }

        #endregion

        #region Commands

        [RelayCommand]
        private async Task Cancel()
        {
            // The close is awaited before the callback runs, so the caller is notified only after
            // the dialog is gone. If CloseDialogAsync throws, the callback is skipped.
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(false);
        }

        [RelayCommand]
        private async Task Valid()
        {
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(true);
        }
        #endregion

    }
}
