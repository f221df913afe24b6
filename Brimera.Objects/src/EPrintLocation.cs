/*
 * A [Flags] set of the printers a line can go to: the till's own printer plus four kitchen, four
 * bar and four preparation printers. Each printer is one bit, from 0x1 to 0x1000, so several
 * printers can be OR-combined into one value.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "PrintLocation")]
[Flags]
public enum EPrintLocation
{
    /// <summary>
    /// None (0) means no printer. HasFlag(None) is true for every value, so test for no printer
    /// with == None.
    /// </summary>
    [EnumMember]
    None = 0,

    [EnumMember]
    PosPrinter = 0x1,

    [EnumMember]
    KitchenPrinter1 = 0x2,

    [EnumMember]
    KitchenPrinter2 = 0x4,

    [EnumMember]
    KitchenPrinter3 = 0x8,

    [EnumMember]
    KitchenPrinter4 = 0x10,

    [EnumMember]
    BarPrinter1 = 0x20,

    [EnumMember]
    BarPrinter2 = 0x40,

    [EnumMember]
    BarPrinter3 = 0x80,

    [EnumMember]
    BarPrinter4 = 0x100,

    [EnumMember]
    PrepaPrinter1 = 0x200,

    [EnumMember]
    PrepaPrinter2 = 0x400,

    [EnumMember]
    PrepaPrinter3 = 0x800,

    [EnumMember]
    PrepaPrinter4 = 0x1000,

    // Names another version gives to the printers.
    Kitchen1 = KitchenPrinter1, Kitchen2 = KitchenPrinter2, Kitchen3 = KitchenPrinter3, Kitchen4 = KitchenPrinter4,
    Bar1 = BarPrinter1, Bar2 = BarPrinter2, Bar3 = BarPrinter3, Bar4 = BarPrinter4,
    Prepa1 = PrepaPrinter1, Prepa2 = PrepaPrinter2, Prepa3 = PrepaPrinter3, Prepa4 = PrepaPrinter4,
    /// <summary>
    /// All is the OR of all thirteen printer bits, which is 0x1FFF (8191). The alias names have no
    /// EnumMember, so only the marked names take part in the data contract.
    /// </summary>
    [EnumMember]
    All = PosPrinter | KitchenPrinter1 | KitchenPrinter2 | KitchenPrinter3 | KitchenPrinter4 | BarPrinter1 | BarPrinter2 | BarPrinter3 | BarPrinter4 | PrepaPrinter1 | PrepaPrinter2 | PrepaPrinter3 | PrepaPrinter4
}
