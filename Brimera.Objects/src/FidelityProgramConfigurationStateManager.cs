using System;

namespace Brimera.Objects
{
    /// <summary>
    /// Loyalty programmes (SystemConfigurationItem.FidelityProgram1 to FidelityProgram11): the fixed
    /// option ids a customer option carries (CustomerOption.OptionId) for the programmes the till
    /// treats apart: 2, counted in visits, and 11, counted in points.
    /// </summary>
    public class FidelityProgramConfigurationStateManager
    {
        public static readonly Guid Fidelity2_Id = new Guid("f1de0000-0000-4000-8000-000000000002");
        public static readonly Guid Fidelity11_Id = new Guid("f1de0000-0000-4000-8000-00000000000b");
    }
}
