/*
 * Gathers what is needed to print order lines to one preparation location: an initialized EscPos,
 * the final order lines, text items, and options or a peripheral read from a system configuration
 * state.
 */
using Brimera.Objects.Services;

namespace Brimera.Objects.Models.Preparations;

public sealed class SalesOrderDetailToPreparation
{
    private SystemConfigurationState _SystemConfigurationState;

    public SalesOrderDetailToPreparation(EPrintLocation printerLocation)
    {
        PrinterLocation = printerLocation;

        EscPos = new EscPos();
        // Init runs in the constructor, so EscPos is already initialized by the time the object is
        // handed out.
        EscPos.Init();

        FinalSalesOrderDetails = [];
    }

    public EPrintLocation PrinterLocation { get; set; }

    public SystemConfigurationState SystemConfigurationState
    {
        get { return _SystemConfigurationState; }
        set
        {
            if (_SystemConfigurationState != value)
            {
                _SystemConfigurationState = value;

                if (_SystemConfigurationState != null)
                {
                    // The global machine's state fills PrintOptions from OpeConfig, while any
                    // other state fills Peripheric from TechConfig. Assigning null or the same
                    // instance changes neither. Because each assignment fills only one of the two,
                    // both are populated only after a global state and a machine state have each
                    // been assigned.
                    if (_SystemConfigurationState.PosMachineId == PosMachine.GlobalPosMachineId)
                    {
                        PrintOptions = PrintToPreparationOptions.Deserialize(_SystemConfigurationState.OpeConfig);
                    }
                    else
                    {
                        Peripheric = PosComPeripheric.Deserialize(_SystemConfigurationState.TechConfig);
                    }
                }
            }
        }
    }
    public PosComPeripheric Peripheric { get; private set; }
    public PrintToPreparationOptions PrintOptions { get; set; }

    public List<TextItem> TextItems { get; set; } = [];
    public EscPos EscPos { get; set; }
    public List<SalesOrderDetail> FinalSalesOrderDetails { get; set; }

    public bool HasBodyFinally { get; set; }
    public bool IsServerPrint { get; set; }
    public string PrintLocationName { get; set; }
}
