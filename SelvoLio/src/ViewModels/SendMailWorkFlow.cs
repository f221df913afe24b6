/*
 * Opens the platform email composer with a prepared plain-text message, its recipients and its
 * file attachments, through the MAUI Email API. Execute checks that composing is supported before
 * BuildAndSendMailStep builds the message and hands it over. Both steps end the workflow through
 * FinalStep or through CancelStep with a message.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Microsoft.Maui.ApplicationModel.Communication;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Send mail.
    /// </summary>
    public class SendMailWorkFlow : WorkFlowBase
    {
        public SendMailWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel, string subject, string body, string[] attachmentsPaths, string[] recipients) : base(viewModelService)
        {
            Subject          = subject;
            Body             = body;
            AttachmentsPaths = attachmentsPaths;
            Recipients       = recipients;
            ViewModel = viewModel;
        }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        public string[] AttachmentsPaths { get; private set; }

        public string[] Recipients { get; private set; }

        public BasePageViewModel ViewModel { get; private set; }

        protected override void Execute(Action<bool?> callback)
        {
            if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
            {
                BuildAndSendMailStep(callback);
            }
            else
            {
                CancelStep(callback, AppRes.NotAvailable);
            }
        }

        /// <summary>
        /// Builds the email and send it.
        /// </summary>
        private async void BuildAndSendMailStep(Action<bool?>? callback)
        {
            try
            {
                // The page's busy indicator stays raised while the message is built and the
                // composer opens, and it is cleared on both the success path and the exception
                // path.
                ViewModel.IsBusy      = true;
                ViewModel.BusyMessage = AppRes.Processing;

                // Recipients are copied into a new list, and the body is always sent as plain
                // text.
                var message = new EmailMessage
                {
                    Subject    = Subject,
                    Body       = Body,
                    BodyFormat = EmailBodyFormat.PlainText,
                    To         = new List<string>(Recipients)
                };
                if (AttachmentsPaths != null && AttachmentsPaths.Length > 0 && message != null)
                {
                    foreach (var path in AttachmentsPaths)
                    {
                        // Every attachment is declared with the text/plain content type, whatever
                        // the file at the path holds.
                        if (message.Attachments != null)
                            message.Attachments.Add(new EmailAttachment(path, "text/plain"));
                    }
                }
                // ComposeAsync reports no send result, so FinalStep runs once the composer call
                // returns, whether or not the mail is sent.
                await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);

                ViewModel.IsBusy = false;
                FinalStep(callback);
            }
            catch (Exception error)
            {
                // Because this method is async void, an exception cannot reach the caller, so it
                // is caught here and turned into a cancel that carries the exception message.
                ViewModel.IsBusy = false;
                CancelStep(callback, error.Message);
            }
        }
    }
}
