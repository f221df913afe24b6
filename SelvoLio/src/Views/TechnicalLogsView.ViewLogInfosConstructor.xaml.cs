/*
 * Shows one log entry: the constructor loads the layout, sets the title, hides the Shell tab bar
 * and binds a view model built from the given data.
 */
using Brimera.CarreWebComponents.Services;

namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
    public TechnicalLogsView( ViewLogInfos argLogData ) : base()
    {
        InitializeComponent();

        Title = "View Log";
        Shell.SetTabBarIsVisible( this , false );

        VM_ViewLog viewLogViewModel = new VM_ViewLog( argLogData );

        BindingContext = viewLogViewModel;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so only this unawaited pop navigates
        // back.
        _ = Shell.Current.Navigation.PopAsync();
        return true;
    }

    private Style CreateBoxViewStyle()
    {
        Style boxViewStyle = new Style( typeof( BoxView ) );

        boxViewStyle.Setters.Add( new Setter
        {
            Property = BoxView.ColorProperty ,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // The colour changes with the light or dark theme and is read from the page's
                // resources.
                Light = (Color)Resources["Gray950"] ,
                Dark = (Color)Resources["Gray200"]
            })
        } );

        return boxViewStyle;
    }
}
