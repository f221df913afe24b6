using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;

///
/// <summary>
/// iPad-friendly 3×3 numpad for <see cref="NumberInputDialogModel"/>.
/// Integrates <c>KioskDlgShell</c> for title and chrome.
/// </summary>
///
public partial class MudNumberInputDialog
{
    /// <summary>
    /// Must be set before render, since the markup reads it without a null check; an empty Value
    /// shows "0".
    /// </summary>
    [Parameter] public NumberInputDialogModel? ViewModel { get; set; }
}
