#pragma warning disable CS0105
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
#if WINDOWS
using Microsoft.UI.Input;
using Windows.System;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
#endif
#pragma warning restore CS0105

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
    private Brimera.Objects.Menu.CheeseboardDTO.Container _context = null!;

    public Brimera.Objects.Menu.CheeseboardDTO.Container Context
    {
        get => _context;
        private set
        {
            if (_context == value)
                return;

            _context = value;
            OnPropertyChanged();
        }
    }

    public ScanCounterView(ILoggerFactory loggerFactory, IProductService productService)
    {
        InitializeComponent();
        ViewModel = new ScanCounterViewModel(loggerFactory, productService, new ProductMappingService());
        Loaded += OnPageLoaded;


        BindingContext = this;
    }

    private Style CreateRowBorderStyle()
    {
        return CreateBorderStyle(8d, "Gray900");
    }

    private Style CreateFrameBorderStyle()
    {
        return CreateBorderStyle(5d, "Black");
    }

    private Style CreateBorderStyle(double cornerRadius, string darkBackgroundKey)
    {
        var style = new Style(typeof(Border));

        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray200"], Dark = Resources["Gray200"] })
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new RoundRectangle { CornerRadius = new CornerRadius(cornerRadius) }
        });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["White"], Dark = Resources[darkBackgroundKey] })
        });

        return style;
    }

    private new async void OnPageLoaded(object? sender, EventArgs e)
    {
        await ViewModel.LoadDataAsync();

        ApplyRowStyle();

        try 
        {
#if WINDOWS
            SetupPhysicalKeyboardListener();
#endif
            ScanEntry.Focus();
        } 
        catch (Exception ex)
        {
#if DEBUG
            Debug.WriteLine($"[SetupPhysicalKeyboardListener] Exception: {ex.Message}"); 
#endif
        }
    }

    private async void OnRowTapped(object? sender, EventArgs e)
    {
        if (sender is Border border && border.BindingContext is InventoryProductDto item)
        {
            Debug.WriteLine($"Ligne tapée. BindingContext.Id = {item.Product.Id}");

            switch (Action)
            {
                case InviteBorderSelector.MODIFY_QUANTITY:

                    AppData.IsNumPadOpen = true;
                    int result;

                    if (double.TryParse(item.Quantity, NumberStyles.Any, CultureInfo.InvariantCulture, out var quantity))
                    {
                        result = await SelvoLio.Services.DataManager.DisplayNumPadAsync((int)quantity);
                        if (result != quantity)
                        {
                            if (result < 0 && item.Quantity != null) result *= -1;
                            item.Quantity = result.ToString();
                        }
                    }
                    else
                    {
                        result = await SelvoLio.Services.DataManager.DisplayNumPadAsync();
                        if (result != 0)
                            item.Quantity = result.ToString();
                    }

                    AppData.IsNumPadOpen = false;

                    break;
            }
        }
    }

    private void OnSelectClicked(object? sender, EventArgs e)
    {
        ViewModel.SelectAllCheck();
    }
}
