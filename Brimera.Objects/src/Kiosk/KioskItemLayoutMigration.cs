using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Réutilise le layout des boutons produits de la fenêtre principale commande pour les pages d'upsell item.
/// </summary>
public static class KioskItemLayoutMigration
{
    /// <summary>
    /// Retourne un clone du style perso du bouton produit de la fenêtre principale commande.
    /// </summary>
    public static UIButtonConfig Adopt(UIButtonConfig legacy, UIButtonConfig fallback)
    {
        // legacy wins whenever it is non-null; fallback is used only when legacy is null.
        UIButtonConfig source = legacy ?? fallback;
        // Both null gives null; callers must accept a missing style.
        if (source == null)
            return null;

        // A copy breaks sharing with the source, so later edits to the upsell button leave the
        // main order button unchanged. If copying fails, fallback is returned itself, not a copy,
        // and may be shared.
        return DeepClone(source) ?? fallback;
    }

    private static UIButtonConfig DeepClone(UIButtonConfig source)
    {
        try
        {
            // A JSON round trip copies only what the serializer writes; members it skips come back
            // at their defaults.
            string json = ObjectHelper.SerializeObject(source, false);
            return ObjectHelper.DeserializeObject<UIButtonConfig>(json, false);
        }
        catch
        {
            // Any serializer error is swallowed so Adopt can fall back.
            return null;
        }
    }
}
