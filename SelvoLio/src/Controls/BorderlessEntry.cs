using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;

#if ANDROID
using Microsoft.Maui.Platform;
using Gfx = Microsoft.Maui.Graphics;
using AndroidApp = Android.App.Application;
#elif IOS || MACCATALYST
using UIKit;
#elif WINDOWS
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
#endif

namespace SelvoLio.Controls;

/// <summary>
/// Entry without native border chrome. Surrounding containers render the field border.
/// </summary>
public class BorderlessEntry : Entry
{
	private static bool S_IsHandlerRegistered;
	private readonly FocusFrameController _FocusFrame;

	public BorderlessEntry()
	{
		_FocusFrame = new FocusFrameController(this);
	}

	/// <summary>
	/// Installs the append-to-mapping handlers once.
	/// </summary>
	public static void RegisterHandler()
	{
		if ( S_IsHandlerRegistered )
		{
			return;
		}

		S_IsHandlerRegistered = true;

		// Shared mapping key: handler fires for any IEntry implementer; the `view is BorderlessEntry`
		// guard scopes override behaviour to instances of this type.
		EntryHandler.Mapper.AppendToMapping( "BorderlessEntry", ( handler, view ) =>
		{
			if( view is not BorderlessEntry )
			{
				return;
			}

			StripNativeChrome( handler.PlatformView );
		} );

		EditorHandler.Mapper.AppendToMapping( "BorderlessEditor", ( handler, view ) =>
		{
			if( view is not BorderlessEditor )
			{
				return;
			}

			StripNativeChrome( handler.PlatformView );
		} );
	}

	private static void StripNativeChrome( object platformView )
	{
#if ANDROID
		if( platformView is AndroidX.AppCompat.Widget.AppCompatEditText editText )
		{
			editText.Background = null;
			editText.SetPadding( 0, 0, 0, 0 );
		}
#elif IOS || MACCATALYST
		if( platformView is UITextField textField )
		{
			textField.BorderStyle = UITextBorderStyle.None;
			textField.Layer.BorderWidth = 0;
		}
#elif WINDOWS
		if( platformView is TextBox textBox )
		{
			textBox.BorderThickness = new Microsoft.UI.Xaml.Thickness( 0 );
			textBox.Padding = new Microsoft.UI.Xaml.Thickness( 0 );
			// Transparent so the parent Border's styling is not obscured by the native box.
			textBox.Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(
				Microsoft.UI.Colors.Transparent );
		}
#endif
	}
}
