/*
 * Gathers the UI actions view models need without touching pages. These are alerts, confirmations
 * and toasts, route-based navigation with optional parameters, modal dialogs, and app close or
 * restart.
 */
using Microsoft.Maui.Controls;

namespace Brimera.TechnicalServices;

public interface IDialogService
{
    Task DisplayAlertAsync(string title, string message, string cancel);
    Task<bool> DisplayConfirmationAsync(string title, string message, string accept, string cancel);
    Task DisplayInformationAsync(string message);
    /// <summary>
    /// Defaults are 2000 ms, a dark gray hex background and white text.
    /// </summary>
    Task ShowToastAsync(string message, int durationMs = 2000, string backcolor = "#323232", string textcolor = "White", Action<bool?>? callback = null);
    /// <summary>
    /// Returns void, so a caller cannot await it; ShowToastAsync is the awaitable variant.
    /// </summary>
    void ShowPopupAsync(string message, int durationMs = 2000, string backcolor = "#323232", string textcolor = "White");
    Task GotoAsync(string route, bool animate = true);
    Task GotoAsync(string route, Dictionary<string, object> parameters, bool animate = true);
    Task GoBackwardAsync();
    Task GotoHomeAsync();
    Task OpenDialogAsync(Page page);
    /// <summary>
    /// The factory overload builds the page only when the dialog opens.
    /// </summary>
    Task OpenDialogAsync(Func<Page> pageFactory);
    Task CloseDialogAsync();
    Task CloseAppAsync();
    Task RestartApplicationAsync();
}
