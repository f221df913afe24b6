using System;

namespace Brimera.Fiscal
{
    /// <summary>
    /// The device's own clock, as the fiscal engine reads it.
    /// </summary>
    public sealed class SystemFiscalClock : IFiscalClock
    {
        public DateTime Now => DateTime.Now;
    }
}
