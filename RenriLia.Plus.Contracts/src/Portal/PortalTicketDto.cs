namespace RenriLia.Plus.Contracts.Portal;

/// <summary>
/// Ticket fields the portal needs to grant access and open the right
/// consultation.
/// </summary>
/// <param name="Rn">
/// Receipt number in its final, serialized/format shape, exactly as
/// POS renders it on the printed ticket. Example: "SALE2026/2/007".
/// </param>
/// <param name="Pos">Register identifier, e.g. "2".</param>
/// <param name="Dt">
/// Issuance date ISO 8601 (date only, no time): "2026-05-14".
/// </param>
/// <param name="Ttc">
/// Total amount in its final decimal representation: "98.75".
/// </param>
/// <param name="Tbl">Table name if the ticket was a restaurant tab.</param>
/// <param name="Cvt">
/// Minutes elapsed between ticket creation (`CreateTime`) and close
/// (`CloseTime`). May be null if either side is missing.
/// </param>
/// <param name="Usr">
/// Anonymized operator id ("User-13767"), never the real operator code.
/// </param>
/// <param name="Pay">
/// Normalized payment method tag, one of:
///  "EC" (tarjeta), "EF" (efectivo), "EM" (empresa), or
///  "TR" (transferencia).
/// </param>
public sealed record PortalTicketDto(
    string Rn,
    string Pos,
    string Dt,
    string Ttc,
    string Tbl,
    string Cvt,
    string Usr,
    string Pay,
    string? Ht = null);
