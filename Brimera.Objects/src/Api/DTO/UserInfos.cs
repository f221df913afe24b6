/*
 * User profile: a numeric id, an e-mail, a role and a settings string.
 */
namespace Brimera.Objects.api.DTO
{
    public class UserInfos
    {
        public long Id { get; set; }
        public string EMail { get; set; }
        public string Role { get; set; }
        public string BackOfficeSettings { get; set; }
    }
}
