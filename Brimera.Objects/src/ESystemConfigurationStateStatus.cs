/*
 * Data-contract status of a system configuration state, exchanged under the name
 * SystemConfigurationStateStatus.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "SystemConfigurationStateStatus")]
    public enum ESystemConfigurationStateStatus : int
    {
      
        [EnumMember]
        Inactive = 0,

        [EnumMember]
        Active = 1,

        [EnumMember]
        BreakDown = 2,
    /// <summary>
    /// Shares the value 0 with Inactive.
    /// </summary>
    NotActive = Inactive
    }

}
