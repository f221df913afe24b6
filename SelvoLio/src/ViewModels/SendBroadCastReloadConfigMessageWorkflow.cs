using Brimera.Infrastructure.Persistence.Sqlite;
using Brimera.SuperApp;
using SelvoLio.Resources.Languages;
 using SelvoLio.Views;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using System.Text.Json;
#if WINDOWS
using Windows.Storage.Pickers;  
#endif

namespace SelvoLio.ViewModels
{
    using Brimera.ApplicationObjects;
    using Brimera.Objects;
    using Microsoft.Maui.Controls;
    using System;


    public class SendBroadCastReloadConfigMessageWorkflow : BaseBusinessWorkFlow
    {
        public List<string> ExcludedMachineNames { get; set; } = new List<string>();
        public SendBroadCastReloadConfigMessageWorkflow(ViewModelService viewModelService, bool forceReload, BasePageViewModel viewModel) : base(viewModelService)
        {
            this.ViewModel = viewModel;
            this.ForceReload = forceReload;
        }

        public bool ForceReload { get; private set; }
        public BasePageViewModel ViewModel { get; private set; }
        public Message? SelectedMessage { get; private set; }

        public ETransferConfigActionAfterProcessing? TransferConfigActionAfterProcessing { get; set; }

        public bool? ForceActionAfterProcessing { get; set; }
        protected override void Execute(Action<bool?> callback)
        {
            CheckStep(callback);
        }

        private Message GetReloadConfigMessage()
        {
            ETransferConfigDataFlag localFlag = (ETransferConfigDataFlag)BusinessContext.Current.TransferConfigDataFlagValue;

            ETransferConfigActionAfterProcessing configAction = ETransferConfigActionAfterProcessing.SendBroadCastMessagePolling;

            if(TransferConfigActionAfterProcessing!= null)
            {
                configAction = TransferConfigActionAfterProcessing.Value;
            }
            else
            {
                if ((localFlag & ETransferConfigDataFlag.MachineConfigOptions) == ETransferConfigDataFlag.MachineConfigOptions)
                {
                    configAction = ETransferConfigActionAfterProcessing.CallHardwareTransferConfig;
                }

                if ((localFlag & ETransferConfigDataFlag.MachineConfigMailSender) == ETransferConfigDataFlag.MachineConfigMailSender)
                {
                    configAction = ETransferConfigActionAfterProcessing.CallAppTransferConfig;
                }
            }

            Message message =  Message.BuildBroadCastReloadConfigMessage(ETransferConfigDataFlag.All, configAction, ForceActionAfterProcessing??false, BusinessContext.Current.ServerMachineName,
                                SystemConfig.MachineName, SystemConfig.AppName, ExcludedMachineNames);

            return message;
        }

        private bool HasChanges()
        {
            return BusinessContext.Current.TransferConfigDataFlagValue != 0;
        }

        private void CheckStep(Action<bool?> callback)
        {
           
            if (HasChanges() || ForceReload)
            {
                SelectedMessage = GetReloadConfigMessage();
                PostMessageStep(callback);
            }
            else
            {
                FinalStep(callback);
            }

        }

        private async void PostMessageStep(Action<bool?> callback)
        {
            await CallApiAsync<Message>(
               () => ViewModelService.MessageService.SaveMessageApiAsync(SelectedMessage!),
               nameof(PostMessageStep),
                (data) =>
                {
                    BusinessContext.Current.TransferConfigDataFlagValue = 0;
                    FinalStep(callback);
                },
            (errorMessage, error) =>
                {
                    ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, (result) =>
                    {
                        if (result == true)
                            PostMessageStep(callback);
                        else
                            callback(false);
                    });
                },
            true,
            AppRes.Processing
            );
        }
    }
}
