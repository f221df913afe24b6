/*
 * Gathers the result of validating a closing; the two lists start empty so messages can be added
 * without a null check, while Refusal, ClosingGap, Fund and Security stay null until set.
 */
using System.Collections.Generic;

namespace Brimera.Objects
{

    public class ZValidationState
    {
        public string ReportNumber { get; set; }
        public string CashDrawerCode { get; set; }
        public ZValidationItem Refusal { get; set; }
        public ZValidationItem ClosingGap { get; set; }
        public List<ZValidationItem> Warnings { get; set; } = new();
        public List<ZValidationItem> Confirmations { get; set; } = new();
        public ZValidationFund Fund { get; set; }
        public ESecurityCodeCheck? Security { get; set; }
        public ZValidationState()
        {
        }
    }
}
