using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.Objects;

namespace SelvoLio.ViewModels;

/// <summary>
/// Section d'un menu importé : toutes les lignes rejoignent la même catégorie,
/// soit une catégorie existante, soit une catégorie créée au moment de l'import.
/// </summary>
public partial class MenuImportSection : ObservableObject
{
	public ObservableCollection<MenuImportLine> Lines { get; } = new();

	[ObservableProperty, NotifyPropertyChangedFor(nameof(HeaderText), nameof(CategoryText), nameof(IsResolved))]
	private string? _Name;

	[ObservableProperty, NotifyPropertyChangedFor(nameof(CategoryText))]
	private ProductCategory? _TargetCategory;

	[ObservableProperty] private bool _IsExpanded = true;

	public MenuImportSection(string? name)
	{
		// Assigns the field directly, so no change notification is raised during construction.
		_Name = name;
		// The line count in CategoryText depends on the collection, which raises no property
		// change of its own.
		Lines.CollectionChanged += (_, _) => OnPropertyChanged(nameof(CategoryText));
	}

	public string HeaderText => !string.IsNullOrWhiteSpace(Name) ? Name!.ToUpperInvariant() : "SANS SECTION";
	public bool IsResolved => !string.IsNullOrWhiteSpace(Name);
	public string CategoryText
	{
		get
		{
			var count = $"{Lines.Count} ligne(s) · ";
			// An unnamed section cannot create a category, so the user is asked to name it first.
			if (string.IsNullOrWhiteSpace(Name)) return count + "nommer la catégorie";
			return count + (TargetCategory is null
				? "catégorie à créer : " + Name
				: "catégorie existante");
		}
	}
}
