using System.Text.Json;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.Agent.Http;

//------------------------------------------------------------
/// <summary>
/// la caisse en elle-meme : l'executeur des appels demandes par l'agent.
///
/// chaque appel passe d'abord par PosCallPolicy, puis est execute par IPosAccess avec un delai borne ;
/// une reponse trop volumineuse est refusee.
/// </summary>
/// <param name="access">session du POS</param>
/// <returns>rien</returns>
//------------------------------------------------------------
public sealed class PosCallExecutor(IPosAccess access)
    //------------------------------------------------------------
{
    /// <summary>
    /// One bound per call; a round can last this long when several calls run side by side.
    /// </summary>
    public static readonly TimeSpan CallTimeout = TimeSpan.FromSeconds(30);

    // --- taille maximale de la reponse de la caisse relayee a l'agent
    public const int MaxBodyChars = 1500000;

    //------------------------------------------------------------
    /// <summary>
    /// rend un resultat meme en cas d'echec : la boucle cote serveur a besoin d'un resultat pour chaque appel.
    /// le refus est juge par la politique avant tout aller-retour, l'execution est bornee par CallTimeout.
    /// l'annulation de l'appelant se distingue du delai depasse : elle n'est pas convertie en resultat.
    /// </summary>
    /// <param name="call">appel demande par l'agent</param>
    /// <param name="confirming">l'echange confirme-t-il une action en attente ?</param>
    /// <param name="cancellationToken">annulation de l'appelant</param>
    /// <returns>reponse de la caisse</returns>
    //------------------------------------------------------------
    public async Task<PosCallResult> RunAsync(PosCallRequest call, bool confirming, CancellationToken cancellationToken)
        //------------------------------------------------------------
    {
        PosCallDecision decision = PosCallPolicy.Evaluate(call, confirming);
        // The refusal is returned as a result because the server loop needs an answer for every
        // call.
        if (decision is { Allowed: false })
        {
            return new PosCallResult(call.CallId, "refused", "", $"Refusé par l'appareil : {decision.Reason}");
        }

        using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // Linked to the caller, so either the caller's cancel or the 30 s bound stops the call.
        timeout.CancelAfter(CallTimeout);
        try
        {
            PosCallResult result = await access.ExecuteAsync(call, timeout.Token);
            // The CallId is always set from the request, so the server can match each result
            // whatever the till returns.
            PosCallResult relayed = result.Body.Length <= MaxBodyChars
                ? result with { CallId = call.CallId }
                : new PosCallResult(call.CallId, "refused", "", "Réponse de la caisse trop volumineuse pour l'agent.");
            return relayed;
        }
        catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            return new PosCallResult(call.CallId, "timeout", "", $"La caisse n'a pas répondu en {(int)CallTimeout.TotalSeconds} secondes.");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            return new PosCallResult(call.CallId, "unreachable", "", "La caisse n'a pas pu être jointe depuis l'appareil.");
        }
    }

}
