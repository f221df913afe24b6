/*
 * Builds the keyboard dialog's key grid in code and binds every key to the KeyboardDialogModel
 * passed to the constructor. Each character key takes its label and its command parameter from the
 * same Value of one model slot, such as R1C5 or R2C3, and invokes the shared CharCommand, so a
 * press sends that key's value to the model. Keys sit only in even columns of a 21-column grid,
 * which leaves odd columns as equal-width gaps. Two pairs of CardButtons share a cell and show one
 * at a time: a case pair driven by IsUperCase and a symbol pair driven by IsSymbol. Each button in
 * a pair calls the model command that flips the flag it depends on.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;

using static CommunityToolkit.Maui.Markup.GridRowsColumns;

public partial class KeyboardDialog : ContentPage
{


    /// <summary>
    /// The whole keyboard layout is built in code. vm is the binding source for the bound keys.
    /// </summary>
    public KeyboardDialog(KeyboardDialogModel vm)
    {
        // The Grid and its buttons inherit this context, so every typed getter below reads from
        // vm. Each getter names the members it touches, such as R1C5 and then Value. The binding
        // can therefore re-read the label and parameter when the model swaps the KeyItem in a
        // slot, which lets one set of buttons show the lowercase, uppercase and symbol layouts.
        BindingContext = vm;

        // The 21 star columns all get equal width. A key for slot n in a row goes in column
        // 2*(n-1), so R1C5 lands in column 8 and R1C10 in column 18. Column 20 of row 0 holds the
        // case toggle, and column 0 of row 2 holds the symbol toggle. Row 0 fills slots 1 to 10.
        // Row 1 starts at column 2 with R2C2, so it has no slot 1. Row 2 has only R3C1 and R3C2,
        // after the toggle. In row 0, slots R1C2 to R1C10 bind IsVisible to "key is not null", so
        // a layout with a null KeyItem in one of those slots hides that button. R1C1 and the keys
        // in rows 1 and 2 have no IsVisible binding and keep their default visibility. Within each
        // toggle pair, one button binds the flag directly and the other binds its negation.
        // Exactly one of the pair is therefore visible, and pressing it runs the command for the
        // opposite state, for example ShowLowercaseCommand while IsUperCase is true.
        Content = new Grid
        {
            ColumnDefinitions = Columns.Define(
                Star, Star, Star, Star, Star, Star, Star, Star, Star, Star, Star,
                Star, Star, Star, Star, Star, Star, Star, Star, Star, Star),
            RowDefinitions = Rows.Define(Auto, Auto, Auto),
            ColumnSpacing = 5,
            RowSpacing = 5,
            Children =
{
    new KeyPadButton().Row(0).Column(0)
        .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C1.Value)
        .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
        .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C1.Value),


    new KeyPadButton().Row(0).Column(2)
        .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C2.Value)
        .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C2, convert: static (KeyItem? key) => key is not null)
        .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
        .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C2.Value),

      new KeyPadButton().Row(0).Column(4)
      .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C3.Value)
      .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C3, convert: static (KeyItem? key) => key is not null)
      .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
      .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C3.Value),
        new KeyPadButton().Row(0).Column(6)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C4.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C4, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C4.Value),
        new KeyPadButton().Row(0).Column(8)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C5.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C5, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C5.Value),
        new KeyPadButton().Row(0).Column(10)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C6.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C6, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C6.Value),
        new KeyPadButton().Row(0).Column(12)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C7.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C7, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C7.Value),
        new KeyPadButton().Row(0).Column(14)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C8.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C8, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C8.Value),
        new KeyPadButton().Row(0).Column(16)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C9.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C9, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C9.Value),
        new KeyPadButton().Row(0).Column(18)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R1C10.Value)
            .Bind(KeyPadButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.R1C10, convert: static (KeyItem? key) => key is not null)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R1C10.Value),

        new KeyPadButton().Row(1).Column(2)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C2.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C2.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(4)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C3.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C3.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(6)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C4.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C4.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(8)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C5.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C5.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(10)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C6.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C6.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(12)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C7.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C7.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(14)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C8.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C8.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(16)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C9.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C9.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
        new KeyPadButton().Row(1).Column(18)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R2C10.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R2C10.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),

        new CardButton().Row(0).Column(20)
            .Bind(CardButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.IsUperCase)
            .Bind(CardButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.ShowLowercaseCommand),

        new CardButton().Row(0).Column(20)
            .Bind(CardButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.IsUperCase, convert: static (bool isUpperCase) => !isUpperCase)
            .Bind(CardButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.ShowUpercaseCommand),

        // 🔁 Toggle symbols: two buttons share cell (2, 0) as the case buttons do, one shown while
        // IsSymbol is false to switch to symbols (key_123), the other while it is true to switch back
        // (key_123_on).
        new CardButton { ImageSource = "key_123.svg" }.Row(2).Column(0)
            .Bind(CardButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.IsSymbol, convert: static (bool isSymbol) => !isSymbol)
            .Bind(CardButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.ShowSymboleCommand),

        new CardButton { ImageSource = "key_123_on.svg" }.Row(2).Column(0)
            .Bind(CardButton.IsVisibleProperty, getter: static (KeyboardDialogModel vm) => vm.IsSymbol)
            .Bind(CardButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.HideSymbolCommand),


        new KeyPadButton().Row(2).Column(2)
          .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R3C1.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R3C1.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),
          new KeyPadButton().Row(2).Column(4)
            .Bind(KeyPadButton.TextProperty, getter: static (KeyboardDialogModel vm) => vm.R3C2.Value)
            .Bind(KeyPadButton.CommandParameterProperty, getter: static (KeyboardDialogModel vm) => vm.R3C2.Value)
            .Bind(KeyPadButton.CommandProperty, getter: static (KeyboardDialogModel vm) => vm.CharCommand),

}
        };
    }


}
