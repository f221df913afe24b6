/*
 * Fixed catalogue of connection profiles, each a numeric Value and a Name, looked up by either
 * one, with Full returned when nothing matches. Items builds its list on first use from the two
 * static instances.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Brimera.Objects;


[DataContract]
public class ConnectedProfil
{
	static List<ConnectedProfil> S_Items;

	/// <summary>
	/// Linear search over Items: GetByValue(4) gives KitchenIn, while an unknown value such as 2
	/// falls back to Full. GetByName follows the same rule with an exact, case-sensitive name
	/// match.
	/// </summary>
	public static ConnectedProfil GetByValue(int value)
	{
		foreach (var detachedProfil in Items)
		{
			if (detachedProfil.Value == value) return detachedProfil;
		}

		return Full;
	}

	public static ConnectedProfil GetByName(string name)
	{
		foreach (var detachedProfil in Items)
		{
			if (detachedProfil.Name == name) return detachedProfil;
		}

		return Full;
	}

	public static IEnumerable<ConnectedProfil> Items
	{
		get
		{
			if (S_Items == null) {
				S_Items = new List<ConnectedProfil>();

				S_Items.Add(Full);
				S_Items.Add(KitchenIn);
			}

			return S_Items;
		}
	}

	public static ConnectedProfil Full = new ConnectedProfil() { Value = 0, Name = "SECONDAIRE" };
	public static ConnectedProfil KitchenIn = new ConnectedProfil() { Value = 4, Name = "PREPARATION" };

	[DataMember]
	public int Value { get; set; }
	[DataMember]
	public string Name { get; set; }
}
