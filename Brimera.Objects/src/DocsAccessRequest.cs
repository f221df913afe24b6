using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Brimera.Objects
{
    // L'adresse d'un document de la documentation et son échéance.
    [DataContract]
    public class DocsAccessResult
    {
        [DataMember] public string Url { get; set; }
        [DataMember] public DateTime ExpiresAt { get; set; }

        public DocsAccessResult()
        {
        }
    }

    // La réponse d'ouverture de la documentation : soit une adresse, soit la raison du refus.
    [DataContract]
    public class DocsAccessOutcome
    {
        [DataMember] public DocsAccessResult Result { get; set; }
        [DataMember] public string Error { get; set; }

        public bool IsSuccess
        {
            get
            {
                // A result object with an empty Url counts as a failure, even when no Error is
                // given.
                return Result != null && string.IsNullOrEmpty(Result.Url) == false;
            }
        }

        public DocsAccessOutcome()
        {
        }
    }

    // La lecture de la réponse, isolée du transport : un composant qui n'atteint pas le
    // Hub ne devine rien, il le dit.
    public static class DocsAccessHubClient
    {
        public static async Task<DocsAccessOutcome> RequestAsync(Func<Task<string>> askHub)
        {
            try
            {
                // Every failure of the delegate becomes an outcome with an Error, so callers never
                // see an exception from this method.
                return ReadReply(await askHub().ConfigureAwait(false));
            }
            catch (TaskCanceledException)
            {
                return new DocsAccessOutcome { Error = "Le Hub n'a pas répondu." };
            }
            catch (Exception ex)
            {
                return new DocsAccessOutcome { Error = "Le Hub n'a pas pu ouvrir la documentation : " + ex.Message };
            }
        }

        // Le texte reçu peut être une enveloppe bien formée à refus explicite, une adresse
        // valable, un corps vide ou un JSON illisible :
        // seule l'enveloppe nomme son refus, le reste se traduit par un message générique.
        public static DocsAccessOutcome ReadReply(string json)
        {
            DocsAccessOutcome outcome = null;

            try
            {
                // Blank text skips deserialization. Malformed JSON is caught below, and both cases
                // fall through to the generic message.
                outcome = string.IsNullOrWhiteSpace(json) == true ? null : ObjectHelper.DeserializeObject<DocsAccessOutcome>(json, false);
            }
            catch (JsonException)
            {
            }

            if (outcome != null && outcome.IsSuccess == true)
            {
                // A new outcome is returned that holds only the Result, so an Error sent alongside
                // a valid Url is dropped.
                return new DocsAccessOutcome { Result = outcome.Result };
            }

            // Only a hub envelope with a non-blank Error keeps its own wording. Null, blank or
            // unreadable replies all get the generic text.
            return new DocsAccessOutcome
            {
                Error = string.IsNullOrWhiteSpace(outcome?.Error) == true ? "La réponse du Hub est illisible." : outcome.Error
            };
        }
    }
}
