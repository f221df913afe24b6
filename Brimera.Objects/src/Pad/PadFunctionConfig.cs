using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects.Pad
{
	/// <summary>
	/// A function shortcut shown as a tile on the pad home page.
	/// </summary>
	[DataContract]
	public class PadFunctionConfig : BaseObject
	{
		/// <summary>
		/// The function this tile triggers. Label and Color stay null unless set, and
		/// PadFunctionDefaults supplies values for functions.
		/// </summary>
		private EPadFunction _Function;
		/// <summary>
		/// A plain int with no uniqueness or range check. Two tiles can share a position.
		/// </summary>
		private int _Position;
		private string _Label;
		private string _Color;

		[DataMember]
		public EPadFunction Function
		{
			get { return _Function; }
			set
			{
				if (_Function != value)
				{
					_Function = value;
					NotifyPropertyChanged("Function");
				}
			}
		}

		/// <summary>
		/// Position of the tile on the pad home page.
		/// </summary>
		[DataMember]
		public int Position
		{
			get { return _Position; }
			set
			{
				if (_Position != value)
				{
					_Position = value;
					NotifyPropertyChanged("Position");
				}
			}
		}

		/// <summary>
		/// Custom tile label.
		/// </summary>
		[DataMember]
		public string Label
		{
			get { return _Label; }
			set
			{
				if (_Label != value)
				{
					_Label = value;
					NotifyPropertyChanged("Label");
				}
			}
		}

		/// <summary>
		/// Custom tile color (hexadecimal, e.g. #6495ed).
		/// </summary>
		[DataMember]
		public string Color
		{
			get { return _Color; }
			set
			{
				if (_Color != value)
				{
					_Color = value;
					NotifyPropertyChanged("Color");
				}
			}
		}

		/// <summary>
		/// ToString returns the JSON form.
		/// </summary>
		public override string ToString()
		{
			return ObjectHelper.SerializeObject(this);
		}
	}
}
