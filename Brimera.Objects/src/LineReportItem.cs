/*
 * Describes a drawn line in a report: its length, alignment and four margins, all serialized, with
 * Margin packing the margins into a TextMargin.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class LineReportItem : ReportItem
    {
        /// <summary>
        /// A call with no arguments binds to this constructor, not to the one with defaults, so
        /// Size stays 0 and the 350/Center defaults apply only when at least one argument is
        /// passed.
        /// </summary>
        public LineReportItem() { }

        public LineReportItem(int size = 350, ETextAlignment alignment = ETextAlignment.Center, int marginLeft = 0, int marginTop = 0, int marginRight = 0, int marginBottom = 0)
        {
            Size = size;
            Alignment = alignment;
            MarginLeft = marginLeft;
            MarginTop = marginTop;
            MarginRight = marginRight;
            MarginBottom = marginBottom;
        }

        [DataMember]
        public double Size { get; set; }

        [DataMember]
        public ETextAlignment Alignment { get; set; }

        [DataMember]
        public int MarginLeft { get; set; }

        [DataMember]
        public int MarginTop { get; set; }

        [DataMember]
        public int MarginRight { get; set; }

        [DataMember]
        public int MarginBottom { get; set; }

        /// <summary>
        /// A new TextMargin is built on each read, so changing the returned object does not change
        /// the Margin* properties.
        /// </summary>
        public TextMargin Margin
        {
            get
            {
                return new TextMargin() { Left = MarginLeft, Top = MarginTop, Right = MarginRight, Bottom = MarginBottom };
            }
        }
    }
}
