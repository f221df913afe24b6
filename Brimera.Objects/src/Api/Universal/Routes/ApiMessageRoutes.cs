/*
 * Three message route constants, each "/Message/" plus its name, e.g.
 * "/Message/ScheduledMessages".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiMessageRoutes 
    {
        public const string Scope = "/Message/";
        public const string Message = Scope + "Message";
        public const string MessageSetToDelivered = Scope + "MessageSetToDelivered";
        public const string ScheduledMessages = Scope + "ScheduledMessages";
    }
}
