/*
 * Builds a choice dialog in code: a header with title and close button, an optional message, and a
 * single-select grid of choices bound to the view model.
 */
#pragma warning disable
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;
public partial class ChoiceDialog : global::Microsoft.Maui.Controls.ContentPage
{
	Label LabelTitle;

	public ChoiceDialog(ChoiceDialogModel viewModel, Action<bool?, ChoiceItem> callback)
	{
		InitializeComponent();

		// The view model holds the result callback; this page never calls it.
		viewModel.Callback = callback;
		BindingContext = viewModel;
	}

	/// <summary>
	/// Guarantees LabelTitle is assigned once this method returns, so callers may dereference it.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("LabelTitle")]
	private void InitializeComponent()
	{
		static object StaticResource (string key) => Application.Current!.Resources[key];

		var dialogBorder = new Border ();
		var layoutGrid = new Grid ();
		var headerGrid = new Grid ();
		var labelTitle = new Label ();
		var titleTapGesture = new TapGestureRecognizer ();
		var closeButton = new Button ();
		var messageLabel = new Label ();
		var choicesView = new CollectionView ();
		var choicesLayout = new GridItemsLayout (ItemsLayoutOrientation.Vertical);

		LabelTitle = labelTitle;

		SetBinding (Page.TitleProperty, new Binding (nameof (ChoiceDialogModel.Title)));
		this.SetAppTheme (VisualElement.BackgroundColorProperty, StaticResource ("OpacityLight"), StaticResource ("OpacityDark"));
		Shell.SetNavBarIsVisible (this, false);

		var coloredTemplate = new DataTemplate (LoadColoredTemplate);
		Resources.Add ("ColoredTemplate", coloredTemplate);
		var basicTemplate = new DataTemplate (LoadBasicTemplate);
		Resources.Add ("BasicTemplate", basicTemplate);
		var basicTemplateLong = new DataTemplate (LoadBasicTemplateLong);
		Resources.Add ("BasicTemplateLong", basicTemplateLong);
		var imageTemplate = new DataTemplate (LoadImageTemplate);
		Resources.Add ("ImageTemplate", imageTemplate);

		dialogBorder.HorizontalOptions = LayoutOptions.Fill;
		dialogBorder.MaximumWidthRequest = 620d;
		dialogBorder.MinimumHeightRequest = 240d;
		dialogBorder.Style = (Style)StaticResource ("FormBorderStyle");
		dialogBorder.SetBinding (View.VerticalOptionsProperty, new Binding (nameof (ChoiceDialogModel.VerticalOptions)));

		layoutGrid.RowDefinitions = new RowDefinitionCollection {new RowDefinition {Height = new GridLength (60d)}, new RowDefinition {Height = GridLength.Auto}, new RowDefinition {Height = GridLength.Star}};

		headerGrid.ColumnDefinitions = new ColumnDefinitionCollection {new ColumnDefinition {Width = new GridLength (60d)}, new ColumnDefinition {Width = GridLength.Star}, new ColumnDefinition {Width = new GridLength (60d)}};
		headerGrid.Style = (Style)StaticResource ("HeaderGridStyle");

		Grid.SetColumn (labelTitle, 1);
		labelTitle.FontAutoScalingEnabled = true;
		labelTitle.LineBreakMode = LineBreakMode.WordWrap;
		labelTitle.Style = (Style)StaticResource ("LabelDialogTitleStyle");
		labelTitle.SetBinding (Label.TextProperty, new Binding (nameof (ChoiceDialogModel.Title)));
		titleTapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding (nameof (ChoiceDialogModel.DisplayViewModelNameCommand)));
		titleTapGesture.NumberOfTapsRequired = 2;
		labelTitle.GestureRecognizers.Add (titleTapGesture);
		headerGrid.Children.Add (labelTitle);

		Grid.SetColumn (closeButton, 2);
		closeButton.BackgroundColor = Colors.Transparent;
		closeButton.SetBinding (Button.CommandProperty, new Binding (nameof (ChoiceDialogModel.CancelCommand)));
		closeButton.Style = (Style)StaticResource ("HeaderCloseButtonStyle");
		headerGrid.Children.Add (closeButton);
		layoutGrid.Children.Add (headerGrid);

		Grid.SetRow (messageLabel, 1);
		messageLabel.Margin = new Thickness (5d);
		messageLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding (nameof (ChoiceDialogModel.Message), converter: (IValueConverter)StaticResource ("StringNullOrEmptyToBoolConverter")));
		messageLabel.LineBreakMode = LineBreakMode.WordWrap;
		messageLabel.Style = (Style)StaticResource ("LabelMessageStyle");
		messageLabel.SetBinding (Label.TextProperty, new Binding (nameof (ChoiceDialogModel.Message)));
		layoutGrid.Children.Add (messageLabel);

		Grid.SetRow (choicesView, 2);
		choicesView.Margin = new Thickness (10d);
		choicesView.SetBinding (ItemsView.ItemsSourceProperty, new Binding (nameof (ChoiceDialogModel.ChoiceItems)));
		choicesView.SetBinding (SelectableItemsView.SelectedItemProperty, new Binding (nameof (ChoiceDialogModel.Value)));
		choicesView.SelectionMode = SelectionMode.Single;
		choicesView.VerticalOptions = LayoutOptions.Fill;
		choicesView.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
		choicesLayout.SetBinding (GridItemsLayout.SpanProperty, new Binding (nameof (ChoiceDialogModel.ColumnCount)));
		choicesView.ItemsLayout = choicesLayout;

		var selectionStyle = new Style (typeof (Grid));
		selectionStyle.Setters.Add (new Setter {Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList {new VisualStateGroup {Name = "CommonStates", States = {new VisualState {Name = "Normal"}, new VisualState {Name = "Selected", Setters = {new Setter {Property = VisualElement.BackgroundColorProperty, Value = Colors.CornflowerBlue}}}}}}});
		choicesView.Resources.Add (selectionStyle);

		choicesView.ItemTemplate = new ChoiceItemTemplateSelector {
			BasicTemplate = basicTemplate,
			BasicTemplateLong = basicTemplateLong,
			ColoredTemplate = coloredTemplate,
			ImageTemplate = imageTemplate
		};
		layoutGrid.Children.Add (choicesView);

		dialogBorder.Content = layoutGrid;
		Content = dialogBorder;
	}
}
