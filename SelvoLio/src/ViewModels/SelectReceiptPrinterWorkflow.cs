/*
 * Decides which receipt printer a sale prints to and stores the answer in SharedPrinterId, where
 * null stands for the machine's integrated printer or for no choice. The mode comes from a
 * settings integer cast to EReceiptPrinterSelectionMode. A preset shared printer is taken straight
 * from settings, while Prompt builds a list and asks only when it holds more than one entry. Any
 * other value ends the step without setting the id. Each path ends through FinalStep, or through
 * CancelStep when the dialog is not confirmed.
 */
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    public class SelectReceiptPrinterWorkflow : BaseBusinessWorkFlow
    {
        public enum EReceiptPrinterSelectionMode
        {
            MasterMachine,
            SelectedSharedPrinter,
            Prompt
        }

        public SelectReceiptPrinterWorkflow(BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
        {
            PageViewModel = pageViewModel;
        }

        public string? SharedPrinterId { get; set; }

        public BaseBusinessPageViewModel PageViewModel { get; init; }

        protected override void Execute(Action<bool?>? callback)
        {
            SelectReceiptPrinter(callback).Forget(callback);
        }

        private async Task SelectReceiptPrinter(Action<bool?>? callback)
        {
            // The cast is unchecked, so an integer outside the three enum values falls through to
            // the final else and finishes like MasterMachine.
            var receiptPrinterSelectionMode = (EReceiptPrinterSelectionMode)ViewModelService.SettingsService.ReceiptPrinterSelectionMode;

            if (receiptPrinterSelectionMode == EReceiptPrinterSelectionMode.SelectedSharedPrinter)
            {
                SharedPrinterId = ViewModelService.SettingsService.DefaultPrinterId;
                FinalStep(callback);
            }
            else if (receiptPrinterSelectionMode == EReceiptPrinterSelectionMode.Prompt)
            {
                // Only shared printers with a network address are offered.
                var choices = ViewModelService.SystemConfigurationStateService.GetSharedPrintersManagerSystemConfiguration().SharedPrinters.AllPrinters.Where(it => string.IsNullOrEmpty(it.Ip) == false).Select<SharedPrinterItem, ChoiceItem>(it => new ChoiceItem() { Value = it.Id, Name = $"{it.Id} {it.Name} ({it.Ip})", Tag = it}).ToList();

                // This entry is recognised by reference below, so a shared printer whose Id
                // happens to equal "Intégrée" is never taken for the integrated one.
                var integratedPrinter = new ChoiceItem { Value = "Intégrée", Name = "Intégrée" };

                if (ViewModelService.PosMachineService.UseEmbeddedPrinter)
                    choices.Insert(0, integratedPrinter);

                // With no entry the step still succeeds, and SharedPrinterId keeps whatever it
                // held before.
                if (choices.Count == 0)
                {
                    FinalStep(callback);
                    return;
                }

                // Example: the integrated printer is enabled and no shared printer has an IP,
                // which gives one choice, so SharedPrinterId becomes null and no dialog is shown.
                if (choices.Count == 1)
                {
                    SharedPrinterId = ReferenceEquals(choices[0], integratedPrinter) ? null : choices[0].Value;
                    FinalStep(callback);
                    return;
                }

                await ViewModelService.ShowChoiceDialog(
                    "Impression",
                    "Choisir une imprimante ticket", 
                    null, 
                    choices, 1, 
                    async (choiceResult, choice) => 
                    {
                        await ViewModelService.CloseDialogAsync();

                        if (choiceResult == true && choice is not null)
                        {
                            SharedPrinterId = ReferenceEquals(choice, integratedPrinter) ? null : choice.Value;
                            FinalStep(callback);
                        }
                        else
                            CancelStep(callback);
                    });
            }
            else
                FinalStep(callback);
        }
    }
}
