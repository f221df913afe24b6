using System;

namespace Brimera.Objects
{
	public partial class AddSalesOrderDetailInfo
	{
		/// <summary>
		/// The name typed for a free line, trimmed; null when nothing usable was typed.
		/// </summary>
		public static string? FreeLineName(string? text)
		{
			return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
		}

		/// <summary>
		/// A line on the default (miscellaneous) product takes the typed name when there is one;
		/// every other line keeps the product's name.
		/// </summary>
		public static string GetLineName(Guid productId, string productName, string? requestedName)
		{
			if (productId == Product.DefaultProductId)
			{
				return FreeLineName(requestedName) ?? productName;
			}
			return productName;
		}
	}
}
