/*
 * Turns a Border into a tappable container: the constructor gives it 8-unit rounded corners and a
 * tap recognizer, and a tap runs Command with CommandParameter only when CanExecute for that
 * parameter returns true. Content, colours and stroke come from the ordinary Border properties.
 */
using System;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    /// <summary>
    /// A button control that acts like a Border but also serves as a button
    /// </summary>
    public class ContentButton : Border
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(ContentButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ContentButton), null);

        public System.Windows.Input.ICommand Command
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public ContentButton()
        {
            // Set default stroke shape with rounded corners
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
            {
                CornerRadius = 8
            };
            
            // Add tap gesture recognizer
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnTapped;
            GestureRecognizers.Add(tapGesture);
        }

        private void OnTapped(object sender, EventArgs e)
        {
            // Comparing with true treats a null Command and a false CanExecute alike, so neither
            // case executes anything.
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
