using System.Net.Http;
using System.Net.Sockets;
using Brimera.ApplicationObjects;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// Failures of the link to the server (no route, refused, timed out): the pages show a plain
/// message for them instead of the exception's text.
/// </summary>
public static class NetworkFailure
{
    public static bool IsNetwork(Exception? error)
    {
        for (Exception? current = error; current != null; current = current.InnerException)
        {
            if (current is HttpRequestException or SocketException or TimeoutException or TaskCanceledException)
            {
                return true;
            }
        }
        return false;
    }

    public static string Describe(Exception error)
    {
        if (!IsNetwork(error))
        {
            return error.Message;
        }
        return BusinessContext.Current?.CurrentLanguage == EAppLanguage.French
            ? "Serveur injoignable : vérifier le réseau puis réessayer."
            : "Server unreachable: check the network and try again.";
    }
}
