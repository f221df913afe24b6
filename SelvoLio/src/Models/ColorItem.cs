/*
 * Holds a display name, a color and a flag marking whether the entry is user-defined.
 */
namespace SelvoLio.Models;

public class ColorItem
{
    public string Name { get; set; }

    public Color Color { get; set; }

    public bool IsCustom { get; set; }

    public ColorItem(string name, Color color, bool isCustom = false)
    {
        Name = name;
        Color = color;
        IsCustom = isCustom;
    }
}
