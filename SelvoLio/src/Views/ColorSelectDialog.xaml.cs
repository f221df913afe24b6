/*
 * Defines one shared set of colors for this page: two see-through black overlays, a faint black
 * shadow, and opaque grays plus black and white.
 */
namespace SelvoLio.Views;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class ColorSelectDialog : ContentPage
{
    /// <summary>
    /// The first hex pair is alpha, so 0x88 = 136/255, about 53% opaque black.
    /// </summary>
    private static readonly Color Overlay88 = Color.FromArgb("#88000000");
    /// <summary>
    /// 0x99 = 153/255, so 60% opaque, a little darker than the overlay above.
    /// </summary>
    private static readonly Color Overlay99 = Color.FromArgb("#99000000");
    /// <summary>
    /// Alpha FF makes each gray fully opaque, and each name repeats its shared RGB byte.
    /// </summary>
    private static readonly Color Gray6E = Color.FromArgb("#FF6E6E6E");
    private static readonly Color GrayAC = Color.FromArgb("#FFACACAC");
    private static readonly Color Gray40 = Color.FromArgb("#FF404040");
    private static readonly Color WhiteColor = Colors.White;
    private static readonly Color Gray21 = Color.FromArgb("#FF212121");
    private static readonly Color GrayC8 = Color.FromArgb("#FFC8C8C8");
    private static readonly Color Gray33 = Color.FromArgb("#FF333333");
    private static readonly Color GrayF8 = Color.FromArgb("#FFF8F8F8");
    private static readonly Color Gray14 = Color.FromArgb("#FF141414");
    private static readonly Color GrayE1 = Color.FromArgb("#FFE1E1E1");
    private static readonly Color BlackColor = Colors.Black;
    private static readonly Color Gray91 = Color.FromArgb("#FF919191");
    /// <summary>
    /// 0x40 = 64/255, about 25% opaque, the lightest black here.
    /// </summary>
    private static readonly Color Shadow40 = Color.FromArgb("#40000000");
}
