/*
 * Works out which level a sales order entry uses, either through SemanticLevelRules or from the
 * first supplied level, and reads a product page's detail level.
 */
using System;
using Brimera.Objects;

namespace Brimera.Objects.Services.BusinessServices;

public static class SalesOrderLevelRules
{
    public static bool KeepsLevel(Guid? salesTypeId) => SemanticLevelRules.KeepsLevel(salesTypeId);

    public static int EntryLevel(bool useComputedLevel, int entryLevel, int? selectedLevel, int? affectedLevel)
    {
        // Computed mode passes selectedLevel, or entryLevel when it is null; otherwise, e.g.
        // affected null, selected 3, entry 1 gives 3.
        return useComputedLevel
            ? SemanticLevelRules.EntryLevel(affectedLevel, selectedLevel ?? entryLevel, null)
            : (affectedLevel ?? selectedLevel ?? entryLevel);
    }

    public static int SetElementLevel(ProductPage page)
    {
        return page.SalesOrderDetailLevel;
    }
}
