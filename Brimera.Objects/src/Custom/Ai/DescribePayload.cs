/*
 * Payload wrapping exactly one product input.
 */
namespace Brimera.Objects.Custom.Ai;

public class DescribePayload
{
    public AiProductInput Product { get; set; }
}
