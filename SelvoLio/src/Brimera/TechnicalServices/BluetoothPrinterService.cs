
/*
 * Printer access with nothing behind it: permission is always refused, no devices are listed, and
 * every GetPrinter call returns a new EmbeddedPrinter whose void methods do nothing and whose
 * queries return 0.
 */
namespace Brimera.TechnicalServices;

public class BlueToothPrinterService : IBlueToothPrinterService
{
    /// <summary>
    /// Marked async but awaits nothing, so it completes synchronously with false.
    /// </summary>
    public async Task<bool> RequestPermissionAsync()
    {
        return false;
    }

    public string[] GetBlueToothDevices() => [];

    public static string Innerprinter_Address = "00:11:22:33:44:55";

    public IEmbeddedPrinter GetPrinter()
    {
        // The overload below ignores the request, so Innerprinter_Address has no effect on the
        // printer returned.
        return GetPrinter(new GetPrinterRequest()
        {
            Address = Innerprinter_Address
        });
    }

    public IEmbeddedPrinter GetPrinter(GetPrinterRequest getPrinterRequest)
    {
        return new EmbeddedPrinter();
    }
}

public class EmbeddedPrinter : IEmbeddedPrinter
{
    public int Start()
    {
        return 0;
    }

    public void Step(int step)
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

    public void LeftIndents(short indent)
    {
        
    }

    public void SetGray(int level)
    {

    }

    public void PrintStr(string str, string charset)
    {

    }

    public void CutPaper(int mode)
    {

    }

    public void SpaceSet(sbyte wordSpace, sbyte lineSpace)
    {

    }

    /// <summary>
    /// Status, cut mode and dot-line queries all report 0.
    /// </summary>
    public int GetStatus()
    {
        return 0;
    }

    public int GetCutMode()
    {
        return 0;
    }

    public int GetDotLine()
    {
        return 0;
    }

    public void Init()
    {

    }
}
