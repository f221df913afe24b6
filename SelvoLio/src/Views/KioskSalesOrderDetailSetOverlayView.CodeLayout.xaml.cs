/*
 * Builds the set-selection overlay in code, binding a header, step strip, product grid and footer
 * buttons to the data context; the next and finish buttons share one footer cell and are shown one
 * at a time by IsLastStep.
 */
using Brimera.Common;
using SelvoLio.Common.Extensions;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class KioskSalesOrderDetailSetOverlayView : ContentView
    {
        /// <summary>
        /// Both named members are assigned unconditionally before any binding is set, which keeps
        /// these not-null guarantees true.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"SetOverlayRoot")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"MainGrid")]
        private void InitializeComponent()
        {
            object Resource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            var rootGrid = new Grid();
            var overlayBorder = new Border();
            var overlayShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle();
            var mainGrid = new Grid();
            var headerGrid = new Grid();
            var titleText = new UITextView();
            var closeButton = new ImageButton();
            var closeIcon = new FontImageSource();
            var previousSelectionsBorder = new Border();
            var previousSelectionsText = new UITextView();
            var stepsLayout = new HorizontalStackLayout();
            var stepTemplate = new DataTemplate();
            var contentGrid = new Grid();
            var ruleButton = new UIVButtonView();
            var productsView = new CollectionView();
            var productsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
            var productTemplate = new DataTemplate();
            var footerGrid = new Grid();
            var cancelButton = new UIVButtonView();
            var totalStack = new VerticalStackLayout();
            var totalLayout = new HorizontalStackLayout();
            var totalLabelText = new UITextView();
            var totalPriceText = new UITextView();
            var nextButton = new UIVButtonView();
            var finishButton = new UIVButtonView();

            var nameScope = Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new Microsoft.Maui.Controls.Internals.NameScope();
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName(@"SetOverlayRoot", this);
            if (StyleId == null)
            {
                StyleId = @"SetOverlayRoot";
            }
            nameScope.RegisterName(@"MainGrid", mainGrid);
            if (mainGrid.StyleId == null)
            {
                mainGrid.StyleId = @"MainGrid";
            }
            SetOverlayRoot = this;
            MainGrid = mainGrid;

            rootGrid.SetAppTheme(VisualElement.BackgroundColorProperty, Resource("OpacityLight"), Resource("OpacityDark"));
            rootGrid.GestureRecognizers.Add(new TapGestureRecognizer());

            overlayBorder.SetValue(Border.PaddingProperty, new Thickness(0D));
            overlayBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.BackColor", converter: (IValueConverter)Resource("StringToColorConverter")));
            overlayBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.HeightOrDefault"));
            overlayBorder.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            overlayBorder.SetBinding(Border.StrokeProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.BorderColor", converter: (IValueConverter)Resource("StringToColorConverter")));
            overlayBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.BorderWidthOrDefault"));
            overlayBorder.SetBinding(View.VerticalOptionsProperty, new Binding("KioskContext.OverlayVerticalOrientation", converter: (IValueConverter)Resource("EVerticalAlignmentToLayoutOptionsConverter")));
            overlayBorder.SetBinding(VisualElement.WidthRequestProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.WidthOrDefault"));
            overlayShape.SetBinding(Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.CornerRadius", converter: (IValueConverter)Resource("StringToCornerRadiusConverter")));
            overlayBorder.SetValue(Border.StrokeShapeProperty, overlayShape);

            mainGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            });

            headerGrid.SetValue(Grid.RowProperty, 0);
            headerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.BackColor", converter: (IValueConverter)Resource("StringToColorConverter")));
            titleText.SetBinding(UITextView.TextProperty, new Binding("ProductName"));
            titleText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.TitleProductName"));
            headerGrid.Children.Add(titleText);

            closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CancelCommand"));
            closeButton.SetValue(VisualElement.HeightRequestProperty, 60D);
            closeButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            closeButton.SetValue(VisualElement.StyleProperty, Resource("TransparentImageButton"));
            closeButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            closeButton.SetValue(VisualElement.WidthRequestProperty, 60D);
            closeIcon.SetValue(FontImageSource.FontFamilyProperty, @"MaterialIcons");
            closeIcon.SetValue(FontImageSource.GlyphProperty, Resource("IconClose"));
            closeIcon.SetValue(FontImageSource.SizeProperty, 36D);
            closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.General.Palette.OnBackground", converter: (IValueConverter)Resource("StringToColorConverter")));
            closeButton.SetValue(ImageButton.SourceProperty, closeIcon);
            headerGrid.Children.Add(closeButton);
            mainGrid.Children.Add(headerGrid);

            previousSelectionsBorder.SetValue(Grid.RowProperty, 1);
            previousSelectionsBorder.SetValue(Border.PaddingProperty, new Thickness(0D, 0D, 0D, 24D));
            previousSelectionsBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.ProductSet.PreviousSelectionsLabel.HeightOrDefault"));
            previousSelectionsBorder.SetValue(Border.StrokeThicknessProperty, 0D);
            previousSelectionsText.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            previousSelectionsText.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            previousSelectionsText.SetBinding(UITextView.TextProperty, new Binding("PreviousSelectionsText"));
            previousSelectionsText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.PreviousSelectionsLabel.Text"));
            previousSelectionsBorder.SetValue(Border.ContentProperty, previousSelectionsText);
            mainGrid.Children.Add(previousSelectionsBorder);

            stepsLayout.SetValue(Grid.RowProperty, 2);
            stepsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Steps"));
            stepsLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            stepsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("TotalSteps", converter: (IValueConverter)Resource("IntToPluralBoolConverter")));
            stepsLayout.SetValue(StackBase.SpacingProperty, 55D);
            var stepItemTemplate = new StepItemTemplate();
            stepItemTemplate.parentValues = new object[] { stepTemplate, stepsLayout, mainGrid, overlayBorder, rootGrid, this };
            stepItemTemplate.root = this;
            stepTemplate.LoadTemplate = stepItemTemplate.LoadDataTemplate;
            stepsLayout.SetValue(BindableLayout.ItemTemplateProperty, stepTemplate);
            mainGrid.Children.Add(stepsLayout);

            contentGrid.SetValue(Grid.RowProperty, 3);
            contentGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            });
            contentGrid.SetValue(Grid.RowSpacingProperty, 6D);

            ruleButton.SetValue(Grid.RowProperty, 0);
            ruleButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            ruleButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            ruleButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.ValidationButton"));
            ruleButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectedStep.RuleDescription", converter: (IValueConverter)Resource("StringNullOrEmptyBoolConverter")));
            ruleButton.SetBinding(UIVButtonView.TextProperty, new Binding("SelectedStep.RuleDescription"));
            contentGrid.Children.Add(ruleButton);

            productsView.SetValue(Grid.RowProperty, 1);
            productsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("CurrentStepItems"));
            productsView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Fill);
            productsView.SetValue(View.MarginProperty, new Thickness(6D));
            productsView.SetValue(ItemsView.VerticalScrollBarVisibilityProperty, Microsoft.Maui.ScrollBarVisibility.Default);
            productsLayout.SetBinding(GridItemsLayout.HorizontalItemSpacingProperty, new Binding("KioskAppearanceConfig.ProductSet.ProductItemButton.Border.Margin"));
            productsLayout.SetBinding(GridItemsLayout.SpanProperty, new Binding("KioskAppearanceConfig.ProductSet.ProductColumns"));
            productsLayout.SetBinding(GridItemsLayout.VerticalItemSpacingProperty, new Binding("KioskAppearanceConfig.ProductSet.ProductItemButton.Border.Margin"));
            productsView.SetValue(StructuredItemsView.ItemsLayoutProperty, productsLayout);
            var productItemTemplate = new ProductItemTemplate();
            productItemTemplate.parentValues = new object[] { productTemplate, productsView, contentGrid, mainGrid, overlayBorder, rootGrid, this };
            productItemTemplate.root = this;
            productTemplate.LoadTemplate = productItemTemplate.LoadDataTemplate;
            productsView.SetValue(ItemsView.ItemTemplateProperty, productTemplate);
            contentGrid.Children.Add(productsView);
            mainGrid.Children.Add(contentGrid);

            footerGrid.SetValue(Grid.RowProperty, 4);
            footerGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(20D, 15D));
            footerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductSet.Border.BackColor", converter: (IValueConverter)Resource("StringToColorConverter")));
            footerGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = new GridLength(2D, GridUnitType.Star) },
                new ColumnDefinition { Width = GridLength.Star }
            });
            footerGrid.SetValue(Grid.ColumnSpacingProperty, 15D);

            cancelButton.SetValue(Grid.ColumnProperty, 0);
            cancelButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.CancelButton"));
            cancelButton.SetBinding(UIVButtonView.CommandProperty, new Binding("CancelCommand"));
            cancelButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductSet.CancelButton.Text.Text"));
            footerGrid.Children.Add(cancelButton);

            totalStack.SetValue(Grid.ColumnProperty, 1);
            totalStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            totalStack.SetValue(StackBase.SpacingProperty, 8D);
            totalStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            totalLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            totalLayout.SetValue(StackBase.SpacingProperty, 5D);
            totalLabelText.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.ProductSet.TotalLabel.Text"));
            totalLabelText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.TotalLabel"));
            totalLayout.Children.Add(totalLabelText);
            totalPriceText.SetBinding(UITextView.TextProperty, new Binding("TotalPrice", stringFormat: "{0:C}"));
            totalPriceText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.TotalLabel"));
            totalLayout.Children.Add(totalPriceText);
            totalStack.Children.Add(totalLayout);
            footerGrid.Children.Add(totalStack);

            nextButton.SetValue(Grid.ColumnProperty, 2);
            nextButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.NextButton"));
            nextButton.SetBinding(UIVButtonView.CommandProperty, new Binding("NextStepCommand"));
            nextButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastStep", converter: (IValueConverter)Resource("InverseBoolConverter")));
            nextButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductSet.NextButton.Text.Text"));
            footerGrid.Children.Add(nextButton);

            finishButton.SetValue(Grid.ColumnProperty, 2);
            finishButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.FinishButton"));
            finishButton.SetBinding(UIVButtonView.CommandProperty, new Binding("ValidCommand"));
            finishButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastStep"));
            finishButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductSet.FinishButton.Text.Text"));
            footerGrid.Children.Add(finishButton);
            mainGrid.Children.Add(footerGrid);

            overlayBorder.SetValue(Border.ContentProperty, mainGrid);
            rootGrid.Children.Add(overlayBorder);
            Content = rootGrid;
        }
    }
}
