namespace Brimera.Objects
{
	/// <summary>
	/// Règles de saisie du code de sécurité d'une fonction, et du niveau d'autorisation
	/// du code saisi (celui de l'utilisateur, ou un code spécifique de la fonction).
	/// </summary>
	public static class SecurityCodeRules
	{
		/// <summary>
		/// Indique si la saisie du code est nécessaire pour exécuter la fonction :
		/// la fonction est soumise au contrôle, l'utilisateur n'est pas administrateur,
		/// et son profil ne porte pas le droit spécifique avec le contrôle par profil.
		/// </summary>
		public static bool IsCodeRequired(bool isSecured, bool isAdmin, bool useRoleSecurity, bool hasRoleRight)
		{
			// An administrator never needs a code; a role right waives it only when role-based
			// security is in use.
			return isSecured && !isAdmin && !(useRoleSecurity && hasRoleRight);
		}

		/// <summary>
		/// Indique si le contrôle porte sur l'identifiant de l'utilisateur directement, et non
		/// sur l'un des codes le représentant (commercial, manageur, administrateur).
		/// </summary>
		public static bool IsIdentification(ESecurityCodeCheck check)
		{
			// Every other check value, including the code checks, is not an identification.
			return check == ESecurityCodeCheck.UserId
				|| check == ESecurityCodeCheck.ManagerId
				|| check == ESecurityCodeCheck.AdminId;
		}

		/// <summary>
		/// Indique si le code saisi satisfait le contrôle demandé pour la fonction.
		///
		/// Le code commercial, le code manager et le code administrateur sont des niveaux
		/// d'autorisation : chacun couvre aussi le niveau inférieur, et le code administrateur
		/// couvre tous les autres. Le code spécifique de la fonction n'en est pas un : c'est
		/// le seul code attendu pour ce contrôle.
		/// </summary>
		public static bool IsCodeAccepted(FunctionSecurityOptions options, ESecurityCodeCheck check, string specificCode, string code)
		{
			// Each level accepts its own code and any higher one: admin covers manager and sales,
			// manager covers sales.
			switch (check)
			{
				case ESecurityCodeCheck.AdminCode:
					// Only the admin code counts here; a manager or sales code is refused.
					return code == options.AdminCode;

				case ESecurityCodeCheck.ManagerCode:
					return code == options.AdminCode || code == options.ManagerCode;

				case ESecurityCodeCheck.SalesCode:
					return code == options.AdminCode
						|| code == options.ManagerCode
						|| code == options.SalesCode;

				// Every check outside the three levels, identifications included, compares only
				// against the function's specific code.
				default:
					return code == specificCode;
			}
		}
	}
}
