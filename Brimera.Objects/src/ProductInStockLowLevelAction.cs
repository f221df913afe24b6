/*
 * Defines two catalogs of named stock actions, one for low stock and one for out-of-stock. Each
 * action is a static instance with an integer code and a display name. Each catalog builds its
 * list on first access and reuses it afterwards. Lookups scan that list by code or by exact name
 * and fall back to None when nothing matches, so callers never get null.
 */
using System.Collections.Generic;

namespace Brimera.Objects;

public class LowLevelActionObject
{
    public static LowLevelActionObject None = new LowLevelActionObject { Code = 0, Name = "NE RIEN FAIRE" };
    public static LowLevelActionObject NoSold = new LowLevelActionObject { Code = 1, Name = "INTERDIRE LA VENTE" };
    public static LowLevelActionObject Refill = new LowLevelActionObject { Code = 2, Name = "RECAVER" };
    public static LowLevelActionObject Manufacture = new LowLevelActionObject { Code = 3, Name = "PRODUIRE" };
    public static LowLevelActionObject OrderToSupplier = new LowLevelActionObject { Code = 4, Name = "COMMANDER" };

    /// <summary>
    /// Stays null until LowLevelActions is first read. Only the instances added there can be found
    /// by GetByCode and GetByName.
    /// </summary>
    private static List<LowLevelActionObject> S_LowLevelActions;
    
    /// <summary>
    /// Linear scan in list order, so the first matching code wins. Any unmatched code, such as -1,
    /// returns None.
    /// </summary>
    public static LowLevelActionObject GetByCode(int code)
    {
        foreach (var item in LowLevelActions)
        {
            if (item.Code == code)
            {
                return item;
            }
        }
        return None;
    }
    
    /// <summary>
    /// String equality is exact and case-sensitive, so a lowercase name finds nothing and returns
    /// None.
    /// </summary>
    public static LowLevelActionObject GetByName(string name)
    {
        foreach (var item in LowLevelActions)
        {
            if (item.Name == name)
            {
                return item;
            }
        }
        return None;
    }

    /// <summary>
    /// Typed as IEnumerable, but every read after the first returns the same list instance.
    /// </summary>
    public static IEnumerable<LowLevelActionObject> LowLevelActions
    {
        get
        {
            if (S_LowLevelActions == null)
            {
                S_LowLevelActions = new List<LowLevelActionObject>();
                S_LowLevelActions.Add(None);
                S_LowLevelActions.Add(NoSold);
                S_LowLevelActions.Add(Manufacture);
                S_LowLevelActions.Add(OrderToSupplier);
            }

            return S_LowLevelActions;
        }
    }

    public int Code { get; set; }
    
    public string Name { get; set; } = null!;
}

public class OutOfStockActionObject
{
    public static OutOfStockActionObject None = new OutOfStockActionObject { Code = 0, Name = "NE RIEN FAIRE" };
    public static OutOfStockActionObject NoSold = new OutOfStockActionObject { Code = 1, Name = "INTERDIRE LA VENTE" };

    /// <summary>
    /// Filled on the first read of OutOfStockActions with just None and NoSold, so GetByCode(2)
    /// returns None.
    /// </summary>
    private static List<OutOfStockActionObject> S_OutOfStockActions;

    public static OutOfStockActionObject GetByCode(int code)
    {
        foreach (var item in OutOfStockActions)
        {
            if (item.Code == code)
            {
                return item;
            }
        }
        return None;
    }
    
    /// <summary>
    /// Same exact, case-sensitive name match as the low-level lookup, with None as the fallback.
    /// </summary>
    public static OutOfStockActionObject GetByName(string name)
    {
        foreach (var item in OutOfStockActions)
        {
            if (item.Name == name)
            {
                return item;
            }
        }
        return None;
    }

    public static IEnumerable<OutOfStockActionObject> OutOfStockActions
    {
        get
        {
            if (S_OutOfStockActions == null)
            {
                S_OutOfStockActions = new List<OutOfStockActionObject>();
                S_OutOfStockActions.Add(None);
                S_OutOfStockActions.Add(NoSold);
            }

            return S_OutOfStockActions;
        }
    }

    public int Code { get; set; }
    
    public string Name { get; set; } = null!;
}
