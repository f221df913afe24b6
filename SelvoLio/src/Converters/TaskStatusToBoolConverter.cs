/*
 * Turns a user task's status into a bool for bindings such as visibility, true only for the
 * Started state.
 */
using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// True while the task is running (started).
/// </summary>
public class TaskStatusToBoolConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Every other status, and any null or non-status value, gives false.
    return value is EUserTaskStatus status && status == EUserTaskStatus.Started;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
