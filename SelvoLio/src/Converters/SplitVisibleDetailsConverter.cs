/*
 * Hides split items whose source sales order detail carries the tax-part-element flag, both for
 * bindings and through the static Filter.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SelvoLio.Converters;

public class SplitVisibleDetailsConverter : IValueConverter
{
	/// <summary>
	/// A null list gives an empty list; an item is dropped only when its flag is explicitly true,
	/// so a null SourceSalesOrderDetail keeps it.
	/// </summary>
	public static List<SalesOrderDetailSplitItem> Filter(List<SalesOrderDetailSplitItem>? details)
		=> (details ?? new List<SalesOrderDetailSplitItem>())
			.Where(it => it.SourceSalesOrderDetail?.HasTaxPartElementDetailFlag != true)
			.ToList();

	public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		=> Filter(value as List<SalesOrderDetailSplitItem>);

	public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => null;
}
