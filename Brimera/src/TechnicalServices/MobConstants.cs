namespace Brimera.TechnicalServices;

/// <summary>
/// Constants for mobile API authentication
/// These are fixed accounts used by all systems connecting to RenriLia Mobile XF4
/// </summary>
public static class MobConstants
{
	/// <summary>
	/// Fixed mobile service account name, shared by every connecting system.
	/// </summary>
	public const string Username = "RenriLiaMobileXF4";
	public const string Password = "<MOB_PASSWORD>";
}
