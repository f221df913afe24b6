/*
 * Result of a create call: a success flag and a message text.
 */
namespace Brimera.Objects.api.DTO
{
    public class CreateResponse
    {
        public bool IsSuccessfull { get; set; }
        public string Message { get; set; }
    }
}
