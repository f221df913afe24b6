namespace Brimera.Objects
{
    /// <summary>The values of PosComPeripheric.PrinterType: 0 network (or serial), 1 USB, 2 the app's own (Bluetooth) printer.</summary>
    public static class PeripheralType
    {
        public const int TCPIP = 0;
        public const int USB = 1;
        public const int Bluetooth = 2;
    }
}
