/*
 * Receives an optional ChoiceDialogModel from the parent component; it stays null when none is
 * passed.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs;

public partial class ChoiceDialog
{
    [Parameter] public ChoiceDialogModel? ViewModel { get; set; }
}
