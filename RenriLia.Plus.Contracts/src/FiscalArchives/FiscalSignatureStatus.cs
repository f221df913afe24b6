namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// The outcome of checking one printed document's own signature against the archive's signing
/// certificate.
///
/// <para>
/// This is not the archive-wide <see cref="FiscalArchiveIntegrity"/>: that is the administration's
/// verdict on the whole database, while this is the computed check on a single printed receipt.
/// The three-way split mirrors it deliberately — <see cref="Unverifiable"/> is not
/// <see cref="Invalid"/>, and must never be shown as if it were.
/// </para>
/// </summary>
public enum FiscalSignatureStatus
{
    /// <summary>The signature verifies against the certificate the receipt names.</summary>
    Valid = 0,

    /// <summary>The signature does not verify. A genuine alteration.</summary>
    Invalid = 1,

    /// <summary>The certificate is not in the archive, or was outside its validity period at signing.</summary>
    Unverifiable = 2,

    /// <summary>Nothing to check: the receipt carries no signed fiscal part. A cancelled transaction.</summary>
    Empty = 3,

    /// <summary>The receipt was never signed: no certificate, or carries its release. Not an alteration.</summary>
    NotSigned = 4,
}
