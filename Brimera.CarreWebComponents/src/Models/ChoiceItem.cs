/*
 * Holds one selectable option: a required label plus an optional description, icon URL and value
 * of any type, all settable after construction.
 */
namespace Brimera.CarreWebComponents.Models
{
  public class ChoiceItem
  {

    public ChoiceItem(string label, string? description = null, string? iconUrl = null, object? value = null)
    {
      Label = label;
      Description = description;
      IconUrl = iconUrl;
      Value = value;
    }

    public string Label { get; set; }
    public string? Description { get; set; }
    public string? IconUrl { get; set; }
    public object? Value { get; set; }
  }
}
