/*
 * Backs a dialog that lists several groups of text items and lets the user print one group or all
 * of them, export everything as a single image, or close with a true or false result. Each group
 * decides through its header, body and footer flags which of its items are shown and output.
 * Printing builds ESC/POS commands from the chosen items and runs them through a print workflow
 * against the receipt printer read from system configuration when the dialog is built. When the
 * workflow finishes, the group list is replaced by a copy so bound views refresh, and a successful
 * run marks the printed groups.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using MudBlazor;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using XStyle = Microsoft.Maui.Controls.Style;

namespace SelvoLio.ViewModels
{
    public partial class MultiTextItemsDialogModel : BasePageViewModel
    {
        public MultiTextItemsDialogModel(
            SelvoLio.Views.ViewModelService viewModelService,
            string title,
            string message,
            List<TextItemsModel> textItemsModels)
        {
            _ViewModelService = viewModelService;
            _Title = title;
            _Message = message;
            _TextItemsModels = textItemsModels;

            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
            // The printer is read once here; later configuration changes do not reach an open
            // dialog.
            _EscPosPrinter = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
        }

        private readonly SelvoLio.Views.ViewModelService _ViewModelService;
        private SelvoLio.Views.ViewModelService ViewModelService => _ViewModelService;

        [ObservableProperty]
        private PosComPeripheric _EscPosPrinter;

        [ObservableProperty]
        private Microsoft.Maui.Controls.LayoutOptions _VerticalOptions;

        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private string _Message;

        [ObservableProperty]
        private List<TextItemsModel> _TextItemsModels = new List<TextItemsModel>();

        [ObservableProperty]
        private bool _OptionsVisible;

        public override void Loaded()
        {
            base.Loaded();
        }

        /// <summary>
        /// Receives true from Valid and false from Cancel; it stays unset unless the creator
        /// assigns it.
        /// </summary>
        public System.Action<bool?>? Callback { get; internal set; }

        #region Command

        [RelayCommand]
        private void Options()
        {
            // Shows or hides the options menu; PrintAll and ExportAsImage close it again.
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private void Print(TextItemsModel? textItemsModel)
        {
            if (textItemsModel == null)
            {
                return;
            }

            // Only the group's visible sections are printed, and only this group is marked as
            // printed.
            Print(textItemsModel.DisplayedTextItems,
                (result) =>
                {
                    // A null result counts as failure, so the group stays unprinted.
                    if (result ?? false)
                    {
                        textItemsModel.IsPrinted = true;
                    }
                });
        }

        /// <summary>
        /// Shared by both print commands: turns the items into an ESC/POS command string and hands
        /// it, together with the printer's address, port, type and USB name, to the workflow.
        /// </summary>
        private void Print(List<TextItem> textItems, System.Action<bool?> callback)
        {
            var cmds = TextItemsEscPosHelper.GetEscPosCmds(textItems);

            PrintEscPosCmdsWorkFlow workFlow = new PrintEscPosCmdsWorkFlow(
               ViewModelService,
               this,
               EscPosPrinter.Ip,
               EscPosPrinter.TcpIpPort,
               EscPosPrinter.PrinterType,
               cmds.ToString(),
               EscPosPrinter.USBPrinterName,
               false,
               0,
               1000);

            workFlow.Run((result) =>
            {
                // Copying into a new list gives the observable property a different reference, so
                // its setter raises a change and the group views redraw with their new printed
                // state.
                TextItemsModel[] TextItemsModels = this.TextItemsModels.ToArray();
                this.TextItemsModels = new List<TextItemsModel>(TextItemsModels);
                // Runs after that refresh, so the printed flag a caller sets afterwards changes
                // the live group objects, not a stale list.
                callback?.Invoke(result);
            });
        }

        [RelayCommand]
        private void PrintAll()
        {
            OptionsVisible = false;

            // Collects the visible items of every group in list order, using the same section
            // rules as DisplayedTextItems.
            var textItems = new List<TextItem>();
            foreach (var textItemsModel in TextItemsModels)
            {
                foreach (var textItem in textItemsModel.TextItems)
                {
                    if (textItem.IsHeaderSection && textItemsModel.IsHeaderVisible)
                    {
                        textItems.Add(textItem);
                    }
                    else if (textItem.IsBodySection && textItemsModel.IsBodyVisible)
                    {
                        textItems.Add(textItem);
                    }
                    else if (textItem.IsFooterSection && textItemsModel.IsFooterVisible)
                    {
                        textItems.Add(textItem);
                    }
                }

                // After each group a blank normal-size line is added, carrying that group's
                // partial-cut setting, so groups are separated on paper.
                textItems.Add(new TextItem
                {
                    CrLf = true,
                    FontSize = EFontSize.Normal,
                    PartialCut = textItemsModel.WithPartialCut
                }
                );
            }
            // Drops the separator after the last group. Example: groups A (items a1, a2) and B
            // (item b1) give a1 a2 sepA b1 sepB, and removing sepB leaves a1 a2 sepA b1. With no
            // groups the list is empty and nothing is removed.
            if (textItems.Count > 0)
            {
                textItems.RemoveAt(textItems.Count - 1);
            }

            Print(textItems, (result) =>
            {
                if (result ?? false)
                {
                    // On success every group is marked printed, including groups whose sections
                    // were all hidden.
                    foreach (var textItemsModel in TextItemsModels)
                    {
                        textItemsModel.IsPrinted = true;
                    }
                }
            });
        }

        [RelayCommand]
        private void Settings()
        {
            // The settings dialog result is ignored.
            ViewModelService.ShowFontSizeSettingsDialog((result) => { });
        }

        [RelayCommand]
        private void Valid()
        {
            // The close is started but not awaited, so the callback runs without waiting for the
            // dialog to finish closing.
            ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true);
        }

        [RelayCommand]
        private void Cancel()
        {
            ViewModelService.CloseDialogAsync();
            Callback?.Invoke(false);
        }

        [RelayCommand]
        private async Task ExportAsImage()
        {
            OptionsVisible = false;

            // Builds the same item sequence as PrintAll, including separators and removal of the
            // trailing one, so the image matches a full printout.
            var textItems = new List<TextItem>();
            foreach (var textItemsModel in TextItemsModels)
            {
                foreach (var textItem in textItemsModel.TextItems)
                {
                    if (textItem.IsHeaderSection && textItemsModel.IsHeaderVisible)
                    {
                        textItems.Add(textItem);
                    }
                    else if (textItem.IsBodySection && textItemsModel.IsBodyVisible)
                    {
                        textItems.Add(textItem);
                    }
                    else if (textItem.IsFooterSection && textItemsModel.IsFooterVisible)
                    {
                        textItems.Add(textItem);
                    }
                }

                textItems.Add(new TextItem
                {
                    CrLf = true,
                    FontSize = EFontSize.Normal,
                    PartialCut = textItemsModel.WithPartialCut
                }
                );
            }
            if (textItems.Count > 0)
            {
                textItems.RemoveAt(textItems.Count - 1);
            }

            // The helper renders the items to a bitmap and returns its file path, which is then
            // handed to the platform opener.
            var filePath = Brimera.TechnicalServices.TextItemsToBitmapHelper.ConvertTextItemToBitmap(textItems);
            await OpenFileAsync(filePath);
        }

        /// <summary>
        /// Opens the file with the system's default handler; any failure, such as a missing file or
        /// no app to open it, is swallowed and the user gets no message.
        /// </summary>
        public static async Task OpenFileAsync(string filePath)
        {
            try
            {
                var file = new Microsoft.Maui.Storage.ReadOnlyFile(filePath);
                var req = new OpenFileRequest()
                {
                    File = file
                };

                await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(req);
            }
            catch (System.Exception)
            {
            }
        }

        #endregion Command
    }

    public partial class TextItemsModel : ObservableObject
    {
        public TextItemsModel()
        {
        }

        [ObservableProperty]
        private List<TextItem> _TextItems = new List<TextItem>();

        [ObservableProperty]
        private bool _IsHeaderVisible = true;

        [ObservableProperty]
        private bool _IsBodyVisible = true;

        [ObservableProperty]
        private bool _IsFooterVisible = true;

        [ObservableProperty]
        private bool _IsPrinted = false;

        [ObservableProperty]
        private bool _WithPartialCut = false;

        [ObservableProperty]
        private object? _Tag;

        /// <summary>
        /// Builds a new filtered list on each read, keeping the original item order; an item is
        /// included when any of its sections is flagged visible on this group.
        /// </summary>
        public List<TextItem> DisplayedTextItems
        {
            get
            {
                return TextItems
                    .Where(it =>
                       (it.IsBodySection && IsBodyVisible) ||
                       (it.IsHeaderSection && IsHeaderVisible) ||
                       (it.IsFooterSection && IsFooterVisible))
                    .ToList();
            }
        }
    }
}
