using SelvoLio.ViewModels;

using Brimera.ApplicationObjects;

namespace SelvoLio.Views;

/// <summary>
/// APad list view
/// </summary>
[XamlFilePath("Views\\Settings\\Machine\\Admin\\Pads\\PadListView.xaml")]
public partial class PadListView : ContentPage
{
    #region ctor
    /// <summary>
    /// ctor with view model
    /// </summary>
    /// <param name="viewModel">View model</param>
    public PadListView(PadListViewModel viewModel)
    {
        InitializeComponent();
        // Binding is set before loading so the view already observes the list as it fills.
        this.BindingContext = viewModel;
        // Loading starts in the constructor, not on appearing, so it runs once per page instance
        // and may begin before the page is shown.
        viewModel.Loaded();
    }
    #endregion

    #region Page events
    /// <inheritdoc/>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    #endregion
}
