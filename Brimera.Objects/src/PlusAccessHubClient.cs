using System;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Brimera.Objects
{
    /// <summary>
    /// Client Hub des « Accès RenriLia.Plus » : réponse typée du Hub et lecture tolérante de
    /// sa réponse ({Result|Error}).
    /// </summary>
    public sealed class PlusAccessOutcome
    {
        /// <summary>
        /// Set only on success; IsSuccess reads its presence.
        /// </summary>
        public PlusAccessResult Result { get; set; }

        /// <summary>
        /// Message for the user when there is no Result.
        /// </summary>
        public string Error { get; set; }

        public bool IsSuccess => Result != null;
    }

    public static class PlusAccessHubClient
    {
        /// <summary>
        /// E-mail sans espaces autour prêt à envoyer au Hub, ou null si le format est invalide.
        /// </summary>
        public static string NormalizeEmail(string email)
        {
            // Null, empty and blank input all give null.
            string value = (email ?? string.Empty).Trim();
            if (value.Length == 0)
            {
                return null;
            }

            try
            {
                // Accepted only when MailAddress parses the text back to the same address. A
                // display-name form such as "Name <x@y>" parses to a different string, so it is
                // rejected.
                return new MailAddress(value).Address == value ? value : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Demande au Hub la création de l'accès pour l'e-mail donné et lit sa réponse.
        /// </summary>
        public static async Task<PlusAccessOutcome> CreateAsync(Func<string, Task<string>> askHub, string email)
        {
            try
            {
                // Any exception from askHub or from reading the reply becomes an Error, so this
                // method does not throw to its caller.
                return ReadReply(await askHub(email).ConfigureAwait(false));
            }
            catch (TaskCanceledException)
            {
                return new PlusAccessOutcome { Error = "Le Hub n'a pas répondu." };
            }
            catch (Exception exception)
            {
                return new PlusAccessOutcome { Error = "Le Hub n'a pas pu créer l'accès : " + exception.Message };
            }
        }

        /// <summary>
        /// Lit la réponse {Result|Error} du Hub : seul un Result portant un PosId vaut réussite,
        /// sinon l'erreur du Hub ou le message par défaut.
        /// </summary>
        public static PlusAccessOutcome ReadReply(string json)
        {
            PlusAccessOutcome raw = null;

            try
            {
                // Blank text and unreadable JSON both leave raw null and fall through to the
                // default message.
                raw = string.IsNullOrWhiteSpace(json) ? null : ObjectHelper.DeserializeObject<PlusAccessOutcome>(json, false);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                // réponse illisible — le message par défaut ci-dessous tranche
            }

            // A Result without a PosId counts as failure, even if the Hub returned one.
            if ((raw?.Result != null) && (string.IsNullOrEmpty(raw.Result.PosId) == false))
            {
                return new PlusAccessOutcome { Result = raw.Result };
            }

            // The Hub's own error is used when it has one, otherwise the default message.
            return new PlusAccessOutcome { Error = string.IsNullOrWhiteSpace(raw?.Error) ? "La réponse du Hub est illisible." : raw.Error };
        }
    }
}
