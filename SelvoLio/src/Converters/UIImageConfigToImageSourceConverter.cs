/*
 * Resolves a UIImageConfig to an image source by treating its Source as a path relative to the
 * business data directory and returning the absolute path string when that file exists. A blank
 * Source, a missing file or any exception during resolution returns the config's FallbackSource
 * instead, and a value that is not a UIImageConfig gives null.
 */
using System;
using System.Globalization;
using System.IO;
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters
{
    public class UIImageConfigToImageSourceConverter : IValueConverter
    {
        public object? Convert( object? value, Type targetType, object? parameter, CultureInfo culture )
        {
            if ( value is not UIImageConfig config )
            {
                return null;
            }

            string? source = config.Source;
            if ( String.IsNullOrWhiteSpace( source ) )
			{
				return config.FallbackSource;
			}

			try
			{
				// Separators are unified first so a Source written as "img/logo.png" resolves on
				// Windows as well as elsewhere.
				string relativePath = NormalizePathSeparators( source );
				string file = Path.Combine( BusinessContext.Current.GetDataDirPath(), relativePath );
				FileInfo localFile = new FileInfo( file );
				if ( !localFile.Exists )
				{
					return config.FallbackSource;
				}

				// File-stat failures must not bubble out of the converter chain.
				return GetPlatformImageSource( localFile );
			}
			catch
			{
				return config.FallbackSource;
			}
        }

        public object? ConvertBack( object? value, Type targetType, object? parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }

        private static string NormalizePathSeparators( string path )
        {
			// Only the foreign separator is rewritten: on Windows "a/b" becomes "a\b", elsewhere
			// "a\b" becomes "a/b".
			if( Path.DirectorySeparatorChar == '\\' )
			{
				return path.Replace( '/', '\\' );
			}
			else
			{
				return path.Replace( '\\', '/' );
			}
        }

		private static object GetPlatformImageSource( FileInfo file )
		{
			// On all platforms, return the absolute file path as a plain string.
			return file.FullName;
		}
    }
}
