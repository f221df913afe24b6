using Microsoft.AspNetCore.Components;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;

///
/// <summary>
/// Integer stepper with −/+ buttons for <see cref="NumberStepperDialogModel"/>.
/// Integrates <c>KioskDlgShell</c> for title and chrome.
/// </summary>
///
public partial class MudNumberStepperDialog
{
    /// <summary>
    /// Must be set before render; the markup reads it unguarded and disables − at Min and + at Max.
    /// </summary>
    [Parameter] public NumberStepperDialogModel? ViewModel { get; set; }
}
