namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Chaque fonction du poste est proposée.</summary>
public sealed class AllPosFeatures : IPosFeatures
{
	/// <summary>
	/// Every code is accepted, including null or unknown ones.
	/// </summary>
	public bool Supports(string code) => true;
}
