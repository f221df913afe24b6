/*
 * Data-contract record holding a formula id, its name and an integer choice.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ProductFormulaTaxChoice
{
	[DataMember]
	public Guid FormulaId { get; set; }

	[DataMember]
	public string Name { get; set; } = null!;

	[DataMember]
	public int Choice { get; set; }
}
