/*
 * View model for a dialog that picks four font sizes (title, normal-plus, normal, small), shows a
 * preview of sample text, and can test-print it. The constructor loads the sizes from
 * SettingsService. Each later size change is pushed at once into the static
 * EFontSizeToEscPosFontSizeConverter and schedules a delayed rebuild of TextItemsModel. Valid
 * saves the sizes to SettingsService. Cancel resets the converter from SettingsService, since
 * editing has already changed it. Both close the dialog and report the outcome through Callback.
 * Print turns the current preview items into ESC/POS commands and sends them to the receipt
 * printer.
 */
using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;


namespace SelvoLio.ViewModels
{
    public partial class FontSizeSettingsDialogModel : BasePageViewModel
    {
        [ObservableProperty] Microsoft.Maui.Controls.LayoutOptions _VerticalOptions;
        [ObservableProperty] PosComPeripheric _EscPosPrinter;
        [ObservableProperty] string _Title;
        [ObservableProperty] string _Message;
        [ObservableProperty] double _TitleFontSize = 24;
        [ObservableProperty] double _NormalPlusFontSize = 18;
        [ObservableProperty] double _NormalFontSize = 13;
        [ObservableProperty] double _SmallFontSize = 10;
        [ObservableProperty] TextItemsModel _TextItemsModel;
        /// <summary>
        /// Source of the one pending preview rebuild; each size change replaces it, so only the
        /// latest change leads to a rebuild.
        /// </summary>
        CancellationTokenSource? _PreviewRefreshCts;

        private readonly ViewModelService _ViewModelService;
        private ViewModelService ViewModelService => _ViewModelService;

        public FontSizeSettingsDialogModel(ViewModelService viewModelService,string title,string message)
        {
            _ViewModelService =viewModelService;
            _Title = title;
            _Message =message;
            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
            // Backing fields are set directly here, so the generated OnXxxFontSizeChanged hooks do
            // not run during construction: the converter statics and the preview are left as they
            // were.
            _TitleFontSize=_ViewModelService.SettingsService.TitleFontSize;
            _NormalPlusFontSize=_ViewModelService.SettingsService.NormalPlusFontSize ;
            _NormalFontSize= _ViewModelService.SettingsService.NormalFontSize;
            _SmallFontSize=_ViewModelService.SettingsService.SmallFontSize ;
            _TextItemsModel =new TextItemsModel();
            // The first preview is built once, from whatever values the converter holds when the
            // dialog opens.
            _TextItemsModel.TextItems.AddRange(BusinessServices.TextItemsHelperForApp.Default.GetTextItemsForTestWidth());
            // The receipt printer peripheral is read once here; Print uses this snapshot for its
            // address, port, type and USB name.
            _EscPosPrinter=ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
        }

        public override void  Loaded()
        {
            base.Loaded();
        }

        /// <summary>
        /// Debounces preview rebuilds by cancelling and disposing the previous token before
        /// starting a new delayed refresh. Example: changes at 0 ms and 100 ms cancel the first
        /// wait, so one rebuild happens near 350 ms.
        /// </summary>
        private void RefreshPreviewDebounced()
        {
            _PreviewRefreshCts?.Cancel();
            _PreviewRefreshCts?.Dispose();
            _PreviewRefreshCts = new CancellationTokenSource();
            // The task is discarded on purpose; cancellation is handled inside
            // RefreshPreviewAsync.
            _ =RefreshPreviewAsync(_PreviewRefreshCts.Token);
        }

        private async Task RefreshPreviewAsync(CancellationToken cancellationToken)
        {
            try
            {
                // When the token is cancelled during the wait, Task.Delay throws
                // TaskCanceledException and the catch below swallows it, so a superseded change
                // never rebuilds the items.
                await Task.Delay(250, cancellationToken);
                // A new model is assigned rather than the old list changed, so the generated
                // setter raises a change notification and the bound preview redraws.
                TextItemsModel = new TextItemsModel
                {
                    TextItems = BusinessServices.TextItemsHelperForApp.Default.GetTextItemsForTestWidth()
                };
            }
            catch (TaskCanceledException)
            {
            }
        }

        /// <summary>
        /// Called with true by Valid and with false by Cancel; it is skipped when null.
        /// </summary>
        public System.Action<bool?> Callback { get; internal set; }

        [RelayCommand]
        async Task SelectTitleFontSize()
        {
            // The selection applies only when the dialog result is true and a value came back.
            // Setting the property runs OnTitleFontSizeChanged, which updates the converter and
            // the preview. For example, picking 22 gives a title size of 22.
            await this.ViewModelService.ShowDoubleListDialog("TitleFontSize", null, TitleFontSize,new double[] { 26, 25, 24, 23, 22, 21, 20 }, 1, (dialogResult, value) =>
            {
                if (dialogResult ==true && value.HasValue)
                {
                    TitleFontSize = value.Value;
                }
            });
        }

        [RelayCommand]
        async Task SelectNormalPlusFontSize()
        {
            // Same flow as the title selector, with choices from 18 down to 14.
            await this.ViewModelService.ShowDoubleListDialog("NormalPlusFontSize", null, NormalPlusFontSize,new double[] { 18, 17, 16, 15, 14 }, 1, (dialogResult, value) =>
            {
                if (dialogResult ==true && value.HasValue)
                {
                    NormalPlusFontSize = value.Value;
                }
            });
        }

        [RelayCommand]
        async Task SelectNormalFontSize()
        {
            // Same flow, with choices from 14 down to 10.
            await this.ViewModelService.ShowDoubleListDialog("NormalFontSize", null, NormalFontSize,new double[] { 14, 13, 12, 11, 10 }, 1, (dialogResult, value) =>
            {
                if (dialogResult ==true && value.HasValue)
                {
                    NormalFontSize = value.Value;
                }
            });
        }

        [RelayCommand]
        async Task SelectSmallFontSize()
        {
            // Same flow, with choices from 12 down to 8.
            await this.ViewModelService.ShowDoubleListDialog("SmallFontSize", null, SmallFontSize,new double[] { 12, 11, 10, 9, 8 }, 1, (dialogResult, value) =>
            {
                if (dialogResult ==true && value.HasValue)
                {
                    SmallFontSize = value.Value;
                }
            });
        }

        [RelayCommand]
        void Print()
        {
            // Commands are built from the current preview items, so the test print matches what
            // the preview shows.
            string EscPosCmds =Brimera.Objects.Services.TextItemsEscPosHelper.GetEscPosCmds(TextItemsModel.TextItems).ToString();
            var workflow = new PrintEscPosCmdsWorkFlow(ViewModelService,
                                                      this,
                                                      EscPosPrinter.Ip,
                                                      EscPosPrinter.TcpIpPort,
                                                      EscPosPrinter.PrinterType,
                                                      EscPosCmds,
                                                      EscPosPrinter.USBPrinterName,
                                                      false);
            // The workflow result is ignored here.
            workflow.Run(result =>
            {
            });
        }

        [RelayCommand]
        void Valid()
        {
            // Saves the edited sizes so that later dialogs and the converter can be restored from
            // them.
            this.ViewModelService.SettingsService.TitleFontSize = TitleFontSize;
            this.ViewModelService.SettingsService.NormalPlusFontSize = NormalPlusFontSize;
            this.ViewModelService.SettingsService.NormalFontSize = NormalFontSize;
            this.ViewModelService.SettingsService.SmallFontSize = SmallFontSize;
            // Copies the saved values back into the converter; they already match the live edits.
            Converters.EFontSizeToEscPosFontSizeConverter.TitleFontSize =this.ViewModelService.SettingsService.TitleFontSize;
            Converters.EFontSizeToEscPosFontSizeConverter.NormalPlusFontSize =this.ViewModelService.SettingsService.NormalPlusFontSize;
            Converters.EFontSizeToEscPosFontSizeConverter.NormalFontSize =this.ViewModelService.SettingsService.NormalFontSize;
            Converters.EFontSizeToEscPosFontSizeConverter.SmallFontSize =this.ViewModelService.SettingsService.SmallFontSize;
            // The close call is not awaited, so Callback runs straight after it is started.
            this.ViewModelService.CloseDialogAsync();
            this.Callback?.Invoke(true);
        }


        /// <summary>The host closes the dialog: its callback gets the result as Valid and Cancel give it.</summary>
        public void PrepareClose(MudBlazor.DialogResult result) => this.Callback?.Invoke(!result.Canceled);

        [RelayCommand]
        void Cancel()
        {
            // Undoes the live edits the change hooks wrote into the static converter by restoring
            // the saved sizes. Without this, later output would keep the cancelled sizes.
            Converters.EFontSizeToEscPosFontSizeConverter.TitleFontSize =this.ViewModelService.SettingsService.TitleFontSize;
            Converters.EFontSizeToEscPosFontSizeConverter.NormalPlusFontSize =this.ViewModelService.SettingsService.NormalPlusFontSize;
            Converters.EFontSizeToEscPosFontSizeConverter.NormalFontSize =this.ViewModelService.SettingsService.NormalFontSize;
            Converters.EFontSizeToEscPosFontSizeConverter.SmallFontSize =this.ViewModelService.SettingsService.SmallFontSize;
            this.ViewModelService.CloseDialogAsync();
            this.Callback?.Invoke(false);
        }

        /// <summary>
        /// Active l'aperçu thermique dès qu'une taille est modifiée.
        ///
        /// Les convertisseurs sont statiques : il faut donc mettre à jour
        /// la taille correspondante avant de reconstruire les TextItems.
        /// </summary>
        partial void OnTitleFontSizeChanged(double value)
        {
            // Updated before the rebuild is scheduled, so the delayed refresh runs with the new
            // size.
            EFontSizeToEscPosFontSizeConverter.TitleFontSize = value;
            RefreshPreviewDebounced();
        }

        partial void OnNormalPlusFontSizeChanged(double value)
        {
            EFontSizeToEscPosFontSizeConverter.NormalPlusFontSize = value;
            RefreshPreviewDebounced();
        }

        partial void OnNormalFontSizeChanged(double value)
        {
            EFontSizeToEscPosFontSizeConverter.NormalFontSize = value;
            RefreshPreviewDebounced();
        }

        partial void OnSmallFontSizeChanged(double value)
        {
            // Same order as the other hooks: converter value first, then the debounced preview.
            EFontSizeToEscPosFontSizeConverter.SmallFontSize = value;
            RefreshPreviewDebounced();
        }

    }
}
