/*
 * Picks a phone or tablet template from page resources by device idiom, builds its view into the
 * dynamic content area, and rebuilds it on display changes.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using SelvoLio.ViewModels;
using Brimera.Objects;

namespace SelvoLio.Views;

public partial class UserListView : ContentPage
{

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
    }

    private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        UpdateContentView();
    }

    private void UpdateContentView()
    {
        DataTemplate template;

        // Idiom, not display size, chooses the template, so rotation only rebuilds the same
        // template.
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            template = (DataTemplate)Resources["UserListViewModelPhoneTemplate"];
        }
        else
        {
            template = (DataTemplate)Resources["UserListViewModelTabletTemplate"];
        }

        // A non-View result leaves the current content unchanged.
        View view = template.CreateContent() as View;

        if (view != null)
        {
            view.BindingContext = BindingContext;
            DynamicContentView.Content = view;
        }
    }
}
