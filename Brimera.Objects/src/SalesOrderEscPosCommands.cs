/*
 * Pairs a sales order with its ESC/POS printer command text.
 */
namespace Brimera.Objects;

public class SalesOrderEscPosCommands
{
    public SalesOrder SalesOrder { get; set; }
    public string EscPosCommands { get; set; }
}
