/*
 * Builds the page in code: a header, a keyword-filtered list with phone and tablet item templates,
 * a footer total, and options and busy overlays bound to view-model properties.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using SelvoLio.Resources.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BlobDataListNormalView : ContentPage {
	private void InitializeComponent()
	{
		Title = CarreAppRes.CatalogImages;
		Shell.SetNavBarIsVisible(this, false);
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

		var blobDataListPhoneTemplate = CreateBlobDataLineTemplate();
		Resources.Add("BlobDataListPhoneTemplate", blobDataListPhoneTemplate);
		var blobDataListTabletTemplate = new DataTemplate(new BlobDataLineTemplate(this).LoadDataTemplate);
		Resources.Add("BlobDataListTabletTemplate", blobDataListTabletTemplate);

		var isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

		var mainGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(60)),
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(1)),
				new RowDefinition(new GridLength(30)),
			},
		};

		// Header
		var headerGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(60)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(60)),
			},
			Style = (Style)FindStaticResource("HeaderGridStyle"),
		};
		Grid.SetRow(headerGrid, 0);

		var goBackwardButton = new Button();
		Grid.SetColumn(goBackwardButton, 0);
		goBackwardButton.SetBinding(Button.CommandProperty, new Binding(nameof(BlobDataListNormalViewModel.GoBackwardCommand)));
		goBackwardButton.Style = (Style)FindStaticResource("HeaderGoBackwardButtonStyle");
		headerGrid.Children.Add(goBackwardButton);

		var viewModelNameLabel = new Label();
		Grid.SetColumn(viewModelNameLabel, 1);
		viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BlobDataListNormalViewModel.IsViewModelNameVisible)));
		viewModelNameLabel.Style = (Style)FindStaticResource("LabelViewModelNameStyle");
		viewModelNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(BlobDataListNormalViewModel.ViewModelName)));
		headerGrid.Children.Add(viewModelNameLabel);

		var titleLabel = new Label();
		Grid.SetColumn(titleLabel, 1);
		titleLabel.Style = (Style)FindStaticResource("LabelTitleStyle");
		titleLabel.Text = CarreAppRes.CatalogImages;
		var titleTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(BlobDataListNormalViewModel.DisplayViewModelNameCommand)));
		titleLabel.GestureRecognizers.Add(titleTapGesture);
		headerGrid.Children.Add(titleLabel);

		var optionsButton = new Button();
		Grid.SetColumn(optionsButton, 2);
		optionsButton.SetBinding(Button.CommandProperty, new Binding(nameof(BlobDataListNormalViewModel.OptionsCommand)));
		optionsButton.Style = (Style)FindStaticResource("HeaderOptionsButtonStyle");
		headerGrid.Children.Add(optionsButton);

		mainGrid.Children.Add(headerGrid);

		// List
		var listGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(50)),
				new RowDefinition(new GridLength(4)),
				new RowDefinition(GridLength.Star),
			},
		};
		Grid.SetRow(listGrid, 1);

		var keywordFilterEntry = new Entry();
		Grid.SetRow(keywordFilterEntry, 0);
		keywordFilterEntry.Style = (Style)FindStaticResource("EntryKeywordFilterStyle");
		keywordFilterEntry.SetBinding(Entry.TextProperty, new Binding(nameof(BlobDataListNormalViewModel.KeywordFilter)));
		listGrid.Children.Add(keywordFilterEntry);

		var filterLine = new BoxView();
		Grid.SetRow(filterLine, 1);
		Grid.SetColumnSpan(filterLine, 2);
		filterLine.Style = (Style)FindStaticResource("BoxViewLineStyle");
		listGrid.Children.Add(filterLine);

		var listContentGrid = new Grid { Margin = new Thickness(10) };
		Grid.SetRow(listContentGrid, 2);
		var columnHeaderRow = new RowDefinition { Height = isPhone ? new GridLength(0) : new GridLength(20) };
		listContentGrid.RowDefinitions.Add(columnHeaderRow);
		var itemsRow = new RowDefinition { Height = GridLength.Star };
		listContentGrid.RowDefinitions.Add(itemsRow);

		var columnHeaderGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(50)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(100)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(50)),
			},
			ColumnSpacing = 10,
			IsVisible = !isPhone,
		};
		Grid.SetRow(columnHeaderGrid, 0);

		var codeLabel = new Label
		{
			FontSize = (double)FindStaticResource("FontSizeMedium"),
			HorizontalOptions = LayoutOptions.Start,
			Text = "Code",
		};
		Grid.SetColumn(codeLabel, 1);
		columnHeaderGrid.Children.Add(codeLabel);

		var nameLabel = new Label
		{
			FontSize = (double)FindStaticResource("FontSizeMedium"),
			HorizontalOptions = LayoutOptions.Start,
			Text = "Nom",
		};
		Grid.SetColumn(nameLabel, 2);
		columnHeaderGrid.Children.Add(nameLabel);

		var thumbnailLabel = new Label
		{
			FontSize = (double)FindStaticResource("FontSizeMedium"),
			HorizontalOptions = LayoutOptions.Center,
			Text = "Miniature",
		};
		Grid.SetColumn(thumbnailLabel, 3);
		columnHeaderGrid.Children.Add(thumbnailLabel);

		var descriptionLabel = new Label
		{
			FontSize = (double)FindStaticResource("FontSizeMedium"),
			HorizontalOptions = LayoutOptions.Start,
			Text = "Description",
		};
		Grid.SetColumn(descriptionLabel, 4);
		columnHeaderGrid.Children.Add(descriptionLabel);

		listContentGrid.Children.Add(columnHeaderGrid);

		var itemsCollectionView = new CollectionView();
		Grid.SetRow(itemsCollectionView, 1);
		itemsCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(BlobDataListNormalViewModel.FilteredItems)));
		itemsCollectionView.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
		itemsCollectionView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
		itemsCollectionView.ItemTemplate = new BlobDataListTemplateSelector
		{
			BlobDataListPhoneTemplate = blobDataListPhoneTemplate,
			BlobDataListTabletTemplate = blobDataListTabletTemplate,
		};
		listContentGrid.Children.Add(itemsCollectionView);

		listGrid.Children.Add(listContentGrid);
		mainGrid.Children.Add(listGrid);

		var bottomLine = new BoxView();
		Grid.SetRow(bottomLine, 2);
		Grid.SetColumnSpan(bottomLine, 5);
		bottomLine.Style = (Style)FindStaticResource("BoxViewLineStyle");
		mainGrid.Children.Add(bottomLine);

		// Footer
		var footerLayout = new HorizontalStackLayout
		{
			Padding = new Thickness(4, 0, 0, 0),
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(footerLayout, 3);
		var totalLabel = new Label();
		totalLabel.SetBinding(Label.TextProperty, new Binding(nameof(BlobDataListNormalViewModel.TotalImage), stringFormat: "Total : {0}"));
		footerLayout.Children.Add(totalLabel);
		mainGrid.Children.Add(footerLayout);

		// Options menu
		var optionsOverlay = new Grid();
		Grid.SetRow(optionsOverlay, 1);
		Grid.SetRowSpan(optionsOverlay, 4);
		optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty, FindStaticResource("OpacityLight"), FindStaticResource("OpacityDark"));
		optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BlobDataListNormalViewModel.OptionsVisible)));
		var optionsOverlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		optionsOverlayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(BlobDataListNormalViewModel.OptionsCommand)));
		optionsOverlay.GestureRecognizers.Add(optionsOverlayTap);

		var optionsMenuGrid = new Grid
		{
			HorizontalOptions = LayoutOptions.End,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(200)),
			},
			Style = (Style)FindStaticResource("MenuGrid"),
			WidthRequest = 240,
		};

		var optionsMenuLayout = new StackLayout { Margin = new Thickness(10) };
		Grid.SetRow(optionsMenuLayout, 0);

		var forceDownloadOption = new ContentView { Padding = new Thickness(0), HeightRequest = 60 };
		forceDownloadOption.Behaviors.Add(new PressTouchBehavior());
		var forceDownloadTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		forceDownloadTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(BlobDataListNormalViewModel.ForceDownloadImageCommand)));
		forceDownloadOption.GestureRecognizers.Add(forceDownloadTap);
		var forceDownloadGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(48)),
				new ColumnDefinition(GridLength.Star),
			},
			HorizontalOptions = LayoutOptions.Start,
		};
		var forceDownloadImage = new Image();
		forceDownloadImage.SetAppTheme<ImageSource>(Image.SourceProperty, "refresh_noir.png", "refresh_blanc.png");
		forceDownloadImage.Style = (Style)FindStaticResource("ImageMenuOption");
		forceDownloadGrid.Children.Add(forceDownloadImage);
		var forceDownloadLabel = new Label
		{
			Style = (Style)FindStaticResource("LabelMenuOption"),
			Text = "Re télecharger les images",
		};
		forceDownloadGrid.Children.Add(forceDownloadLabel);
		forceDownloadOption.Content = forceDownloadGrid;
		optionsMenuLayout.Children.Add(forceDownloadOption);

		var editionModeOption = new ContentView { Padding = new Thickness(0), HeightRequest = 60 };
		var editionModeGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(48)),
				new ColumnDefinition(GridLength.Star),
			},
		};
		var editionModeCheckBoxGrid = new Grid();
		Grid.SetRow(editionModeCheckBoxGrid, 0);
		var editionModeCheckBox = new CheckBox();
		editionModeCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(BlobDataListNormalViewModel.IsEditionMode)));
		editionModeCheckBox.Style = (Style)FindStaticResource("CheckboxMenuOption");
		editionModeCheckBoxGrid.Children.Add(editionModeCheckBox);
		editionModeGrid.Children.Add(editionModeCheckBoxGrid);
		var editionModeLabel = new Label
		{
			Style = (Style)FindStaticResource("LabelMenuOption"),
			Text = "Mode édition",
		};
		editionModeGrid.Children.Add(editionModeLabel);
		editionModeOption.Content = editionModeGrid;
		optionsMenuLayout.Children.Add(editionModeOption);

		var addImagesOption = new ContentView { Padding = new Thickness(0), HeightRequest = 60 };
		addImagesOption.Behaviors.Add(new PressTouchBehavior());
		var addImagesTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		addImagesTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(BlobDataListNormalViewModel.AddMultipleImagesCommand)));
		addImagesOption.GestureRecognizers.Add(addImagesTap);
		var addImagesGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(48)),
				new ColumnDefinition(GridLength.Star),
			},
			HorizontalOptions = LayoutOptions.Start,
		};
		var addImagesImage = new Image();
		addImagesImage.SetAppTheme<ImageSource>(Image.SourceProperty, "plus_noir.png", "plus_blanc.png");
		addImagesImage.Style = (Style)FindStaticResource("ImageMenuOption");
		addImagesGrid.Children.Add(addImagesImage);
		var addImagesLabel = new Label
		{
			Style = (Style)FindStaticResource("LabelMenuOption"),
			Text = "Ajouter plusieurs images",
		};
		addImagesGrid.Children.Add(addImagesLabel);
		addImagesOption.Content = addImagesGrid;
		optionsMenuLayout.Children.Add(addImagesOption);

		optionsMenuGrid.Children.Add(optionsMenuLayout);
		optionsOverlay.Children.Add(optionsMenuGrid);
		mainGrid.Children.Add(optionsOverlay);

		// Busy overlay
		var busyOverlay = new Grid { BackgroundColor = Colors.Transparent };
		Grid.SetRow(busyOverlay, 1);
		Grid.SetRowSpan(busyOverlay, 3);
		busyOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BlobDataListNormalViewModel.IsBusy)));

		var busyLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
		var busyMessageLabel = new Label { HorizontalOptions = LayoutOptions.Center };
		busyMessageLabel.SetBinding(Label.TextProperty, new Binding(nameof(BlobDataListNormalViewModel.BusyMessage)));
		busyMessageLabel.TextColor = Colors.Silver;
		busyLayout.Children.Add(busyMessageLabel);

		var busyIndicatorGrid = new Grid { HeightRequest = 100, WidthRequest = 100 };
		var busyIndicator = new ActivityIndicator { HeightRequest = 100 };
		busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(BlobDataListNormalViewModel.IsBusy), BindingMode.OneWay));
		busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BlobDataListNormalViewModel.IsBusy), BindingMode.OneWay));
		busyIndicator.WidthRequest = 100;
		busyIndicator.Color = Colors.Silver;
		busyIndicatorGrid.Children.Add(busyIndicator);
		busyLayout.Children.Add(busyIndicatorGrid);

		busyOverlay.Children.Add(busyLayout);
		mainGrid.Children.Add(busyOverlay);

		Content = mainGrid;
	}

	private object FindStaticResource(string key)
	{
		// Page resources are checked first, then application resources; if neither has the key,
		// null is returned.
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}
