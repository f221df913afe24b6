using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Mail;

/// <summary>
/// Résultat de l'envoi d'une pièce jointe (PDF) par e-mail.
/// </summary>
public sealed record MailAttachmentResult(bool Sent, string? Error = null, bool TooLarge = false,
    long Bytes = 0);

/// <summary>
/// Shared send logic kept out of the dialog, so the size check and result mapping can be reused
/// without UI.
/// </summary>
public static class MailAttachment
{
    /// <summary>Limite d'envoi par défaut (512 Ko).</summary>
    public const int DefaultMaxBytes = 512 * 1024;

    /// <summary>Sépare et nettoie la saisie multi-destinataires (virgule ou point-virgule).</summary>
    public static string[] Recipients(string text) =>
        text.Split([';', ','], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    /// <summary>Au moins un destinataire et tous sont des adresses structurellement valides.</summary>
    public static bool IsValid(IReadOnlyList<string> recipients) =>
        recipients.Count > 0 && recipients.All(address => address.Contains('@')
            && !address.StartsWith('@') && !address.EndsWith('@'));

    /// <summary>
    /// Génère le fichier puis l'envoie aux destinataires.
    /// </summary>
    public static async Task<MailAttachmentResult> SendAsync(MailApiService mail,
        Func<Task<ApiResult<byte[]>>> attachment, IReadOnlyList<string> recipients, string subject,
        string body, string attachmentName, int maxBytes = DefaultMaxBytes)
    {
        // The file is generated only at send time, so every retry regenerates it.
        var file = await attachment();
        // A failed call and an empty file both count as errors; a null result gives an empty
        // message.
        if (file is not { IsSuccess: true, Data.Length: > 0 })
        {
            return new MailAttachmentResult(false, file?.ErrorMessage ?? string.Empty);
        }
        // The limit is inclusive: a file of exactly maxBytes is still sent. With the default,
        // 524288 bytes passes and 524289 is refused.
        if (file.Data.Length > maxBytes)
        {
            // Bytes is set only here, so the dialog can show the actual size next to the limit.
            return new MailAttachmentResult(false, TooLarge: true, Bytes: file.Data.Length);
        }

        var send = await mail.SendMailApiAsync(new MailSendRequest
        {
            Recipients = recipients.ToArray(),
            Subject = subject,
            Body = body,
            AttachmentBytes = file.Data,
            AttachmentName = attachmentName,
        });
        // Success needs both a successful call and Data true; anything else is reported as an
        // error.
        return send is { IsSuccess: true, Data: true }
            ? new MailAttachmentResult(true)
            : new MailAttachmentResult(false, send?.ErrorMessage ?? string.Empty);
    }
}
