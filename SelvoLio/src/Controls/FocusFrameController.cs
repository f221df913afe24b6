using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Controls;

/// <summary>
/// Focus-frame accentuation shared by BorderlessEntry and BorderlessEditor.
/// On Focused, sets the nearest ancestor Border's stroke to the theme focus colour;
/// on Unfocused, restores the captured resting stroke.
/// </summary>
internal sealed class FocusFrameController
{
	/// <summary>
	/// Only the first four ancestors are searched; a Border deeper up is never used.
	/// </summary>
	private const int MaxParentDepth = 4;
	private const double FocusedStrokeThickness = 2;
	private readonly VisualElement _Field;
	private Border? _Frame;
	private Brush? _RestingStroke;
	private double _RestingStrokeThickness;
	private bool _IsRestingCaptured;

	public FocusFrameController( VisualElement field )
	{
		_Field = field;
		field.Focused += OnFocused;
		field.Unfocused += OnUnfocused;
	}

	private void OnFocused( object? sender, FocusEventArgs e )
	{
		// The Border is found on first focus, not in the constructor, because Parent is not set
		// yet when the field is constructed.
		var frame = ResolveFrame();
		if( frame is null )
		{
			return;
		}

		// Snapshot only once: later Focused events keep the first captured stroke.
		if( !_IsRestingCaptured )
		{
			_RestingStroke = frame.Stroke;
			_RestingStrokeThickness = frame.StrokeThickness;
			_IsRestingCaptured = true;
		}

		frame.Stroke = new SolidColorBrush( ResolveFocusColor() );
		frame.StrokeThickness = FocusedStrokeThickness;
	}

	private void OnUnfocused( object? sender, FocusEventArgs e )
	{
		// Without a captured resting stroke there is nothing to restore, so the frame is left as
		// is.
		if( _Frame is null || !_IsRestingCaptured )
		{
			return;
		}

		_Frame.Stroke = _RestingStroke;
		_Frame.StrokeThickness = _RestingStrokeThickness;
	}

	private Border? ResolveFrame()
	{
		// The found Border is cached; reparenting the field later keeps the old frame.
		if( _Frame is not null )
		{
			return _Frame;
		}

		Element? cur = _Field.Parent;
		for( int i = 0; i < MaxParentDepth && cur is not null; i++, cur = cur.Parent )
		{
			if( cur is Border border )
			{
				_Frame = border;
				break;
			}
		}

		// Stays null when no Border is found, and the search repeats on each focus.
		return _Frame;
	}

	private static Color ResolveFocusColor()
	{
		// Resource keys depend on theme; a missing or non-Color resource falls back to grey.
		string key = Application.Current?.RequestedTheme == AppTheme.Dark ? "White" : "Gray900";
		if( Application.Current?.Resources.TryGetValue( key, out object? raw ) == true
			&& raw is Color color )
		{
			return color;
		}

		return Colors.Gray;
	}
}
