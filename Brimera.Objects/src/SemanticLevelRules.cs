using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	/// <summary>
	/// Règles du niveau sémantique porté par la ligne de commande : niveau d'entrée,
	/// niveau à demander, libellé court affiché et niveau retenu à l'envoi en préparation.
	/// </summary>
	public static class SemanticLevelRules
	{
		/// <summary>Premier niveau sémantique, le tronc.</summary>
		public const int FirstLevel = 0;

		/// <summary>Dernier niveau sémantique.</summary>
		public const int LastLevel = 9;

		/// <summary>Longueur du label court d'un niveau nommé (<c>EntreeTicket</c> : <c>EN</c>).</summary>
		private const int ShortNameLength = 2;

		// ===== Entrée et tronc =====

		/// <summary>
		/// Indique si la ligne garde son niveau : c'est le cas dès qu'un type de vente est donné.
		/// </summary>
		public static bool KeepsLevel(Guid? salesTypeId)
		{
			return salesTypeId.HasValue;
		}

		/// <summary>
		/// Le niveau est calculé à la saisie pour une vente par niveaux dont le calcul est activé.
		/// </summary>
		public static bool IsActive(bool isLevelSales, bool useComputedLevel)
		{
			return isLevelSales && useComputedLevel;
		}

		/// <summary>
		/// Le niveau d'entrée : le niveau affecté, sinon le niveau choisi, sinon le premier
		/// niveau libre.
		/// </summary>
		public static int EntryLevel(int? affectedLevel, int? selectedLevel, int? highestRequestedLevel)
		{
			// An affected level wins over a selected one; both are clamped into 0..9.
			if (affectedLevel.HasValue)
			{
				return Clamp(affectedLevel.Value);
			}
			if (selectedLevel.HasValue)
			{
				return Clamp(selectedLevel.Value);
			}
			return FirstFreeLevel(highestRequestedLevel);
		}

		/// <summary>
		/// Le niveau qui suit le plus haut niveau demandé, ou le premier niveau si aucun
		/// n'a été demandé.
		/// </summary>
		public static int FirstFreeLevel(int? highestRequestedLevel)
		{
			// Example: highest requested 4 gives 5; highest requested 9 stays 9 after clamping, it
			// does not move past the last level.
			return Clamp(highestRequestedLevel.HasValue ? highestRequestedLevel.Value + 1 : FirstLevel);
		}

		/// <summary>
		/// Le niveau à demander au prochain envoi : le plus bas encore non envoyé.
		/// </summary>
		public static int? NextLevelToRequest(IEnumerable<KeyValuePair<int, ESendStatus>> lines)
		{
			// Null input counts as no lines, giving null rather than an exception.
			List<int> pending = (lines ?? Enumerable.Empty<KeyValuePair<int, ESendStatus>>())
				.Where(line => line.Value < ESendStatus.Sent)
				.Select(line => line.Key)
				.ToList();
			return pending.Count == 0 ? null : pending.Min();
		}

		/// <summary>
		/// Indique si le niveau est déjà demandé : il ne dépasse pas le plus haut niveau demandé.
		/// </summary>
		public static bool IsAlreadyRequested(int level, int? highestRequestedLevel)
		{
			return highestRequestedLevel.HasValue && level <= highestRequestedLevel.Value;
		}

		/// <summary>
		/// Le niveau qui suit le niveau courant, ou null après le dernier niveau.
		/// </summary>
		public static int? NextEntryLevel(int currentLevel)
		{
			// At 9 or above there is no next level, so entry stops instead of staying at 9.
			return currentLevel >= LastLevel ? null : Clamp(currentLevel + 1);
		}

		// ===== Niveau affiché =====

		/// <summary>
		/// Le libellé court d'un niveau : les deux premières lettres de son nom, ou son rang
		/// (<c>D</c> pour le premier niveau, <c>N</c> suivi du numéro sinon) quand le niveau
		/// n'est pas nommé ou qu'un autre niveau présent a le même libellé court.
		/// </summary>
		public static string ShortName(int level, IEnumerable<int> presentLevels, NameDictionary names)
		{
			// Example: level 0 gives D, level 3 gives N3; used when the level has no name or its
			// short name is ambiguous.
			string rank = level == FirstLevel ? "D" : "N" + level.ToString();
			if (names == null || !names.IsSet(level))
			{
				return rank;
			}
			string shortName = Abbreviate(names.Resolve(level));
			// Present levels are deduplicated, and the level itself is skipped, so listing it
			// twice does not count as a clash.
			bool collides = (presentLevels ?? Enumerable.Empty<int>())
				.Distinct()
				.Any(other => (other != level)
					&& names.IsSet(other)
					&& string.Equals(Abbreviate(names.Resolve(other)), shortName, StringComparison.OrdinalIgnoreCase));
			// A name with no letters or digits abbreviates to an empty string and falls back to
			// the rank too.
			return (shortName.Length > 0) && !collides ? shortName : rank;
		}

		/// <summary>Le libellé court selon les noms de niveaux des paramètres ; par défaut, tous les niveaux sont présents.</summary>
		public static string ShortName(int level, IEnumerable<int> presentLevels = null)
		{
			// Without a list, all ten levels 0..9 are treated as present, so any clash among named
			// levels forces the rank.
			return ShortName(level, presentLevels ?? Enumerable.Range(FirstLevel, LastLevel - FirstLevel + 1), SalesOrderDetailLevel.LevelNames);
		}

		/// <summary>
		/// Vrai si deux niveaux nommés ont le même label court, auquel cas les libellés ne
		/// distinguent plus rien et la commande retombe sur sa numérotation.
		/// </summary>
		public static bool CanShortNamesCollide(NameDictionary names)
		{
			List<string> shortNames = Enumerable.Range(FirstLevel, LastLevel - FirstLevel + 1)
				.Where(names.IsSet)
				.Select(level => Abbreviate(names.Resolve(level)))
				.ToList();
			// Comparison ignores case, matching the clash test in ShortName.
			return shortNames.Distinct(StringComparer.OrdinalIgnoreCase).Count() < shortNames.Count;
		}

		/// <summary>
		/// Calcule les niveaux présents dans la commande (lignes et sous-lignes non annulées
		/// et sans le drapeau SP), puis les enregistre sur chacune de ces lignes et sur
		/// <paramref name="shownLines"/>.
		/// </summary>
		public static int[] SetPresentLevels(IEnumerable<SalesOrderDetail> orderLines, IEnumerable<SalesOrderDetail> shownLines = null)
		{
			List<SalesOrderDetail> roots = new List<SalesOrderDetail>();
			Flatten(orderLines, roots);
			// Sub-lines count as well as roots: the tree is flattened before filtering out
			// cancelled and SP-flagged lines.
			int[] present = roots
				.Where(line => (!line.IsCancelled) && (!line.HasSPSetFlag))
				.Select(line => line.ComputedLevel)
				.Distinct()
				.ToArray();
			// All lines receive the same array instance, cancelled and SP lines included, and the
			// shown lines too.
			foreach (SalesOrderDetail line in roots.Concat(shownLines ?? Enumerable.Empty<SalesOrderDetail>()))
			{
				line.PresentLevels = present;
			}
			return present;
		}

		/// <summary>
		/// Depth-first, parent before its children; a null child collection counts as empty.
		/// </summary>
		private static void Flatten(IEnumerable<SalesOrderDetail> lines, List<SalesOrderDetail> target)
		{
			foreach (SalesOrderDetail line in lines ?? Enumerable.Empty<SalesOrderDetail>())
			{
				target.Add(line);
				Flatten(line.SalesOrderDetails, target);
			}
		}

		// ===== Envoi en préparation =====

		/// <summary>
		/// Le niveau retenu pour une ligne. Une ligne envoyée garde son niveau stocké ;
		/// sinon, elle prend son niveau affiché si son niveau est fixe ou qu'aucun niveau
		/// ne lui est affecté, et le niveau affecté dans le cas contraire.
		/// </summary>
		public static int ConvertedLevel(bool isSent, int storedLevel, int displayedLevel, bool isLevelFixed, int? affectedLevel)
		{
			if (isSent)
			{
				// A sent line keeps its stored level unclamped, so it is never moved by later
				// settings.
				return storedLevel;
			}
			// A fixed level or no affected level keeps the displayed level; otherwise the affected
			// one wins. Both are clamped to 0..9.
			return (isLevelFixed || !affectedLevel.HasValue) ? Clamp(displayedLevel) : Clamp(affectedLevel.Value);
		}

		/// <summary>Deux premières lettres du label : <c>ENTREE TICKET</c> devient <c>EN</c>.</summary>
		private static string Abbreviate(string name)
		{
			// Only letters and digits are kept, then upper-cased: ENTREE TICKET gives EN, and a
			// name like 1er gives 1E.
			string letters = new string((name ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
			return (letters.Length <= ShortNameLength) ? letters : letters.Substring(0, ShortNameLength);
		}

		/// <summary>Ramène le niveau entre le premier et le dernier niveau.</summary>
		private static int Clamp(int level)
		{
			return Math.Max(FirstLevel, Math.Min(LastLevel, level));
		}
	}
}
