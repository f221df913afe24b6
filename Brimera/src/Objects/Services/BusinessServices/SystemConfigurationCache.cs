/*
 * Holds one state manager for each system configuration area as a settable property. The areas
 * include pricing, sales type and payment options, function security, printers, views, payment
 * terminals, booking, business configuration and Z reports. Two string-keyed dictionaries of
 * SystemConfigurationState sit alongside them. There is no logic here: whoever builds the object
 * assigns the managers and fills the dictionaries, and readers use them as they are. Any property
 * that is never assigned stays null, so consumers must check before using it.
 */
namespace Brimera.Objects.Services.BusinessServices;

using Microsoft.Extensions.DependencyInjection;

public class SystemConfigurationCache
{
    public PricingPlanningSystemConfigurationStateManager PricingPlanningSystemConfigurationStateManager { get; set; }

    public SalesTypeOptionsConfigurationStateManager SalesTypeOptionsConfigurationStateManager { get; set; }

    public SharedPrintersSystemConfigurationStateManager SharedPrintersSystemConfigurationStateManager { get; set; }

    public PaymentTypeOptionsConfigurationStateManager PaymentTypeOptionsConfigurationStateManager { get; set; }

    public FunctionSecuritySystemConfigurationStateManager FunctionSecuritySystemConfigurationStateManager { get; set; }

    /// <summary>
    /// Kitchen, bar and preparation printers each get four slots numbered 1 to 4, all of the same
    /// KitchenPrinterSystemConfigurationStateManager type, so a slot is identified only by the
    /// property it is stored in.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager KitchenPrinter1SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager KitchenPrinter2SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager KitchenPrinter3SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager KitchenPrinter4SystemConfigurationManager { get; set; }

    public KitchenPrinterSystemConfigurationStateManager BarPrinter1SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager BarPrinter2SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager BarPrinter3SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager BarPrinter4SystemConfigurationManager { get; set; }

    public KitchenPrinterSystemConfigurationStateManager PrepaPrinter1SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager PrepaPrinter2SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager PrepaPrinter3SystemConfigurationManager { get; set; }
    public KitchenPrinterSystemConfigurationStateManager PrepaPrinter4SystemConfigurationManager { get; set; }

    public MainViewSystemConfigurationManager MainViewSystemConfigurationManager { get; set; }

    public PreparationProfilsSystemConfigurationStateManager PreparationProfilsSystemConfigurationStateManager { get; set; }

    public ProductPageConfigurationStateManager ProductPageConfigurationStateManager { get; set; }

    public PricingSystemConfigurationStateManager PricingSystemConfigurationStateManager { get; set; }

    public NeptingSystemConfigurationStateManager NeptingSystemConfiguration { get; set; }

    public TpeSystemConfigurationStateManager TpeSystemConfiguration { get; set; }

    public TimeTrackerSystemConfigurationManager TimeTrackerSystemConfiguration { get; set; }

    public PadSystemConfigurationManager PadSystemConfigurationManager { get; set; }

    public BarCodeReaderSystemConfigurationStateManager BarCodeReader1SystemConfigurationManager { get; set; }

    public BookingSystemConfigurationStateManager BookingSystemConfiguration { get; set; }

    public KeyboardNameConfigurationStateManager KeyboardNameConfigurationStateManager { get; set; }

    public CarreWebApiClientCredentialsSystemConfigurationStateManager CarreWebApiClientSystemConfiguration { get; set; }

    public RenriLiaHubClientSystemConfigurationStateManager RenriLiaHubClientSystemConfiguration { get; set; }

    public ZalneRexSystemConfigurationStateManager ZalneRexSystemConfiguration { get; set; }

    public BusinessConfigurationSystemConfigurationStateManager BusinessConfigurationSystemConfiguration { get; set; }

    /// <summary>
    /// Both BookingSystemConfiguration and this property hold a
    /// BookingSystemConfigurationStateManager. They are separate slots, and assigning one does not
    /// set the other.
    /// </summary>
    public BookingSystemConfigurationStateManager BookingSystemConfigurationStateManager { get; set; }

    public DefaultSalesTypeSystemConfigurationStateManager DefaultSalesTypeSystemConfigurationStateManager { get; set; }

    /// <summary>
    /// The setter is internal, so only code in the same assembly can assign the receipt printer
    /// manager, unlike the public setters elsewhere in this class.
    /// </summary>
    public ReceiptPrinterSystemConfigurationStateManager ReceiptPrinterSystemConfigurationStateManager { get; internal set; }

    public ZReportSystemConfigurationManager ZReportSystemConfigurationManager { get; set; }

    // pour afficher les states sur la ScreenSystemConfigurationsManager
    public Dictionary<string, SystemConfigurationState> ServerPosMachineSystemConfigurationStates { get; set; } = new();
    /// <summary>
    /// Starts empty, like the server dictionary above, so lookups need no null check; assigning
    /// through the indexer with an existing key replaces the earlier state.
    /// </summary>
    public Dictionary<string, SystemConfigurationState> PosMachineSystemConfigurationStates { get; set; } = new();
}
