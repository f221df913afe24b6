using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.TechnicalServices;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Détail de la bande de contrôle en tableau tolérant : les colonnes secondaires
/// se replient sur l'écran étroit, les montants restent lisibles. Quatre regroupements
/// (sans, par ticket, par nature, par opérateur). Opérateur = vendeur des tickets
/// (<c>OrderUserLogin</c>), repli sur l'encaisseur (<c>ClosedUserLogin</c>) puis
/// « non déclaré » — les apports n'ont que l'encaisseur.
/// </summary>
[Authorize]
public partial class ZControlStripTableDialog : ComponentBase
{
	[CascadingParameter]
	private IMudDialogInstance MudDialog { get; set; } = null!;

	[Inject]
	private IUniversalApiService UniversalApi { get; set; } = null!;

	[Inject]
	private IStringLocalizer<ZReportsText> L { get; set; } = null!;

	[Inject]
	private EstablishmentCurrency Currency { get; set; } = null!;

	[Parameter]
	[EditorRequired]
	public string Title { get; set; } = string.Empty;

	[Parameter]
	public DateTime Begin { get; set; }

	[Parameter]
	public DateTime End { get; set; }

	/// <summary>Regroupement initial.</summary>
	[Parameter]
	public StripMode InitialMode { get; set; }

	public static Task ShowAsync(IDialogService dialogService, string title, DateTime begin, DateTime end)
	{
		var parameters = new DialogParameters<ZControlStripTableDialog>
		{
			{ x => x.Title, title },
			{ x => x.Begin, begin },
			{ x => x.End, end }
		};
		var options = new DialogOptions
		{
			MaxWidth = MaxWidth.Large,
			FullWidth = true,
			CloseOnEscapeKey = true
		};
		return dialogService.ShowAsync<ZControlStripTableDialog>(string.Empty, parameters, options);
	}

	private const int PageSize = 200;

	private List<StripRow> _Rows = new();
	private StripMode _Mode;
	/// <summary>
	/// This counts groups, not rows, since the markup applies Take to Groups(). In None mode there
	/// is a single group, so every row is shown at once.
	/// </summary>
	private int _Shown = PageSize;
	private bool _Loading = true;
	private string? _Error;

	/// <summary>
	/// This array sets the order of the grouping buttons.
	/// </summary>
	private static readonly StripMode[] S_Modes = new[] { StripMode.None, StripMode.Ticket, StripMode.Nature, StripMode.User };

	private static string ModeKey(StripMode mode)
	{
		// The resource key is built from the enum name, for example "StripGroupTicket", so
		// renaming a member needs a matching resource.
		return "StripGroup" + mode;
	}

	private void SetMode(StripMode mode)
	{
		_Mode = mode;
		// Paging restarts on a mode change because group counts differ between modes.
		_Shown = PageSize;
	}

	protected override async Task OnInitializedAsync()
	{
		_Mode = InitialMode;
		var result = await UniversalApi.ExecutePost<SalesDataResult>("/SalesData/Current", new SalesDataFilter
		{
			ClosedBeginDate = Begin,
			ClosedEndDate = End,
			WithSalesDetailLines = true,
			WithCashInSalesOrderLines = true
		});
		if (result != null && result.IsSuccess && result.Data != null)
		{
			_Rows = Build(result.Data);
		}
		else
		{
			// The error is never left null on failure, even with no message, so the warning branch
			// still renders.
			_Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? string.Empty;
		}
		_Loading = false;
	}

	/// <summary>
	/// Lignes de bande : les ventes (un article par ligne) puis les apports, triées par
	/// heure d'encaissement puis par ticket. L'encaisseur tient lieu de vendeur pour les
	/// lignes de vente sans vendeur enregistré.
	/// </summary>
	public static List<StripRow> Build(SalesDataResult data)
	{
		var sales = (data.SalesDetailLines ?? Array.Empty<SalesDetailLine>())
			.Select(line => new StripRow(
				line.ReceiptNumber ?? string.Empty,
				line.ClosedDate,
				false,
				line.Name ?? string.Empty,
				line.Qty,
				line.TotalDue,
				line.OrderUserLogin ?? line.ClosedUserLogin ?? string.Empty));
		var cashIns = (data.CashInSalesOrderLines ?? Array.Empty<CashInSalesOrderLine>())
			.Select(line => new StripRow(
				line.ReceiptNumber ?? string.Empty,
				line.ClosedDate,
				true,
				line.PaymentType ?? string.Empty,
				0,
				line.Value,
				line.CreateUserLogin ?? string.Empty));
		// Sales and deposits are sorted together by closing time, then by receipt with ordinal
		// comparison so order does not depend on culture. At equal time and receipt, sales come
		// before deposits because false sorts before true.
		return sales.Concat(cashIns).OrderBy(row => row.Closed).ThenBy(row => row.Receipt, StringComparer.Ordinal).ThenBy(row => row.IsCashIn).ToList();
	}

	private IEnumerable<StripGroup> Groups()
	{
		if (_Mode == StripMode.None)
		{
			return new[] { new StripGroup(null, _Rows) };
		}
		// GroupBy keeps groups in the order of their first row, so groups follow the time order.
		// Rows with an empty receipt share one ticket group, and an empty user falls under the
		// "not declared" label.
		return _Rows.GroupBy(row => _Mode switch
		{
			StripMode.Ticket => row.Receipt,
			StripMode.Nature => row.IsCashIn ? L["StripKindCashIn"].Value : L["StripKindSale"].Value,
			_ => string.IsNullOrEmpty(row.User) ? L["NotDeclared"].Value : row.User
		}).Select(group => new StripGroup(group.Key, group.ToList()));
	}

	/// <summary>Ligne de bande de contrôle ; les apports comptent en négatif dans le montant signé.</summary>
	public sealed record StripRow(string Receipt, DateTime Closed, bool IsCashIn, string Label, double Qty, decimal Amount, string User)
	{
		/// <summary>
		/// Group headers sum this value, so a sale of 10 and a deposit of 3 show a total of 7.
		/// </summary>
		public decimal Signed => IsCashIn ? -Amount : Amount;
	}

	/// <summary>Bloc groupé : l'en-tête est rendu sous forme de ligne du tableau.</summary>
	private sealed record StripGroup(string? Header, List<StripRow> Rows);

	/// <summary>Regroupement de la bande de contrôle.</summary>
	public enum StripMode
	{
		None,
		Ticket,
		Nature,
		User
	}
}
