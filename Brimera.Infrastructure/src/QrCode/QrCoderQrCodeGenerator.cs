namespace Brimera.Infrastructure.QrCode {

using System;
using QRCoder;
using Brimera.TechnicalServices;

/// <summary>
/// Implémentation de <see cref="IQrCodeGenerator"/> base sur <c>QRCoder</c>
/// (librairie pure .NET, sans dessin GDI+) correction d'erreur de niveau M
/// et sortie PNG RGB opaque (assimilable par <c>MigraDoc.XImage</c>).
/// </summary>
public class QrCoderQrCodeGenerator : IQrCodeGenerator
{
    private static readonly byte[] S_DarkColorRgb = [0, 0, 0];     // Noir opaque
    private static readonly byte[] S_LightColorRgb = [255, 255, 255]; // Blanc opaque

    /// <inheritdoc />
    public byte[] GeneratePng(string content, int pixelsPerModule = 8)
    {
        // Both null and "" are rejected before QRCoder is reached, so a blank code is never
        // encoded.
        if (string.IsNullOrEmpty(content))
            throw new ArgumentException("Le contenu du code QR est vide.", nameof(content));

        using QRCodeGenerator generator = new();
        using QRCodeData qrCodeData = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M);
        // PngByteQRCode writes the PNG bytes itself. Each module is pixelsPerModule pixels wide,
        // so the default of 8 gives 8x8 pixels per module, plus the quiet zone.
        PngByteQRCode pngQrCode = new(qrCodeData);
        // drawQuietZones=true : ajoute une marge blanche autour du code (requis pour scan fiable).
        // Couleurs RGB opaques pour compatibilité PDF Acrobat/Evince.
        return pngQrCode.GetGraphic(pixelsPerModule, S_DarkColorRgb, S_LightColorRgb, drawQuietZones: true);
    }
}
}
