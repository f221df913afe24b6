/*
 * Translates the app's EUITextDecorations flags into MAUI TextDecorations, carrying over only the
 * Underline and Strikethrough bits; ConvertBack is not supported.
 */
using System;
using System.Globalization;
using Brimera.Objects.UIConfig;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

public class TextDecorationsConverter : IValueConverter
{
    public object Convert( object value, Type targetType, object? parameter, CultureInfo culture )
    {
        if ( value is EUITextDecorations decorations )
        {
			TextDecorations mauiDecorations = TextDecorations.None;
			// Each flag is tested on its own, so Underline combined with Strikethrough yields both
			// MAUI flags together.
			if ((decorations & EUITextDecorations.Underline) != 0)
			{
				mauiDecorations |= TextDecorations.Underline;
			}
			if ((decorations & EUITextDecorations.Strikethrough) != 0)
			{
				mauiDecorations |= TextDecorations.Strikethrough;
			}
			return mauiDecorations;
		}
		// Any value that is not EUITextDecorations, including null, means no decoration.
		return TextDecorations.None;
    }

    public object ConvertBack( object value, Type targetType, object? parameter, CultureInfo culture )
    {
        throw new NotImplementedException();
    }
}
