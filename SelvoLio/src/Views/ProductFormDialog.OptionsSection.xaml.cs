/*
 * Builds the product form's options section in code, without XAML: a tare row, yes/no checkbox
 * pairs and category selectors. Each control binds by path against the BindingContext it inherits,
 * and that context is not set here. Checkboxes and entries write values back two-way to Product
 * properties or to WithAdjectivesControl. Taps and buttons run commands on ProductFormDialogModel.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class ProductFormDialog : ContentPage
    {
        private View BuildProductOptionsSection()
        {
            var tareToggle = new Button();
            // The command name comes from nameof, so renaming the command breaks the build rather
            // than silently breaking the binding.
            tareToggle.SetBinding(Button.CommandProperty, nameof(ProductFormDialogModel.TogglePromtTareCommand));

            var tareLabel = new Label();
            var tareTap = new TapGestureRecognizer();
            tareTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ProductFormDialogModel.SelectTareCommand));
            tareLabel.GestureRecognizers.Add(tareTap);
            // Property paths under Product are plain strings, so a renamed property is not caught
            // at compile time and simply leaves the control unbound.
            tareLabel.SetBinding(Label.TextProperty, "Product.DisplayTare");

            return new VerticalStackLayout
            {
                Children =
                {
                    new HorizontalStackLayout { Children = { tareToggle, tareLabel } },
                    CreateChoicePair("Product.IsAttachedProduct", nameof(ProductFormDialogModel.SelectIsAttachedProductCommand)),
                    CreateChoicePair("Product.IsAdjectiveRequired", nameof(ProductFormDialogModel.SelectIsAdjectiveRequiredCommand)),
                    CreateCategorySelector("Product.AdjectiveCategory", nameof(ProductFormDialogModel.SelectAdjectiveCategoryCommand)),
                    CreateChoicePair("Product.IsAdjective2Required", nameof(ProductFormDialogModel.SelectIsAdjective2RequiredCommand)),
                    CreateCategorySelector("Product.AdjectiveCategory2", nameof(ProductFormDialogModel.SelectAdjective2CategoryCommand)),
                    CreateChoicePair("Product.IsAdjective3Required", nameof(ProductFormDialogModel.SelectIsAdjective3RequiredCommand)),
                    CreateCategorySelector("Product.AdjectiveCategory3", nameof(ProductFormDialogModel.SelectAdjective3CategoryCommand)),
                    CreateChoicePair(nameof(ProductFormDialogModel.WithAdjectivesControl), nameof(ProductFormDialogModel.SelectWithAdjectivesControlCommand)),
                    CreateChoicePair("Product.IsSideDishRequired", nameof(ProductFormDialogModel.SelectIsSideDishRequiredCommand)),
                }
            };
        }

        /// <summary>
        /// The first box shows the value as it is and the second shows it inverted, so a bool value
        /// checks exactly one of them. For example, a value of true checks the "true" box and
        /// leaves the "false" box clear.
        /// </summary>
        private static View CreateChoicePair(string valuePath, string commandPath)
        {
            return new HorizontalStackLayout
            {
                Children =
                {
                    CreateChoice(valuePath, commandPath, "true", null),
                    CreateChoice(valuePath, commandPath, "false", new InvertedBoolConverter()),
                }
            };
        }

        private static View CreateChoice(string valuePath, string commandPath, string parameter, IValueConverter converter)
        {
            var checkBox = new CheckBox();
            // The two-way binding converts back through the same converter, so checking the
            // "false" box writes false to the bound property.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(valuePath, BindingMode.TwoWay, converter));

            // The command receives the string "true" or "false", not a bool.
            var tap = new TapGestureRecognizer { CommandParameter = parameter };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

            var choice = new Border { Content = checkBox };
            choice.GestureRecognizers.Add(tap);
            return choice;
        }

        /// <summary>
        /// The button runs its command with no parameter, while the entry lets the category text
        /// also be typed directly.
        /// </summary>
        private static View CreateCategorySelector(string categoryPath, string commandPath)
        {
            var selectButton = new Button();
            selectButton.SetBinding(Button.CommandProperty, commandPath);

            var categoryEntry = new Entry();
            categoryEntry.SetBinding(Entry.TextProperty, categoryPath, BindingMode.TwoWay);

            return new HorizontalStackLayout { Children = { selectButton, categoryEntry } };
        }
    }
}
