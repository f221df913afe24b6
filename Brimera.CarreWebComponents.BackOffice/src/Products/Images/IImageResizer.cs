namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>Mise à taille des images envoyées : vignette carrée, ou image allégée pour l'envoi.</summary>
public interface IImageResizer
{
    byte[] ToSquarePng(byte[] image, int size);

    byte[] ToTransportBytes(byte[] image, int maxDimension = 1600, int quality = 85);
}
