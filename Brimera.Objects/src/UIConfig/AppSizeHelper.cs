/*
 * Exposes all EAppSize values as one cached array shared by every caller.
 */
namespace Brimera.Objects.UIConfig;

public static class AppSizeHelper
{
    public static EAppSize[] AllSizes { get; } = EnumHelper<EAppSize>.AllValues;
}
