/*
 * Two cash automate kinds; the last two names reuse those same values.
 */
namespace Brimera.Objects.Api.Universal.Payloads
{
    public enum ECashAutomateKind
    {
        EspAuto = 0,
        PayDesk = 1,
        CashAutomateKindPayDesk = PayDesk,
        CashAutomateKindBillAcceptor = EspAuto,
    }
}
