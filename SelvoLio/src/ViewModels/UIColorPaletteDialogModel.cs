/*
 * A view model for a dialog that edits a color palette. It shows each palette color as a bindable
 * row, lets the user pick colors one at a time, and can overwrite every color from a predefined
 * template after a confirmation. PaletteColorRow reads and writes one ColorPalette property by
 * reflection. It also relays the palette's PropertyChanged events, so rows refresh after edits
 * from the row itself, from SelectColor or from a template. Choosing a template name only fills a
 * preview palette. Nothing is written to the palette until the confirmation dialog returns a
 * result other than false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects.UIConfig;

using SelvoLio.Views;
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
	public partial class PaletteColorRow : ObservableObject
	{
		public string Label { get; }
		public string Description { get; }
		public string PropertyName { get; }

		/// <summary>Couleur affichée en preview, lue et écrite sur le ColorPalette.</summary>
		public string Color
		{
			// propertyName must name a public ColorPalette property; otherwise _Property is null
			// and both accessors throw.
			get => _Property.GetValue(_Palette) as string;
			set { _Property.SetValue(_Palette, value); OnPropertyChanged(nameof(Color)); }
		}

		/// <summary>Couleur du backdrop pour cette propriété (OnSurface → Surface, etc.).
		/// Permet de voir la vraie lisibilité texte/backdrop plutôt que toujours sur fond blanc.</summary>
		public string BackdropColor
		{
			// Falls back to white when no backdrop was given or the backdrop value is null. For
			// example, the Primary row previews on white, while the OnPrimary row previews on the
			// current Primary color.
			get => _BackdropProperty == null ? "#FFFFFF" : _BackdropProperty.GetValue(_Palette) as string ?? "#FFFFFF";
		}

		private readonly ColorPalette _Palette;
		private readonly System.Reflection.PropertyInfo _Property;
		private readonly System.Reflection.PropertyInfo _BackdropProperty;

		/// <summary>
		/// backdropPropertyName pairs a text color with the color it is drawn on.
		/// </summary>
		public PaletteColorRow(ColorPalette palette, string label, string description, string propertyName, string backdropPropertyName = null)
		{
			_Palette = palette;
			_Property = typeof(ColorPalette).GetProperty(propertyName);
			_BackdropProperty = backdropPropertyName != null ? typeof(ColorPalette).GetProperty(backdropPropertyName) : null;
			Label = label;
			Description = description;
			PropertyName = propertyName;

			// The handler captures this row, so the palette keeps every row alive for as long as
			// the palette lives. It forwards only the notifications whose name matches this row's
			// color or backdrop property.
			palette.PropertyChanged += (_, e) =>
			{
				if (e.PropertyName == PropertyName) OnPropertyChanged(nameof(Color));
				if (e.PropertyName == backdropPropertyName) OnPropertyChanged(nameof(BackdropColor));
			};
		}
	}

	public partial class UIColorPaletteDialogModel : BaseBusinessDialogViewModel
	{
		[ObservableProperty]
		public partial string Title { get; set; }

		[ObservableProperty]
		public partial bool AllowManualColorEdit { get; set; }

		[ObservableProperty]
		public partial ColorPalette ColorPalette { get; set; }

		[ObservableProperty]
		public partial string SelectedTemplateName { get; set; }

		/// <summary>Palette prévisualisée quand un template est sélectionné dans la combobox</summary>
		[ObservableProperty]
		public partial ColorPalette TemplatePreviewPalette { get; set; }

		/// <summary>Lignes de couleurs pré-parées pour binder chaque ligne à sa propriété sur `ColorPalette`.</summary>
		public IReadOnlyList<PaletteColorRow> ColorRows { get; }

		/// <summary>
		/// Called on each change of SelectedTemplateName. A null or empty name clears the preview
		/// instead of looking up a template.
		/// </summary>
		partial void OnSelectedTemplateNameChanged(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				TemplatePreviewPalette = null;
				return;
			}
			TemplatePreviewPalette = ColorPalette.GetPredefined(value);
		}

		public UIColorPaletteDialogModel(ViewModelService viewModelService, string title, ColorPalette colorPalette, Action<bool?> callback, bool allowManualColorEdit = true)
			: base(viewModelService)
		{
			Title = title;
			ColorPalette = colorPalette;
			Callback = callback;
			AllowManualColorEdit = allowManualColorEdit;
			// Every row is bound to the colorPalette argument, so the rows keep pointing at this
			// instance even if the ColorPalette property is later replaced. Only the last four
			// rows pass a backdrop.
			ColorRows = new List<PaletteColorRow>
			{
				new PaletteColorRow(colorPalette, "Primaire",      "Boutons principaux, titres",        nameof(colorPalette.Primary)),
				new PaletteColorRow(colorPalette, "Secondaire",    "Actions secondaires",               nameof(colorPalette.Secondary)),
				new PaletteColorRow(colorPalette, "Arrière-plan",  "Fond de page",                      nameof(colorPalette.Background)),
				new PaletteColorRow(colorPalette, "Surface",       "Cartes, modales",                   nameof(colorPalette.Surface)),
				new PaletteColorRow(colorPalette, "Succès",        "Validations",                       nameof(colorPalette.Success)),
				new PaletteColorRow(colorPalette, "Danger",        "Erreurs, suppressions",             nameof(colorPalette.Danger)),
				new PaletteColorRow(colorPalette, "Avertissement", "Alertes, stock faible",             nameof(colorPalette.Warning)),
				new PaletteColorRow(colorPalette, "Information",   "Aide, messages informatifs",        nameof(colorPalette.Info)),
				new PaletteColorRow(colorPalette, "Texte sur Primaire",     "Texte sur boutons Primary",   nameof(colorPalette.OnPrimary),    nameof(colorPalette.Primary)),
				new PaletteColorRow(colorPalette, "Texte sur Secondaire",   "Texte sur boutons Secondary", nameof(colorPalette.OnSecondary),  nameof(colorPalette.Secondary)),
				new PaletteColorRow(colorPalette, "Texte sur Surface",      "Texte sur cartes, modales",   nameof(colorPalette.OnSurface),    nameof(colorPalette.Surface)),
				new PaletteColorRow(colorPalette, "Texte sur Arrière-plan", "Texte sur fond de page",      nameof(colorPalette.OnBackground), nameof(colorPalette.Background)),
			};
		}

		/// <summary>
		/// GoBackward invokes this with true after the dialog has closed.
		/// </summary>
		public Action<bool?> Callback { get; set; }

		[RelayCommand]
		private async Task ApplyPaletteTemplate()
		{
			if (string.IsNullOrEmpty(SelectedTemplateName)) return;

			await ViewModelService.ShowConfirmDialog(
				"Confirmation",
				$"Voulez-vous appliquer la palette '{SelectedTemplateName}' ?\n\nToutes les couleurs actuelles seront remplacées.",
				null,
				"Annuler",
				"Appliquer",
				async (dialogResult) =>
				{
					// Only an explicit false cancels; a null result still applies the template.
					if (dialogResult == false) return;

					// The template is looked up again rather than taken from
					// TemplatePreviewPalette. Its values are copied field by field into the
					// existing palette, so the rows bound to that instance and their event
					// subscriptions keep working.
					var templatePalette = ColorPalette.GetPredefined(SelectedTemplateName);
					ColorPalette.Name = templatePalette.Name;
					ColorPalette.Primary = templatePalette.Primary;
					ColorPalette.Secondary = templatePalette.Secondary;
					ColorPalette.Background = templatePalette.Background;
					ColorPalette.Surface = templatePalette.Surface;
					ColorPalette.Success = templatePalette.Success;
					ColorPalette.Danger = templatePalette.Danger;
					ColorPalette.Warning = templatePalette.Warning;
					ColorPalette.Info = templatePalette.Info;
					ColorPalette.OnPrimary = templatePalette.OnPrimary;
					ColorPalette.OnSecondary = templatePalette.OnSecondary;
					ColorPalette.OnSurface = templatePalette.OnSurface;
					ColorPalette.OnBackground = templatePalette.OnBackground;

					// The toast reads SelectedTemplateName before the next line clears it.
					await ViewModelService.ShowToastAsync($"Palette '{SelectedTemplateName}' appliquée");
					SelectedTemplateName = null;
					TemplatePreviewPalette = null;
				});
		}

		[RelayCommand]
		private async Task SelectColor(string propertyName)
		{
			// When manual editing is disabled, the command does nothing.
			if (!AllowManualColorEdit) return;

			// This is null for an unknown property name or an unset color, and the picker then
			// starts from opaque white.
			var currentColor = GetColorValue(propertyName);

			await ViewModelService.ShowColorSelectDialog(
				$"Couleur {propertyName}",
				currentColor ?? "#FFFFFFFF",
				(dialogResult, color) =>
				{
					// The palette is written only for a confirmed, non-blank color.
					if (dialogResult && !string.IsNullOrWhiteSpace(color))
					{
						SetColorValue(propertyName, color);
					}
				}, ColorPalette);
		}

		/// <summary>
		/// Builds the picker view model without showing it. Nothing is written back here, so the
		/// caller must apply the chosen color.
		/// </summary>
		public ColorSelectDialogModel CreateColorPicker(string propertyName, string title)
		{
			var currentColor = GetColorValue(propertyName);
			return new ColorSelectDialogModel(ViewModelService, title, currentColor ?? "#FFFFFFFF", ColorPalette);
		}

		private string GetColorValue(string propertyName)
		{
			// The ?. operators make an unknown property name yield null here, and make
			// SetColorValue do nothing.
			var prop = ColorPalette.GetType().GetProperty(propertyName);
			return prop?.GetValue(ColorPalette) as string;
		}

		private void SetColorValue(string propertyName, string color)
		{
			var prop = ColorPalette.GetType().GetProperty(propertyName);
			prop?.SetValue(ColorPalette, color);
		}

		[RelayCommand]
		private async Task GoBackward()
		{
			// The dialog closes first, then the callback reports true.
			await ViewModelService.CloseDialogAsync();
			Callback?.Invoke(true);
		}
	}
}
