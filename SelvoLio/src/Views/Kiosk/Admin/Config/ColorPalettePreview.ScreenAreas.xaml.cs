/*
 * Builds, in the constructor, a fixed 200 by 200 mock-up of the kiosk screen whose areas take
 * their colors from currentColorPalette. It first registers eight gray-scale colors as named
 * resources, along with a Grid style. It then fills a three-row, three-column grid with six
 * labelled panels: header, summary, side menu, sidebar, and left and right areas. Each panel is
 * colored by passing a palette value and one of those grays to a single StringToColorConverter.
 * The palette must already be set when the constructor body runs, since it is read here.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Converters;
using SelvoLio.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Kiosk.Admin.Config
{
    public partial class ColorPalettePreview : ContentView
    {
        public ColorPalettePreview()
        {
            Color white = Color.FromRgb(248, 248, 248); // F8F8F8
            Color black = Color.FromRgb(20, 20, 20);    // 141414
            Color gray  = Color.FromRgb(172, 172, 172); // ACACAC
            Color gray2 = Color.FromRgb(64, 64, 64);    // 404040
            Color dark  = Color.FromRgb(33, 33, 33);    // 212121
            Color pureWhite = Colors.White;
            Color silver = Color.FromRgb(200, 200, 200); // C8C8C8
            Color lightGray = Color.FromRgb(110, 110, 110); // 6E6E6E

            Resources.Add("White", white);
            Resources.Add("Black", black);
            Resources.Add("Gray", gray);
            Resources.Add("Gray2", gray2);
            Resources.Add("Dark", dark);
            Resources.Add("PureWhite", pureWhite);
            Resources.Add("Silver", silver);
            Resources.Add("LightGray", lightGray);

            // Having no key, this style is implicit and applies to every Grid inside this view,
            // rootGrid included. Values set directly on an element win over style setters, so
            // rootGrid keeps its margin of 5, while its padding and both spacings come out as 0
            // and the panels sit flush against each other.
            Style gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter() { Property = View.MarginProperty, Value = new Thickness(0) });
            gridStyle.Setters.Add(new Setter() { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
            gridStyle.Setters.Add(new Setter() { Property = Grid.ColumnSpacingProperty, Value = 0d });
            gridStyle.Setters.Add(new Setter() { Property = Grid.RowSpacingProperty, Value = 0d });
            Resources.Add(gridStyle);

            Grid rootGrid = new Grid()
            {
                BackgroundColor = lightGray,
                Margin = new Thickness(5),
                WidthRequest = 200,
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // The Auto rows take the measured height of their panel, the label plus 5 above and 5
            // below, and the star row gets whatever is left of the 200-unit height.
            rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));                // Header
            rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));                // Área de contenido (*)
            rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));                // Footer
            // These absolute widths add up to 65 + 22.5 + 22.5 = 110 against the width request of
            // 200, and they do not grow or shrink with the label text.
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(65)));      // Sidebar
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(22.5)));    // Izquierda
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(22.5)));    // Derecha

            // One converter instance serves every color lookup below; each call pairs a palette
            // string with one of the grays defined above.
            StringToColorConverter colorConverter = new StringToColorConverter();

            var headerStack = new VerticalStackLayout() { BackgroundColor = colorConverter.ConvertFrom(currentColorPalette.HeaderBackgroundColor, gray2), Padding = new Thickness(10,5,10,5)};
            headerStack.Add(new Label()
            {
                Text = "Header",
                FontSize = 10,
                TextColor = colorConverter.ConvertFrom(currentColorPalette.HeaderTextColor, white)
            });
            // With no row or column set, this panel starts in row 0, column 0 and spans all three columns.
            Grid.SetColumnSpan(headerStack, 3);
            rootGrid.Add(headerStack);

            var summaryStack = new VerticalStackLayout() {BackgroundColor = colorConverter.ConvertFrom(currentColorPalette.SummaryBackgroundColor, gray) , Padding = new Thickness(10,5,10,5) };
            summaryStack.Add(new Label()
            {
                Text = "Summary",
                FontSize = 10,
                TextColor = colorConverter.ConvertFrom(currentColorPalette.SummaryTextColor, black)
            });
            // Row 2 is the bottom Auto row, so the summary forms a footer strip across all three
            // columns.
            Grid.SetRow(summaryStack , 2);
            Grid.SetColumnSpan(summaryStack , 3);
            rootGrid.Children.Add(summaryStack);

            var sideButtonMenuStack = new VerticalStackLayout()
            {
                BackgroundColor = colorConverter.ConvertFrom(currentColorPalette.SideButtonMenuBackground, black),
                Padding = new Thickness(10, 5, 10, 5)
            };
            sideButtonMenuStack.Add(new Label()
            {
                Text =  "Side Left Menu",
                FontSize = 10,
                TextColor = colorConverter.ConvertFrom(currentColorPalette.SideButtonMenuTextColor, white)
            });
            // Spanning all three rows in column 0, this panel overlaps the column-0 parts of the
            // header, the sidebar and the summary. A Grid draws later children over earlier ones,
            // so it covers the header and summary there, while the sidebar added next covers it in
            // the middle row. Reordering these Add calls changes which colors show.
            Grid.SetRow(sideButtonMenuStack , 0);
            Grid.SetColumn(sideButtonMenuStack , 0);
            Grid.SetRowSpan(sideButtonMenuStack , 3);
            rootGrid.Children.Add(sideButtonMenuStack);

            var sidebarSectionStack = new VerticalStackLayout()
            {
                BackgroundColor = colorConverter.ConvertFrom(currentColorPalette.IdleSidebarBackground, gray),
                Padding = new Thickness(10,5,10,5)
            };
            sidebarSectionStack.Add(new Label()
            {
                Text =  "Sidebar",
                FontSize = 10,
                TextColor = colorConverter.ConvertFrom(currentColorPalette.IdleSidebarTextColor, black)
            });
            // Row 1, column 0 is the star-height cell of the 65-wide column, which the side menu
            // already spans.
            Grid.SetRow(sidebarSectionStack , 1);
            Grid.SetColumn(sidebarSectionStack , 0);
            rootGrid.Children.Add(sidebarSectionStack);

            var previewStack = new VerticalStackLayout()
            {
                BackgroundColor = colorConverter.ConvertFrom(currentColorPalette.IdleLeftBackground, gray),
                Padding = new Thickness(10,5,10,5)
            };
            previewStack.Add(new Label()
            {
                Text = "Left Background",
                FontSize = 10,
                TextColor = colorConverter.ConvertFrom(currentColorPalette.IdleLeftTextColor, black)
            });
            // The left and right panels fill the two 22.5-wide columns of the middle row; with 10
            // of padding on each side, 22.5 - 10 - 10 leaves 2.5 units of width for the label.
            Grid.SetRow(previewStack , 1);
            Grid.SetColumn(previewStack , 1);
            rootGrid.Children.Add(previewStack);

            var rightPanelStack = new VerticalStackLayout()
            {
                BackgroundColor = colorConverter.ConvertFrom(currentColorPalette.IdleRightBackground, gray),
                Padding = new Thickness(10,5,10,5)
            };
            rightPanelStack.Add(new Label()
            {
                Text = "Right Background",
                FontSize = 10,
                TextColor = colorConverter.ConvertFrom(currentColorPalette.IdleRightTextColor, black)
            });
            Grid.SetRow(rightPanelStack , 1);
            Grid.SetColumn(rightPanelStack , 2);
            rootGrid.Children.Add(rightPanelStack);

            // Assigning Content last hands the fully assembled grid to the view in one step.
            Content = rootGrid;
        }
    }
}
