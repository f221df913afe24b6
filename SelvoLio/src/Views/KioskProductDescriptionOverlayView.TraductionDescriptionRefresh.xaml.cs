/*
 * Keeps a kiosk product overlay's allergen and preference data in step with its view model. The
 * constructor installs an allergen row template and refreshes on binding-context and visibility
 * changes. Each refresh takes Dul from the translated product or else the first stacked product,
 * starts combo loading, and prepares structured composition state when Dul is non-blank. Otherwise
 * it parses the composition text, or clears allergens and indicators when that text is empty.
 */
using System;
using System.Linq;
using SelvoLio.ViewModels;
using Brimera.Objects;
using Label = Microsoft.Maui.Controls.Label;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskProductDescriptionOverlayView : ContentView
{
    public KioskProductDescriptionOverlayView()
    {
        InitializeComponent();
        Resources["AllergenTemplate"] = CreateAllergenTemplate();
        this.PropertyChanged += KioskProductDescriptionOverlayView_PropertyChanged;
        this.BindingContextChanged += KioskProductDescriptionOverlayView_BindingContextChanged;
    }

    /// <summary>
    /// Each row built by this template shows an allergen's image beside its translated name, using
    /// typed lambda bindings.
    /// </summary>
    private static DataTemplate CreateAllergenTemplate()
    {
        return new DataTemplate(() =>
        {
            var icon = new Image();
            icon.SetBinding(Image.SourceProperty, static (Allergen allergen) => allergen.ImagePath);

            var name = new Label();
            name.SetBinding(Label.TextProperty, static (Allergen allergen) => allergen.TranslatedName);

            return new HorizontalStackLayout { Children = { icon, name } };
        });
    }

    private void KioskProductDescriptionOverlayView_BindingContextChanged(object? sender, EventArgs e)
    {
        RefreshDescriptionState();
    }

    private void KioskProductDescriptionOverlayView_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only IsVisible changes trigger a refresh, so the data is re-read each time the overlay
        // is shown or hidden.
        if (e.PropertyName is nameof(IsVisible))
        {
            RefreshDescriptionState();
        }
    }

    private void RefreshDescriptionState()
    {
        if (BindingContext is AdjectiveTraductionDialogModel model)
        {
            var dul = model.ProductTraduire?.Dul ?? model.Stack?.FirstOrDefault()?.Produit?.Dul;
            // The task is discarded, so the refresh goes on before combo compositions finish
            // loading.
            _ = model.LoadComboCompositionsAsync(dul);

            if (!TryCreateStructuredCompositionState(model, dul))
            {
                model.ResetStructuredCompositionState();

                var composition = model.ProductTraduire?.Composition ?? model.Stack?.FirstOrDefault()?.Produit?.Composition;
                if (!string.IsNullOrEmpty(composition))
                {
                    model.LoadAllergensFromComposition(composition);
                    model.LoadPreferenceIndicatorsFromComposition(composition);
                }
                else
                {
                    model.ClearAllergens();
                    model.ClearPreferenceIndicators();
                }
            }

            return;
        }
    }

    private bool TryCreateStructuredCompositionState(AdjectiveTraductionDialogModel model, string? dul)
    {
        if (string.IsNullOrWhiteSpace(dul))
        {
            return false;
        }

        model.TryPrepareStructuredCompositionState(dul);
        // Returns true for any non-blank Dul, whatever the model's call does, so the text fallback
        // is skipped.
        return true;
    }

    private async void Button_Closed(object sender, EventArgs e)
    {
        if (BindingContext is AdjectiveTraductionDialogModel model)
        {
            await model.CloseDialog();
        }
    }
}
