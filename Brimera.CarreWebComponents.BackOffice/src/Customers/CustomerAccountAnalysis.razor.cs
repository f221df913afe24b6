using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Analysis;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Text;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Customer account analysis: all the customer account lines, filtered by text, type, status, advertising and
/// non-zero amounts, with totals and a CSV export. A single search covers the account number, the login, the
/// customer's name, the first e-mail and the first phone number.
/// </summary>
[Authorize]
public partial class CustomerAccountAnalysis : ComponentBase
{
	[Inject] private MudBlazor.ISnackbar Snackbar { get; set; }
	[Inject] private IFileDelivery FileDelivery { get; set; }
	[Inject] private NavigationOrchestratorService Navigation { get; set; }
	[Inject] private CustomerAccountApiService AccountApi { get; set; }
	[Inject] private IStringLocalizer<CustomersText> L { get; set; }
	[Inject] private EstablishmentCurrency Currency { get; set; }

	/// <summary>All the lines as served, filtered in memory.</summary>
	private CustomerAccountLine[] _All = System.Array.Empty<CustomerAccountLine>();
	/// <summary>The lines shown, sorted by login.</summary>
	private CustomerAccountLine[] _Shown = System.Array.Empty<CustomerAccountLine>();

	private string _Text = string.Empty;

	/// <summary>Society filter: 0 all, 1 society only, 2 person only.</summary>
	private int _Society;
	/// <summary>Status filter: 0 all, 1 active, 2 deleted.</summary>
	private int _Status;
	/// <summary>Advertising filter mask: 0 all, 1 mail, 2 sms.</summary>
	private int _Advertising;
	/// <summary>When true, only accounts with an outstanding balance to bill.</summary>
	private bool _NonNullOutstanding;
	/// <summary>When true, only accounts with a non-zero account balance.</summary>
	private bool _NonNullBalance;

	private bool _Loading = true;
	private string _Error;

	private RenderFragment TablePager => builder =>
	{
		builder.OpenComponent<MudTablePager>(0);
		builder.CloseComponent();
	};

	protected override Task OnInitializedAsync() => LoadAsync();

	private async Task LoadAsync()
	{
		_Loading = true;
		_Error = null;

		var acquisition = await AccountApi.GetAccountLinesApiAsync();
		if (acquisition != null && acquisition.IsSuccess && acquisition.Data != null) _All = acquisition.Data;
		else
		{
			_All = System.Array.Empty<CustomerAccountLine>();
			_Error = ApiMessages.ForDisplay(acquisition.ErrorMessage);
		}

		// Refilter runs on every reload so the current filters apply to the new data. If loading
		// fails, it runs on an empty set, which empties the table and totals.
		Refilter();
		_Loading = false;
	}

	private void SearchAsync(string text)
	{
		_Text = text ?? string.Empty;
		Refilter();
	}

	/// <summary>Applies the text and choice filters (empty selection means all).</summary>
	private void Refilter()
	{
		// A search of only spaces trims to empty and matches every line.
		string search = _Text.Trim();

		// The table, the totals and the export all read this array, so it must be rebuilt after
		// any change to _All or to a filter.
		_Shown = _All
			.Where(line => search.Length == 0 || Contains(line.AccountNumber, search) || Contains(line.Login, search) || Contains(NameOf(line), search) || Contains(line.Email1, search) || Contains(line.Phone1, search))
			.Where(line => _Society == 0 || line.IsSociety == (_Society == 1))
			.Where(line => _Status == 0 || (line.Status == 5) == (_Status == 2))
			.Where(line => _Advertising == 0 || line.AdvertisingOption is { } advertising && (advertising & _Advertising) != 0)
			.Where(line => !_NonNullOutstanding || line.SessionTotalDue.GetValueOrDefault() != decimal.Zero)
			.Where(line => !_NonNullBalance || line.CustomerAccountBalance != decimal.Zero)
			.OrderBy(line => line.Login, System.StringComparer.CurrentCultureIgnoreCase)
			.ToArray();
	}

	/// <summary>
	/// A null field never matches, so lines without an e-mail or phone number are found only
	/// through their other fields.
	/// </summary>
	private static bool Contains(string value, string text) => value?.Contains(text, System.StringComparison.CurrentCultureIgnoreCase) ?? false;

	/// <summary>The customer's name: last then first name, or else the description.</summary>
	private static string NameOf(CustomerAccountLine line)
	{
		var name = string.Concat(line.LastName, " ", line.FirstName).Trim();
		// With both names null or blank, the concatenation trims to an empty string, so the
		// description is used instead, then an empty string.
		return (name.Length > 0 ? name : null) ?? line.Description ?? string.Empty;
	}

	/// <summary>Exports the shown lines as CSV.</summary>
	private async Task ExportAsync()
	{
		string[] headers =
		{
			L["AccountNumber"], L["LoginField"], L["LastName"], L["FirstName"], L["Type"],
			L["Balance"], L["ToInvoiceCaps"], L["Advertising"], L["LastVisit"]
		};

		var lines = new List<string> { PivotEngine.CsvLine(headers) };
		lines.AddRange(_Shown.Select(line => PivotEngine.CsvLine(new[]
		{
			line.AccountNumber ?? string.Empty,
			line.Login ?? string.Empty,
			line.LastName ?? string.Empty,
			line.FirstName ?? string.Empty,
			line.IsSociety ? L["Society"] : L["Person"],
			PivotEngine.CsvNumber(line.CustomerAccountBalance, true),
			line.SessionTotalDue is { } due ? PivotEngine.CsvNumber(AccountSign.Due(due), true) : string.Empty,
			line.DisplayAdvertisingOption ?? string.Empty,
			line.LastVisitDate?.ToString("yyyy-MM-dd") ?? string.Empty
		})));

		// Every line ends with CRLF, including the last one.
		var file = string.Join("\r\n", lines) + "\r\n";
		// Three byte-order-mark bytes go in front of the text so that readers which look for a BOM
		// decode accented names as UTF-8. The body is encoded without a BOM, so the mark appears
		// only once.
		var bytes = new UTF8Encoding(true).GetPreamble().Concat(new UTF8Encoding(false).GetBytes(file)).ToArray();
		await FileDelivery.DeliverAsync($"comptes-clients_{System.DateTime.Now:yyyyMMdd-HHmm}.csv", bytes, "text/csv");

		Snackbar.Add(L["Exported", _Shown.Length], MudBlazor.Severity.Success);
	}
}
