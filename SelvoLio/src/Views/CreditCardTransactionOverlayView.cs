/*
 * Defines a MAUI content view whose layout comes from its compiled XAML, loaded in the
 * constructor.
 */
namespace SelvoLio.Views;
    
    [Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class CreditCardTransactionOverlayView : global::Microsoft.Maui.Controls.ContentView
    {
        public CreditCardTransactionOverlayView()
        {
            // Builds the XAML-declared elements, which are unavailable before this call returns.
            InitializeComponent();
        }
    }
