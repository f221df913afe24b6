/*
 * Builds a phone entry page around a view model and reformats the typed number on each keystroke.
 * The constructor hands the caller's callback to the view model, calls its Loaded method, builds
 * the page and then sets the view model as binding context. On each text change the handler keeps
 * digits and '+', picks a grouping from the first three characters and writes the spaced result
 * back to the field.
 */
using System;
using System.Linq;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;

namespace SelvoLio.Views;

public partial class PhoneInputDialog : ContentPage
{
    public PhoneInputDialog(PhoneInputDialogModel viewModel, Action<bool?, string> callback)
    {
        // The view model gets the callback and runs Loaded before the page is built and bound, so
        // bindings first read it after that call.
        viewModel.Callback = callback;
        viewModel.Loaded();
        InitializeComponent(); 
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing(); 
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void EntryCustomerPhone_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Garder uniquement les chiffres et le "+"
        var digitsOnly = new string(e.NewTextValue.Where(c => char.IsDigit(c) || c == '+').ToArray());

        if (digitsOnly.Length > 0)
        {
            string formatted = digitsOnly;

            // Déterminer l’indicatif pour appliquer le bon formatage
            var indicatif = digitsOnly.Length > 3 ? digitsOnly.Substring(0, 3) : digitsOnly;

            switch (indicatif)
            {
                case "+33": // France
                    // Each later insert index adds one for every space already inserted, which is
                    // why the positions grow by three for two-digit groups.
                    if (digitsOnly.Length > 3)
                        formatted = digitsOnly.Insert(3, " ");
                    if (digitsOnly.Length > 5)
                        formatted = formatted.Insert(6, " ");
                    if (digitsOnly.Length > 7)
                        formatted = formatted.Insert(9, " ");
                    if (digitsOnly.Length > 9)
                        formatted = formatted.Insert(12, " ");
                    if (digitsOnly.Length > 11)
                        formatted = formatted.Insert(15, " ");
                    break;

                case "+49": // Allemagne
                    if (digitsOnly.Length > 3)
                        formatted = digitsOnly.Insert(3, " ");
                    if (digitsOnly.Length > 6)
                        formatted = formatted.Insert(7, " ");
                    break;

                case "+44": // Angleterre
                    if (digitsOnly.Length > 3)
                        formatted = digitsOnly.Insert(3, " ");
                    if (digitsOnly.Length > 7)
                        formatted = formatted.Insert(8, " ");
                    break;

                case "+81": // Japon
                    if (digitsOnly.Length > 3)
                        formatted = digitsOnly.Insert(3, " ");
                    if (digitsOnly.Length > 5)
                        formatted = formatted.Insert(6, "-");
                    if (digitsOnly.Length > 10)
                        formatted = formatted.Insert(11, "-");
                    break;

                case "+86": // Chine
                    if (digitsOnly.Length > 3)
                        formatted = digitsOnly.Insert(3, " ");
                    if (digitsOnly.Length > 6)
                        formatted = formatted.Insert(7, " ");
                    break;

                default:
                    // Formatage générique pour les autres pays
                    if (digitsOnly.Length > 2)
                        formatted = digitsOnly.Insert(2, " ");
                    if (digitsOnly.Length > 4)
                        formatted = formatted.Insert(5, " ");
                    if (digitsOnly.Length > 6)
                        formatted = formatted.Insert(8, " ");
                    if (digitsOnly.Length > 8)
                        formatted = formatted.Insert(11, " ");
                    break;
            }

            // Mettre à jour le champ si le texte a changé
            if (sender is Entry entry && entry.Text != formatted)
            {
                entry.Text = formatted;
            }
        }
    }
}
