/*
 * Declares a low-level printer contract with font, spacing, indent, gray level and paper-cut
 * controls, plus a service that lists Bluetooth devices and returns such a printer, either by
 * default or from a request.
 */
namespace Brimera.TechnicalServices
{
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
    public interface IBlueToothPrinterService
    {
        public string[] GetBlueToothDevices();
        IEmbeddedPrinter GetPrinter();
        IEmbeddedPrinter GetPrinter(GetPrinterRequest getPrinterRequest);
    }
}
