using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.ViewModels;

/// <summary>
/// Ligne éditable de l'import de menu. Nom, prix et description tels qu'extraits,
/// modifiables avant validation.
/// </summary>
public partial class MenuImportLine : ObservableObject
{
	[ObservableProperty] private bool _IsSelected = true;
	[ObservableProperty] private string _Name = string.Empty;
	[ObservableProperty, NotifyPropertyChangedFor(nameof(PriceText), nameof(HasPrice))] private decimal? _Price;
	[ObservableProperty, NotifyPropertyChangedFor(nameof(HasDescription))] private string? _Description;

	/// <summary>
	/// Non-null when the product already exists.
	/// Drives the status line and the update-or-create choice.
	/// </summary>
	[ObservableProperty, NotifyPropertyChangedFor(nameof(IsExisting), nameof(StatusText))]
	private Product? _ExistingProduct;

	/// <summary>When the product already exists: update it rather than creating a duplicate.</summary>
	[ObservableProperty, NotifyPropertyChangedFor(nameof(StatusText))] private bool _UpdateExisting = true;

	/// <summary>
	/// Normalises every edit to trimmed upper case; a null value becomes an empty string.
	/// </summary>
	partial void OnNameChanged(string? value)
	{
		var normalized = value?.Trim().ToUpperInvariant() ?? string.Empty;
		// Only reassigns when the text differs, so the second change notification finds it already
		// normalised and stops.
		if (normalized != value) Name = normalized;
	}

	/// <summary>
	/// A missing price shows a placeholder instead of an empty field.
	/// </summary>
	public string PriceText => Price is { } amount
		? SystemConfig.FormatAmount(amount) ?? string.Empty
		: "PRIX ABSENT";

	/// <summary>
	/// A zero or negative price counts as no price, although PriceText still formats it.
	/// </summary>
	public bool HasPrice => Price is > 0m;
	public bool HasDescription => !string.IsNullOrWhiteSpace(Description);

	public bool IsExisting => ExistingProduct is not null;

	public string StatusText
	{
		get
		{
			if (ExistingProduct is null) return "NOUVEAU";
			// Shows the current catalogue price, so it can be compared with the imported one.
			var status = $"EXISTE DÉJÀ ({SystemConfig.FormatAmount(ExistingProduct.StandardUnitSellPrice)})";
			return UpdateExisting ? status + " → MISE À JOUR" : status + " → CRÉER QUAND MÊME";
		}
	}
}
