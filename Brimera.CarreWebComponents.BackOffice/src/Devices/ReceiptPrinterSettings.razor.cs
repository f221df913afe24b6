/*
 * Shows and changes how receipts are printed: stored method codes map to display labels, and a
 * choice dialog writes the picked code back onto the options.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
[Route("/settings/receipt-printer")]
public partial class ReceiptPrinterSettings : ComponentBase
{
	/// <summary>
	/// "PDF" and "MAIL" show as they are; any other code, "POS" included, shows the localized POS
	/// printer label.
	/// </summary>
	private string MethodName (string method)
	{
		return method switch
		{
			"PDF" => "PDF",
			"MAIL" => "MAIL",
			_ => L["PosPrinter"],
		};
	}


	private async Task ChooseMethodAsync (PrintReceiptOptions options)
	{
		// Only POS and PDF are offered here, so MAIL can be displayed but not chosen.
		List<ChoiceDialog.Choice> choices = new(2)
		{
			new (L["PosPrinter"], "POS"),
			new ("PDF", "PDF")
		};

		ChoiceDialog.Choice? choice = await ChoiceDialog.AskAsync(DialogService, L["PrintMethod"], choices, 1, null, options.PrintMethod);

		// A null choice or a non-string value leaves PrintMethod unchanged.
		if (choice?.Value is string s) options.PrintMethod = s;
	}
}
