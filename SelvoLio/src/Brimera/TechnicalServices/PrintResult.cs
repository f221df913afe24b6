/*
 * Outcome of a print call: a Code, which defaults to 0, and an optional Message.
 */
namespace Brimera.TechnicalServices;

public class PrintResult
{
    public int Code { get; set; }
    public string? Message { get; set; }
}
