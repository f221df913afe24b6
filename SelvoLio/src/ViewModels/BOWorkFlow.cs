/*
 * Chains workflows that send one message to stores chosen by the user.
 * SendMessageToUserStoresWorkFlow drives the others in order: SelectMessageWorkFlow when no
 * message was supplied, then SelectPosIdListWorkFlow to fetch the stores from the API and let the
 * user pick several, then ApiPostMessageToUserStoresWorkFlow to post one targeted copy to each
 * store. A child workflow reports through the FinalStep or CancelStep of WorkFlowBase, and its
 * parent moves to the next step only when the result is true and the child's output is set. The
 * steps that call the API are started from Execute through FireAndForget and set the calling view
 * model's IsBusy before the call and clear it once the call returns.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using Brimera.Infrastructure;
using CommunityToolkit.Maui.Storage;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Workflow pour envoyer des message vers les stores spécifiés
    /// </summary>
    public class ApiPostMessageToUserStoresWorkFlow : WorkFlowBase
    {
        public IApiRequestProvider ApiRequestProvider { get; private set; }

        public BasePageViewModel ViewModel { get; private set; }

        public Message MessageWithoutTargetPosMachine { get; private set; }

        /// <summary>
        /// Holds the stores still to be sent to; stores whose post succeeds are removed, so a retry
        /// only sends again to the ones that failed.
        /// </summary>
        public List<UserStoreModel> UserStoreModels { get; private set; }

        public ApiPostMessageToUserStoresWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel, Brimera.TechnicalServices.IApiRequestProvider apiRequestProvider, List<UserStoreModel> userStoreModels, Message messageWithoutTargetPosMachine) : base(viewModelService) 
        {
            this.ViewModel = viewModel;
            this.ApiRequestProvider = apiRequestProvider;
            // ToList copies the caller's list, so removals here never change the parent workflow's
            // UserStoreModels.
            this.UserStoreModels = userStoreModels.ToList();
            this.MessageWithoutTargetPosMachine = messageWithoutTargetPosMachine;
        }

        protected override void Execute(Action<bool?> callback)
        {
            FireAndForget.Forget(RunAsync(callback), callback);
        }

        private async Task RunAsync(Action<bool?> callback)
        {
            ViewModel.IsBusy = true;

            List<string> errors = new List<string>();

            // Iterates over an array snapshot because successful stores are removed from the list
            // inside the loop, which would otherwise break the enumeration.
            foreach(var it in UserStoreModels.ToArray())
            {
                // The serialize/deserialize round trip gives each store its own Message, so
                // setting TargetPosMachine below leaves the template untouched.
                var message = Message.Deserialize(Message.Serialize(this.MessageWithoutTargetPosMachine));
                message.TargetPosMachine = it.GetServerMachineName();
                
                var apiResult = await it.PostMessage(message);

                if (apiResult.IsSuccess)
                {
                    // Example: with three stores where only one fails, the list keeps that one
                    // store, and a confirmed retry posts to it alone.
                    UserStoreModels.Remove(it);
                }
                else
                {
                    // Errors are collected rather than stopping the loop, so each remaining store
                    // is still tried once in this pass.
                    errors.Add($"Echec envoi pour {it.UserStore.Info.DisplayName} : {apiResult.ErrorMessage}");
                }
            }

            ViewModel.IsBusy = false;

            if (errors.Count > 0)
            {
                RetryStep(callback, errors);
            }
            else
            {
                FinalStep(callback);
            }
        }

        private void RetryStep(Action<bool?> callback, List<string> errors)
        {
            var message = string.Join("\n", errors);

            // The errors appear one per line. Confirming reruns the whole workflow on the stores
            // that are left, and declining cancels it.
            ViewModelService.ShowConfirmDialog("Confirmation", message, null, Resources.Languages.AppRes.Cancel, Resources.Languages.AppRes.Retry,
                                           dialogResult =>
                                           {
                                               if (dialogResult == true)
                                               {
                                                   Run(callback);
                                               }
                                               else
                                               {
                                                   CancelStep(callback);
                                               }
                                           });
        }
    }


    /// <summary>
    /// Workflow pour sélectionner un message : uniquement hardcodé actuellement.
    /// </summary>
    public class SelectMessageWorkFlow : WorkFlowBase
    {
        public BasePageViewModel ViewModel { get; private set; }

        public Message SelectedMessage { get; private set; }

        public SelectMessageWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel) : base(viewModelService)
        {
            this.ViewModel = viewModel;
        }

        protected override void Execute(Action<bool?> callback)
        {
            SelectStep(callback);
        }

        /// <summary>
        /// Message de test
        /// </summary>
        private Message GetHelloMessage()
        {
            // Test message with no target; the posting workflow sets TargetPosMachine per store on
            // its own copy.
            return new Message()
            {
                MessageId = Guid.NewGuid(),
                Action = "NotifyMessage",
                Content = "Hello",
                CreateDate = DateTime.Now,
                SourcePosMachine = SystemConfig.MachineName,
                SourceUserLogin = "System",
                Status = (int)EMessageStatus.New,
                TargetPosMachine = null,
                TargetUserLogin = null,
                Type = "OnlyOnce"
            };
        }

        private Message GetReloadConfigMessage()
        {
            return Message.BuildReloadConfigMessage(ETransferConfigDataFlag.All, ETransferConfigActionAfterProcessing.RestartApp, false, null, SystemConfig.MachineName, "System");
        }

        private Message[] GetMessages()
        {
            // The array order is the order of the choices in the dialog.
            return [GetHelloMessage(), GetReloadConfigMessage()];
        }

        private void SelectStep(Action<bool?> callback)
        {
            // Value and label come from the message, and Tag keeps the Message itself so the
            // chosen item can be mapped back to it.
            var selectItems = GetMessages().Select(it => new ChoiceItem()
            {
                Value = it.Action,
                Name = it.ActionLabel,
                Tag = it,
            }).ToList();

            ViewModelService.ShowChoiceDialog("Choisir", "Choisir un message", null,
                                              selectItems, 1,
                                              (dialogResult, choice) =>
                                              {
                                                  // A cancelled dialog, a missing choice or a missing
                                                  // tag all end in CancelStep.
                                                  if (dialogResult == true && choice != null && choice.Tag != null)
                                                  {
                                                      SelectedMessage = choice.Tag as Message;
                                                      FinalStep(callback);
                                                  }
                                                  else
                                                  {
                                                      CancelStep(callback);
                                                  }
                                              });
        }
    }

    /// <summary>
    /// Workflow pour sélectionner des établissements
    /// </summary>
    public class SelectPosIdListWorkFlow : WorkFlowBase
    {
        public IApiRequestProvider ApiRequestProvider { get; private set; }

        public BasePageViewModel ViewModel { get; private set; }

        /// <summary>
        /// Stays null until the user confirms the selection dialog.
        /// </summary>
        public List<UserStore> SelectedUserStores { get; private set; }
        public List<UserStore> UserStores { get; private set; } = new List<UserStore>();

        public SelectPosIdListWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel, Brimera.TechnicalServices.IApiRequestProvider apiRequestProvider) : base(viewModelService)
        {
            this.ViewModel = viewModel;
            this.ApiRequestProvider = apiRequestProvider;
        }

        protected override void Execute(Action<bool?> callback)
        {
            FireAndForget.Forget(RunAsync(callback), callback);
        }

        private async Task RunAsync(Action<bool?> callback)
        {
            ViewModel.IsBusy = true;

            var apiResult = await ApiRequestProvider.GetStores();

            ViewModel.IsBusy = false;

            // A failed call or null data cancels with the API error message and never shows the
            // dialog.
            if (apiResult.IsSuccess && apiResult.Data != null)
            {
                this.UserStores = apiResult.Data.ToList();

                SelectStep(callback);
            }
            else
            {
                CancelStep(callback, apiResult.ErrorMessage);
            }
        }

        private void SelectStep(Action<bool?> callback)
        {
            // Each store starts unselected and is labelled as "DisplayName : AddressLine1
            // PostalCode City".
            var selectableItems = UserStores.Select(it => new SelectableItem()
            {
                Value = it.PosId,
                Name = it.Info.DisplayName + " : " + it.Info.AddressLine1 + " " + it.Info.PostalCode + " " + it.Info.City,
                Tag = it,
                IsSelected = false
            }).ToList();

            ViewModelService.ShowMultiSelectionDialog("Choisir", "Choisir les établissements", selectableItems, 1,
                                          (dialogResult, selectedItems) =>
                                          {
                                              if (dialogResult == true && selectedItems != null)
                                              {
                                                  // Only items whose Tag is a UserStore are kept;
                                                  // confirming with nothing selected gives an empty
                                                  // list and still ends in FinalStep, which then leads
                                                  // to a post to no store that finishes with no
                                                  // errors.
                                                  SelectedUserStores = selectedItems.Where(it => it.Tag is UserStore).Select(it => (UserStore)it.Tag).ToList();
                                                  FinalStep(callback);
                                              }
                                              else
                                              {
                                                  CancelStep(callback);
                                              }
                                          });
        }
    }


    /// <summary>
    /// Workflow pour envoyer des message vers les stores spécifiés
    /// </summary>
    public class SendMessageToUserStoresWorkFlow : WorkFlowBase
    {
        public IApiRequestProvider ApiRequestProvider { get; private set; }

        public BasePageViewModel ViewModel { get; private set; }

        public Message MessageWithoutTargetPosMachine { get; private set; }

        /// <summary>
        /// Filled from the stores picked in SelectPosIdsStep and then handed to the posting
        /// workflow, which copies it.
        /// </summary>
        public List<UserStoreModel> UserStoreModels { get; private set; } = new List<UserStoreModel>();

        public SendMessageToUserStoresWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel, Brimera.TechnicalServices.IApiRequestProvider apiRequestProvider, Message messageWithoutTargetPosMachine) : base(viewModelService) 
        {
            this.ViewModel = viewModel;
            this.ApiRequestProvider = apiRequestProvider;
            this.MessageWithoutTargetPosMachine = messageWithoutTargetPosMachine;
        }

        protected override void Execute(Action<bool?> callback)
        {
            SelectMessageStep(callback);
        }

        private void SelectMessageStep(Action<bool?> callback)
        {
            // A message given to the constructor skips the selection dialog.
            if(this.MessageWithoutTargetPosMachine != null)
            {
                SelectPosIdsStep(callback);
            }
            else
            {
                var vm = new SelectMessageWorkFlow(ViewModelService, ViewModel);
                vm.Run(result =>
                {
                    if (result == true && vm.SelectedMessage != null)
                    {
                        this.MessageWithoutTargetPosMachine = vm.SelectedMessage;
                        SelectPosIdsStep(callback);
                    }
                    else
                    {
                        CancelStep(callback);
                    }
                });
            }
        }

        private void SelectPosIdsStep(Action<bool?> callback)
        {
            var wf = new SelectPosIdListWorkFlow(ViewModelService, ViewModel, ApiRequestProvider);
            wf.Run(result => 
            {
                if(result == true && wf.SelectedUserStores != null)
                {
                    // Each chosen UserStore is wrapped in a UserStoreModel built from the same API
                    // provider and the service's logger factory.
                    UserStoreModels.AddRange(wf.SelectedUserStores.Select(it => new UserStoreModel(it, ApiRequestProvider, ViewModelService.LoggerFactory)));
                    PostMessageStep(callback);
                }
                else
                {
                    CancelStep(callback);
                }
            });
        }

        private void PostMessageStep(Action<bool?> callback)
        {
            if(this.MessageWithoutTargetPosMachine != null)
            {
                var wf = new ApiPostMessageToUserStoresWorkFlow(ViewModelService, ViewModel, ApiRequestProvider, UserStoreModels, MessageWithoutTargetPosMachine);
                // The child's result is ignored, so this workflow ends with FinalStep even when
                // the user cancels the retry dialog.
                wf.Run(result => 
                { 
                    FinalStep(callback);
                });
            }
            else
            {
                CancelStep(callback);
            }
        }
    }
}
