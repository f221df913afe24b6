/*
 * Holds one payment amount tied to an operation identifier, with its type labels and a company
 * flag.
 */
using System;

namespace Brimera.Objects.Services.Models
{
	public class ZAccountOperationPayment
	{
		public Guid Operation { get; set; }
		public string Type { get; set; }
		public string OperationType { get; set; }
		public decimal Amount { get; set; }
		public bool ForCompany { get; set; }
	}
}
