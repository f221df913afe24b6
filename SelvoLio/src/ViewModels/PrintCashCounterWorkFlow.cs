/*
 * Builds a print preview of cash-counter lines and shows it in a dialog before completing the
 * workflow. Execute hands straight to BuildTextItems, which converts the stored cash items into
 * one text-items model. It passes that one-element list to ShowTextItemsStep.
 */
using SelvoLio.BusinessServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using System;
using System.Collections.Generic;

namespace SelvoLio.ViewModels
{
    public class PrintCashCounterWorkFlow : WorkFlowBase
    {
        /// <summary>
        /// Stores the caller's list reference, not a copy, so items changed before Execute runs
        /// appear in the preview.
        /// </summary>
        List<CashItemModel> _CashItem;
        public PrintCashCounterWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel, List<CashItemModel> cashItem) : base(viewModelService)
        {
            _CashItem = cashItem;

            ViewModel = viewModel;
        }

        public BasePageViewModel ViewModel { get; private set; }

        protected override void Execute(System.Action<bool?> callback)
        {
            BuildTextItems(callback);
        }

        public void BuildTextItems(System.Action<bool?> callback)
        {
            var textItemsList = new List<TextItemsModel>() { };

            var cashItemText = TextItemsHelperForApp.Default.GetTextItemsForCashCounter(_CashItem, false);
            var textItemModel = new TextItemsModel() { TextItems = cashItemText };
            textItemsList.Add(textItemModel);

            ShowTextItemsStep(callback, textItemsList);
        }


        public void ShowTextItemsStep(Action<bool?> callback, List<TextItemsModel> textItemsModels)
        {
            ViewModelService.ShowMultiTextItemsDialog(
                AppRes.Preview,
                null,
                textItemsModels,
                dialogResult =>
                {
                    // The dialog result is ignored: any way of closing the preview ends with
                    // FinalStep.
                    FinalStep(callback); return;
                });
        }
    }
}
