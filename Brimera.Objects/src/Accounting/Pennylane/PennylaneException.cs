using System;
using System.Net;

namespace Brimera.Objects.Accounting.Pennylane;

/// <summary>Échec d'un appel Pennylane.</summary>
public class PennylaneException : Exception
{
    /// <summary>
    /// outcomeUnknown marks calls that may have reached the server, where a blind retry could
    /// duplicate the effect.
    /// </summary>
    public PennylaneException(HttpStatusCode? status, string message, bool outcomeUnknown = false)
        : base(message)
    {
        Status = status;
        OutcomeUnknown = outcomeUnknown;
    }

    public HttpStatusCode? Status { get; }

    /// <summary>Vrai quand la requête n'a pas de réponse connue : timeout, coupure réseau.</summary>
    public bool OutcomeUnknown { get; }
}
