/*
 * Builds system-configuration text items from the given user tasks, wraps them in a single
 * TextItemsModel and shows them in a multi-text preview dialog. Execute starts the chain and
 * passes the callback through BuildTextItems and ShowTextItemsStep to FinalStep.
 */
using BarcodeScanning;
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using Camera.MAUI;
using Brimera.TechnicalServices;
using static BarcodeScanning.BarcodeReaderView;
using Brimera.Objects.Services;
using UserTask = Brimera.Objects.UserTask;
using SelvoLio.BusinessServices;
using CommunityToolkit.Mvvm.Messaging;

namespace SelvoLio.ViewModels
{
    public partial class PrintSystemConfigWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel,List<UserTaskModel> timeCashItem) : WorkFlowBase(viewModelService)
    {
        public BasePageViewModel ViewModel { get; private set; } = viewModel;
        List<UserTaskModel> userTasks = timeCashItem;
        protected override void Execute(Action<bool?> callback)
        {
            BuildTextItems(callback);
        }
      
        public void BuildTextItems(Action<bool?> callback)
        {
            var models = new List<TextItemsModel>();
            // Every item produced goes into one model, so the dialog receives a list of exactly
            // one entry.
            var textItems = TextItemsHelperForApp.Default.GetTextItemsForSystemConfig(userTasks, false);

            var model = new TextItemsModel() { TextItems = textItems };
            models.Add(model);

            ShowTextItemsStep(callback, models);
        }

        public void ShowTextItemsStep(Action<bool?> callback, List<TextItemsModel> textItemsModels)
        {
            ViewModelService.ShowMultiTextItemsDialog(AppRes.Preview, null, textItemsModels, dialogResult =>
            {
                // The dialog result is ignored, so closing the preview in any way ends the
                // workflow through FinalStep.
                FinalStep(callback);
            });
        }

    }
}
