/*
 * An empty type that serves as the resource key for IStringLocalizer<MailText>.
 */
#pragma warning disable 1591

namespace Brimera.CarreWebComponents.BackOffice.Mail.Resources;

public sealed class MailText
{
}
