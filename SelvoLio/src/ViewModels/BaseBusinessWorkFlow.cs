using System;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Protections communes à tous les workflows : garantissent qu'ils finissent
    /// toujours (succès, refus ou annulation) plutôt que de rester bloqués.
    /// </summary>
    public abstract class BaseBusinessWorkFlow : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Corps du workflow.
        /// </summary>
        protected abstract void Execute(Action<bool?> callback);

        /// <summary>
        /// Loaded runs in the constructor, so context and licences are read as soon as the workflow
        /// is created.
        /// </summary>
        public BaseBusinessWorkFlow(ViewModelService viewModelService) : base(viewModelService)
        {
            Loaded();
        }

        /// <summary>
        /// Lance le workflow de manière sûre : attrape les exceptions éventuelles et
        /// garantit que callback est appelé exactement une fois.
        /// </summary>
        public void Run(Action<bool?> callback)
        {
            // WorkFlowCallback wraps Execute to catch exceptions and deliver the callback once.
            WorkFlowCallback.Run(callback, Execute, GetType().Name);
        }

        /// <summary>Surcharge asynchrone explicite.</summary>
        public void Run(Func<bool?, Task> callback)
        {
            // The async callback is started and not awaited, so Run returns before it finishes.
            Run((bool? result) => FireAndForget.Forget(callback(result)));
        }

        protected bool IsCurrentUserAdmin => ViewModelService.UserService.GetCurrentUser()?.HasRole(Role.Admin) == true;
    
        protected virtual void CancelStep(Action<bool?> callback, string additionnalMessage)
        {
            // The callback is also passed to Forget, presumably so a failing dialog still ends the
            // workflow.
            FireAndForget.Forget(CancelStepAsync(callback, additionnalMessage), callback);
        }

        protected virtual async Task CancelStepAsync(Action<bool?> callback, string additionnalMessage)
        {
            if (!string.IsNullOrEmpty(additionnalMessage))
            {
                // Cancellation is reported only after the user closes the message.
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "INFORMATION", additionnalMessage, null, confirmButtonText: "OK");
                callback?.Invoke(false);
            }
            else
            {
                callback?.Invoke(false);
            }
        }

        protected virtual void CancelStep(Action<bool?> callback)
        {
            CancelStep(callback, null);
        }

        protected virtual void FinalStep(Action<bool?> callback)
        {
            // Unlike CancelStep, a null callback here throws.
            callback.Invoke(true);
        }

        /// <summary>
        /// Après un problème réseau (caisse injoignable) : demande à l'utilisateur
        /// s'il veut réessayer ou abandonner l'envoi. true = réessayer.
        /// </summary>
        protected async Task<bool> AskRetryAsync(string what, string errorMessage, string? message = null)
        {
            var result = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                "NON ENVOYÉ",
                message ?? $"{what} n'est pas parti : caisse injoignable.",
                errorMessage,
                confirmButtonText: "Réessayer",
                cancelButtonText: "Plus tard");
            // Any other answer, including dismissal, counts as "later".
            return result == true;
        }

        /// <summary>
        /// Informe d'un refus métier de la caisse, distinct d'un échec réseau.
        /// </summary>
        protected Task ShowRefusedAsync(string what, int result, string? errorMessage)
        {
            return ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                "REFUSÉ PAR LA CAISSE",
                $"{what} a été refusé par la caisse (code {result}).",
                errorMessage,
                confirmButtonText: null);
        }
    }

    /// <summary>
    /// Exécution asynchrone des workflows.
    /// </summary>
    public static class BaseBusinessWorkFlowExtensions
    {
        public static Task<bool> RunAsync(this BaseBusinessWorkFlow workFlow)
        {
            var tcs = new TaskCompletionSource<bool>();
            // Null and false both become false; TrySetResult ignores a second call.
            workFlow.Run((bool? result) => tcs.TrySetResult(result == true));
            return tcs.Task;
        }
    }
}
