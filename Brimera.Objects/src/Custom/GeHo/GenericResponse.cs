/*
 * Response holding a numeric status code and a status text.
 */
namespace Brimera.Objects.Custom.GeHo;

public class GenericResponse
{
    public int StatusCode { get; set; }
    public string Status { get; set; }
}
