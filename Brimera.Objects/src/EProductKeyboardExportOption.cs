/*
 * Export options that combine as bits; 3 deletes both pending products and product pages.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[Flags]
public enum EProductKeyboardExportOption
{
    [EnumMember] None = 0,
    [EnumMember] DeletePendingProducts = 1,
    [EnumMember] DeleteProductPages = 2
}
