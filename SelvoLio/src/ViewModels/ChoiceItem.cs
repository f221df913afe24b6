/*
 * Describes one selectable entry in a choice list: a value and name, optional text for corner and
 * center slots, colours, an image and a free Tag object.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class ChoiceItem : ObservableObject
{
    public ChoiceItem()
    {
    }

    /// <summary>
    /// Returns a new instance on each access, and because its fields are empty strings rather than
    /// null, IsNull is false for it.
    /// </summary>
    public static ChoiceItem EmptyChoice => new ChoiceItem()
    {
        Value = string.Empty,
        Name = string.Empty
    };

    public string ImageSource { get; set; }

    public string BackColor { get; set; }

    public string ForeColor { get; set; }

    public string Value { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string TopLeft { get; set; }

    public string TopCenter { get; set; }

    public string TopRight { get; set; }

    public object Tag { get; set; }

    public string BottomLeft { get; set; }

    public string BottomCenter { get; set; }

    public string BottomRight { get; set; }

    public bool IsDefaultChoice { get; set; }

    public bool IsNull
    {
        get
        {
            // True only when Value, Name and Tag are all null; an item with just a Tag set is not
            // null.
            if (Value == null && Name == null && Tag == null) return true;

            return false;
        }
    }

    /// <summary>
    /// Only selection raises change notifications; changes to the other properties are not pushed
    /// to bindings.
    /// </summary>
    [ObservableProperty]
    private bool _IsSelected;
}
