/*
 * Editor that, via FocusFrameController, accents its enclosing Border while focused.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Controls;

public class BorderlessEditor : Editor
{
	private readonly FocusFrameController _FocusFrame;

	public BorderlessEditor()
	{
		_FocusFrame = new FocusFrameController( this );
	}
}
