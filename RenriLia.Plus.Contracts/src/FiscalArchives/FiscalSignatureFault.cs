namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Which rule of the signing protocol a broken receipt breaks. Carried on every computed receipt,
/// even a corrupted one, so an investigation names the rule that failed rather than saying merely
/// that something failed. The value is an invariant id shared verbatim with the signing component.
/// </summary>
public enum FiscalSignatureFault
{
    /// <summary>No rule failed.</summary>
    None = 0,

    /// <summary>The printed half does not match its own digest (<c>H3A1</c>).</summary>
    ContentHash = 1,

    /// <summary>The outer signature does not verify; the chain cannot be trusted (<c>SA1</c>).</summary>
    ArchiveSignature = 2,

    /// <summary>A constituent appeared that the recipe does not name (<c>SA4</c>).</summary>
    UnexpectedConstituent = 3,

    /// <summary>A signed transaction's own signature or two vouchers do not verify (<c>SL1/SL2</c>).</summary>
    LineSignature = 4,

    /// <summary>An intermediate alert does not carry the prior chained value (<c>SC1</c>).</summary>
    BrokenChain = 5,

    /// <summary>A line carrying the release never reached a signature (<c>SL3/SL4</c>).</summary>
    UnsignedLine = 6,

    /// <summary>An intermediate alert lacks the carry confirmation that proves the case was handled (<c>SC2</c>).</summary>
    MissingCarryFlag = 7,
}
