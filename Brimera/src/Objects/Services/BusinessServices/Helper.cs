using Brimera.ApplicationObjects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
namespace Brimera.Objects.Services.BusinessServices;

public class Helper
{
    /// <summary>
    /// ORs the flag into the current mask, so earlier pending flags are kept and setting one twice
    /// has no further effect.
    /// </summary>
    public static void SetChanges(ETransferConfigDataFlag flag)
    {
        // Modifs à synchroniser avec la base de données de l'autre machine.
        BusinessContext.Current.TransferConfigDataFlagValue = BusinessContext.Current.TransferConfigDataFlagValue | (int)flag;
    }
}
