using System.Runtime.CompilerServices;
using SelvoLio.Classes;
using SelvoLio.Classes.Impl.Services;
using SelvoLio.Classes.Impl.Services.Resources;
using SelvoLio.Views.Appointments.Dialogs;
using Brimera.Objects;
using Brimera.Objects.Customers;
using Brimera.Objects.Impl.Printing;
using Brimera.Objects.Impl.Printing.DeviceDrivers;
using Brimera.Objects.Impl.Printing.DeviceDrivers.Wincapsule;
using Brimera.Objects.Impl.Printing.Impl;
using Brimera.Objects.Impl.Weighing;
using Brimera.Objects.Impl.Weighing.Impl;
using Brimera.Objects.Refunds;
using Brimera.Objects.Sales;
using Brimera.Objects.Sales.Impl;
using RenriLia.Plus.ApiClient.BackOffice.RAS;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.Objects.Services;
using Brimera.Objects.Settings;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using WindowsFormDialog = SelvoLio.Classes.UI.WindowsFormDialog;
using SelvoLio.Services.UI;
using SelvoLio.ViewModels;
using SelvoLio.ViewModels.Appointments;

namespace SelvoLio.Views;

public partial class MultiTextItemsDialog : ContentPage
{
    /// <summary>
    /// Builds one group card; the caller sets its BindingContext to a group exposing
    /// DisplayedTextItems.
    /// </summary>
    private Border CreateTextItemsGroupView()
    {
        var container = new Border
        {
            Margin = new Thickness(4, 0, 4, 4),
            Padding = new Thickness(4),
            HorizontalOptions = LayoutOptions.Center,
            MaximumWidthRequest = 412,
            Stroke = Brush.Transparent
        };

        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(48)),
                new RowDefinition(GridLength.Star)
            }
        };

        var printButton = new Button
        {
            Margin = new Thickness(0, 2, 2, 2),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 48
        };
        Grid.SetRow(printButton, 0);
        // The command lives on the dialog's view model, not on the group;
        // FindAncestorBindingContext with level 1 walks up to the nearest ancestor whose
        // BindingContext is a MultiTextItemsDialogModel, so the card's own group context is
        // skipped.
        printButton.SetBinding(Button.CommandProperty,
            new Binding("PrintCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(MultiTextItemsDialogModel), 1)));
        // Binding "." passes the card's own BindingContext, the group, so PrintCommand knows which
        // group to print.
        printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
        printButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty,
            ImageSource.FromFile("imprimante_blanc.png"),
            ImageSource.FromFile("imprimante_blanc.png"));
        layout.Children.Add(printButton);

        var textItemsView = new CollectionView
        {
            Margin = new Thickness(0),
            ItemTemplate = FindDataTemplate("TextItemDataTemplate")
        };
        Grid.SetRow(textItemsView, 1);
        textItemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("DisplayedTextItems"));
        layout.Children.Add(textItemsView);

        container.Content = layout;
        return container;
    }

    private DataTemplate FindDataTemplate(string key)
    {
        // Looks in the page's resources first, then the application's; a page entry with the same
        // key wins over the application one.
        if (Resources.TryGetValue(key, out var value) || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
            return value as DataTemplate;
        return null;
    }
}
