namespace RenriLia.Plus.Contracts.Pennylane;

/// <summary>
/// Outcome of attempting to provision a Pennylane account on signup.
/// Drives the welcome-email's last paragraph.
/// </summary>
public enum PennylaneSignupOutcome
{
    /// <summary>Account created successfully on Pennylane.</summary>
    Provisioned = 0,

    /// <summary>
    /// Pennylane refused with 422 — the email is already attached to
    /// a (Free-plan) Pennylane account. Customer should upgrade.
    /// </summary>
    AlreadyExisted = 1,

    /// <summary>
    /// Transient or system failure (5xx, 429, network). Swallowed —
    /// the welcome email is still sent, just without the TVA mention.
    /// </summary>
    Failed = 2,
}
