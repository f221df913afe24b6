using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A product's accounting account group code as the group's name (PRODUIT, SERVICE,
/// MARCHANDISE); an unknown or missing code reads empty.
/// </summary>
public class AccountingAccountGrougCodeToNameConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return ProductAccountingAccountGroup.GetByCode(value as string)?.Name ?? string.Empty;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
