using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Brimera.Objects;


namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
    private IBarcodeScannerService? _rfidService;
    private readonly IDialogueService _dialogueService = ApplicationObject.GetService<IDialogueService>();

    public ScanCounterView()
    {
        InitializeComponent();

        // The scanner service may be absent; every later use goes through a null check.
        _rfidService = RfidScannerServiceProvider.CurrentService;

        if (_rfidService != null)
        {
            // Subscribed before Init so a code produced during initialisation is not missed.
            _rfidService.BarcodeScanned += OnRfidBarcodeScanned;
            _rfidService.TimeoutDisable = 2;
            _rfidService.Init();
        }

        // S'abonner à l'événement Appearing
        Appearing += ScanCounterView_Appearing;
        Disappearing += ScanCounterView_Disappearing;
    }

    private void InitializeComponent()
    {
        var backButton = new Button { Text = "<" };
        backButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.GoBackwardCommand));

        var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
        nameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ScanCounterViewModel.IsViewModelNameVisible), BindingMode.TwoWay));
        nameLabel.SetBinding(Label.TextProperty, static (ScanCounterViewModel vm) => vm.ViewModelName);
        var nameTap = new TapGestureRecognizer();
        nameTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ScanCounterViewModel.DisplayViewModelNameCommand));
        nameLabel.GestureRecognizers.Add(nameTap);

        var displayNameButton = new Button { Text = "i" };
        displayNameButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.DisplayViewModelNameCommand));

        var optionsButton = new Button { Text = "..." };
        optionsButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.ShowOptionsCommand));

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.Add(backButton, 0);
        header.Add(nameLabel, 1);
        header.Add(displayNameButton, 2);
        header.Add(optionsButton, 3);

        CameraView = new BarcodeScanning.CameraView();
        CameraView.SetBinding(VisualElement.IsVisibleProperty, static (ScanCounterViewModel vm) => vm.IsCameraInput);
        CameraView.SetBinding(BarcodeScanning.CameraView.CameraEnabledProperty, static (ScanCounterViewModel vm) => vm.IsCameraInput);

        ScanCollectionView = new CollectionView { ItemTemplate = new DataTemplate(CreateScanItemView) };
        ScanCollectionView.SetBinding(ItemsView.ItemsSourceProperty, static (ScanCounterViewModel vm) => vm.ScanItems);

        var launchScanButton = new Button { Text = "Scan" };
        launchScanButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.LaunchScanCommand));
        launchScanButton.SetBinding(VisualElement.IsVisibleProperty, static (ScanCounterViewModel vm) => vm.IsCameraInput);

        GridValues = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        GridValues.SetBinding(VisualElement.IsVisibleProperty, static (ScanCounterViewModel vm) => vm.IsKeyboardInput);

        var backSpaceButton = new Button { Text = "<-" };
        backSpaceButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.BackSpaceCharCommand));

        string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };
        for (int i = 0; i < keys.Length; i++)
        {
            var keyButton = new Button { Text = keys[i], CommandParameter = keys[i] };
            keyButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.CharCommand));

            if (i < 9)
            {
                GridValues.Add(keyButton, i % 3, i / 3);
            }
            else
            {
                GridValues.Add(keyButton, 1, 3);
            }
        }
        GridValues.Add(backSpaceButton, 2, 3);

        MainFlexLayout = new FlexLayout { Direction = FlexDirection.Column };
        MainFlexLayout.Add(header);
        MainFlexLayout.Add(CameraView);
        MainFlexLayout.Add(ScanCollectionView);
        MainFlexLayout.Add(launchScanButton);
        MainFlexLayout.Add(GridValues);
        FlexLayout.SetGrow(ScanCollectionView, 1);

        Content = MainFlexLayout;
    }

    private View CreateScanItemView()
    {
        // Item templates bind to a ScanItemModel, so the line commands are found on the ancestor
        // page's view model while the item itself is passed as the parameter.
        var parentSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ScanCounterViewModel));

        var removeLineItem = new SwipeItem { Text = "X" };
        removeLineItem.SetBinding(MenuItem.CommandProperty, static (ScanCounterViewModel vm) => vm.RemoveLineCommand, source: parentSource);
        removeLineItem.SetBinding(MenuItem.CommandParameterProperty, static (ScanItemModel item) => item);

        var removeOneButton = new Button { Text = "-" };
        removeOneButton.SetBinding(Button.CommandProperty, static (ScanCounterViewModel vm) => vm.RemoveOneQuantityCommand, source: parentSource);
        removeOneButton.SetBinding(Button.CommandParameterProperty, static (ScanItemModel item) => item);

        var addOneButton = new Button { Text = "+" };
        addOneButton.SetBinding(Button.CommandProperty, static (ScanCounterViewModel vm) => vm.AddOneQuantityCommand, source: parentSource);
        addOneButton.SetBinding(Button.CommandParameterProperty, static (ScanItemModel item) => item);

        var row = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        row.Add(removeOneButton, 1);
        row.Add(addOneButton, 2);

        return new SwipeView
        {
            RightItems = new SwipeItems { removeLineItem },
            Content = row
        };
    }

    private void ScanCounterView_Appearing(object sender, EventArgs e)
    {
        // The scanner is enabled each time the page appears, not only once at construction.
        _rfidService?.Enable();
    }

    private void ScanCounterView_Disappearing(object sender, EventArgs e)
    {
    }

    // C'est cette méthode qui sera appelée par le service RFID.
    // Elle ne fait le lien qu'avec les événements de l'UI.
    private void OnRfidBarcodeScanned(object? sender, string barcode)
    {
        // Scanner events can arrive off the UI thread; the view model and CollectionView must only
        // be touched on the main thread, so the call is marshalled when needed.
        if (Dispatcher.IsDispatchRequired)
        {
            Dispatcher.Dispatch(() => ReceiveScan(barcode));
        }
        else
        {
            ReceiveScan(barcode);
        }
    }

    /// <summary>
    /// async void because it is fired from an event handler; an exception here is not returned to
    /// any caller.
    /// </summary>
    public async void ReceiveScan(string scanNumber)
    {

        // Scans are ignored while the view model name is shown, so a code read during that display
        // never becomes a line.
        if (BindingContext is ScanCounterViewModel viewModel && viewModel.IsViewModelNameVisible == false)
        {
            await viewModel.AddScanItemAsync(scanNumber, ScanCollectionView);

        }

    }

}
