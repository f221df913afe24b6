/*
 * Holds the font chosen in a font-family picker dialog and reports it to the opener through
 * Callback. Preview and Confirm both go through SelectedAlias, and SelectedEntry is looked up
 * again from UIFontFamilyList.All each time it is read. Confirm and Cancel call Callback first and
 * then RequestClose.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;

public class FontFamilyPickerDialogModel : BlazorDialogModelBase
{
	private string _SelectedAlias;

	public string SelectedAlias
	{
		get
		{
			return _SelectedAlias;
		}
		set
		{
			if (_SelectedAlias != value)
			{
				_SelectedAlias = value;
				NotifyPropertyChanged("SelectedAlias");
				// SelectedEntry has no setter and is computed from SelectedAlias, so this second
				// notification is the only signal that it changed.
				NotifyPropertyChanged("SelectedEntry");
			}
		}
	}

	public Action<bool, string> Callback { get; set; }

	public UIFontEntry SelectedEntry => UIFontFamilyList.All.FirstOrDefault((UIFontEntry f) => f.Alias == SelectedAlias);

	public FontFamilyPickerDialogModel(string title = null)
	{
		base.Title = title;
	}

	public void Preview(string alias)
	{
		SelectedAlias = alias;
	}

	public void Confirm()
	{
		Callback?.Invoke(arg1: true, SelectedAlias);
		RequestClose();
	}

	public void Cancel()
	{
		Callback?.Invoke(arg1: false, null);
		RequestClose();
	}
}
