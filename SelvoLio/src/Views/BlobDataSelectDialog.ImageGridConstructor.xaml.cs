/*
 * Builds this dialog's whole visual tree in code with CommunityToolkit markup extensions instead
 * of XAML, binding each control by property name to the page's binding context. The constructor
 * stores the supplied context and then installs the tree that GetScrollView returns. Commands, the
 * keyword filter, the edit-mode flag and the busy state all live on that context. The item grid
 * takes its rows from FilteredItems, and each row's bindings resolve against a single item.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using CommunityToolkit.Maui.Markup;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{
    /// <summary>
    /// Returns a new tree each time it is called, and the controls in it hold no state of their
    /// own. The binding paths are plain strings taken from nameof, so they resolve at runtime
    /// against whatever object is the BindingContext, and renaming a property breaks the binding
    /// silently.
    /// </summary>
    ScrollView GetScrollView()
    {
        // The root StackLayout lays out its children vertically in this order: back button, name
        // row, search row, item grid, options row, busy spinner and busy message.
        return new ScrollView { Content = new StackLayout { Children = {

            new Button
            {
                MinimumWidthRequest = 120,
                ImageSource = "arrowback.png"
            }.Bind(Button.CommandProperty, nameof(BlobDataSelectDialogModel.GoBackwardCommand)),

            new HorizontalStackLayout
            {
                Spacing = 12,
                Children =
                {
                    new Button
                    {
                        // This button shows ViewModelName as its text, with the literal "<null>"
                        // when that value is null. Its parent row appears only while
                        // IsViewModelNameVisible is true.
                        MinimumWidthRequest = 120,
                        ImageSource = "arrowback.png"
                    }.Bind(Button.TextProperty, nameof(BlobDataSelectDialogModel.ViewModelName), targetNullValue: "<null>")
                     .Bind(Button.CommandProperty, nameof(BlobDataSelectDialogModel.DisplayViewModelNameCommand))
                }
            }.Bind(IsVisibleProperty, nameof(BlobDataSelectDialogModel.IsViewModelNameVisible)),

            new Grid
            {
                ColumnDefinitions = Columns.Define(GridLength.Star, GridLength.Auto),
                Children =
                {
                    new ImageButton
                    {
                        // The search row is two columns, and the star column gives the SearchBar
                        // all the width left over. For example, the auto column measures about 28
                        // units: this 24-unit button plus 2 units of margin on each side.
                        HeightRequest = 24,
                        WidthRequest = 24,
                        Source = ImageSource.FromFile("dropdown.png"),
                        Margin = new Thickness(2, 4, 2, 4)
                    }.Column(1)
                     .Bind(ImageButton.CommandProperty, nameof(BlobDataSelectDialogModel.OptionsCommand)),

                    new SearchBar()
                        .Column(0)
                        .TextColor(Colors.White)
                        .CenterVertical()
                        .Bind(SearchBar.SearchCommandProperty, nameof(BlobDataSelectDialogModel.SelectKeywordCommand))
                        .Bind(SearchBar.TextProperty, nameof(BlobDataSelectDialogModel.KeywordFilter))
                }
            },

            new CollectionView
            {
                ItemsLayout = new GridItemsLayout(3, ItemsLayoutOrientation.Vertical)
                {
                    VerticalItemSpacing = 12,
                    HorizontalItemSpacing = 12
                },
                ItemTemplate = new DataTemplate(() => new StackLayout
                {
                    WidthRequest = 280,
                    Spacing = 2,
                    Margin = new Thickness(8),
                    Children =
                    {
                        new Image().Bind(Image.SourceProperty, nameof(BlobDataLine.PreviewPath), BindingMode.OneWay),

                        new Grid
                        {
                            ColumnDefinitions = Columns.Define(GridLength.Star, GridLength.Auto),
                            Children =
                            {
                                new Label().FontSize(16).Bold().TextColor(Colors.White).CenterVertical()
                                    .Bind(Label.TextProperty, nameof(BlobDataLine.KeywordsPretty), BindingMode.OneWay)
                                    .Column(0),

                                new ImageButton { HeightRequest = 40, WidthRequest = 40, Padding = new Thickness(2) }
                                    .Bind(IsVisibleProperty, nameof(BlobDataLine.DataVersionAttention), BindingMode.OneWay)
                                    .Bind(ImageButton.SourceProperty, nameof(BlobDataLine.DataVersionAttentionImage), BindingMode.OneWay)
                                    .Column(1)
                            }
                        }
                    }
                }.Top())
            }.Bind(ItemsView.ItemsSourceProperty, nameof(BlobDataSelectDialogModel.FilteredItems)),

            new HorizontalStackLayout
            {
                Spacing = 8,
                Children =
                {
                    new ImageButton
                    {
                        // OptionsCommand is also bound to the dropdown button in the search row,
                        // so both buttons run the same command. This whole row shows only while
                        // OptionsVisible is true.
                        Source = "centertransparent.png",
                        HeightRequest = 48,
                        WidthRequest = 48
                    }.Bind(ImageButton.CommandProperty, nameof(BlobDataSelectDialogModel.OptionsCommand)),

                    new ImageButton
                    {
                        BackgroundColor = Colors.DarkGray,
                        BorderColor = Colors.Transparent,
                        BorderWidth = 0,
                        HeightRequest = 24,
                        WidthRequest = 24,
                        Padding = new Thickness(2),
                        Source = ImageSource.FromFile("forceimportationarrow.png")
                    }.Bind(ImageButton.CommandProperty, nameof(BlobDataSelectDialogModel.ForceDownloadImageCommand)),

                    new CheckBox().CenterVertical()
                        .Bind(CheckBox.IsCheckedProperty, nameof(BlobDataSelectDialogModel.IsEditionMode))
                }
            }.Center()
             .Bind(IsVisibleProperty, nameof(BlobDataSelectDialogModel.OptionsVisible)),

            new ActivityIndicator()
                .Bind(ActivityIndicator.IsRunningProperty, nameof(BlobDataSelectDialogModel.IsBusy))
                .Bind(IsVisibleProperty, nameof(BlobDataSelectDialogModel.IsBusy), BindingMode.OneWay),

            new Label()
                .Center()
                .TextColor(Colors.White)
                .Bind(Label.TextProperty, nameof(BlobDataSelectDialogModel.BusyMessage))
                .Bind(IsVisibleProperty, nameof(BlobDataSelectDialogModel.IsBusy), BindingMode.OneWay)

        }}};
    }

    /// <summary>
    /// The context is typed as object, so any object can be passed, and bindings whose path it
    /// lacks simply leave their controls at default values. Items in the grid are laid out three
    /// per row, with 12 units between columns, so a row of three 280-wide cells requests about 864
    /// units.
    /// </summary>
    public BlobDataSelectDialog(object bindingContext)
    {
        // Child controls inherit this context through the visual tree, while the item template's
        // controls get each item from FilteredItems instead.
        this.BindingContext = bindingContext;
        // A new ScrollView replaces the page content every time the constructor runs.
        Content = GetScrollView();
    }
}
