/*
 * One route constant, SendMail, at "/Email/SendMail".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiEmailRoutes
    {
        public const string Scope = "/Email/";
        public const string SendMail = Scope + "SendMail";
    }
}
