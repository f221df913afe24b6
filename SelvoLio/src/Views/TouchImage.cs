/*
 * Holds a fixed catalogue of shared TouchImage objects and groups them into lists for pickers.
 * Each entry pairs an image Name with a resource path, and some entries also carry a Label and a
 * Category. The static fields are created once when the type initializes, and every list property
 * hands out those same objects, so an entry such as Aucun is one object wherever it appears. Most
 * lists are rebuilt on each read, but V4ProductImages is built once, sorted by DisplayedLabel and
 * then kept. A view gets the picture through the instance property ImageSource, which resolves
 * Name through ProductImageToImageSourceConverter on first use and caches the result on that
 * object.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Maui.Controls;

using SelvoLio.Converters;

namespace SelvoLio.Views;
/// <summary>
/// Identity is by reference, because the class overrides no equality members. Entries that share a
/// Name, such as TPV1, TableBar and Screen, are still separate objects and compare unequal, while a
/// lookup that matches on Name treats them as one. No constructor is declared, so every entry is
/// built with an object initializer and any property it leaves out stays null. None of the field
/// initializers reads another field, so moving fields within the class does not change any value
/// they hold.
/// </summary>
public class TouchImage
{
    /// <summary>
    /// Key for both the display fallback and the picture: DisplayedLabel falls back to it, and
    /// ImageSource passes it to ResolveProductImageSource. The values use several forms: bare
    /// names, a "Contenants/" or "V4/" folder prefix, a lowercase "v4/" prefix on the product
    /// entries, and embedded spaces such as "1-2 Blanc". They are passed on exactly as written, so
    /// casing and separators must not change. Names are not unique across entries.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Optional text shown in place of Name. Only the containers, the V4Prod entries, Aucun and
    /// TableAucun set it. An empty string still counts as set, so it hides Name in DisplayedLabel
    /// just as a non-empty one does.
    /// </summary>
    public string Label { get; set; }
    /// <summary>
    /// The null-coalescing operator means only a null Label falls back to Name. Container1 gives
    /// "boite burger", and BasN32, which has no Label, gives "BasN32". Aucun has the Label "", so
    /// it gives "" rather than "Aucun". This value is also the sort key for V4ProductImages, so
    /// changing a Label changes where that entry sits in that list when the list is first built.
    /// </summary>
    public string DisplayedLabel => Label ?? Name;
    /// <summary>
    /// Path string of the image file. Nothing in this class reads it, because ImageSource is
    /// derived from Name. Editing Source alone therefore does not change the picture that
    /// ImageSource returns. Aucun and TableAucun leave it null.
    /// </summary>
    public string Source { get; set; }
    /// <summary>
    /// Upper-case grouping text, set only on the containers, the V4Prod entries, Aucun and
    /// CarteCadeau; it is null everywhere else. Nothing in this class filters or sorts by it, so
    /// any grouping happens in callers. Aucun shares "HORS CATEGORIE" with several V4Prod entries,
    /// so a filter on that value returns Aucun together with them.
    /// </summary>
    public string Category { get; set; }
    /// <summary>
    /// Ten container entries, each with a Label, a Name under "Contenants/" and a Category of
    /// BOITE, PAPIER, POCHE or SAC. They appear only in ScaleTareImages, after Aucun and in field
    /// order. These are public static fields that are not readonly, so assigning a new object to
    /// one changes what later reads of ScaleTareImages contain. Collections already handed out keep
    /// the old object.
    /// </summary>
    public static TouchImage Container1 = new TouchImage { Label = "boite burger", Name = "Contenants/boite_burger", Source = "/Images/Contenants/boite_burger.png", Category = "BOITE" };
    public static TouchImage Container2 = new TouchImage { Label = "boite carton", Name = "Contenants/boite_carton", Source = "/Images/Contenants/boite_carton.png", Category = "BOITE" };
    public static TouchImage Container3 = new TouchImage { Label = "film plastique", Name = "Contenants/film_plastique", Source = "/Images/Contenants/film_plastique.png", Category = "PAPIER" };
    public static TouchImage Container4 = new TouchImage { Label = "papier brun", Name = "Contenants/papier_brun", Source = "/Images/Contenants/papier_brun.png", Category = "PAPIER" };
    public static TouchImage Container5 = new TouchImage { Label = "papier froisse", Name = "Contenants/papier_froisse", Source = "/Images/Contenants/papier_froisse.png", Category = "PAPIER" };
    public static TouchImage Container6 = new TouchImage { Label = "poche papier brun", Name = "Contenants/poche_papier_brun", Source = "/Images/Contenants/poche_papier_brun.png", Category = "POCHE" };
    public static TouchImage Container7 = new TouchImage { Label = "sac en papier", Name = "Contenants/sac_en_papier", Source = "/Images/Contenants/sac_en_papier.png", Category = "SAC" };
    public static TouchImage Container8 = new TouchImage { Label = "sac marché", Name = "Contenants/sac_marche", Source = "/Images/Contenants/sac_marche.png", Category = "SAC" };
    public static TouchImage Container9 = new TouchImage { Label = "sac plastique", Name = "Contenants/sac_plastique", Source = "/Images/Contenants/sac_plastique.png", Category = "SAC" };
    /// <summary>
    /// Container10 is BOITE like Container1 and Container2, with PAPIER, POCHE and SAC entries in
    /// between. Field order therefore does not keep categories together, and grouping by Category
    /// must not rely on adjacent entries.
    /// </summary>
    public static TouchImage Container10 = new TouchImage { Label = "tupperware", Name = "Contenants/tupperware", Source = "/Images/Contenants/tupperware.png", Category = "BOITE" };
    /// <summary>
    /// This block, down to Utilisateur32, sets only Name and Source. None of these entries is
    /// placed in any list property here, so callers reach them through the fields directly. Each
    /// Name matches its file stem, so ImageSource and Source point at the same stem.
    /// </summary>
    public static TouchImage BasN32 = new TouchImage { Name = "BasN32", Source = "/Images/BasN32.png" };
    public static TouchImage HautN32 = new TouchImage { Name = "HautN32", Source = "/Images/HautN32.png" };
    public static TouchImage GaucheN32 = new TouchImage { Name = "GaucheN32", Source = "/Images/GaucheN32.png" };
    public static TouchImage DroiteN32 = new TouchImage { Name = "DroiteN32", Source = "/Images/DroiteN32.png" };
    public static TouchImage Articles32 = new TouchImage { Name = "Articles32", Source = "/Images/Articles32.png" };
    public static TouchImage EditerN32 = new TouchImage { Name = "EditerN32", Source = "/Images/EditerN32.png" };
    public static TouchImage Enlever32 = new TouchImage { Name = "Enlever32", Source = "/Images/Enlever32.png" };
    public static TouchImage ImprimerB32 = new TouchImage { Name = "ImprimerB32", Source = "/Images/ImprimerB32.png" };
    public static TouchImage Remise32 = new TouchImage { Name = "Remise32", Source = "/Images/Remise32.png" };
    public static TouchImage Utilisateur32 = new TouchImage { Name = "Utilisateur32", Source = "/Images/Utilisateur32.png" };
    /// <summary>
    /// The "V4/" prefix is part of Name and reaches ResolveProductImageSource unchanged. The six
    /// entries from V4UBE to V4LIV close V4SalesLocationItemImages, and V4POS and V4POS2 make up
    /// V4PosMachineImages.
    /// </summary>
    public static TouchImage V4UBE = new TouchImage { Name = "V4/UBE", Source = "/Images/V4/UBE.png" };
    public static TouchImage V4DLV = new TouchImage { Name = "V4/DLV", Source = "/Images/V4/DLV.png" };
    public static TouchImage V4JEA = new TouchImage { Name = "V4/JEA", Source = "/Images/V4/JEA.png" };
    public static TouchImage V4LIM = new TouchImage { Name = "V4/LIM", Source = "/Images/V4/LIM.png" };
    public static TouchImage V4EMP = new TouchImage { Name = "V4/EMP", Source = "/Images/V4/EMP.png" };
    public static TouchImage V4LIV = new TouchImage { Name = "V4/LIV", Source = "/Images/V4/LIV.png" };
    public static TouchImage V4POS = new TouchImage { Name = "V4/POS", Source = "/Images/V4/POS.png" };
    public static TouchImage V4POS2 = new TouchImage { Name = "V4/POS2", Source = "/Images/V4/POS2.png" };
    /// <summary>
    /// Table entries laid out as a grid of six shape groups: Carre, RectangleH, RectangleV, Rond,
    /// OvaleH and OvaleV. Every group uses the same colour suffixes in the same order: Noir, Gris,
    /// Rouge, Violet, Orange, Jaune, Vert, Bleu, Cyan. That gives 6 × 9 = 54 entries, which
    /// V4SalesLocationItemImages lists row by row. Adding a colour means adding one field per shape
    /// and a matching entry in each row of that list, or the index arithmetic described there no
    /// longer holds.
    /// </summary>
    public static TouchImage V4TableCarreNoir = new TouchImage { Name = "V4/TableCarreNoir", Source = "/Images/V4/TableCarreNoir.png" };
    public static TouchImage V4TableCarreGris = new TouchImage { Name = "V4/TableCarreGris", Source = "/Images/V4/TableCarreGris.png" };
    public static TouchImage V4TableCarreRouge = new TouchImage { Name = "V4/TableCarreRouge", Source = "/Images/V4/TableCarreRouge.png" };
    public static TouchImage V4TableCarreViolet = new TouchImage { Name = "V4/TableCarreViolet", Source = "/Images/V4/TableCarreViolet.png" };
    public static TouchImage V4TableCarreOrange = new TouchImage { Name = "V4/TableCarreOrange", Source = "/Images/V4/TableCarreOrange.png" };
    public static TouchImage V4TableCarreJaune = new TouchImage { Name = "V4/TableCarreJaune", Source = "/Images/V4/TableCarreJaune.png" };
    public static TouchImage V4TableCarreVert = new TouchImage { Name = "V4/TableCarreVert", Source = "/Images/V4/TableCarreVert.png" };
    public static TouchImage V4TableCarreBleu = new TouchImage { Name = "V4/TableCarreBleu", Source = "/Images/V4/TableCarreBleu.png" };
    public static TouchImage V4TableCarreCyan = new TouchImage { Name = "V4/TableCarreCyan", Source = "/Images/V4/TableCarreCyan.png" };
    public static TouchImage V4TableRectangleHNoir = new TouchImage { Name = "V4/TableRectangleHNoir", Source = "/Images/V4/TableRectangleHNoir.png" };
    public static TouchImage V4TableRectangleHGris = new TouchImage { Name = "V4/TableRectangleHGris", Source = "/Images/V4/TableRectangleHGris.png" };
    public static TouchImage V4TableRectangleHRouge = new TouchImage { Name = "V4/TableRectangleHRouge", Source = "/Images/V4/TableRectangleHRouge.png" };
    public static TouchImage V4TableRectangleHViolet = new TouchImage { Name = "V4/TableRectangleHViolet", Source = "/Images/V4/TableRectangleHViolet.png" };
    public static TouchImage V4TableRectangleHOrange = new TouchImage { Name = "V4/TableRectangleHOrange", Source = "/Images/V4/TableRectangleHOrange.png" };
    public static TouchImage V4TableRectangleHJaune = new TouchImage { Name = "V4/TableRectangleHJaune", Source = "/Images/V4/TableRectangleHJaune.png" };
    public static TouchImage V4TableRectangleHVert = new TouchImage { Name = "V4/TableRectangleHVert", Source = "/Images/V4/TableRectangleHVert.png" };
    public static TouchImage V4TableRectangleHBleu = new TouchImage { Name = "V4/TableRectangleHBleu", Source = "/Images/V4/TableRectangleHBleu.png" };
    public static TouchImage V4TableRectangleHCyan = new TouchImage { Name = "V4/TableRectangleHCyan", Source = "/Images/V4/TableRectangleHCyan.png" };
    public static TouchImage V4TableRectangleVNoir = new TouchImage { Name = "V4/TableRectangleVNoir", Source = "/Images/V4/TableRectangleVNoir.png" };
    public static TouchImage V4TableRectangleVGris = new TouchImage { Name = "V4/TableRectangleVGris", Source = "/Images/V4/TableRectangleVGris.png" };
    public static TouchImage V4TableRectangleVRouge = new TouchImage { Name = "V4/TableRectangleVRouge", Source = "/Images/V4/TableRectangleVRouge.png" };
    public static TouchImage V4TableRectangleVViolet = new TouchImage { Name = "V4/TableRectangleVViolet", Source = "/Images/V4/TableRectangleVViolet.png" };
    public static TouchImage V4TableRectangleVOrange = new TouchImage { Name = "V4/TableRectangleVOrange", Source = "/Images/V4/TableRectangleVOrange.png" };
    public static TouchImage V4TableRectangleVJaune = new TouchImage { Name = "V4/TableRectangleVJaune", Source = "/Images/V4/TableRectangleVJaune.png" };
    public static TouchImage V4TableRectangleVVert = new TouchImage { Name = "V4/TableRectangleVVert", Source = "/Images/V4/TableRectangleVVert.png" };
    public static TouchImage V4TableRectangleVBleu = new TouchImage { Name = "V4/TableRectangleVBleu", Source = "/Images/V4/TableRectangleVBleu.png" };
    public static TouchImage V4TableRectangleVCyan = new TouchImage { Name = "V4/TableRectangleVCyan", Source = "/Images/V4/TableRectangleVCyan.png" };
    public static TouchImage V4TableRondNoir = new TouchImage { Name = "V4/TableRondNoir", Source = "/Images/V4/TableRondNoir.png" };
    public static TouchImage V4TableRondGris = new TouchImage { Name = "V4/TableRondGris", Source = "/Images/V4/TableRondGris.png" };
    public static TouchImage V4TableRondRouge = new TouchImage { Name = "V4/TableRondRouge", Source = "/Images/V4/TableRondRouge.png" };
    public static TouchImage V4TableRondViolet = new TouchImage { Name = "V4/TableRondViolet", Source = "/Images/V4/TableRondViolet.png" };
    public static TouchImage V4TableRondOrange = new TouchImage { Name = "V4/TableRondOrange", Source = "/Images/V4/TableRondOrange.png" };
    public static TouchImage V4TableRondJaune = new TouchImage { Name = "V4/TableRondJaune", Source = "/Images/V4/TableRondJaune.png" };
    public static TouchImage V4TableRondVert = new TouchImage { Name = "V4/TableRondVert", Source = "/Images/V4/TableRondVert.png" };
    public static TouchImage V4TableRondBleu = new TouchImage { Name = "V4/TableRondBleu", Source = "/Images/V4/TableRondBleu.png" };
    public static TouchImage V4TableRondCyan = new TouchImage { Name = "V4/TableRondCyan", Source = "/Images/V4/TableRondCyan.png" };
    public static TouchImage V4TableOvaleHNoir = new TouchImage { Name = "V4/TableOvaleHNoir", Source = "/Images/V4/TableOvaleHNoir.png" };
    public static TouchImage V4TableOvaleHGris = new TouchImage { Name = "V4/TableOvaleHGris", Source = "/Images/V4/TableOvaleHGris.png" };
    public static TouchImage V4TableOvaleHRouge = new TouchImage { Name = "V4/TableOvaleHRouge", Source = "/Images/V4/TableOvaleHRouge.png" };
    public static TouchImage V4TableOvaleHViolet = new TouchImage { Name = "V4/TableOvaleHViolet", Source = "/Images/V4/TableOvaleHViolet.png" };
    public static TouchImage V4TableOvaleHOrange = new TouchImage { Name = "V4/TableOvaleHOrange", Source = "/Images/V4/TableOvaleHOrange.png" };
    public static TouchImage V4TableOvaleHJaune = new TouchImage { Name = "V4/TableOvaleHJaune", Source = "/Images/V4/TableOvaleHJaune.png" };
    public static TouchImage V4TableOvaleHVert = new TouchImage { Name = "V4/TableOvaleHVert", Source = "/Images/V4/TableOvaleHVert.png" };
    public static TouchImage V4TableOvaleHBleu = new TouchImage { Name = "V4/TableOvaleHBleu", Source = "/Images/V4/TableOvaleHBleu.png" };
    public static TouchImage V4TableOvaleHCyan = new TouchImage { Name = "V4/TableOvaleHCyan", Source = "/Images/V4/TableOvaleHCyan.png" };
    public static TouchImage V4TableOvaleVNoir = new TouchImage { Name = "V4/TableOvaleVNoir", Source = "/Images/V4/TableOvaleVNoir.png" };
    public static TouchImage V4TableOvaleVGris = new TouchImage { Name = "V4/TableOvaleVGris", Source = "/Images/V4/TableOvaleVGris.png" };
    public static TouchImage V4TableOvaleVRouge = new TouchImage { Name = "V4/TableOvaleVRouge", Source = "/Images/V4/TableOvaleVRouge.png" };
    public static TouchImage V4TableOvaleVViolet = new TouchImage { Name = "V4/TableOvaleVViolet", Source = "/Images/V4/TableOvaleVViolet.png" };
    public static TouchImage V4TableOvaleVOrange = new TouchImage { Name = "V4/TableOvaleVOrange", Source = "/Images/V4/TableOvaleVOrange.png" };
    public static TouchImage V4TableOvaleVJaune = new TouchImage { Name = "V4/TableOvaleVJaune", Source = "/Images/V4/TableOvaleVJaune.png" };
    public static TouchImage V4TableOvaleVVert = new TouchImage { Name = "V4/TableOvaleVVert", Source = "/Images/V4/TableOvaleVVert.png" };
    public static TouchImage V4TableOvaleVBleu = new TouchImage { Name = "V4/TableOvaleVBleu", Source = "/Images/V4/TableOvaleVBleu.png" };
    public static TouchImage V4TableOvaleVCyan = new TouchImage { Name = "V4/TableOvaleVCyan", Source = "/Images/V4/TableOvaleVCyan.png" };
    /// <summary>
    /// From here the field names and Name values differ. TableCarre64 has Name "TableCarree",
    /// TableCarre has "TableC_48", TableRond has "TableR_64" and TableRectangle has "TableRH_48".
    /// ImageSource resolves by the Name value, so renaming a field does not change the picture, but
    /// editing the Name string does.
    /// </summary>
    public static TouchImage TableCarre64 = new TouchImage { Name = "TableCarree", Source = "/Images/TableCarree.png" };
    public static TouchImage TableCarre40 = new TouchImage { Name = "TableCarree40", Source = "/Images/TableCarree40.png" };
    public static TouchImage TableCarre = new TouchImage { Name = "TableC_48", Source = "/Images/TableC_48.png" };
    public static TouchImage TableRond = new TouchImage { Name = "TableR_64", Source = "/Images/TableR_64.png" };
    public static TouchImage TableRectangle = new TouchImage { Name = "TableRH_48", Source = "/Images/TableRH_48.png" };
    /// <summary>
    /// Colour variants of the square and round tables, each with Name equal to its file stem.
    /// SalesLocationItemImages lists the five square ones together after TableCarre40, and the five
    /// round ones after TableRonde40, in the same colour order.
    /// </summary>
    public static TouchImage TableCarreeBleue128 = new TouchImage { Name = "TableCarreeBleue128", Source = "/Images/TableCarreeBleue128.png" };
    public static TouchImage TableCarreeGrise128 = new TouchImage { Name = "TableCarreeGrise128", Source = "/Images/TableCarreeGrise128.png" };
    public static TouchImage TableCarreeMaron128 = new TouchImage { Name = "TableCarreeMaron128", Source = "/Images/TableCarreeMaron128.png" };
    public static TouchImage TableCarreeNoire128 = new TouchImage { Name = "TableCarreeNoire128", Source = "/Images/TableCarreeNoire128.png" };
    public static TouchImage TableCarreeVerte128 = new TouchImage { Name = "TableCarreeVerte128", Source = "/Images/TableCarreeVerte128.png" };
    public static TouchImage TableRondeBleue128 = new TouchImage { Name = "TableRondeBleue128", Source = "/Images/TableRondeBleue128.png" };
    public static TouchImage TableRondeGrise128 = new TouchImage { Name = "TableRondeGrise128", Source = "/Images/TableRondeGrise128.png" };
    public static TouchImage TableRondeMaron128 = new TouchImage { Name = "TableRondeMaron128", Source = "/Images/TableRondeMaron128.png" };
    public static TouchImage TableRondeNoire128 = new TouchImage { Name = "TableRondeNoire128", Source = "/Images/TableRondeNoire128.png" };
    public static TouchImage TableRondeVerte128 = new TouchImage { Name = "TableRondeVerte128", Source = "/Images/TableRondeVerte128.png" };
    /// <summary>
    /// TableRonde2 is declared before TableRonde1, and SalesLocationItemImages keeps that order.
    /// Each list's order comes from its own body, not from field order.
    /// </summary>
    public static TouchImage TableRonde2 = new TouchImage { Name = "TableRonde2", Source = "/Images/TableRonde2.png" };
    public static TouchImage TableRonde1 = new TouchImage { Name = "TableRonde1", Source = "/Images/TableRonde1.png" };
    public static TouchImage TableRonde40 = new TouchImage { Name = "TableRonde40", Source = "/Images/TableRonde40.png" };
    public static TouchImage TableRectangle2 = new TouchImage { Name = "TableRectangle2", Source = "/Images/TableRectangle2.png" };
    public static TouchImage TableRectangle1 = new TouchImage { Name = "TableRectangle1", Source = "/Images/TableRectangle1.png" };
    /// <summary>
    /// These location entries are used only by SalesLocationItemImages, where they follow the table
    /// shapes. TableEmp and TableEmp2 are separate entries with different Names, so they resolve to
    /// different pictures.
    /// </summary>
    public static TouchImage TableEmp = new TouchImage { Name = "Emporter", Source = "/Images/Emporter.png" };
    public static TouchImage TableEmp2 = new TouchImage { Name = "Emporter2", Source = "/Images/Emporter2.png" };
    public static TouchImage TableLiv = new TouchImage { Name = "Livraison", Source = "/Images/Livraison.png" };
    /// <summary>
    /// TableBar, TPV1 and Screen have the same Name and Source but are three objects, each with its
    /// own ImageSource cache, so the same Name may be resolved up to three times.
    /// SalesLocationItemImages uses TableBar and PosMachineImages uses TPV1. An item picked from
    /// one of these lists is therefore not reference-equal to the matching item in the other.
    /// </summary>
    public static TouchImage TableBar = new TouchImage { Name = "TPV1_48", Source = "/Images/TPV1_48.png" };
    public static TouchImage TableDir = new TouchImage { Name = "DIR", Source = "/Images/DIR.png" };
    public static TouchImage TableTer = new TouchImage { Name = "TER", Source = "/Images/TER.png" };
    public static TouchImage TPV1 = new TouchImage { Name = "TPV1_48", Source = "/Images/TPV1_48.png" };
    public static TouchImage TPV2 = new TouchImage { Name = "TPV64", Source = "/Images/TPV64.png" };
    /// <summary>
    /// Target-typed new() builds the same kind of object as the explicit new TouchImage
    /// initializers around it. POS64 and POS128, like TPV2, are placed as the same objects in both
    /// SalesLocationItemImages and PosMachineImages, so a reference comparison across those two
    /// lists does match for these three.
    /// </summary>
    public static TouchImage POS64 = new() { Name = "POS64", Source = "/Images/POS64.png" };
    public static TouchImage POS128 = new TouchImage { Name = "POS128", Source = "/Images/POS128.png" };
    /// <summary>
    /// UBE appears at the end of SalesLocationItemImages, and DLV is in no list here. Both are
    /// separate objects from V4UBE and V4DLV, whose Names carry the "V4/" prefix and therefore
    /// resolve on their own.
    /// </summary>
    public static TouchImage UBE = new TouchImage { Name = "UBE", Source = "/Images/UBE.png" };
    public static TouchImage DLV = new TouchImage { Name = "DLV", Source = "/Images/DLV.png" };
    /// <summary>
    /// User1 to User12 are used only by UserImages, in numeric order after Aucun.
    /// </summary>
    public static TouchImage User1 = new TouchImage { Name = "User1", Source = "/Images/User1.png" };
    public static TouchImage User2 = new TouchImage { Name = "User2", Source = "/Images/User2.png" };
    public static TouchImage User3 = new TouchImage { Name = "User3", Source = "/Images/User3.png" };
    public static TouchImage User4 = new TouchImage { Name = "User4", Source = "/Images/User4.png" };
    public static TouchImage User5 = new TouchImage { Name = "User5", Source = "/Images/User5.png" };
    public static TouchImage User6 = new TouchImage { Name = "User6", Source = "/Images/User6.png" };
    public static TouchImage User7 = new TouchImage { Name = "User7", Source = "/Images/User7.png" };
    public static TouchImage User8 = new TouchImage { Name = "User8", Source = "/Images/User8.png" };
    public static TouchImage User9 = new TouchImage { Name = "User9", Source = "/Images/User9.png" };
    public static TouchImage User10 = new TouchImage { Name = "User10", Source = "/Images/User10.png" };
    public static TouchImage User11 = new TouchImage { Name = "User11", Source = "/Images/User11.png" };
    public static TouchImage User12 = new TouchImage { Name = "User12", Source = "/Images/User12.png" };
    /// <summary>
    /// Plante64 appears only in SalesLocationDecorationImages, and Plante0164 to Plante0364 only in
    /// V4SalesLocationDecorationImages. Vegetable64 and Vegetable128 are shared by both decoration
    /// lists as the same objects, so a reference check against them works in either list.
    /// </summary>
    public static TouchImage Plante64 = new TouchImage { Name = "Plante64", Source = "/Images/Plante64.png" };
    public static TouchImage Plante0164 = new TouchImage { Name = "Plante0164", Source = "/Images/Plante0164.png" };
    public static TouchImage Plante0264 = new TouchImage { Name = "Plante0264", Source = "/Images/Plante0264.png" };
    public static TouchImage Plante0364 = new TouchImage { Name = "Plante0364", Source = "/Images/Plante0364.png" };
    public static TouchImage Vegetable64 = new TouchImage { Name = "Vegetable64", Source = "/Images/Vegetable64.png" };
    public static TouchImage Vegetable128 = new TouchImage { Name = "Vegetable128", Source = "/Images/Vegetable128.png" };
    /// <summary>
    /// Placeholder entry that opens most lists. Its Label is "", so DisplayedLabel is empty, which
    /// puts it first in V4ProductImages ahead of every non-empty label there. Source is null, but
    /// ImageSource still resolves from the Name "Aucun", so its picture is whatever the converter
    /// returns for that name. Because it is one shared object, an identity check against Aucun
    /// works across every list that contains it.
    /// </summary>
    public static TouchImage Aucun = new TouchImage { Label = "", Name = "Aucun", Source = null, Category = "HORS CATEGORIE" };
    /// <summary>
    /// Counterpart of Aucun, used only to open V4SalesLocationItemImages. Label and Name are both
    /// empty and Category is unset, so DisplayedLabel is "". ImageSource passes the empty Name to
    /// the converter, and the class itself does not check for it. SalesLocationItemImages opens
    /// with Aucun instead, so the two location lists do not share their first entry.
    /// </summary>
    public static TouchImage TableAucun = new TouchImage { Label = "", Name = "", Source = null };
    /// <summary>
    /// Has Category "SPECIAL" but no Label, so DisplayedLabel is its Name. It is in ProductImages
    /// and V4ProductImages but not in ProductPageImages. In the sorted V4 list it falls among the C
    /// labels by its Name: after every "Café-…" entry and before "Confiture-020", since at the
    /// third letter f sorts before r and r before o.
    /// </summary>
    public static TouchImage CarteCadeau = new TouchImage { Name = "CarteCadeau", Source = "/Images/CarteCadeau.png", Category = "SPECIAL" };
    /// <summary>
    /// The product picture entries from here to Wok set only Name and Source. DisplayedLabel
    /// therefore shows the Name exactly as written, including the "1-2 " prefix and the spaces in
    /// names such as "Vin Blanc". Those spaces are passed to the converter unchanged.
    /// </summary>
    public static TouchImage DemiBlanc = new TouchImage { Name = "1-2 Blanc", Source = "/Images/1-2 Blanc.png" };
    public static TouchImage DemiRose = new TouchImage { Name = "1-2 Rose", Source = "/Images/1-2 Rose.png" };
    public static TouchImage DemiRouge = new TouchImage { Name = "1-2 Rouge", Source = "/Images/1-2 Rouge.png" };
    public static TouchImage DemiVin = new TouchImage { Name = "1-2 Vin", Source = "/Images/1-2 Vin.png" };
    public static TouchImage Apero = new TouchImage { Name = "Apero", Source = "/Images/Apero.png" };
    public static TouchImage Biere = new TouchImage { Name = "Biere", Source = "/Images/Biere.png" };
    public static TouchImage Cafe = new TouchImage { Name = "Cafe", Source = "/Images/Cafe.png" };
    public static TouchImage Eau = new TouchImage { Name = "Eau", Source = "/Images/Eau.png" };
    public static TouchImage Formule = new TouchImage { Name = "Formule", Source = "/Images/Formule.png" };
    public static TouchImage SoftDrink = new TouchImage { Name = "SoftDrink", Source = "/Images/SoftDrink.png" };
    public static TouchImage Poulet = new TouchImage { Name = "Poulet", Source = "/Images/Poulet.png" };
    public static TouchImage The = new TouchImage { Name = "The", Source = "/Images/The.png" };
    public static TouchImage VinBlanc = new TouchImage { Name = "Vin Blanc", Source = "/Images/Vin Blanc.png" };
    public static TouchImage VinRose = new TouchImage { Name = "Vin rose", Source = "/Images/Vin rose.png" };
    public static TouchImage VinRouge = new TouchImage { Name = "Vin rouge", Source = "/Images/Vin rouge.png" };
    public static TouchImage Vin = new TouchImage { Name = "Vin", Source = "/Images/Vin.png" };
    public static TouchImage Accompagnement = new TouchImage { Name = "Accompagnement", Source = "/Images/Accompagnement.png" };
    public static TouchImage Boeuf = new TouchImage { Name = "Boeuf", Source = "/Images/Boeuf.png" };
    public static TouchImage Burger = new TouchImage { Name = "Burger", Source = "/Images/Burger.png" };
    public static TouchImage Canard = new TouchImage { Name = "Canard", Source = "/Images/Canard.png" };
    public static TouchImage Crabe = new TouchImage { Name = "Crabe", Source = "/Images/Crabe.png" };
    public static TouchImage Crevettes = new TouchImage { Name = "Crevettes", Source = "/Images/Crevettes.png" };
    public static TouchImage Digestif = new TouchImage { Name = "Digestif", Source = "/Images/Digestif.png" };
    /// <summary>
    /// FormuleB32, MenuB32 and MenuN32 are product entries but sit in different places in the two
    /// product lists. ProductPageImages puts MenuB32 and MenuN32 before SoftDrink, while
    /// ProductImages puts them right after FormuleB32.
    /// </summary>
    public static TouchImage FormuleB32 = new TouchImage { Name = "FormuleB32", Source = "/Images/FormuleB32.png" };
    public static TouchImage FDM = new TouchImage { Name = "FDM", Source = "/Images/FDM.png" };
    public static TouchImage Gateau = new TouchImage { Name = "Gateau", Source = "/Images/Gateau.png" };
    public static TouchImage Glace = new TouchImage { Name = "Glace", Source = "/Images/Glace.png" };
    public static TouchImage MenuB32 = new TouchImage { Name = "MenuB32", Source = "/Images/MenuB32.png" };
    public static TouchImage MenuN32 = new TouchImage { Name = "MenuN32", Source = "/Images/MenuN32.png" };
    public static TouchImage Pain = new TouchImage { Name = "Pain", Source = "/Images/Pain.png" };
    public static TouchImage Pates = new TouchImage { Name = "Pates", Source = "/Images/Pates.png" };
    public static TouchImage Pizza = new TouchImage { Name = "Pizza", Source = "/Images/Pizza.png" };
    public static TouchImage Poisson = new TouchImage { Name = "Poisson", Source = "/Images/Poisson.png" };
    public static TouchImage Porc = new TouchImage { Name = "Porc", Source = "/Images/Porc.png" };
    public static TouchImage Salade = new TouchImage { Name = "Salade", Source = "/Images/Salade.png" };
    public static TouchImage Sandwich = new TouchImage { Name = "Sandwich", Source = "/Images/Sandwich.png" };
    public static TouchImage Soupe = new TouchImage { Name = "Soupe", Source = "/Images/Soupe.png" };
    public static TouchImage Viennoise = new TouchImage { Name = "Viennoise", Source = "/Images/Viennoise.png" };
    public static TouchImage Barquette = new TouchImage { Name = "Barquette", Source = "/Images/Barquette.png" };
    public static TouchImage BoxSushi = new TouchImage { Name = "BoxSushi", Source = "/Images/BoxSushi.png" };
    public static TouchImage Boite = new TouchImage { Name = "Boite", Source = "/Images/Boite.png" };
    public static TouchImage Brochette = new TouchImage { Name = "Brochette", Source = "/Images/Brochette.png" };
    public static TouchImage Fromage = new TouchImage { Name = "Fromage", Source = "/Images/Fromage.png" };
    public static TouchImage Grille = new TouchImage { Name = "Grille", Source = "/Images/Grille.png" };
    public static TouchImage Maki = new TouchImage { Name = "Maki", Source = "/Images/Maki.png" };
    public static TouchImage Marmite = new TouchImage { Name = "Marmite", Source = "/Images/Marmite.png" };
    public static TouchImage Patates32 = new TouchImage { Name = "Patates32", Source = "/Images/Patates32.png" };
    public static TouchImage Sushi1 = new TouchImage { Name = "Sushi1", Source = "/Images/Sushi1.png" };
    public static TouchImage Wok = new TouchImage { Name = "Wok", Source = "/Images/Wok.png" };
    /// <summary>
    /// No list property here uses the entries from Guest to DroiteTout. Several of them repeat
    /// another field's Name: Guest and Couverts, Editer and EditerN32, Printer and ImprimerN32,
    /// ChangerN and ConnectionMode, and CustomerDisplay and Moins. Each pair is two objects with
    /// separate ImageSource caches, and many field names here differ from their Name, for example
    /// Customer has "ClientN32".
    /// </summary>
    public static TouchImage Guest = new TouchImage { Name = "CouvertsN32", Source = "/Images/CouvertsN32.png" };
    public static TouchImage Customer = new TouchImage { Name = "ClientN32", Source = "/Images/ClientN32.png" };
    public static TouchImage ValiderN = new TouchImage { Name = "ValiderN32", Source = "/Images/ValiderN32.png" };
    public static TouchImage EnvoyerN = new TouchImage { Name = "EnvoyerN32", Source = "/Images/EnvoyerN32.png" };
    public static TouchImage AnnulerN = new TouchImage { Name = "AnnulerN32", Source = "/Images/AnnulerN32.png" };
    public static TouchImage ValiderC = new TouchImage { Name = "ValiderC32", Source = "/Images/ValiderC32.png" };
    public static TouchImage AnnulerC = new TouchImage { Name = "AnnulerC32", Source = "/Images/AnnulerC32.png" };
    public static TouchImage Editer = new TouchImage { Name = "EditerN32", Source = "/Images/EditerN32.png" };
    public static TouchImage Exporter = new TouchImage { Name = "ExportN32", Source = "/Images/ExportN32.png" };
    public static TouchImage Encaisser = new TouchImage { Name = "EncaisserN32", Source = "/Images/EncaisserN32.png" };
    public static TouchImage ChangerN = new TouchImage { Name = "ChangerN32", Source = "/Images/ChangerN32.png" };
    public static TouchImage ApercuN = new TouchImage { Name = "ApercuN32", Source = "/Images/ApercuN32.png" };
    public static TouchImage ImprimerN32 = new TouchImage { Name = "ImprimerN32", Source = "/Images/ImprimerN32.png" };
    public static TouchImage SuivantN32 = new TouchImage { Name = "SuivantN32", Source = "/Images/SuivantN32.png" };
    public static TouchImage RetourN32 = new TouchImage { Name = "RetourN32", Source = "/Images/RetourN32.png" };
    public static TouchImage RefreshN32 = new TouchImage { Name = "RefreshN32", Source = "/Images/RefreshN32.png" };
    public static TouchImage ProlongerN32 = new TouchImage { Name = "ProlongerN32", Source = "/Images/ProlongerN32.png" };
    public static TouchImage DemanderN32 = new TouchImage { Name = "DemanderN32", Source = "/Images/DemanderN32.png" };
    public static TouchImage LargeurN32 = new TouchImage { Name = "LargeurN32", Source = "/Images/LargeurN32.png" };
    public static TouchImage ImportN32 = new TouchImage { Name = "ImportN32", Source = "/Images/ImportN32.png" };
    public static TouchImage BusinessEntity = new TouchImage { Name = "AccueilN32", Source = "/Images/AccueilN32.png" };
    public static TouchImage Printer = new TouchImage { Name = "ImprimerN32", Source = "/Images/ImprimerN32.png" };
    public static TouchImage CashDrawer = new TouchImage { Name = "TiroirN32", Source = "/Images/Tiroir32.png" };
    public static TouchImage CustomerDisplay = new TouchImage { Name = "MoinsN32", Source = "/Images/MoinsN32.png" };
    /// <summary>
    /// Screen has the same Name and Source as TPV1 and TableBar but is yet another object, with its
    /// own cache and its own identity.
    /// </summary>
    public static TouchImage Screen = new TouchImage { Name = "TPV1_48", Source = "/Images/TPV1_48.png" };
    public static TouchImage ConnectionMode = new TouchImage { Name = "ChangerN32", Source = "/Images/ChangerN32.png" };
    public static TouchImage Plus = new TouchImage { Name = "PlusN32", Source = "/Images/PlusN32.png" };
    public static TouchImage Couverts = new TouchImage { Name = "CouvertsN32", Source = "/Images/CouvertsN32.png" };
    public static TouchImage Moins = new TouchImage { Name = "MoinsN32", Source = "/Images/MoinsN32.png" };
    public static TouchImage DroiteTout = new TouchImage { Name = "DroiteToutN32", Source = "/Images/DroiteToutN32.png" };
    /// <summary>
    /// Product entries used only by V4ProductImages. Each Label ends in the same three-digit number
    /// as its Name, so sorting by DisplayedLabel groups entries by the word before the dash and
    /// then by number. For example, "Café-021", "Café-022", "Café-035", "Café-040" and "Café-108"
    /// end up next to each other in that order. Category is set on every one but plays no part in
    /// the order.
    /// </summary>
    public static TouchImage V4Prod001 = new TouchImage { Label = "Viande-001", Name = "v4/prod-001", Source = "/Images/v4/prod-001.png", Category = "PLATS" };
    public static TouchImage V4Prod002 = new TouchImage { Label = "Tartine-002", Name = "v4/prod-002", Source = "/Images/v4/prod-002.png", Category = "DEJEUNER" };
    public static TouchImage V4Prod003 = new TouchImage { Label = "Soupe-003", Name = "v4/prod-003", Source = "/Images/v4/prod-003.png", Category = "PLATS" };
    public static TouchImage V4Prod004 = new TouchImage { Label = "Gâteau-004", Name = "v4/prod-004", Source = "/Images/v4/prod-004.png", Category = "PATISSERIE" };
    public static TouchImage V4Prod005 = new TouchImage { Label = "Plat-005", Name = "v4/prod-005", Source = "/Images/v4/prod-005.png", Category = "PLATS" };
    public static TouchImage V4Prod006 = new TouchImage { Label = "Crevette-006", Name = "v4/prod-006", Source = "/Images/v4/prod-006.png", Category = "MER" };
    public static TouchImage V4Prod007 = new TouchImage { Label = "Entrée-007", Name = "v4/prod-007", Source = "/Images/v4/prod-007.png", Category = "PLATS" };
    public static TouchImage V4Prod008 = new TouchImage { Label = "Accomp-008", Name = "v4/prod-008", Source = "/Images/v4/prod-008.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod009 = new TouchImage { Label = "Saucisse-009", Name = "v4/prod-009", Source = "/Images/v4/prod-009.png", Category = "PLATS" };
    public static TouchImage V4Prod010 = new TouchImage { Label = "Gâteau-010", Name = "v4/prod-010", Source = "/Images/v4/prod-010.png", Category = "PATISSERIE" };
    public static TouchImage V4Prod011 = new TouchImage { Label = "Tarte-011", Name = "v4/prod-011", Source = "/Images/v4/prod-011.png", Category = "PATISSERIE" };
    public static TouchImage V4Prod012 = new TouchImage { Label = "Plat-012", Name = "v4/prod-012", Source = "/Images/v4/prod-012.png", Category = "PLATS" };
    public static TouchImage V4Prod013 = new TouchImage { Label = "Frite-013", Name = "v4/prod-013", Source = "/Images/v4/prod-013.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod014 = new TouchImage { Label = "Pain-014", Name = "v4/prod-014", Source = "/Images/v4/prod-014.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod015 = new TouchImage { Label = "Sandwich-015", Name = "v4/prod-015", Source = "/Images/v4/prod-015.png", Category = "PLATS" };
    public static TouchImage V4Prod016 = new TouchImage { Label = "Burger-016", Name = "v4/prod-016", Source = "/Images/v4/prod-016.png", Category = "PLATS" };
    public static TouchImage V4Prod017 = new TouchImage { Label = "Soupe-017", Name = "v4/prod-017", Source = "/Images/v4/prod-017.png", Category = "PLATS" };
    public static TouchImage V4Prod018 = new TouchImage { Label = "Pain-018", Name = "v4/prod-018", Source = "/Images/v4/prod-018.png", Category = "BOULANGERIE" };
    public static TouchImage V4Prod019 = new TouchImage { Label = "Pain-019", Name = "v4/prod-019", Source = "/Images/v4/prod-019.png", Category = "BOULANGERIE" };
    public static TouchImage V4Prod020 = new TouchImage { Label = "Confiture-020", Name = "v4/prod-020", Source = "/Images/v4/prod-020.png", Category = "DEJEUNER" };
    public static TouchImage V4Prod021 = new TouchImage { Label = "Café-021", Name = "v4/prod-021", Source = "/Images/v4/prod-021.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod022 = new TouchImage { Label = "Café-022", Name = "v4/prod-022", Source = "/Images/v4/prod-022.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod023 = new TouchImage { Label = "Riz-023", Name = "v4/prod-023", Source = "/Images/v4/prod-023.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod024 = new TouchImage { Label = "Glace-024", Name = "v4/prod-024", Source = "/Images/v4/prod-024.png", Category = "DESSERTS" };
    public static TouchImage V4Prod025 = new TouchImage { Label = "Glace-025", Name = "v4/prod-025", Source = "/Images/v4/prod-025.png", Category = "DESSERTS" };
    public static TouchImage V4Prod026 = new TouchImage { Label = "Thé-026", Name = "v4/prod-026", Source = "/Images/v4/prod-026.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod027 = new TouchImage { Label = "Thé-027", Name = "v4/prod-027", Source = "/Images/v4/prod-027.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod028 = new TouchImage { Label = "Dessert-028", Name = "v4/prod-028", Source = "/Images/v4/prod-028.png", Category = "DESSERTS" };
    public static TouchImage V4Prod029 = new TouchImage { Label = "Dessert-029", Name = "v4/prod-029", Source = "/Images/v4/prod-029.png", Category = "DESSERTS" };
    public static TouchImage V4Prod030 = new TouchImage { Label = "Glace-030", Name = "v4/prod-030", Source = "/Images/v4/prod-030.png", Category = "DESSERTS" };
    public static TouchImage V4Prod031 = new TouchImage { Label = "Gâteau-031", Name = "v4/prod-031", Source = "/Images/v4/prod-031.png", Category = "PATISSERIE" };
    public static TouchImage V4Prod032 = new TouchImage { Label = "Gâteau-032", Name = "v4/prod-032", Source = "/Images/v4/prod-032.png", Category = "PATISSERIE" };
    public static TouchImage V4Prod033 = new TouchImage { Label = "Eclair-033", Name = "v4/prod-033", Source = "/Images/v4/prod-033.png", Category = "PATISSERIE" };
    public static TouchImage V4Prod034 = new TouchImage { Label = "Bretzel-034", Name = "v4/prod-034", Source = "/Images/v4/prod-034.png", Category = "BOULANGERIE" };
    public static TouchImage V4Prod035 = new TouchImage { Label = "Café-035", Name = "v4/prod-035", Source = "/Images/v4/prod-035.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod036 = new TouchImage { Label = "Boisson-036", Name = "v4/prod-036", Source = "/Images/v4/prod-036.png", Category = "BAR" };
    public static TouchImage V4Prod037 = new TouchImage { Label = "Boisson-037", Name = "v4/prod-037", Source = "/Images/v4/prod-037.png", Category = "BAR" };
    public static TouchImage V4Prod038 = new TouchImage { Label = "Biere-038", Name = "v4/prod-038", Source = "/Images/v4/prod-038.png", Category = "BAR" };
    public static TouchImage V4Prod039 = new TouchImage { Label = "Cacahuete-039", Name = "v4/prod-039", Source = "/Images/v4/prod-039.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod040 = new TouchImage { Label = "Café-040", Name = "v4/prod-040", Source = "/Images/v4/prod-040.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod041 = new TouchImage { Label = "Boisson-041", Name = "v4/prod-041", Source = "/Images/v4/prod-041.png", Category = "BAR" };
    public static TouchImage V4Prod042 = new TouchImage { Label = "Boisson-042", Name = "v4/prod-042", Source = "/Images/v4/prod-042.png", Category = "BAR" };
    public static TouchImage V4Prod043 = new TouchImage { Label = "Fromage-043", Name = "v4/prod-043", Source = "/Images/v4/prod-043.png", Category = "DESSERTS" };
    public static TouchImage V4Prod044 = new TouchImage { Label = "Fruit-044", Name = "v4/prod-044", Source = "/Images/v4/prod-044.png", Category = "DESSERTS" };
    public static TouchImage V4Prod045 = new TouchImage { Label = "Boisson-045", Name = "v4/prod-045", Source = "/Images/v4/prod-045.png", Category = "BAR" };
    public static TouchImage V4Prod046 = new TouchImage { Label = "Vêtement-046", Name = "v4/prod-046", Source = "/Images/v4/prod-046.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod047 = new TouchImage { Label = "Vêtement-047", Name = "v4/prod-047", Source = "/Images/v4/prod-047.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod048 = new TouchImage { Label = "Vêtement-048", Name = "v4/prod-048", Source = "/Images/v4/prod-048.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod049 = new TouchImage { Label = "Boisson-049", Name = "v4/prod-049", Source = "/Images/v4/prod-049.png", Category = "BAR" };
    public static TouchImage V4Prod050 = new TouchImage { Label = "Vêtement-050", Name = "v4/prod-050", Source = "/Images/v4/prod-050.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod051 = new TouchImage { Label = "Vêtement-051", Name = "v4/prod-051", Source = "/Images/v4/prod-051.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod052 = new TouchImage { Label = "Boisson-052", Name = "v4/prod-052", Source = "/Images/v4/prod-052.png", Category = "BAR" };
    public static TouchImage V4Prod053 = new TouchImage { Label = "Boisson-053", Name = "v4/prod-053", Source = "/Images/v4/prod-053.png", Category = "BAR" };
    public static TouchImage V4Prod054 = new TouchImage { Label = "Boisson-054", Name = "v4/prod-054", Source = "/Images/v4/prod-054.png", Category = "BAR" };
    public static TouchImage V4Prod055 = new TouchImage { Label = "Boisson-055", Name = "v4/prod-055", Source = "/Images/v4/prod-055.png", Category = "BAR" };
    public static TouchImage V4Prod056 = new TouchImage { Label = "Brochette-056", Name = "v4/prod-056", Source = "/Images/v4/prod-056.png", Category = "PLATS" };
    public static TouchImage V4Prod057 = new TouchImage { Label = "Poulet-057", Name = "v4/prod-057", Source = "/Images/v4/prod-057.png", Category = "PLATS" };
    public static TouchImage V4Prod058 = new TouchImage { Label = "Dessert-058", Name = "v4/prod-058", Source = "/Images/v4/prod-058.png", Category = "DESSERTS" };
    public static TouchImage V4Prod059 = new TouchImage { Label = "Dessert-059", Name = "v4/prod-059", Source = "/Images/v4/prod-059.png", Category = "DESSERTS" };
    public static TouchImage V4Prod060 = new TouchImage { Label = "Poisson-060", Name = "v4/prod-060", Source = "/Images/v4/prod-060.png", Category = "PLATS" };
    public static TouchImage V4Prod061 = new TouchImage { Label = "Plat-061", Name = "v4/prod-061", Source = "/Images/v4/prod-061.png", Category = "PLATS" };
    public static TouchImage V4Prod062 = new TouchImage { Label = "Sauce-062", Name = "v4/prod-062", Source = "/Images/v4/prod-062.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod063 = new TouchImage { Label = "Sauce-063", Name = "v4/prod-063", Source = "/Images/v4/prod-063.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod064 = new TouchImage { Label = "Viande-064", Name = "v4/prod-064", Source = "/Images/v4/prod-064.png", Category = "PLATS" };
    public static TouchImage V4Prod065 = new TouchImage { Label = "Boisson-065", Name = "v4/prod-065", Source = "/Images/v4/prod-065.png", Category = "BAR" };
    public static TouchImage V4Prod066 = new TouchImage { Label = "Fruit-066", Name = "v4/prod-066", Source = "/Images/v4/prod-066.png", Category = "DESSERTS" };
    public static TouchImage V4Prod067 = new TouchImage { Label = "Fruit-067", Name = "v4/prod-067", Source = "/Images/v4/prod-067.png", Category = "DESSERTS" };
    public static TouchImage V4Prod068 = new TouchImage { Label = "Fruit-068", Name = "v4/prod-068", Source = "/Images/v4/prod-068.png", Category = "DESSERTS" };
    public static TouchImage V4Prod069 = new TouchImage { Label = "Fruit-069", Name = "v4/prod-069", Source = "/Images/v4/prod-069.png", Category = "DESSERTS" };
    public static TouchImage V4Prod070 = new TouchImage { Label = "Fruit-070", Name = "v4/prod-070", Source = "/Images/v4/prod-070.png", Category = "DESSERTS" };
    public static TouchImage V4Prod071 = new TouchImage { Label = "Fruit-071", Name = "v4/prod-071", Source = "/Images/v4/prod-071.png", Category = "DESSERTS" };
    public static TouchImage V4Prod072 = new TouchImage { Label = "Fruit-072", Name = "v4/prod-072", Source = "/Images/v4/prod-072.png", Category = "DESSERTS" };
    public static TouchImage V4Prod073 = new TouchImage { Label = "Fruit-073", Name = "v4/prod-073", Source = "/Images/v4/prod-073.png", Category = "DESSERTS" };
    public static TouchImage V4Prod074 = new TouchImage { Label = "Fruit-074", Name = "v4/prod-074", Source = "/Images/v4/prod-074.png", Category = "DESSERTS" };
    public static TouchImage V4Prod075 = new TouchImage { Label = "Légume-075", Name = "v4/prod-075", Source = "/Images/v4/prod-075.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod076 = new TouchImage { Label = "Fruit-076", Name = "v4/prod-076", Source = "/Images/v4/prod-076.png", Category = "DESSERTS" };
    public static TouchImage V4Prod077 = new TouchImage { Label = "Légume-077", Name = "v4/prod-077", Source = "/Images/v4/prod-077.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod078 = new TouchImage { Label = "Fruit-078", Name = "v4/prod-078", Source = "/Images/v4/prod-078.png", Category = "DESSERTS" };
    public static TouchImage V4Prod079 = new TouchImage { Label = "Fruit-079", Name = "v4/prod-079", Source = "/Images/v4/prod-079.png", Category = "DESSERTS" };
    public static TouchImage V4Prod080 = new TouchImage { Label = "Légume-080", Name = "v4/prod-080", Source = "/Images/v4/prod-080.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod081 = new TouchImage { Label = "Fruit-081", Name = "v4/prod-081", Source = "/Images/v4/prod-081.png", Category = "DESSERTS" };
    public static TouchImage V4Prod082 = new TouchImage { Label = "Dessert-082", Name = "v4/prod-082", Source = "/Images/v4/prod-082.png", Category = "DESSERTS" };
    public static TouchImage V4Prod083 = new TouchImage { Label = "Vin-083", Name = "v4/prod-083", Source = "/Images/v4/prod-083.png", Category = "BAR" };
    public static TouchImage V4Prod084 = new TouchImage { Label = "Légume-084", Name = "v4/prod-084", Source = "/Images/v4/prod-084.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod085 = new TouchImage { Label = "Fruit-085", Name = "v4/prod-085", Source = "/Images/v4/prod-085.png", Category = "DESSERTS" };
    public static TouchImage V4Prod086 = new TouchImage { Label = "Vêtement-086", Name = "v4/prod-086", Source = "/Images/v4/prod-086.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod087 = new TouchImage { Label = "Vêtement-087", Name = "v4/prod-087", Source = "/Images/v4/prod-087.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod088 = new TouchImage { Label = "Vêtement-088", Name = "v4/prod-088", Source = "/Images/v4/prod-088.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod089 = new TouchImage { Label = "Vêtement-089", Name = "v4/prod-089", Source = "/Images/v4/prod-089.png", Category = "VETEMENTS" };
    public static TouchImage V4Prod090 = new TouchImage { Label = "Fruit-090", Name = "v4/prod-090", Source = "/Images/v4/prod-090.png", Category = "DESSERTS" };
    public static TouchImage V4Prod091 = new TouchImage { Label = "Légume-091", Name = "v4/prod-091", Source = "/Images/v4/prod-091.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod092 = new TouchImage { Label = "Fruit-092", Name = "v4/prod-092", Source = "/Images/v4/prod-092.png", Category = "DESSERTS" };
    public static TouchImage V4Prod093 = new TouchImage { Label = "Légume-093", Name = "v4/prod-093", Source = "/Images/v4/prod-093.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod094 = new TouchImage { Label = "Fruit-094", Name = "v4/prod-094", Source = "/Images/v4/prod-094.png", Category = "DESSERTS" };
    public static TouchImage V4Prod095 = new TouchImage { Label = "Fruit-095", Name = "v4/prod-095", Source = "/Images/v4/prod-095.png", Category = "DESSERTS" };
    public static TouchImage V4Prod096 = new TouchImage { Label = "Fruit-096", Name = "v4/prod-096", Source = "/Images/v4/prod-096.png", Category = "DESSERTS" };
    public static TouchImage V4Prod097 = new TouchImage { Label = "Fruit-097", Name = "v4/prod-097", Source = "/Images/v4/prod-097.png", Category = "DESSERTS" };
    public static TouchImage V4Prod098 = new TouchImage { Label = "Fruit-098", Name = "v4/prod-098", Source = "/Images/v4/prod-098.png", Category = "DESSERTS" };
    public static TouchImage V4Prod099 = new TouchImage { Label = "Légume-099", Name = "v4/prod-099", Source = "/Images/v4/prod-099.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod100 = new TouchImage { Label = "Fruit-100", Name = "v4/prod-100", Source = "/Images/v4/prod-100.png", Category = "DESSERTS" };
    public static TouchImage V4Prod101 = new TouchImage { Label = "Légume-101", Name = "v4/prod-101", Source = "/Images/v4/prod-101.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod102 = new TouchImage { Label = "Plat-102", Name = "v4/prod-102", Source = "/Images/v4/prod-102.png", Category = "PLATS" };
    public static TouchImage V4Prod103 = new TouchImage { Label = "Vin-103", Name = "v4/prod-103", Source = "/Images/v4/prod-103.png", Category = "BAR" };
    public static TouchImage V4Prod104 = new TouchImage { Label = "Vin-104", Name = "v4/prod-104", Source = "/Images/v4/prod-104.png", Category = "BAR" };
    public static TouchImage V4Prod105 = new TouchImage { Label = "Vin-105", Name = "v4/prod-105", Source = "/Images/v4/prod-105.png", Category = "BAR" };
    public static TouchImage V4Prod106 = new TouchImage { Label = "Viande-106", Name = "v4/prod-106", Source = "/Images/v4/prod-106.png", Category = "PLATS" };
    public static TouchImage V4Prod107 = new TouchImage { Label = "Plat-107", Name = "v4/prod-107", Source = "/Images/v4/prod-107.png", Category = "PLATS" };
    public static TouchImage V4Prod108 = new TouchImage { Label = "Café-108", Name = "v4/prod-108", Source = "/Images/v4/prod-108.png", Category = "BOISSONS CHAUDES" };
    public static TouchImage V4Prod109 = new TouchImage { Label = "Fruit-109", Name = "v4/prod-109", Source = "/Images/v4/prod-109.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod110 = new TouchImage { Label = "Sandwich-110", Name = "v4/prod-110", Source = "/Images/v4/prod-110.png", Category = "PLATS" };
    public static TouchImage V4Prod111 = new TouchImage { Label = "Sandwich-111", Name = "v4/prod-111", Source = "/Images/v4/prod-111.png", Category = "BAR" };
    public static TouchImage V4Prod112 = new TouchImage { Label = "Fruit-112", Name = "v4/prod-112", Source = "/Images/v4/prod-112.png", Category = "DESSERTS" };
    public static TouchImage V4Prod113 = new TouchImage { Label = "Fruit-113", Name = "v4/prod-113", Source = "/Images/v4/prod-113.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod114 = new TouchImage { Label = "Légume-114", Name = "v4/prod-114", Source = "/Images/v4/prod-114.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod115 = new TouchImage { Label = "Légume-115", Name = "v4/prod-115", Source = "/Images/v4/prod-115.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod116 = new TouchImage { Label = "Légume-116", Name = "v4/prod-116", Source = "/Images/v4/prod-116.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod117 = new TouchImage { Label = "Légume-117", Name = "v4/prod-117", Source = "/Images/v4/prod-117.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod118 = new TouchImage { Label = "Légume-118", Name = "v4/prod-118", Source = "/Images/v4/prod-118.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod119 = new TouchImage { Label = "Légume-119", Name = "v4/prod-119", Source = "/Images/v4/prod-119.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod120 = new TouchImage { Label = "Légume-120", Name = "v4/prod-120", Source = "/Images/v4/prod-120.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod121 = new TouchImage { Label = "Légume-121", Name = "v4/prod-121", Source = "/Images/v4/prod-121.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod122 = new TouchImage { Label = "Légume-122", Name = "v4/prod-122", Source = "/Images/v4/prod-122.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod123 = new TouchImage { Label = "Légume-123", Name = "v4/prod-123", Source = "/Images/v4/prod-123.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod124 = new TouchImage { Label = "Légume-124", Name = "v4/prod-124", Source = "/Images/v4/prod-124.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod125 = new TouchImage { Label = "Légume-125", Name = "v4/prod-125", Source = "/Images/v4/prod-125.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod126 = new TouchImage { Label = "Boisson-126", Name = "v4/prod-126", Source = "/Images/v4/prod-126.png", Category = "BAR" };
    public static TouchImage V4Prod127 = new TouchImage { Label = "Légume-127", Name = "v4/prod-127", Source = "/Images/v4/prod-127.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod128 = new TouchImage { Label = "Menu-128", Name = "v4/prod-128", Source = "/Images/v4/prod-128.png", Category = "BAR" };
    public static TouchImage V4Prod129 = new TouchImage { Label = "Légume-129", Name = "v4/prod-129", Source = "/Images/v4/prod-129.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod130 = new TouchImage { Label = "Vin-130", Name = "v4/prod-130", Source = "/Images/v4/prod-130.png", Category = "BAR" };
    public static TouchImage V4Prod131 = new TouchImage { Label = "Légume-131", Name = "v4/prod-131", Source = "/Images/v4/prod-131.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod132 = new TouchImage { Label = "Légume-132", Name = "v4/prod-132", Source = "/Images/v4/prod-132.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod133 = new TouchImage { Label = "Plat-133", Name = "v4/prod-133", Source = "/Images/v4/prod-133.png", Category = "PLATS" };
    public static TouchImage V4Prod134 = new TouchImage { Label = "Plat-134", Name = "v4/prod-134", Source = "/Images/v4/prod-134.png", Category = "PLATS" };
    public static TouchImage V4Prod135 = new TouchImage { Label = "Accomp-135", Name = "v4/prod-135", Source = "/Images/v4/prod-135.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod136 = new TouchImage { Label = "Vin-136", Name = "v4/prod-136", Source = "/Images/v4/prod-136.png", Category = "BAR" };
    public static TouchImage V4Prod137 = new TouchImage { Label = "Légume-137", Name = "v4/prod-137", Source = "/Images/v4/prod-137.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod138 = new TouchImage { Label = "Menu-138", Name = "v4/prod-138", Source = "/Images/v4/prod-138.png", Category = "PLATS" };
    public static TouchImage V4Prod139 = new TouchImage { Label = "Légume-139", Name = "v4/prod-139", Source = "/Images/v4/prod-139.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod140 = new TouchImage { Label = "Plat-140", Name = "v4/prod-140", Source = "/Images/v4/prod-140.png", Category = "PLATS" };
    public static TouchImage V4Prod141 = new TouchImage { Label = "Plat-141", Name = "v4/prod-141", Source = "/Images/v4/prod-141.png", Category = "PLATS" };
    public static TouchImage V4Prod142 = new TouchImage { Label = "Légume-142", Name = "v4/prod-142", Source = "/Images/v4/prod-142.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod143 = new TouchImage { Label = "Poisson-143", Name = "v4/prod-143", Source = "/Images/v4/prod-143.png", Category = "PLATS" };
    public static TouchImage V4Prod144 = new TouchImage { Label = "Fruit-144", Name = "v4/prod-144", Source = "/Images/v4/prod-144.png", Category = "ACCOMPAGNEMENTS" };
    public static TouchImage V4Prod145 = new TouchImage { Label = "Boisson-145", Name = "v4/prod-145", Source = "/Images/v4/prod-145.png", Category = "BAR" };
    public static TouchImage V4Prod146 = new TouchImage { Label = "Menu-146", Name = "v4/prod-146", Source = "/Images/v4/prod-146.png", Category = "HORS CATEGORIE" };
    public static TouchImage V4Prod147 = new TouchImage { Label = "Sandwich-147", Name = "v4/prod-147", Source = "/Images/v4/prod-147.png", Category = "PLATS" };
    public static TouchImage V4Prod148 = new TouchImage { Label = "Plat-148", Name = "v4/prod-148", Source = "/Images/v4/prod-148.png", Category = "PLATS" };
    public static TouchImage V4Prod149 = new TouchImage { Label = "Menu-149", Name = "v4/prod-149", Source = "/Images/v4/prod-149.png", Category = "HORS CATEGORIE" };
    public static TouchImage V4Prod150 = new TouchImage { Label = "Plat-150", Name = "v4/prod-150", Source = "/Images/v4/prod-150.png", Category = "PLATS" };
    public static TouchImage V4Prod151 = new TouchImage { Label = "Menu-151", Name = "v4/prod-151", Source = "/Images/v4/prod-151.png", Category = "HORS CATEGORIE" };
    public static TouchImage V4Prod152 = new TouchImage { Label = "Plat-152", Name = "v4/prod-152", Source = "/Images/v4/prod-152.png", Category = "PLATS" };
    public static TouchImage V4Prod153 = new TouchImage { Label = "Sandwich-153", Name = "v4/prod-153", Source = "/Images/v4/prod-153.png", Category = "PLATS" };
    public static TouchImage V4Prod154 = new TouchImage { Label = "Menu-154", Name = "v4/prod-154", Source = "/Images/v4/prod-154.png", Category = "HORS CATEGORIE" };
    public static TouchImage V4Prod155 = new TouchImage { Label = "Menu-155", Name = "v4/prod-155", Source = "/Images/v4/prod-155.png", Category = "HORS CATEGORIE" };
    public static TouchImage V4Prod156 = new TouchImage { Label = "Plat-156", Name = "v4/prod-156", Source = "/Images/v4/prod-156.png", Category = "PLATS" };
    public static TouchImage V4Prod157 = new TouchImage { Label = "Plat-157", Name = "v4/prod-157", Source = "/Images/v4/prod-157.png", Category = "PLATS" };
    public static TouchImage V4Prod158 = new TouchImage { Label = "Plat-158", Name = "v4/prod-158", Source = "/Images/v4/prod-158.png", Category = "PLATS" };
    public static TouchImage V4Prod159 = new TouchImage { Label = "Plat-159", Name = "v4/prod-159", Source = "/Images/v4/prod-159.png", Category = "PLATS" };
    public static TouchImage V4Prod160 = new TouchImage { Label = "Menu-160", Name = "v4/prod-160", Source = "/Images/v4/prod-160.png", Category = "PLATS" };
    public static TouchImage V4Prod161 = new TouchImage { Label = "Menu-161", Name = "v4/prod-161", Source = "/Images/v4/prod-161.png", Category = "PLATS" };
    public static TouchImage V4Prod162 = new TouchImage { Label = "Boisson-162", Name = "v4/prod-162", Source = "/Images/v4/prod-162.png", Category = "BAR" };
    public static TouchImage V4Prod163 = new TouchImage { Label = "Boisson-163", Name = "v4/prod-163", Source = "/Images/v4/prod-163.png", Category = "BAR" };
    public static TouchImage V4Prod164 = new TouchImage { Label = "Boisson-164", Name = "v4/prod-164", Source = "/Images/v4/prod-164.png", Category = "BAR" };
    public static TouchImage V4Prod165 = new TouchImage { Label = "Boisson-165", Name = "v4/prod-165", Source = "/Images/v4/prod-165.png", Category = "BAR" };
    /// <summary>
    /// Last product entry. A new product needs both a field and an entry in the V4ProductImages
    /// list body, because that list is written out by hand and nothing collects the fields
    /// automatically. Because of the cache, the addition only shows up once the list is built
    /// again, that is, in a new process.
    /// </summary>
    public static TouchImage V4Prod166 = new TouchImage { Label = "Dessert-166", Name = "v4/prod-166", Source = "/Images/v4/prod-166.png", Category = "DESSERTS" };
    /// <summary>
    /// Each read runs the expression-bodied getter again and builds a new collection holding the
    /// same shared entries. Two reads are therefore different collections, and a result a caller
    /// keeps does not follow later reassignment of a field. The order is exactly as written,
    /// unsorted. Compared with ProductImages, it leaves out CarteCadeau and places MenuB32 and
    /// MenuN32 earlier.
    /// </summary>
    public static IEnumerable<TouchImage> ProductPageImages
    {
        get =>
        [
            Aucun, Barquette, DemiBlanc, DemiRose,
            DemiRouge, DemiVin, Apero, Biere,
            Cafe, Eau, Formule,
            MenuB32, MenuN32, SoftDrink,
            Poulet, The, VinBlanc, VinRose,
            VinRouge, Vin,
            Accompagnement, Boeuf, Burger, Canard,
            Crabe, Crevettes, Digestif, FDM,
            FormuleB32, Gateau, Glace, Pain,
            Pates, Pizza, Poisson, Porc,
            Salade, Sandwich, Soupe,
            Viennoise, Barquette, BoxSushi,
            Boite, Brochette, Fromage, Grille, Maki,
            Marmite, Patates32, Sushi1, Wok,
        ];
    }
    /// <summary>
    /// Built the same way as ProductPageImages: a new, unsorted collection on every read. It opens
    /// with Aucun, adds CarteCadeau after Biere, and lists MenuB32 and MenuN32 after FormuleB32.
    /// Unlike V4ProductImages it is not ordered by DisplayedLabel, so the order on screen is the
    /// order written here.
    /// </summary>
    public static IEnumerable<TouchImage> ProductImages
    {
        get =>
        [
            Aucun, DemiBlanc, DemiRose,
            DemiRouge, DemiVin, Apero, Biere,
            CarteCadeau, Cafe, Eau, Formule,
            SoftDrink,
            Poulet, The, VinBlanc, VinRose,
            VinRouge, Vin,
            Accompagnement, Boeuf, Burger, Canard,
            Crabe, Crevettes, Digestif, FDM,
            FormuleB32, MenuB32, MenuN32, Gateau,
            Glace, Pain,
            Pates, Pizza, Poisson, Porc,
            Salade, Sandwich, Soupe,
            Viennoise, Barquette, BoxSushi,
            Boite, Brochette, Fromage, Grille, Maki,
            Marmite, Patates32, Sushi1, Wok,
        ];
    }

    /// <summary>
    /// Backing cache for V4ProductImages. It stays null until the first read and then holds the
    /// sorted list for the rest of the process. Nothing in this class resets it, so reassigning a
    /// V4Prod field or changing a Label after that first read does not reach the cached list or its
    /// order.
    /// </summary>
    static IEnumerable<TouchImage> S_V4ProductImages;
    /// <summary>
    /// Built on the first read: the list is filled, sorted with OrderBy on DisplayedLabel, and
    /// ToList stores the result so the sort runs once instead of on each enumeration. OrderBy uses
    /// the default string comparer, which follows the current culture at the moment of that first
    /// read. Under a culture-aware comparison "Gâteau-004" sorts before "Glace-024", whereas a
    /// plain code-point comparison would put it after. Aucun, with its empty label, comes first.
    /// OrderBy is stable, but no two labels here are equal, so that never decides the order.
    /// </summary>
    public static IEnumerable<TouchImage> V4ProductImages =>
    S_V4ProductImages ??= new List<TouchImage>
        {
            Aucun, CarteCadeau,
            V4Prod001, V4Prod002, V4Prod003, V4Prod004,
            V4Prod005, V4Prod006, V4Prod007, V4Prod008,
            V4Prod009, V4Prod010, V4Prod011, V4Prod012,
            V4Prod013, V4Prod014, V4Prod015, V4Prod016,
            V4Prod017, V4Prod018, V4Prod019, V4Prod020,
            V4Prod021, V4Prod022, V4Prod023, V4Prod024,
            V4Prod025, V4Prod026, V4Prod027, V4Prod028,
            V4Prod029, V4Prod030, V4Prod031, V4Prod032,
            V4Prod033, V4Prod034, V4Prod035, V4Prod036,
            V4Prod037, V4Prod038, V4Prod039, V4Prod040,
            V4Prod041, V4Prod042, V4Prod043, V4Prod044,
            V4Prod045, V4Prod046, V4Prod047, V4Prod048,
            V4Prod049, V4Prod050, V4Prod051, V4Prod052,
            V4Prod053, V4Prod054, V4Prod055, V4Prod056,
            V4Prod057, V4Prod058, V4Prod059, V4Prod060,
            V4Prod061, V4Prod062, V4Prod063, V4Prod064,
            V4Prod065, V4Prod066, V4Prod067, V4Prod068,
            V4Prod069, V4Prod070, V4Prod071, V4Prod072,
            V4Prod073, V4Prod074, V4Prod075, V4Prod076,
            V4Prod077, V4Prod078, V4Prod079, V4Prod080,
            V4Prod081, V4Prod082, V4Prod083, V4Prod084,
            V4Prod085, V4Prod086, V4Prod087, V4Prod088,
            V4Prod089, V4Prod090, V4Prod091, V4Prod092,
            V4Prod093, V4Prod094, V4Prod095, V4Prod096,
            V4Prod097, V4Prod098, V4Prod099, V4Prod100,
            V4Prod101, V4Prod102, V4Prod103, V4Prod104,
            V4Prod105, V4Prod106, V4Prod107, V4Prod108,
            V4Prod109, V4Prod110, V4Prod111, V4Prod112,
            V4Prod113, V4Prod114, V4Prod115, V4Prod116,
            V4Prod117, V4Prod118, V4Prod119, V4Prod120,
            V4Prod121, V4Prod122, V4Prod123, V4Prod124,
            V4Prod125, V4Prod126, V4Prod127, V4Prod128,
            V4Prod129, V4Prod130, V4Prod131, V4Prod132,
            V4Prod133, V4Prod134, V4Prod135, V4Prod136,
            V4Prod137, V4Prod138, V4Prod139, V4Prod140,
            V4Prod141, V4Prod142, V4Prod143, V4Prod144,
            V4Prod145, V4Prod146, V4Prod147, V4Prod148,
            V4Prod149, V4Prod150, V4Prod151, V4Prod152,
            V4Prod153, V4Prod154, V4Prod155, V4Prod156,
            V4Prod157, V4Prod158, V4Prod159, V4Prod160,
            V4Prod161, V4Prod162, V4Prod163, V4Prod164,
            V4Prod165, V4Prod166,
        }
        .OrderBy(it => it.DisplayedLabel)
        .ToList();
    /// <summary>
    /// Returns the very same cached list as V4ProductImages. Enumerating either one gives the same
    /// objects in the same order, and whichever is read first builds the cache for both.
    /// </summary>
    public static IEnumerable<TouchImage> V4ProductCategoryImages => V4ProductImages;
    /// <summary>
    /// A new collection on each read. Aucun sits at index 0, so User1 is at index 1 and User12 at
    /// index 12; index n holds Usern.
    /// </summary>
    public static IEnumerable<TouchImage> UserImages => [Aucun, User1, User2, User3, User4, User5, User6, User7, User8, User9, User10, User11, User12];
    /// <summary>
    /// Aucun followed by Container1 to Container10, so index n holds Containern. Each container
    /// shows its Label rather than its Name, for example "sac marché" for Container8 instead of
    /// "Contenants/sac_marche".
    /// </summary>
    public static IEnumerable<TouchImage> ScaleTareImages => [Aucun, Container1, Container2, Container3, Container4, Container5, Container6, Container7, Container8, Container9, Container10];

    /// <summary>
    /// Cache filled by ImageSource, one per object. Because the catalogue entries are shared
    /// statics, one cached picture is shared by every list and every view that uses the same entry.
    /// </summary>
    Microsoft.Maui.Controls.ImageSource _ImageSource;
    /// <summary>
    /// Resolves lazily with ??=. The first read calls ResolveProductImageSource with Name and
    /// stores the result, and later reads return the stored object. A null result leaves the field
    /// null, so the next read calls the resolver again. Once a non-null result is stored, changing
    /// Name has no effect on the picture, and Source is never consulted.
    /// </summary>
    public Microsoft.Maui.Controls.ImageSource ImageSource => _ImageSource ??= ProductImageToImageSourceConverter.ResolveProductImageSource(Name);
    /// <summary>
    /// A new collection on each read. It starts with TableAucun, then lists the 54 table entries
    /// row by row in shape order (Carre, RectangleH, RectangleV, Rond, OvaleH, OvaleV) with the
    /// colours in the same order in each row, and ends with the six V4 location entries. Shape row
    /// s (counted from 0) and colour c therefore sit at index 1 + 9·s + c. V4TableRondNoir is at 1
    /// + 9·3 + 0 = 28, and V4UBE follows the last table at index 55.
    /// </summary>
    public static IEnumerable<TouchImage> V4SalesLocationItemImages
    {
        get =>
        [
            TableAucun,
            V4TableCarreNoir, V4TableCarreGris, V4TableCarreRouge, V4TableCarreViolet, V4TableCarreOrange, V4TableCarreJaune, V4TableCarreVert, V4TableCarreBleu, V4TableCarreCyan,
            V4TableRectangleHNoir, V4TableRectangleHGris, V4TableRectangleHRouge, V4TableRectangleHViolet, V4TableRectangleHOrange, V4TableRectangleHJaune, V4TableRectangleHVert, V4TableRectangleHBleu, V4TableRectangleHCyan,
            V4TableRectangleVNoir, V4TableRectangleVGris, V4TableRectangleVRouge, V4TableRectangleVViolet, V4TableRectangleVOrange, V4TableRectangleVJaune, V4TableRectangleVVert, V4TableRectangleVBleu, V4TableRectangleVCyan,
            V4TableRondNoir, V4TableRondGris, V4TableRondRouge, V4TableRondViolet, V4TableRondOrange, V4TableRondJaune, V4TableRondVert, V4TableRondBleu, V4TableRondCyan,
            V4TableOvaleHNoir, V4TableOvaleHGris, V4TableOvaleHRouge, V4TableOvaleHViolet, V4TableOvaleHOrange, V4TableOvaleHJaune, V4TableOvaleHVert, V4TableOvaleHBleu, V4TableOvaleHCyan,
            V4TableOvaleVNoir, V4TableOvaleVGris, V4TableOvaleVRouge, V4TableOvaleVViolet, V4TableOvaleVOrange, V4TableOvaleVJaune, V4TableOvaleVVert, V4TableOvaleVBleu, V4TableOvaleVCyan,
            V4UBE, V4DLV, V4JEA, V4LIM, V4EMP, V4LIV,
        ];
    }
    /// <summary>
    /// A new collection on each read, opening with Aucun rather than TableAucun. It mixes the
    /// square, rectangle and round tables with the location entries and ends with TPV2, POS64,
    /// POS128 and UBE. TPV2, POS64 and POS128 are the same objects as in PosMachineImages. The
    /// picture TPV1 uses appears here through TableBar, which is a separate object.
    /// </summary>
    public static IEnumerable<TouchImage> SalesLocationItemImages
    {
        get =>
        [
            Aucun,
            TableCarre, TableCarre64, TableCarre40,
            TableCarreeBleue128, TableCarreeGrise128, TableCarreeMaron128, TableCarreeNoire128, TableCarreeVerte128,
            TableRectangle, TableRectangle1, TableRectangle2,
            TableRond, TableRonde2, TableRonde1, TableRonde40,
            TableRondeBleue128, TableRondeGrise128, TableRondeMaron128, TableRondeNoire128, TableRondeVerte128,
            TableEmp, TableEmp2, TableLiv, TableDir, TableTer, TableBar,
            TPV2, POS64, POS128, UBE,
        ];
    }
    /// <summary>
    /// This list and V4PosMachineImages are the only lists with no placeholder entry, so a caller
    /// cannot pick a "none" entry from them. TPV1 is at index 0, and every read builds a new
    /// collection.
    /// </summary>
    public static IEnumerable<TouchImage> PosMachineImages => [TPV1, TPV2, POS64, POS128];
    /// <summary>
    /// Holds only the two "V4/" entries. Neither is shared with PosMachineImages, so a selection
    /// made in one of these lists is never reference-equal to an entry in the other.
    /// </summary>
    public static IEnumerable<TouchImage> V4PosMachineImages => [V4POS, V4POS2];
    /// <summary>
    /// Aucun, then Plante64 and the two Vegetable entries. The Vegetable entries are the same
    /// objects that V4SalesLocationDecorationImages uses.
    /// </summary>
    public static IEnumerable<TouchImage> SalesLocationDecorationImages => [Aucun, Plante64, Vegetable64, Vegetable128];
    /// <summary>
    /// Aucun, then the three numbered Plante entries, then the same Vegetable64 and Vegetable128
    /// objects as the older decoration list. Plante64 is not included here.
    /// </summary>
    public static IEnumerable<TouchImage> V4SalesLocationDecorationImages => [Aucun, Plante0164, Plante0264, Plante0364, Vegetable64, Vegetable128];
}
