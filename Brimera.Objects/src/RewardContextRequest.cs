/*
 * Carries a customer login and POS machine name when asking for reward context.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class RewardContextRequest
	: BaseObject
{
	[DataMember]
	public string CustomerLogin { get; set; }

	[DataMember]
	public string PosMachineName { get; set; }
}
