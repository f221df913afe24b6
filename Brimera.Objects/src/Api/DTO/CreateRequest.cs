/*
 * Request body with a user name and a POS identifier, both strings.
 */
namespace Brimera.Objects.api.DTO
{
    public class CreateRequest
    {
        public string User { get; set; }
        public string PosId { get; set; }
    }
}
