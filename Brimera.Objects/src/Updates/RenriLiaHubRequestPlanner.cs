/*
 * Turns an already accepted update decision into an action on the host. A running update refuses
 * the request, a waiting one is restarted, and any other phase starts a new update on the
 * requested channel. Refused decisions are returned as the same object.
 */
using Brimera.Objects.Messaging.Commands.System;

namespace Brimera.Objects.Updates;

public static class RenriLiaHubRequestPlanner
{
    public static UpdateRenriLiaCommandResponse Handle(UpdateRenriLiaCommand command, UpdateRenriLiaCommandResponse decided, IRenriLiaUpdateHost host)
    {
        if (!decided.Accepted)
        {
            return decided;
        }
        // The trimmed upper-case channel feeds only the messages. host.Start receives
        // command.Channel as sent, and a null channel shows as empty.
        var channel = (command.Channel ?? string.Empty).Trim().ToUpperInvariant();
        if (host.Phase == RenriLiaUpdatePhase.Running)
        {
            return Refused(decided, $"UNE MISE À JOUR VERS {decided.AvailableVersion} EST DÉJÀ PROPOSÉE OU EN COURS SUR LA CAISSE (CANAL {channel}) : RIEN À REDEMANDER.");
        }
        if (host.Phase == RenriLiaUpdatePhase.Waiting)
        {
            host.RestartWaiting();
        }
        else
        {
            host.Start(command.Channel);
        }
        // The accepted response copies outcome and both versions from the decision and replaces
        // only the message.
        return new UpdateRenriLiaCommandResponse
        {
            Accepted = true,
            Outcome = decided.Outcome,
            InstalledVersion = decided.InstalledVersion,
            AvailableVersion = decided.AvailableVersion,
            Message = $"MISE À JOUR VERS {decided.AvailableVersion} PROPOSÉE SUR LA CAISSE (CANAL {channel}) : ELLE NE PART QUE SUR LE OUI DE L'UTILISATEUR."
        };
    }

    private static UpdateRenriLiaCommandResponse Refused(UpdateRenriLiaCommandResponse decided, string message)
    {
        return new UpdateRenriLiaCommandResponse
        {
            Accepted = false,
            Outcome = decided.Outcome,
            InstalledVersion = decided.InstalledVersion,
            AvailableVersion = decided.AvailableVersion,
            Message = message
        };
    }
}
