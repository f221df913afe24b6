/*
 * An empty type whose only role is to name the resource set for MonthlyBills localizers.
 */
#pragma warning disable 1591

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources
{
    public sealed class MonthlyBillsText
    {
		public MonthlyBillsText()
		{
		}
    }
}
