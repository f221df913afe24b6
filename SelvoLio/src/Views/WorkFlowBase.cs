using System;
using System.Threading.Tasks;
using Brimera.Infrastructure;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.CarreWebComponents.BackOffice;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views 
{
    /// <summary>
    /// Base for step-by-step workflows. The callback gets true on FinalStep and false on
    /// CancelStep.
    /// </summary>
    public abstract class WorkFlowBase : ObservableObject
    {
        /// <summary>
        /// The workflow execution
        /// </summary>
        /// <param name="callback"></param>
        protected abstract void Execute(Action<bool?> callback);

        /// <summary>
        /// WorkFlowBase constructor, we inject ViewModelService
        /// </summary>
        /// <param name="viewModelService"></param>
        protected WorkFlowBase(ViewModelService viewModelService)
        {
            ViewModelService = viewModelService;
        }

        /// <summary>
        /// Return the ViewModelService
        /// </summary>
        protected ViewModelService ViewModelService { get; private set; }

        /// <summary>
        /// True if we are on a mobile device
        /// </summary>
        public bool IsPhoneDevice => Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone;

        /// <summary>
        /// True if dev mode
        /// </summary>
        public bool IsDevMode => SystemConfig.IsDevMode;

        #region Public API

        /// <summary>
        /// Start the workflow
        /// </summary>
        /// <param name="callback">Callback if outside world needs workflow result</param>
        public void Run(Action<bool?> callback)
        {
            // Execute is invoked through WorkFlowCallback with the class name.
            WorkFlowCallback.Run(callback, Execute, GetType().Name);
        }

        /// <summary>
        /// Start the workflow with async operations support
        /// </summary>
        /// <param name="callback"></param>
        public void Run(Func<bool?, Task> callback) => Run((result) => FireAndForget.Forget(callback(result), nameof(Run)));

        #endregion

        /// <summary>
        /// Terminates the worflow (if callback is not null, it is executed) with a user information dialog
        /// </summary>
        /// <param name="callback">The callback</param>
        /// <param name="additionnalMessage">The passed message in th euser information dialog</param>
        protected virtual void CancelStep(Action<bool?> callback, string additionnalMessage) => FireAndForget.Forget(CancelStepAsync(callback, additionnalMessage), callback, nameof(CancelStep));

        /// <summary>
        /// Terminates the worflow (if callback is not null, it is executed) with a user information dialog (async version)
        /// </summary>
        /// <param name="callback">The callback</param>
        /// <param name="additionnalMessage">The passed message in th euser information dialog</param>
        /// <returns>Returns Task</returns>
        protected virtual async Task CancelStepAsync(Action<bool?> callback, string additionnalMessage)
        {
            // The dialog is awaited first, so the caller learns of the cancellation only after the
            // user has dismissed the message.
            if (!string.IsNullOrEmpty(additionnalMessage))
            {
                await ViewModelService.DisplayInformationAsync(additionnalMessage);
                callback?.Invoke(false);
            }
            else
            {
               // An empty or null message skips the dialog and reports false at once.
               callback?.Invoke(false);
            }
        }

        /// <summary>
        /// Terminates the worflow  (if callback is not null, it is executed)
        /// </summary>
        /// <param name="callback">The callback</param>
        protected virtual void CancelStep(Action<bool?> callback) => CancelStep(callback, null);

        /// <summary>
        /// Terminates the worflow (callback is mandatory)
        /// </summary>
        /// <param name="callback">The callback</param>
        protected virtual void FinalStep(Action<bool?> callback) => callback(true);
    }
}
