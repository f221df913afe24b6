/*
 * Builds in code the pieces of a button view: a static resource dictionary of value converters,
 * named gray and white colors and an implicit Grid style, plus a label bound to this view's own
 * properties and its ButtonConfig. CreateResources needs no instance, while CreateTextLabel must
 * run on an instance because every one of its bindings uses it as the source.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Converters;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class UIVButtonView : ContentView
{
    /// <summary>
    /// Read through the paths ButtonConfig.Text.ForeColor and
    /// ButtonConfig.Text.VerticalAlignmentOrDefault; while it is null those paths do not resolve,
    /// and the label keeps its default color and alignment.
    /// </summary>
    public UIButtonConfig ButtonConfig { get; set; }
    /// <summary>
    /// These auto-properties raise no change notification of their own, so the label shows the
    /// values present when its bindings are applied.
    /// </summary>
    public string Text { get; set; }
    public LineBreakMode LineBreakMode { get; set; }
    public int MaxLines { get; set; }

    private static ResourceDictionary CreateResources()
    {
        var resources = new ResourceDictionary
        {
            { "StringToThicknessConverter", new StringToThicknessConverter() },
            { "StringToColorConverter", new StringToColorConverter() },
            { "StringToCornerRadiusConverter", new StringToCornerRadiusConverter() },
            { "StringNullOrEmptyToRowSpanConverter", new StringNullOrEmptyToRowSpanConverter() },
            { "EStretchModeToAspectConverter", new EStretchModeToAspectConverter() },
            { "ObjectToBoolConverter", new ObjectToBoolConverter() },
            { "BlobCodeToImageSourceConverter", new BlobCodeToImageSourceConverter() },
            { "FontAttributesConverter", new FontAttributesConverter() },
            { "EHorizontalAlignmentToTextAlignmentConverter", new EHorizontalAlignmentToTextAlignmentConverter() },
            { "StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter() },
            { "EVerticalAlignmentToTextAlignmentConverter", new EVerticalAlignmentToTextAlignmentConverter() },
            { "Gray172", Color.FromArgb("#ACACAC") },
            { "Gray64", Color.FromArgb("#404040") },
            { "Gray33", Color.FromArgb("#212121") },
            { "White", Colors.White },
            { "Gray200", Color.FromArgb("#C8C8C8") },
            { "Gray110", Color.FromArgb("#6E6E6E") },
        };

        // A Style added without a key is implicit: it applies to every Grid using this dictionary,
        // zeroing margin, padding and spacing unless that Grid sets them itself.
        resources.Add(new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
            }
        });

        return resources;
    }

    private Label CreateTextLabel()
    {
        var label = new Label();
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        label.SetBinding(Label.LineBreakModeProperty, new Binding(nameof(LineBreakMode), source: this));
        label.SetBinding(Label.MaxLinesProperty, new Binding(nameof(MaxLines), source: this));
        // Creates its own converter instances rather than looking up the ones registered in
        // CreateResources, so the label works without those resources attached.
        label.SetBinding(Label.TextColorProperty,
            new Binding("ButtonConfig.Text.ForeColor", converter: new StringToColorConverter(), source: this));
        label.SetBinding(Label.VerticalTextAlignmentProperty,
            new Binding("ButtonConfig.Text.VerticalAlignmentOrDefault", BindingMode.OneWay,
                new EVerticalAlignmentToTextAlignmentConverter(), source: this));
        return label;
    }
}
