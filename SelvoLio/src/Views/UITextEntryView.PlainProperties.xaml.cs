/*
 * Declares plain auto-properties on the view with no backing bindable property, so setting them
 * raises no change notification.
 */
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace SelvoLio.Views
{
    public partial class UITextEntryView : ContentView
    {
        public string LabelText { get; set; }

        /// <summary>
        /// Each command pairs with the parameter property declared just below it.
        /// </summary>
        public ICommand KeyboardCommand { get; set; }
        public object KeyboardCommandParameter { get; set; }

        public ICommand ResetCommand { get; set; }
        public object ResetCommandParameter { get; set; }

        public FontAttributes FontAttributes { get; set; }
    }
}
