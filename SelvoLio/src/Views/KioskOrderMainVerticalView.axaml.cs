/*
 * Static helpers that read or write single properties of a KioskProductPageModel, used by the
 * KioskOrderMainVerticalView page. Each getter returns a tuple. The bool is true when a value was
 * actually read. When the model, or on the image path its ProductPage, is null, the getter returns
 * the default tuple: false with a null or zero value. Setters write only to a non-null model and
 * do nothing otherwise. The Source methods return the model that owns each property. The class
 * holds no state, so the methods can be called in any order.
 */
using System;
using System.Windows.Input;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskOrderMainVerticalView : ContentPage
{
	private sealed partial class MainProductBindings
	{
		private static System.ValueTuple<string, bool> GetMargin(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				string item = kioskProductPageModel.Margin;
				return new(item, true);
			}
			// A null model gives (null, false). A model whose Margin is itself null gives (null,
			// true), so only the flag tells "no model" apart from "empty value".
			return default(System.ValueTuple<string, bool>);
		}

		private static System.ValueTuple<string, bool> GetActiveBackColor(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				string item = kioskProductPageModel.ActiveBackColor;
				return new(item, true);
			}
			return default(System.ValueTuple<string, bool>);
		}

		/// <summary>
		/// Returns the model unchanged, null included, so a caller gets the object that
		/// ActiveBackColor is read from.
		/// </summary>
		private static object GetBackColorSource(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			return m;
		}

		/// <summary>
		/// For value types the flag matters more. A null model yields (0, false), while a model
		/// with Height 0 yields (0, true).
		/// </summary>
		private static System.ValueTuple<int, bool> GetHeight(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				int item = kioskProductPageModel.Height;
				return new(item, true);
			}
			return default(System.ValueTuple<int, bool>);
		}

		private static System.ValueTuple<int, bool> GetWidth(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				int item = kioskProductPageModel.Width;
				return new(item, true);
			}
			return default(System.ValueTuple<int, bool>);
		}

		private static System.ValueTuple<string, bool> GetBorderColor(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				string item = kioskProductPageModel.BorderColor;
				return new(item, true);
			}
			return default(System.ValueTuple<string, bool>);
		}

		/// <summary>
		/// Only BorderColor, ImageConfig, Name and TextConfig have setters here; the other
		/// properties are read-only through this class. The null check turns a write to a missing
		/// model into a no-op instead of an exception.
		/// </summary>
		private static void SetBorderColor(SelvoLio.ViewModels.KioskProductPageModel m, string v)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				kioskProductPageModel.BorderColor = v;
			}
		}

		private static object GetBorderColorSource(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			return m;
		}

		private static System.ValueTuple<int, bool> GetBorderWidth(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				int item = kioskProductPageModel.BorderWidth;
				return new(item, true);
			}
			return default(System.ValueTuple<int, bool>);
		}

		private static System.ValueTuple<string, bool> GetBorderCornerRadius(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				string item = kioskProductPageModel.BorderCornerRadius;
				return new(item, true);
			}
			return default(System.ValueTuple<string, bool>);
		}

		/// <summary>
		/// A model whose ItemTouchCommand is null still returns (null, true), so callers must check
		/// the command itself before executing it.
		/// </summary>
		private static System.ValueTuple<System.Windows.Input.ICommand, bool> GetItemTouchCommand(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				System.Windows.Input.ICommand item = kioskProductPageModel.ItemTouchCommand;
				return new(item, true);
			}
			return default(System.ValueTuple<System.Windows.Input.ICommand, bool>);
		}

		/// <summary>
		/// There is no null check here, unlike the other getters. A null model still returns (null,
		/// true), because the model itself is the value being read.
		/// </summary>
		private static System.ValueTuple<SelvoLio.ViewModels.KioskProductPageModel, bool> GetModel(SelvoLio.ViewModels.KioskProductPageModel a)
		{
			return new(a, true);
		}

		private static System.ValueTuple<Brimera.Objects.UIConfig.UIImageConfig, bool> GetImageConfig(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				UIImageConfig item = kioskProductPageModel.ImageConfig;
				return new(item, true);
			}
			return default(System.ValueTuple<Brimera.Objects.UIConfig.UIImageConfig, bool>);
		}

		private static void SetImageConfig(SelvoLio.ViewModels.KioskProductPageModel m, Brimera.Objects.UIConfig.UIImageConfig v)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				kioskProductPageModel.ImageConfig = v;
			}
		}

		private static object GetImageConfigSource(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			return m;
		}

		/// <summary>
		/// Two levels are checked. A null model or a null ProductPage both give (null, false). Only
		/// when both exist is ImageSource returned with true, even if ImageSource is null.
		/// </summary>
		private static System.ValueTuple<string, bool> GetProductImageSource(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			if (m != null)
			{
				ProductPage productPage = m.ProductPage;
				if (productPage != null)
				{
					string item = productPage.ImageSource;
					return new(item, true);
				}
			}
			return default(System.ValueTuple<string, bool>);
		}

		private static System.ValueTuple<string, bool> GetName(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				string item = kioskProductPageModel.Name;
				return new(item, true);
			}
			return default(System.ValueTuple<string, bool>);
		}

		/// <summary>
		/// As with the other setters, the new name is dropped when the model is null. No error is
		/// raised, and the caller gets no signal that the write did not happen.
		/// </summary>
		private static void SetName(SelvoLio.ViewModels.KioskProductPageModel m, string v)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				kioskProductPageModel.Name = v;
			}
		}

		private static object GetNameSource(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			return m;
		}

		private static System.ValueTuple<Brimera.Objects.UIConfig.UITextConfig, bool> GetTextConfig(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				UITextConfig item = kioskProductPageModel.TextConfig;
				return new(item, true);
			}
			return default(System.ValueTuple<Brimera.Objects.UIConfig.UITextConfig, bool>);
		}

		private static void SetTextConfig(SelvoLio.ViewModels.KioskProductPageModel m, Brimera.Objects.UIConfig.UITextConfig v)
		{
			SelvoLio.ViewModels.KioskProductPageModel kioskProductPageModel = m;
			if (m != null)
			{
				kioskProductPageModel.TextConfig = v;
			}
		}

		/// <summary>
		/// Like the other Source methods, this may return null when the model is null. Callers must
		/// handle that case before using the owner.
		/// </summary>
		private static object GetTextConfigSource(SelvoLio.ViewModels.KioskProductPageModel m)
		{
			return m;
		}
	}
}
