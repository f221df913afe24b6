/*
 * Wraps the MAUI phone dialer and SMS composer and returns false when the device lacks the
 * feature. A true result means the dialer or compose screen was opened, not that a call was placed
 * or a message was sent.
 */
using Microsoft.Maui.ApplicationModel.Communication;
using System;

namespace Brimera.TechnicalServices
{
    public class PhoneService : IPhoneService
    {
        public Boolean MakePhoneCall(String phoneNumber)
        {
            // A null or blank number is rejected before the dialer is touched.
            if (PhoneDialer.Default.IsSupported && !String.IsNullOrWhiteSpace(phoneNumber))
            {
                PhoneDialer.Default.Open(phoneNumber);
                return true;
            }
            return false;
        }

        public async Task<Boolean> SendSms(string messageText, string[] recipients)
        {

            if (Sms.Default.IsComposeSupported)
            {
                var message = new SmsMessage(messageText,recipients);
                await Sms.Default.ComposeAsync(message);
                return true;
            }
            else
            {
                System.Console.WriteLine("L'envoi de SMS n'est pas supporté sur cet appareil.");
                return false;
            }
        }
    }
}
