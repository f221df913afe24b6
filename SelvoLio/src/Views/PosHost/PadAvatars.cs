namespace SelvoLio.Views.PosHost;

/// <summary>URL d'affichage des avatars de la caisse (livrés avec CarreWebComponents).</summary>
internal static class PadAvatars
{
    /// <summary>URL relative servie par le serveur Blazor du Kiosk.</summary>
    public static string Url(string? imageSource)
        => "_content/Brimera.CarreWebComponents/images/users/" + (string.IsNullOrWhiteSpace(imageSource) ? "useranonym" : imageSource.ToLowerInvariant()) + ".png";
}
