/*
 * Login request record whose text form masks both secrets but still prints every other member.
 */
namespace RenriLia.Plus.Contracts.Auth;

public sealed record PosSessionLoginRequest(
    string PosId,
    string Secret,
    bool RememberMe = false,
    string? CloudUserName = null,
    string? CloudPassword = null)
{
    /// <summary>
    /// The record's ToString calls this method, and returning true means members were written, so
    /// Secret and CloudPassword print only as asterisks.
    /// </summary>
    private bool PrintMembers(global::System.Text.StringBuilder builder)
    {
        builder.Append("PosId = ").Append(PosId);
        builder.Append(", Secret = ***");
        builder.Append(", RememberMe = ").Append(RememberMe);
        builder.Append(", CloudUserName = ").Append(CloudUserName);
        builder.Append(", CloudPassword = ***");
        return true;
    }
}
