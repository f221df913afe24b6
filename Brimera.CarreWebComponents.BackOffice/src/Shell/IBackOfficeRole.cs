using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Le rôle de l'utilisateur connecté dans le backoffice chargé, au sens qu'en retient
/// <see cref="BackOfficeApps.Reaches"/> pour filtrer les actions du menu. Chaque hôte en
/// détient la vérité.
/// </summary>
public interface IBackOfficeRole
{
	/// <summary>Autorisation administrateur. Base de <see cref="ReachesAsync"/>.</summary>
	Task<bool> IsAdminAsync();

	/// <summary>
	/// Le rôle courant, un code de <see cref="BackOfficeApps"/>, quand l'hôte sait le dire ; nul
	/// quand l'hôte l'ignore.
	/// </summary>
	public Task<string> GetRoleAsync() => Task.FromResult<string>(null);

	/// <summary>
	/// Le login de l'utilisateur connecté, quand l'hôte sait le résoudre ; nul sinon.
	/// </summary>
	public Task<string> GetUserLoginAsync() => Task.FromResult<string>(null);

	/// <summary>
	/// L'utilisateur a-t-il au moins <paramref name="minRole"/>, un code de
	/// <see cref="BackOfficeApps"/> ? Un administrateur l'a toujours.
	/// </summary>
	public async Task<bool> ReachesAsync(string minRole)
		=> await this.IsAdminAsync() || BackOfficeApps.Reaches(await this.GetRoleAsync(), minRole);
}
