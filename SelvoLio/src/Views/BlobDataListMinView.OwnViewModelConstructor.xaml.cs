/*
 * Builds the page from its XAML, then binds it to a new view model that carries a Shell
 * back-navigation command, a name prefix and a keyword filter.
 */
using Brimera.SuperApp;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;
public partial class BlobDataListMinView : ContentPage
{
    public BlobDataListMinView()
    {
        InitializeComponent();

        this.BindingContext = new BlobDataListMinViewModel()
        {
            GoBackwardCommand = new AsyncRelayCommand(async () =>
            {
                // Awaiting the navigation keeps the AsyncRelayCommand running until the Shell
                // route change finishes.
                await Shell.Current.GoToAsync(RouteConstants.BackwardUrl);
            }),
            ViewModelNamePrefix = "WARENLISTE",
            KeywordFilter = NameBuilderQuery.ProductLastUsage,
        };
    }
}
