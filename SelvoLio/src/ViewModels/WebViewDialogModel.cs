using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
#if WINDOWS
using WinRT;
using WinRT.Interop;
#endif

namespace SelvoLio.ViewModels {
    public partial class WebViewDialogModel : BaseViewModel {

        private readonly IDialogService _DialogService;

        private IDialogService DialogService => _DialogService;

        /// <summary>
        /// The initial field values are assigned directly, so no change notifications are raised
        /// while building.
        /// </summary>
        public WebViewDialogModel(IDialogService dialogService, string title, string message, WebViewUrl webViewUrl) : base() {
            _Message = message;
            _Title = title;

            _DialogService = dialogService;
            _WebViewUrl = webViewUrl;
        }

        public Action<bool?> Callback { get; set; }

        [ObservableProperty]
        private WebViewUrl? _WebViewUrl;

        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private string _Message;

        [RelayCommand]
        private async Task Cancel() {
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(false);
        }
    }
}
