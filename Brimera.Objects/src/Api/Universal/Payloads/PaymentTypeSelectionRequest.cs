/*
 * Data contract carrying a list of payment type ids; the list starts empty when the object is
 * built in code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads;

[DataContract]
public class PaymentTypeSelectionRequest
{
   [DataMember]
   public List<Guid> PaymentTypeIds { get; set; } = [];
}
