/*
 * Implements IEmbeddedPrinter with no behaviour: each void method does nothing, and each int
 * method (GetCutMode, GetDotLine, GetStatus, Start) returns 0. Code written against the interface
 * can therefore run with no printer attached.
 */
namespace Brimera.TechnicalServices
{
    public class EmbeddedPrinter : IEmbeddedPrinter
    {
        public void CutPaper(int mode)
        {
        }

        public void FontSetBig()
        {
        }

        public void FontSetLittle()
        {
        }

        public void FontSetNormal()
        {
        }
        public int GetCutMode()
        {
            return 0;
        }
        public int GetDotLine()
        {
            return 0;
        }
        public int GetStatus()
        {
            return 0;
        }
        public void Init()
        {
        }

        public void LeftIndents(short indent)
        {
        }

        /// <summary>
        /// Discards both the text and the charset; nothing is printed.
        /// </summary>
        public void PrintStr(string str, string charset)
        {
        }

        public void SetGray(int level)
        {
        }

        public void SpaceSet(sbyte wordSpace, sbyte lineSpace)
        {
        }

        public int Start()
        {
            return 0;
        }

        public void Step(int step)
        {
        }
    }
}
