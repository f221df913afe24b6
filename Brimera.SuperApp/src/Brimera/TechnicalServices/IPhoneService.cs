/*
 * Declares placing a phone call and sending an SMS to several recipients.
 */
using System.Threading.Tasks;

namespace Brimera.TechnicalServices
{
    public interface IPhoneService
    {
        bool MakePhoneCall(string phoneNumber);
        Task<bool> SendSms(string messageText, string[] recipients);
    }
}
