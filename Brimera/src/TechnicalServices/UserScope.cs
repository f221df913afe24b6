namespace Brimera.Objects.api.DTO
{
	/// <summary>
	/// One scope of the signed-in user (api/scopes): Name is a UserScopeCode name, Active tells
	/// whether the user holds it.
	/// </summary>
	public class UserScope
	{
		public string Name { get; set; }

		public bool Active { get; set; }
	}
}
