using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views
{
    public partial class ChoiceOverlayView : ContentView
    {

        /// <summary>
        /// Propriété UI du nombre de colonnes des boutons de choix
        /// </summary>
        public int Span
        {
            get { return span_; }
            set
            {
                span_ = value;
                // Raising the change notification lets the bound GridItemsLayout relayout when the
                // column count changes.
                OnPropertyChanged();
            }
        }

        private int span_ = 1; // Nombre de colonnes du GridItemsLayout (1 ou 2 concrètement)

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ChoiceOverlayView"/>.
        /// </summary>
        public ChoiceOverlayView()
        {

            InitializeComponent();
            // The XAML binds Title, Message, SubMessage, Choices and Span on the view itself, so
            // the view must be its own binding context; the choice buttons instead reach
            // ChoiceSelectedCommand through the RootThis reference.
            BindingContext = this;
        }

        /// <summary>
        /// Gestion de la sélection
        /// </summary>
        /// <param name="choice"></param>
        [RelayCommand]
        public void ChoiceSelected(string? choice)
        {
            // The tapped button passes its Id, so the result carries that id rather than the
            // button text.
            Hide(new t_PromptChoice(index_, choice));
        }

    }
}
