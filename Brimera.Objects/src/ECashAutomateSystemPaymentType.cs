using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The contract name drops the E. None is 0 and the default.
/// </summary>
[DataContract(Name = "CashAutomateSystemPaymentType")]
public enum ECashAutomateSystemPaymentType
{
    [EnumMember]
    None,
	[EnumMember]
	Cash,
	[EnumMember]
	EMV,
    // Names another version gives to these types.
    Unknown = None,
    CashPayment = Cash,
    CardPayment = EMV,
}
