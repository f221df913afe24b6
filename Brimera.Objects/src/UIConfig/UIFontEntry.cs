/*
 * Pairs a display label with an alias; both stay settable after construction.
 */
namespace Brimera.Objects.UIConfig
{
    public class UIFontEntry
    {
        public string Label { get; set; }
        public string Alias { get; set; }

        public UIFontEntry(string label, string alias)
        {
            Label = label;
            Alias = alias;
        }
    }
}
