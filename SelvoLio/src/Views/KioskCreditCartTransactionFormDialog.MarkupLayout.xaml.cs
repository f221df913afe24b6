/*
 * Builds, in C# with the CommunityToolkit.Maui.Markup helpers, the page shown while a kiosk card
 * payment runs: a header strip with status text and action buttons, and a body with
 * validation-mode buttons and a trace list. Each dynamic part is bound to a property or command of
 * CreditCartTransactionFormDialogModel and resolved against the page's BindingContext, which this
 * constructor does not assign. Several controls share the same grid cell, so the view model's
 * boolean flags decide which one shows. The page holds no state of its own and handles no events;
 * behaviour lives in the bound commands.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using SelvoLio.Common.Enums;
using SelvoLio.Views.Settings.Tpe;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
namespace SelvoLio.Views;

using SelvoLio.Common;
using SelvoLio.Common.Aspects;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

public partial class KioskCreditCartTransactionFormDialog : ContentPage
{

    /// <summary>
    /// Creates the whole visual tree in one object-initializer expression and assigns it to
    /// Content. Binding paths are written with nameof on CreditCartTransactionFormDialogModel, so
    /// renaming a property there breaks the build here instead of silently leaving a control
    /// unbound. The names are still resolved at runtime against whatever BindingContext the page is
    /// given.
    /// </summary>
    public KioskCreditCartTransactionFormDialog()
    {
        // The outer grid has a fixed 50-unit header row, a fixed 160-unit footer row and a star
        // body row that takes the rest. For example, on an 800-unit-high page the body gets 800 −
        // 50 − 160 = 590. Children listed later in a Grid are drawn above earlier ones in the same
        // cell, and the body grids below rely on that because they are stacked on the same rows.
        Content = new Grid
        {
            RowDefinitions = Rows.Define(
                (Row.Header, 50),
                (Row.BodyMin, Star),
                (Row.Footer, 160)),

            ColumnDefinitions = Columns.Define(
                (Column.Left, Star),
                (Column.Right, Star)),

            Children =
            {
                // ================= HEADER =================
                new Grid
                {
                    // The header's six star columns split its width 1:1:3:2:2:2, which is 11
                    // parts. With the padding removing 2 on the left and 10 on the right, a
                    // 1100-unit-wide page leaves 1088. Each part is then about 98.9, so columns 0
                    // and 1 are about 99 wide, column 2 about 297, and columns 3 to 5, which hold
                    // the return, print and payment buttons, about 198 each.
                    Padding = new Thickness(2, 2,10,2),
                    ColumnDefinitions = Columns.Define(
                        new GridLength(1, GridUnitType.Star),
                        new GridLength(1, GridUnitType.Star),
                        new GridLength(3, GridUnitType.Star),
                        new GridLength(2, GridUnitType.Star),
                        new GridLength(2, GridUnitType.Star),
                        new GridLength(2, GridUnitType.Star)),
                    Children =
                    {

                        new Label
                        {
                            // The 40-unit left margin moves the Status heading in from the
                            // header's left edge. The status value label further down spans
                            // columns 0 to 2 and is centred over the same area. The RowSpan calls
                            // on these header children have no effect on sizing, because the
                            // header grid defines no rows of its own.
                            Margin = new Thickness(40, 0, 0, 0),
                            FontFamily = Styles.FontFamilyBold,
                            Text = "Status",
                            VerticalOptions=LayoutOptions.Center,
                            FontSize=18,
                        }.Column(0).RowSpan(2),
                        new Label
                        {
                            FontFamily = Styles.FontFamilyBold,
                            Text = "Type",
                            VerticalOptions=LayoutOptions.Center,
                            FontSize=18
                        }.Column(1).RowSpan(2),
                        new Label
                        { Margin = new Thickness(20,0,0,0),
                            FontFamily = Styles.FontFamilyBold,
                            Text = "Montant à payer",IsVisible=false,
                            VerticalOptions=LayoutOptions.Center,
                            FontSize=18,
                            VerticalTextAlignment=TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                        }.Column(2).ColumnSpan(2).RowSpan(2),
                        new Label
                        {
                            FontFamily = Styles.FontFamilyBold,
                            VerticalOptions=LayoutOptions.Center,
                            FontSize=18
                        }.Column(2).RowSpan(2).Bind(Label.TextProperty,nameof(CreditCartTransactionFormDialogModel.PaymentType)),
                        new ImageButton { VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                CornerRadius=0,
                                Padding=0,
                                Source = "shopping_cart.svg",
                                Aspect = Aspect.Fill,
                                BackgroundColor = Color.FromHex(Constants.ButtonPrimaryColorBack)}.Column(5).RowSpan(2).Bind(ImageButton.CommandProperty,nameof(CreditCartTransactionFormDialogModel.PaymentCommand)).Bind(ImageButton.IsVisibleProperty,nameof(CreditCartTransactionFormDialogModel.PaymentAvailable)),
                        new ImageButton { VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                CornerRadius=0,
                                Padding=0,
                                IsVisible=true,
                                Source = "carr_no_print.svg",
                                Aspect = Aspect.Fill,
                                BackgroundColor = Color.FromHex(Constants.ButtonPrimaryColorBack)}.Column(4).RowSpan(2).Bind(ImageButton.CommandProperty,nameof(CreditCartTransactionFormDialogModel.PrintCommand)).Bind(ImageButton.IsVisibleProperty,nameof(CreditCartTransactionFormDialogModel.PrintAvailable)),
                        new ImageButton { VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Padding=0,
                                CornerRadius=0,
                                Source = "return_button.svg",
                                Aspect = Aspect.Fill,
                                BackgroundColor = Color.FromHex(Constants.ButtonPrimaryColorBack)}.Column(3).RowSpan(2).SemanticDescription("Close Transaction").Bind(ImageButton.CommandProperty,nameof(CreditCartTransactionFormDialogModel.CloseCommand)),

                        new Label
                        { Margin = new Thickness(20,0,0,0),
                            Text = "{Binding TransactionStatus}",
                            VerticalOptions=LayoutOptions.Center,
                            FontFamily = Styles.FontFamilyBold,
                            TextColor = Colors.Black,
                            BackgroundColor = Color.FromHex("#E6E6FA"),
                            FontSize=18,
                        }
                        .Column(0).ColumnSpan(3).Center().Bind(Label.TextProperty,nameof(CreditCartTransactionFormDialogModel.TransactionStatus)),

                        new ImageButton{
                        Source="congrats.png",
                        IsVisible=false,
                        WidthRequest=120,
                        BackgroundColor = Color.FromHex(Constants.ButtonPrimaryColorBack)}.Column(0).ColumnSpan(3).Bind(ImageButton.CommandProperty,nameof(CreditCartTransactionFormDialogModel.ResponseCommand)).Bind(ImageButton.IsVisibleProperty,nameof(CreditCartTransactionFormDialogModel.NextOptionsAvailable)),
                    }

                }.Row(Row.Header).ColumnSpan(2),
                
                //BODY///
                    new Grid
                    {
                        BackgroundColor = Colors.White,
                        Padding = 10,
                        Children =
                        {
                            new Border
                            {
                                // A borderless rounded card on the white body grid holds the
                                // amount label. Its Text is first set to a plain C# string that
                                // merely looks like markup, because C# does not parse binding
                                // syntax. The following Bind call is what ties the text to
                                // AmountToDebit, so changing the literal has no effect on the
                                // binding.
                                StrokeShape = new RoundRectangle
                                {
                                    CornerRadius = 16,
                                },
                                StrokeThickness = 0,
                                BackgroundColor = Colors.White,
                                Content = new Label
                                {
                                    Margin = new Thickness(20,0,0,0),
                                    Text = "{Binding AmountToDebit}",
                                    IsVisible=false,
                                    FontSize = 48,
                                    FontFamily = Styles.FontFamilyBold,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalTextAlignment=TextAlignment.Center,VerticalTextAlignment=TextAlignment.Center,
                                }.Bind(Label.TextProperty,nameof(CreditCartTransactionFormDialogModel.AmountToDebit))
                            }

                        }
                    }.Row(Row.BodyMin).Column(0).ColumnSpan(2).RowSpan(2),

                new Grid
                {
                      IsVisible=false,
                    Margin = new Thickness(10, 5),
                    Children =
                    {
            
                        new Label { RotationX = -90 } // retourne verticalement
                            .Text("transaction en cours")
                            .Bind(Label.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.TransactionMessageVisible))
                            .FontSize(20)
                            .TextColor(Colors.White)
                            .BackgroundColor(Color.FromArgb("#28224D"))
                            .HCenter()
                            .VCenter()                           
                            .TextCenterVertical()
                            .TextCenterHorizontal(),

                        new Label { RotationX = 90 }
                            .Text("transaction en cours")
                            .Bind(Label.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.TransactionMessageVisible))
                            .FontSize(20)
                            .TextColor(Colors.White)
                            .BackgroundColor(Color.FromArgb("#28224D"))
                            .HCenter()
                            .VCenter()                           
                            .TextCenterVertical()
                            .TextCenterHorizontal()

                    }
                }
                .Row(Row.BodyMin).Column(0).ColumnSpan(2).RowSpan(2),               

                new Grid
                {
                    Padding = 10
                }.Row(Row.BodyMin).Column(0).ColumnSpan(2).RowSpan(2),


                new Grid
                {
                    Margin = new Thickness(10, 0),
                    RowDefinitions = Rows.Define(
                        (Row.BodyMin, Star),
                        (Row.Footer, 150)),

                    Children =
                    {
                        new Grid
                        {
                            // This inner grid holds the body controls. The trace list sits on
                            // Row.BodyMin across both columns and is shown only when IsTraceMode
                            // is true. The options button sits in the right column of the header
                            // row. The auto, manual and cancel buttons all share the left column
                            // of the footer row, and their visibility comes from IsAutoEnabled,
                            // IsManualValidation and OptionsVisible. When more than one of them is
                            // visible, the later one in the list is drawn on top, so cancel covers
                            // manual, which covers auto.
                            Margin = 10,

                            ColumnDefinitions = Columns.Define(
                                (Column.Left, Star),
                                (Column.Right, Star)),

                            RowDefinitions = Rows.Define(
                                (Row.Header, Star),
                                (Row.Footer, Star),
                                (Row.OptionBottom, Star)),

                            Children =
                            {
                                // 🔹 voyant transaction en cours
                                new BoxView
                                {
                                    // A 10×10 dot whose corner radius is well over half its size,
                                    // so it renders round. The converter turns
                                    // TransactionMessageVisible into a colour: true gives Green
                                    // and false gives LightGray. The dot is shown only while
                                    // OptionsVisible is true. The translation shifts it 20 units
                                    // left and 18 up from its position in the right-hand footer
                                    // cell at render time only, without changing the grid's
                                    // layout.
                                    TranslationX = -20,
                                    CornerRadius = 50,
                                    TranslationY = -18
                                }
                                    .Column(Column.Right)
                                    .Row(Row.Footer)
                                    .Width(10)
                                    .Height(10)
                                    .Bind(BoxView.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.OptionsVisible))
                                    .Bind(BoxView.BackgroundColorProperty, nameof(CreditCartTransactionFormDialogModel.TransactionMessageVisible),
                                        convert: (bool isRunning) => isRunning ? Colors.Green : Colors.LightGray),

                                // 🔸 option top
                                new ImageButton
                                {
                                    Source = "options.png",
                                    Padding = 5,
                                    WidthRequest = 50,
                                    HeightRequest = 50,
                                    CornerRadius = 5
                                }
                                .Column(Column.Right)
                                .Row(Row.Header)
                                .Bind(ImageButton.CommandProperty, nameof(CreditCartTransactionFormDialogModel.OptionsCommand))
                                .Bind(ImageButton.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.OptionsVisible)),

                                // 🔻 trace
                                new Grid
                                {
                                    RowDefinitions = Rows.Define(
                                        Star,
                                        50),

                                    Children =
                                    {
                                        new CollectionView
                                        {
                                            // The trace list fills the star row of its small grid
                                            // and stacks items vertically with 4 units between
                                            // them. Items come from TraceMessages, and the list is
                                            // hidden together with its parent grid when
                                            // IsTraceMode is false. Updates appear live only if
                                            // the bound collection raises change notifications.
                                            BackgroundColor = Colors.White,
                                            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                                            {
                                                ItemSpacing = 4
                                            },

                                            ItemTemplate = new DataTemplate(() =>
                                            {
                                                // The DataTemplate factory runs once per realised
                                                // item container, so each row gets a fresh Label and
                                                // Border. They cannot be shared between rows because
                                                // a view can only have one parent.
                                                var label = new Label();

                                                // The "." path binds Text to the item itself rather
                                                // than to one of its properties. This means each
                                                // entry in TraceMessages is shown directly as the
                                                // row's text, which suits a collection of plain
                                                // strings.
                                                label.SetBinding(Label.TextProperty, new Binding("."));

                                                // The Border adds padding and a light background
                                                // behind each trace line, so adjacent entries stay
                                                // visually separate with the 4-unit item spacing
                                                // between them.
                                                return new Border
                                                {
                                                    Padding = new Thickness(8, 4),
                                                    BackgroundColor = Colors.WhiteSmoke,
                                                    Content = label
                                                };
                                            })
                                        }
                                        .Row(0)
                                        .Bind(
                                            CollectionView.ItemsSourceProperty,
                                            nameof(CreditCartTransactionFormDialogModel.TraceMessages)
                                        )
                                        .Bind(
                                            CollectionView.IsVisibleProperty,
                                            nameof(CreditCartTransactionFormDialogModel.IsTraceMode)
                                        ),

                                        new Grid
                                        {
                                            VerticalOptions = LayoutOptions.End,
                                            IsVisible=false,
                                            Children =
                                            {
                                                new ImageButton
                                                {
                                                    // The 45-unit refresh button fits inside the trace
                                                    // grid's fixed 50-unit second row and is pushed to
                                                    // the right edge by HEnd. Its command is bound to
                                                    // RefreshTraceCommand, and it is shown only in trace
                                                    // mode through the IsTraceMode binding, which
                                                    // replaces the IsVisible value set in this
                                                    // initializer.
                                                    Source = "refresh.png",
                                                    BackgroundColor = Color.FromArgb("#DAA520"),
                                                    IsVisible=false,
                                                    CornerRadius = 10,
                                                    HeightRequest = 45,
                                                    WidthRequest = 45
                                                }
                                                .HEnd()
                                                .Bind(
                                                    ImageButton.IsVisibleProperty,
                                                    nameof(CreditCartTransactionFormDialogModel.IsTraceMode)
                                                )
                                                .Bind(
                                                    ImageButton.CommandProperty,
                                                    nameof(CreditCartTransactionFormDialogModel.RefreshTraceCommand)
                                                )
                                            }
                                        }
                                        .Column(0)
                                        .Row(1)
                                    }
                                }
                                .Row(Row.BodyMin)
                                .ColumnSpan(2)
                                .Bind(
                                    Grid.IsVisibleProperty,
                                    nameof(CreditCartTransactionFormDialogModel.IsTraceMode)
                                ),

                                // 🔸 auto
                                new ImageButton
                                {
                                    Source = "auto.png",
                                    BackgroundColor = Color.FromArgb("#DAA520"),
                                    CornerRadius = 10,
                                    HeightRequest = 120,
                                    VerticalOptions=LayoutOptions.Start,
                                    WidthRequest = 150
                                }
                                .Column(Column.Left)
                                .Row(Row.Footer)
                                .Bind(ImageButton.IsVisibleProperty,
                                    nameof(CreditCartTransactionFormDialogModel.IsAutoEnabled))
                                .Bind(ImageButton.CommandProperty,
                                    nameof(CreditCartTransactionFormDialogModel.AutoValidationCommand)),

                                // 🔸 manual
                                new ImageButton
                                {
                                    Source = "manual.png",
                                    BackgroundColor = Color.FromArgb("#DAA520"),
                                    CornerRadius = 10,
                                    Padding=5,
                                    HeightRequest = 120,
                                    WidthRequest = 150
                                }
                                .Column(Column.Left)
                                .Row(Row.Footer)
                                .Bind(ImageButton.IsVisibleProperty,
                                    nameof(CreditCartTransactionFormDialogModel.IsManualValidation))
                                .Bind(ImageButton.CommandProperty,
                                    nameof(CreditCartTransactionFormDialogModel.ManualValidationCommand)),

                                // 🔸 cancel
                                new ImageButton
                                {
                                    Source = "carr_no_print.svg",
                                    BackgroundColor = Color.FromArgb("#DAA520"),
                                    CornerRadius = 10,
                                    Padding=5,
                                    HeightRequest = 120,
                                    WidthRequest = 150,
                                    TranslationX = -20
                                }
                                .Column(Column.Left)
                                .Row(Row.Footer)
                                .Bind(ImageButton.IsVisibleProperty,
                                    nameof(CreditCartTransactionFormDialogModel.OptionsVisible))
                                .Bind(ImageButton.CommandProperty,
                                    nameof(CreditCartTransactionFormDialogModel.CancelTransactionCommand)),
                            }
                        }
                    }
                }
                .Row(Row.BodyMin).Column(0).ColumnSpan(2).RowSpan(2)
            }
        };
    }
}
