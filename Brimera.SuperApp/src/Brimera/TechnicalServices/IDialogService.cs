/*
 * Declares the UI services used by view models: alerts, yes/no confirmations, toasts and popups,
 * route navigation with optional parameters, modal dialogs, and closing or restarting the app.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace Brimera.TechnicalServices
{
    public interface IDialogService
    {

        Task DisplayAlertAsync(string title, string message, string cancel);
        Task<bool> DisplayConfirmationAsync(string title, string message, string accept, string cancel);
        Task DisplayInformationAsync(string message);
        /// <summary>
        /// By default the toast shows for 2000 ms with the given background and text colors.
        /// </summary>
        Task ShowToastAsync(string message, int durationMs = 2000, string backcolor = "#323232", string textcolor = "White");
        /// <summary>
        /// Returns void, so callers cannot await the popup, unlike the task-returning methods.
        /// </summary>
        void ShowPopupAsync(string message, int durationMs = 2000, string backcolor = "#323232", string textcolor = "White");
        Task GotoAsync(string route, bool animate = true);
        Task GotoAsync(string route, Dictionary<string, object> parameters, bool animate = true);
        Task GoBackwardAsync();
        Task GotoHomeAsync();
        Task OpenDialogAsync(Page page);
        Task CloseDialogAsync();
        Task CloseAppAsync();
        Task RestartApplicationAsync();
    }
}
