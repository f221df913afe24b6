/*
 * Maps operation categories 1 to 4 to their codes and picks one from an optional type default or
 * the on-site flag; null or unknown values fall back to 1.
 */
namespace Brimera.Objects
{
    /// <summary>
    /// Categories d'opération (1=TLB1, 2=TPS1, 3=TNT1, 4=TMA1).
    /// </summary>
    public static class OperationCategories
    {
        public const int Tlb1 = 1;
        public const int Tps1 = 2;
        public const int Tnt1 = 3;
        public const int Tma1 = 4;

        public static string Code(int? category)
        {
            if (category != null)
            {
                switch (category.Value)
                {
                    case 2: return "TPS1";
                    case 3: return "TNT1";
                    case 4: return "TMA1";
                }
            }
            return "TLB1";
        }

        public static int Resolve(bool isOnSite, int? typeDefault)
        {
            int effective = typeDefault ?? (isOnSite ? Tps1 : Tlb1);
            // A non-null default beats the on-site flag: Resolve(true, 7) takes 7, then returns 1
            // because 7 is out of range.
            return effective >= Tlb1 && effective <= Tma1 ? effective : Tlb1;
        }
    }
}
