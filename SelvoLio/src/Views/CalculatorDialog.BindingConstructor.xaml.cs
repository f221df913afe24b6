/*
 * Connects the calculator page's named controls to a CalculatorDialogModel in code rather than in
 * XAML markup. Values such as title, message, display text and decimal separator use typed lambda
 * bindings. Commands are bound by property name through nameof. Every binding resolves against the
 * binding context, which is assigned at the end of the constructor.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class CalculatorDialog : ContentPage
    {
        /// <summary>
        /// Constructor for CalculatorDialog.
        /// </summary>
        public CalculatorDialog()
        {
            // This must run first because it creates the named controls used below; before it they
            // are null and the SetBinding calls would throw.
            this.InitializeComponent();
            // The page title and TitleLabel both read vm.Title, so the window title and the
            // visible heading always show the same text.
            this.SetBinding(TitleProperty, static (CalculatorDialogModel vm) => vm.Title);
            this.DialogBorder.SetBinding(View.VerticalOptionsProperty, static (CalculatorDialogModel vm) => vm.VerticalOptions);
            this.TitleLabel.SetBinding(Label.TextProperty, static (CalculatorDialogModel vm) => vm.Title);
            // Command bindings use a string path, checked at compile time only through nameof;
            // renaming the command without updating nameof breaks the build rather than failing
            // silently.
            this.IdentifyGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CalculatorDialogModel.DisplayViewModelNameCommand));
            this.CancelButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CancelCommand));
            this.MessageLabel.SetBinding(Label.TextProperty, static (CalculatorDialogModel vm) => vm.Message);
            // The converter hides MessageLabel when Message is null or empty, so an empty message
            // takes no space in the layout.
            this.MessageLabel.SetBinding(VisualElement.IsVisibleProperty, static (CalculatorDialogModel vm) => vm.Message, converter: new IsStringNotNullOrEmptyConverter());
            this.DisplayLabel.SetBinding(Label.TextProperty, static (CalculatorDialogModel vm) => vm.Value);
            this.BackSpaceButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.BackSpaceCharCommand));
            this.ClearButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.ClearCommand));
            // All digit, operator, parenthesis and decimal keys share CharCommand; the view model
            // tells them apart only by each button's CommandParameter, which this constructor sets
            // only for DecimalButton.
            this.ZeroButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.OneButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.TwoButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.ThreeButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.FourButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.FiveButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.SixButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.SevenButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.EightButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.NineButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.AddButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.SubtractButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.MultiplyButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.DivideButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.PercentButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.OpenParenthesisButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.CloseParenthesisButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            this.DecimalButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CharCommand));
            // The decimal key both sends and shows vm.DecimalSeparator, so if the view model
            // supplies "," the key reads "," and appends ",".
            this.DecimalButton.SetBinding(Button.CommandParameterProperty, static (CalculatorDialogModel vm) => vm.DecimalSeparator);
            this.DecimalButton.SetBinding(Button.TextProperty, static (CalculatorDialogModel vm) => vm.DecimalSeparator);
            this.EqualButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.CalculateCommand));
            this.ValidateButton.SetBinding(Button.CommandProperty, nameof(CalculatorDialogModel.ValidCommand));
            // Assigned after every SetBinding call so all the bindings above pick up their values
            // from this context at once.
            this.BindingContext = ViewModel;
        }

    }
}
