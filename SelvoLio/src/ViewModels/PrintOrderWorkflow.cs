/*
 * Prints the counter-payment receipt for a sales order. Execute builds the order's text items,
 * turns them into ESC/POS commands, and runs PrintEscPosCmdsWorkFlow against the receipt printer
 * that was resolved at construction. The print workflow's result is passed unchanged to the
 * caller's callback.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class PrintOrderWorkflow : BaseBusinessWorkFlow
{
    [ObservableProperty]
    PosComPeripheric? _EscPosPrinter;

    public PrintOrderWorkflow(OpSalesOrder opSalesOrder, BaseBusinessPageViewModel pageViewModel):base(pageViewModel.ViewModelService)
    {
        PageViewModel = pageViewModel;
        OpSalesOrder = opSalesOrder;

        // The receipt printer is read once here from the system configuration state, so any later
        // change in that configuration does not reach this instance.
        _EscPosPrinter=ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
    }

    public BaseBusinessPageViewModel PageViewModel { get; private set; }

    private OpSalesOrder OpSalesOrder { get; set; }

    protected override void Execute(Action<bool?> callback)
    {
        BuildTextItemsOrderCounterPayment(callback);
    }

    public void BuildTextItemsOrderCounterPayment(Action<bool?> callback)
    {
        var TextItemsModels = new List<TextItemsModel>();

        // The text items are built from OpSalesOrder as it stands when this method runs.
        var TextItems = TextItemsHelperForApp.Default.GetTextItemsForCounterPayment(OpSalesOrder,false);

        var textItemsModel = new TextItemsModel { TextItems = TextItems };
        TextItemsModels.Add(textItemsModel);
        Print(TextItems, TextItemsModels,callback);
    }

    private void Print(List<Brimera.Objects.TextItem> textItems, List<TextItemsModel> textItemsModels, Action<bool?> callback)
    {
        string EscPosCmds = TextItemsEscPosHelper.GetEscPosCmds(textItems).ToString(); // les commandes pour l'imprimante ESC/POS

        // This workflow is passed in as the parent, and the IP, TCP port, printer type and USB
        // name all come from the receipt printer captured in the constructor.
        var workFlow = new PrintEscPosCmdsWorkFlow(ViewModelService, this, EscPosPrinter.Ip, EscPosPrinter.TcpIpPort, EscPosPrinter.PrinterType, EscPosCmds, EscPosPrinter.USBPrinterName, false, 0, 1000);

        workFlow.Run((result) =>
        {
            TextItemsModel[] TextItemsModels;
            TextItemsModels = [.. textItemsModels];
            textItemsModels = [.. TextItemsModels];

            // The result, which can be null, true or false, is forwarded as is. A null callback is
            // skipped.
            callback?.Invoke(result);
        });

    }
}
