/*
 * Low-level printer control: init, status, font and spacing, text with an explicit charset, paper
 * feed, indent, gray level and paper cut. Several calls return bare int codes with no meaning
 * defined here.
 */
namespace Brimera.TechnicalServices;

public interface IEmbeddedPrinter
{
    void Init();
    int GetStatus();
    void FontSetNormal();
    void FontSetBig();
    void FontSetLittle();
    void SpaceSet(sbyte wordSpace, sbyte lineSpace);
    void PrintStr(string str, string charset);
    void Step(int step);
    int Start();
    void LeftIndents(short indent);
    int GetDotLine();
    void SetGray(int level);
    void CutPaper(int mode);
    int GetCutMode();
}
