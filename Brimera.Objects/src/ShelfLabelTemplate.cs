/*
 * Turns a product into positioned text, rule and bar code lines for a shelf label or a printed
 * receipt, and writes receipt lines out as printer commands. A template's flags and layout choose
 * which product fields appear. The private Composition class then places them top to bottom with a
 * moving vertical cursor that starts at the printer's top margin. For receipts, ComposeReceipt
 * lays the label out on a width of characters times the character width, ReceiptGrid snaps the
 * result onto whole character columns and rows, and WriteReceipt groups the lines by their bottom
 * edge into printed rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Brimera.Objects.Services;

namespace Brimera.Objects
{
	/// <summary>
	/// Serializable label template whose setters raise a change notification only when the new
	/// value differs from the stored one.
	/// </summary>
	[DataContract]
	public class ShelfLabelTemplate : BaseObject
	{
		/// <summary>
		/// Alignment codes stored on each ShelfLabelLine; ReceiptGrid.Start treats any value other
		/// than R or C as left.
		/// </summary>
		public const string AlignLeft = "L";
		public const string AlignRight = "R";
		public const string AlignCenter = "C";

		public const int LayoutLines = 0; //several lines : name / capacity and price per unit / supplier ref and price / bar code
		public const int LayoutCentered = 1; //one block : name, a rule, then centered capacity, supplier ref, price and optional bar code centered at bottom
		public const int LayoutShelf = 2; //name and capacity, supplier ref and large price, bar code, price per unit.
		
		/// <summary>
		/// Width of one bar code module on labels; a bar code's width is its module count times
		/// this.
		/// </summary>
		private const double ModuleWidth = 0.254;
		/// <summary>
		/// A receipt character cell is 0.6 times as wide as it is high, so 1.8 wide, the same ratio
		/// TextWidth uses; ReceiptLineHeight is the vertical advance of one size-1 row.
		/// </summary>
		public const double ReceiptCharHeight = 3;
		public const double ReceiptCharWidth = ReceiptCharHeight * 0.6;
		public const double ReceiptLineHeight = 3.75;
		/// <summary>
		/// Used instead of ModuleWidth when composing for a receipt, so receipt bar codes measure
		/// wider.
		/// </summary>
		private const double ReceiptModuleWidth = 0.375;
		private string _Name;
		private int _Layout;
		private bool _ShowCapacity;
		private bool _ShowPricePerUnit;
		private bool _ShowBarCode;
		private bool _ShowSupplierRef;
		
		/// <summary>
		/// Builds a new list of five templates on each call; the first three keep the default
		/// layout, LayoutLines, and differ only in the fields shown and the price size.
		/// </summary>
		public static List<ShelfLabelTemplate> CreateDefaults()
		{
			return [
				new ShelfLabelTemplate { Name = "STANDARD", ShowCapacity = true, ShowPricePerUnit = true, ShowBarCode = true, PriceSize = 1 },
				new ShelfLabelTemplate { Name = "GRAND PRIX", ShowCapacity = true, ShowPricePerUnit = true, ShowBarCode = false, PriceSize = 3 },
				new ShelfLabelTemplate { Name = "COMPACT", ShowCapacity = false, ShowPricePerUnit = true, ShowBarCode = false, PriceSize = 1 },
				new ShelfLabelTemplate { Name = "CENTRÉ", Layout = LayoutCentered, ShowCapacity = true, ShowPricePerUnit = true, ShowBarCode = true, PriceSize = 2 },
				new ShelfLabelTemplate { Name = "RAYON", Layout = LayoutShelf, ShowCapacity = true, ShowPricePerUnit = true, ShowBarCode = true, ShowSupplierRef = true, PriceSize = 2 }
			];
		}

		[DataMember]
		public string Name
		{
			get { return this._Name; }
			set
			{
				if (this._Name != value)
				{
					this._Name = value;
					this.NotifyPropertyChanged("Name");
				}
			}
		}
		[DataMember]
		public int Layout
		{
			get { return this._Layout; }
			set
			{
				if (this._Layout != value)
				{
					this._Layout = value;
					this.NotifyPropertyChanged("Layout");
				}
			}
		}

		[DataMember]
		public bool ShowCapacity
		{
			get { return this._ShowCapacity; }
			set
			{
				if (this._ShowCapacity != value)
				{
					this._ShowCapacity = value;
					this.NotifyPropertyChanged("ShowCapacity");
				}
			}
		}
		[DataMember]
		public bool ShowPricePerUnit
		{
			get { return this._ShowPricePerUnit; }
			set
			{
				if (this._ShowPricePerUnit != value)
				{
					this._ShowPricePerUnit = value;
					this.NotifyPropertyChanged("ShowPricePerUnit");
				}
			}
		}
		[DataMember]
		public bool ShowBarCode
		{
			get { return this._ShowBarCode; }
			set
			{
				if (this._ShowBarCode != value)
				{
					this._ShowBarCode = value;
					this.NotifyPropertyChanged("ShowBarCode");
				}
			}
		}
		[DataMember]
		public bool ShowSupplierRef
		{
			get { return this._ShowSupplierRef; }
			set
			{
				if (this._ShowSupplierRef != value)
				{
					this._ShowSupplierRef = value;
					this.NotifyPropertyChanged("ShowSupplierRef");
				}
			}
		}
		
		/// <summary>
		/// Values below 1 are treated as 1 when composing.
		/// </summary>
		private int _PriceSize = 1; //multiplier of the price font height
		[DataMember]
		public int PriceSize
		{
			get { return this._PriceSize; }
			set
			{
				if (this._PriceSize != value)
				{
					this._PriceSize = value;
					this.NotifyPropertyChanged("PriceSize");
				}
			}
		}

		/// <summary>
		/// Setting 1 gives 10 and 3 gives 25; any other value, including 0 or 2, gives 15.
		/// </summary>
		public static double GetBarCodeHeight(int barCodeHeightType)
		{
			return barCodeHeightType switch
			{
				3 => 25.0,
				1 => 10.0,
				_ => 15.0
			};
		}

		//EAN13 for thirteen digits, otherwise EAN8 for eight digits, otherwise CODE128.
		public static string GetBarCodeSymbology(string code)
		{
			// Thirteen digits are tested before eight; any other string, including an empty one or
			// a mix of letters and digits, falls to CODE128.
			if (code.All(char.IsDigit) && code.Length == 13)
				return ShelfLabelLine.Ean13;
			if (code.All(char.IsDigit) && code.Length == 8)
				return ShelfLabelLine.Ean8;
			return ShelfLabelLine.Code128;
		}

		//A ticket bar code is printed as an EAN.
		public static bool IsReceiptBarCode(string code)
		{
			// Composition later treats 7 or 8 digits as EAN8 and 12 or 13 digits as EAN13.
			return !string.IsNullOrEmpty(code) && code.All(char.IsDigit) && (code.Length == 7 || code.Length == 8 || code.Length == 12 || code.Length == 13);
		}

		public static double GetBarCodeWidth(string code)
		{
			// Always measures with the label module width; receipts measure through Composition
			// instead.
			return GetBarCodeWidth(code, GetBarCodeSymbology(code), ModuleWidth);
		}

		private static double GetBarCodeWidth(string code, string symbology, double moduleWidth)
		{
			// EAN13 is 95 modules and EAN8 is 67. CODE128 is estimated from the length with
			// integer division: a 6-character code gives (7 / 2) × 11 + 35 = 68 modules, which is
			// 17.272 at the label module width.
			var modules = symbology == ShelfLabelLine.Ean13 ? 95 : symbology == ShelfLabelLine.Ean8 ? 67 : ((code.Length + 1) / 2 * 11) + 35;
			return modules * moduleWidth;
		}

		public static double GetHeight(List<ShelfLabelLine> lines, LabelPrinterConfig config)
		{
			// Adds MarginTop to the lowest bottom edge of the lines.
			return ShelfLabelTemplate.GetHeight(lines) + config.MarginTop;
		}

		public static double GetHeight(List<ShelfLabelLine> lines)
		{
			var height = 0.0;
			foreach (var line in lines)
			{
				// A line's bottom is its Y plus its font height plus any bar code height; an empty
				// list gives 0.
				height = Math.Max(height, line.Y + line.FontHeight + (line.BarCodeHeight ?? 0));
			}
			return height;
		}
		
		public List<ShelfLabelLine> Compose(Product product, string currencySymbol, LabelPrinterConfig config, double labelWidth, double barCodeHeight)
		{
			// Label composition uses the printer config's margins and font sizes unchanged.
			return this.Compose(product, currencySymbol, new Composition(config, labelWidth, barCodeHeight, false));
		}

		public List<ShelfLabelLine> ComposeReceipt(Product product, string currencySymbol, int charsPerLine, double barCodeHeight, string headerText, string middleText, string footerText)
		{
			// Margins are zero and every font height is one receipt character, so sizes come only
			// from the price size multiplier. The width in characters becomes a width in units: 32
			// characters give 57.6.
			var config = new LabelPrinterConfig { MarginLeft = 0, MarginTop = 0, HeaderFontSize = ReceiptCharHeight, NormalFontSize = ReceiptCharHeight, LineHeight = ReceiptCharHeight };
			var lines = this.Compose(product, currencySymbol, new Composition(config, charsPerLine * ReceiptCharWidth, barCodeHeight, true));
			// A new grid is needed for each call, because ReceiptGrid keeps its own top cursor and
			// result list.
			return new ReceiptGrid(charsPerLine).Place(lines, headerText, middleText, footerText);
		}

		public static void WriteReceipt(EscPos escPos, List<ShelfLabelLine> lines)
		{
			// Expects lines laid out by ReceiptGrid, where every line of a row ends on the same
			// bottom edge. Grouping on that edge, rounded to three decimals, rebuilds the rows,
			// which are then printed top to bottom.
			foreach (var row in lines.GroupBy(line => Math.Round(line.Y + line.FontHeight + (line.BarCodeHeight ?? 0), 3)).OrderBy(row => row.Key))
			{
				// Only the first line of a bar code row is printed.
				var first = row.First();
				if (first.IsBarCode)
				{
					// The bar code height is multiplied by 8 and rounded for the command byte, so
					// 15 gives 120; CommandByte caps the value at 255.
					var height = "\x1Dh" + ShelfLabelTemplate.CommandByte((int)Math.Round(first.BarCodeHeight!.Value * 8));
					// ReceiptGrid gives a left bar code X 0 and a centred one a positive X, so any
					// positive X switches the printer to centred output.
					var centered = first.X > 0;
					escPos.Normal();
					if (centered)
						escPos.Center();
					// Any symbology other than EAN8 is printed as EAN13; receipt composition only
					// keeps codes of 7, 8, 12 or 13 digits.
					if (first.BarCodeSymbology == ShelfLabelLine.Ean8)
						escPos.WriteEan8Barcode(first.Text, "\x1Dw\x03", height);
					else
						escPos.WriteEan13Barcode(first.Text, "\x1Dw\x03", height);
					// Under a left bar code the digits are centred with spaces. An EAN13 of width
					// 35.625 spans about 19.8 characters, so (19.8 - 13) / 2 rounds to 3 spaces.
					var padding = centered ? 0 : Math.Max(0, (int)Math.Round((first.Width / ShelfLabelTemplate.ReceiptCharWidth - first.Text.Length) / 2));
					// Left() restores left alignment after the centred case.
					escPos.Write(new string(' ', padding) + first.Text).CrLf().Left();
				}
				else
				{
					// Sets the row's line spacing to 30 for each step of the largest character
					// size in the row.
					escPos.WriteRawText("\x1B3" + ShelfLabelTemplate.CommandByte(30 * row.Max(ShelfLabelTemplate.ReceiptSize)));
					// Counts the columns already printed on this row, each line measured at its
					// own size.
					var width = 0;
					foreach (var line in row.OrderBy(line => line.X))
					{
						// Converts X back to a character column, and size-1 spaces fill the gap
						// from the printed width; a column already passed gets no spaces.
						var x = (int)Math.Round(line.X / ShelfLabelTemplate.ReceiptCharWidth);
						var size = ShelfLabelTemplate.ReceiptSize(line);
						escPos.WriteRawText(ShelfLabelTemplate.CharSize(1)).Write(new string(' ', Math.Max(0, x - width)));
						escPos.WriteRawText(ShelfLabelTemplate.CharSize(size)).Write(line.Text);
						// A size-2 line of 5 characters at column 10 takes 10 columns, so the next
						// line is measured from column 20.
						width = x + line.Text.Length * size;
					}
					// The size is reset to 1 before the line feed so that the next row starts at
					// normal size.
					escPos.WriteRawText(ShelfLabelTemplate.CharSize(1)).CrLf();
				}
			}
			// Leaves the printer in its normal mode after the last row.
			escPos.Normal();
		}

		private static int ReceiptSize(ShelfLabelLine line)
		{
			// The font height is divided by the receipt character height, rounded and clamped to 1
			// through 8: a height of 9 gives 3 and a height of 0.3 gives 1.
			return Math.Max(1, Math.Min(8, (int)Math.Round(line.FontHeight / ShelfLabelTemplate.ReceiptCharHeight)));
		}

		private static string CharSize(int size)
		{
			// Puts size minus 1 in both halves of the byte, so width and height scale alike: size
			// 3 gives 0x22.
			return "\x1D!" + ShelfLabelTemplate.CommandByte(((size - 1) << 4) | (size - 1));
		}

		private static string CommandByte(int value)
		{
			// Code page 858 is only available in .NET Core after this provider is registered; it
			// is registered on every call.
			Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
			// Caps the value at 255 and turns it into a single character of that code page, so the
			// command byte travels inside a string.
			return Encoding.GetEncoding(858).GetString([(byte)Math.Min(255, value)]);
		}

		private List<ShelfLabelLine> Compose(Product product, string currencySymbol, Composition label)
		{
			// The code is trimmed before it is checked, so a code made only of spaces becomes
			// empty and is dropped.
			var barCode = product.BarCode?.Trim();
			label.Name = product.Name;
			// Each optional field is null when its flag is off or the product has no data.
			// Composition skips null text without moving down, so a hidden field leaves no gap.
			label.Capacity = this.ShowCapacity && !string.IsNullOrWhiteSpace(product.Capacity) ? product.Capacity : null;
			label.PricePerUnit = this.ShowPricePerUnit && product.HasPricePerUnit ? $"({product.PricePerUnit:0.00} {currencySymbol}/{product.PricePerUnitCode})" : null;
			label.SupplierRef = this.ShowSupplierRef && !string.IsNullOrWhiteSpace(product.UpcCode) ? "F: " + product.UpcCode.Trim() : null;
			// On a receipt only a code accepted by IsReceiptBarCode is kept.
			label.BarCode = this.ShowBarCode && !string.IsNullOrEmpty(barCode) && (!label.Receipt || IsReceiptBarCode(barCode)) ? barCode : null;
			label.Size = this.PriceSize < 1 ? 1 : this.PriceSize;
			// Any Layout value other than LayoutCentered or LayoutShelf, LayoutLines included,
			// uses Lines.
			if (this.Layout == LayoutCentered)
				label.Centered($"{product.StandardUnitSellPrice:0.00} {currencySymbol}");
			else if (this.Layout == LayoutShelf)
				label.Shelf(product.StandardUnitSellPrice, currencySymbol);
			else
				label.Lines($"{product.StandardUnitSellPrice:0.00} {currencySymbol}");
			return label.Result;
		}

		/// <summary>
		/// Holds one composition: a fixed left edge, width and font sizes taken from the config,
		/// and _Y, a cursor that starts at MarginTop and moves down as lines are added. Compose
		/// fills the content fields before one layout method runs, and Result collects the lines in
		/// the order they are placed.
		/// </summary>
		private class Composition(LabelPrinterConfig config, double labelWidth, double barCodeHeight, bool receipt)
		{
			private readonly double _X = config.MarginLeft;
			private double _Y = config.MarginTop;
			private readonly double _Width = labelWidth;
			private readonly double _Header = config.HeaderFontSize;
			private readonly double _Normal = config.NormalFontSize;
			private readonly double _Step = config.LineHeight;
			private readonly double _BarCodeHeight = barCodeHeight;
			public string Name;
			public string Capacity;
			public string PricePerUnit;
			public string SupplierRef;
			public string BarCode;
			public int Size;
			public readonly bool Receipt = receipt;
			public readonly List<ShelfLabelLine> Result = [];

			/// <summary>
			/// Receipt codes are already limited to 7, 8, 12 or 13 digits, so length alone picks
			/// EAN8 or EAN13; labels use GetBarCodeSymbology.
			/// </summary>
			private string BarCodeSymbology => this.Receipt ? (this.BarCode.Length <= 8 ? ShelfLabelLine.Ean8 : ShelfLabelLine.Ean13) : ShelfLabelTemplate.GetBarCodeSymbology(this.BarCode);
			private double BarCodeWidth => ShelfLabelTemplate.GetBarCodeWidth(this.BarCode, this.BarCodeSymbology, this.Receipt ? ReceiptModuleWidth : ModuleWidth);

			private void Text(string text, double fontHeight, string alignment, double step)
			{
				Text(text, this._X, this._Width, fontHeight, alignment, step);
			}

			private void Text(string text, double x, double width, double fontHeight, string alignment, double step)
			{
				// Null text adds nothing and leaves the cursor where it is.
				if (text == null)
					return;
				this.Result.Add(new ShelfLabelLine(text, x, this._Y, width, fontHeight, alignment));
				// A step of 0 places a line without moving down, which lets Shelf stack several
				// lines at one level.
				this._Y += step;
			}

			private static double TextWidth(string text, double fontHeight)
			{
				// Estimates each character at 0.6 times the font height, the same ratio as
				// ReceiptCharWidth.
				return text.Length * fontHeight * 0.6;
			}

			//Two strings of different sizes on one line, or one below the other when they don't fit.
			private void Pair(string left, double leftHeight, string right, double rightHeight, double step)
			{
				// Falls back to two stacked lines when either side is missing, or when the two
				// widths plus a gap of 2 exceed the label width. The left line then advances by
				// the normal step and the right one by the given step, and Text skips whichever
				// side is null.
				if (left == null || right == null || TextWidth(left, leftHeight) + TextWidth(right, rightHeight) + 2 > this._Width)
				{
					this.Text(left, leftHeight, AlignLeft, this._Step);
					this.Text(right, rightHeight, AlignRight, step);
					return;
				}
				// On one line the two bottoms are aligned: with heights 3 and 9, the left text is
				// placed 6 lower than the right.
				var baseline = Math.Max(leftHeight, rightHeight);
				this.Result.Add(new ShelfLabelLine(left, this._X, this._Y + baseline - leftHeight, this._Width, leftHeight, AlignLeft));
				this.Result.Add(new ShelfLabelLine(right, this._X, this._Y + baseline - rightHeight, this._Width, rightHeight, AlignRight));
				this._Y += step;
			}

			private void Bar(double x)
			{
				// Adding the bar code does not move the cursor; GetHeight adds the line's font
				// height to the bar code height.
				if (this.BarCode != null)
					this.Result.Add(new ShelfLabelLine(this.BarCode, x, this._Y, this.BarCodeWidth, this._Normal, AlignLeft) { BarCodeHeight = this._BarCodeHeight, BarCodeSymbology = this.BarCodeSymbology });
			}

			//Name ; capacity left-aligned and price per unit right-aligned ; supplier ref and the price, whose
			//height is multiplied by the selected size ; the bar code.
			public void Lines(string price)
			{
				this.Text(this.Name, this._Header, AlignLeft, this._Step);
				this.Pair(this.Capacity, this._Header, this.PricePerUnit, this._Header, this._Step);
				// The price step grows by the header height for each size above 1: with a step of
				// 5, a header of 4 and size 3 it is 5 + 8 = 13, so the bar code starts below the
				// tall price.
				this.Pair(this.SupplierRef, this._Normal, price, this._Header * this.Size, this._Step + (this._Header * (this.Size - 1)));
				this.Bar(this._X);
			}

			//Name, a rule over the full width, one centered block - capacity, supplier ref, price whose height
			//is multiplied by the selected size, price per unit - then the bar code centered at the bottom.
			public void Centered(string price)
			{
				this.Text(this.Name, this._Header, AlignCenter, this._Step);
				this.Result.Add(new ShelfLabelLine(null, this._X, this._Y, this._Width, 0.3, AlignLeft) { IsRule = true });
				this._Y++;
				// Capacity and price per unit share one centred line when both exist and fit.
				// Otherwise capacity stands alone and price per unit goes under the price.
				var pair = this.Capacity != null && this.PricePerUnit != null ? this.Capacity + "  " + this.PricePerUnit : null;
				var onOneLine = pair != null && TextWidth(pair, this._Header) <= this._Width;
				this.Text(onOneLine ? pair : this.Capacity, this._Header, AlignCenter, this._Step);
				this.Text(this.SupplierRef, this._Normal, AlignCenter, this._Step);
				this.Text(price, this._Header * this.Size, AlignCenter, this._Step + (this._Header * (this.Size - 1)));
				this.Text(onOneLine ? null : this.PricePerUnit, this._Normal, AlignCenter, this._Step);
				if (this.BarCode != null)
					this.Bar(this._X + Math.Max(0, (this._Width - this.BarCodeWidth) / 2));
			}

			//Name and capacity ; supplier ref and the price on the right, its cents smaller next to the
			//currency symbol ; the bar code ; the price per unit.
			public void Shelf(decimal price, string currencySymbol)
			{
				this.Pair(this.Name, this._Header, this.Capacity, this._Normal, this._Step);
				// The price height is the header height times the size plus one: a header of 4 and
				// size 2 give 12.
				var size = this._Header * (this.Size + 1);
				if (this.Receipt)
				{
					// On a receipt the price is a single string beside the supplier ref, stepping
					// down by its own height.
					this.Pair(this.SupplierRef, this._Normal, $"{price:0.00} {currencySymbol}", size, size);
				}
				else
				{
					// Splits the price into whole units and two-digit cents: 12.5 gives 12 and 50.
					var euros = Math.Truncate(price);
					var cents = ((int)Math.Round((price - euros) * 100)).ToString("00");
					// The cents column is wide enough for at least two characters at half the
					// price height, plus 0.5: size 12 with a one-character symbol gives 3.6 × 2 +
					// 0.5 = 7.7.
					var centsWidth = (size / 2 * 0.6) * Math.Max(2, currencySymbol.Length) + 0.5;
					var top = this._Y;
					this.Text(this.SupplierRef, this._Normal, AlignLeft, 0);
					// Whole units are right-aligned at full price height in the width minus the
					// cents column; step 0 keeps the cursor at the top.
					this.Text(euros.ToString("0"), this._X, this._Width - centsWidth, size, AlignRight, 0);
					// The currency symbol sits at a third of the price height at the top of the
					// cents column, and its step moves the cursor down so the half-height cents
					// sit under it.
					this.Text(currencySymbol, this._X + this._Width - centsWidth, centsWidth, size / 3.0, AlignLeft, size / 3.0);
					this.Text(cents, this._X + this._Width - centsWidth, centsWidth, size / 2, AlignLeft, 0);
					// Moves the cursor from the saved top past the full price height plus 1,
					// whatever steps were taken before.
					this._Y = top + size + 1;
				}

				this.Bar(this._X);
				if (this.BarCode != null)
					this._Y += this._BarCodeHeight - this._Normal;
				this.Text(this.PricePerUnit, this._Normal, AlignRight, this._Step);
			}
		}

		//Places the composed lines on the receipt's column grid : text lines that overlap share a row,
		//and header, middle and footer texts are added as full lines.
		private class ReceiptGrid(int columns)
		{
			/// <summary>
			/// Width of the grid in characters; _Top is where the next row starts, and each
			/// instance serves a single Place call.
			/// </summary>
			private readonly int _Columns = columns;
			private double _Top;
			private readonly List<ShelfLabelLine> _Result = [];

			public List<ShelfLabelLine> Place(List<ShelfLabelLine> lines, string headerText, string middleText, string footerText)
			{
				var rows = new List<List<ShelfLabelLine>>();
				// Lines are taken in Y order. A text line joins the current row when that row
				// starts with text and the line's Y is above the lowest bottom in the row, so a
				// tall price and a smaller ref beside it stay together; bar codes and rules always
				// start their own row.
				foreach (var line in lines.OrderBy(line => line.Y))
				{
					var row = rows.LastOrDefault();
					if (row != null && IsText(line) && IsText(row[0]) && line.Y < row.Max(text => text.Y + text.FontHeight))
					{
						row.Add(line);
						continue;
					}
					rows.Add([line]);
				}

				// Header text comes first, middle text after the first row and footer text last.
				Free(headerText);
				for (var index = 0; index < rows.Count; index++)
				{
					this.Row(rows[index]);
					if (index == 0)
						Free(middleText);
				}
				Free(footerText);
				return this._Result;
			}

			private static bool IsText(ShelfLabelLine line)
			{
				return !line.IsBarCode && !line.IsRule;
			}

			private static int Start(ShelfLabelLine line)
			{
				// A line takes as many columns as its length times its character size.
				var columns = line.Text.Length * ShelfLabelTemplate.ReceiptSize(line);
				// Right-aligned and centred lines keep their right edge or centre in columns: a
				// 10-character right-aligned size-1 line, 57.6 wide at X 0, starts at column 32 -
				// 10 = 22.
				var column = line.Alignment switch
				{
					AlignRight => (line.X + line.Width) / ShelfLabelTemplate.ReceiptCharWidth - columns,
					AlignCenter => (line.X + (line.Width / 2)) / ShelfLabelTemplate.ReceiptCharWidth - (columns / 2.0),
					_ => line.X / ShelfLabelTemplate.ReceiptCharWidth
				};
				return Math.Max(0, (int)Math.Round(column));
			}

			private void Row(List<ShelfLabelLine> row)
			{
				var first = row[0];
				if (first.IsBarCode)
				{
					// A bar code whose X is under one character width stays at the left; otherwise
					// it is centred on the full grid width.
					var x = first.X < ShelfLabelTemplate.ReceiptCharWidth ? 0 : (this._Columns * ShelfLabelTemplate.ReceiptCharWidth - first.Width) / 2;
					this._Result.Add(new ShelfLabelLine(first.Text, x, this._Top, first.Width, ShelfLabelTemplate.ReceiptCharHeight, AlignLeft) { BarCodeHeight = first.BarCodeHeight, BarCodeSymbology = first.BarCodeSymbology });
					// A bar code row advances by the bar code height plus one line height.
					this._Top += first.BarCodeHeight!.Value + ShelfLabelTemplate.ReceiptLineHeight;
					return;
				}
				if (first.IsRule)
				{
					// A rule becomes a line of dashes filling the grid.
					Free(new string('-', this._Columns));
					return;
				}

				// The row height is the largest character size in the row times the line height.
				var height = row.Max(ShelfLabelTemplate.ReceiptSize) * ShelfLabelTemplate.ReceiptLineHeight;
				var reserved = 0;
				foreach (var line in row.OrderBy(Start))
				{
					var size = ShelfLabelTemplate.ReceiptSize(line);
					// Lines are taken by start column, and each starts no earlier than the end of
					// the previous one, so overlapping texts are pushed right instead of printing
					// over each other.
					var column = Math.Max(reserved, Start(line));
					// Y is chosen so that every line ends on the row bottom: in a row 11.25 high,
					// a size-3 line starts at Top + 2.25 and a size-1 line at Top + 8.25.
					this._Result.Add(new ShelfLabelLine(line.Text, column * ShelfLabelTemplate.ReceiptCharWidth, this._Top + height - (size * ShelfLabelTemplate.ReceiptCharHeight), line.Text.Length * size * ShelfLabelTemplate.ReceiptCharWidth, size * ShelfLabelTemplate.ReceiptCharHeight, AlignLeft));
					reserved = column + line.Text.Length * size;
				}
				this._Top += height;
			}

			private void Free(string text)
			{
				if (string.IsNullOrEmpty(text))
					return;
				// Carriage returns are removed and trailing newlines dropped; each remaining line,
				// even an empty inner one, takes one row at column 0.
				foreach (var line in text.Replace("\r", "").TrimEnd('\n').Split('\n'))
				{
					// Starting at Top + 0.75 puts the line's bottom on the next row's top, which
					// keeps free lines apart when WriteReceipt groups by bottom edge.
					this._Result.Add(new ShelfLabelLine(line, 0, this._Top + ShelfLabelTemplate.ReceiptLineHeight - ShelfLabelTemplate.ReceiptCharHeight, line.Length * ShelfLabelTemplate.ReceiptCharWidth, ShelfLabelTemplate.ReceiptCharHeight, AlignLeft));
					this._Top += ShelfLabelTemplate.ReceiptLineHeight;
				}
			}
		}
	}

	//One line of a composed shelf label. Text lines print with the font height ; a line with a bar code
	//height is a bar code in the symbology given (EAN13, EAN8 or CODE128).
	public class ShelfLabelLine(string text, double x, double y, double width, double fontHeight, string alignment)
	{
		/// <summary>
		/// Symbology names are set by the composer and read by WriteReceipt to choose the EAN8
		/// command.
		/// </summary>
		public const string Ean13 = "EAN13";
		public const string Ean8 = "EAN8";
		public const string Code128 = "CODE128";

		public string Text { get; } = text;
		public double X { get; } = x;
		public double Y { get; } = y;
		public double Width { get; } = width;
		public double FontHeight { get; } = fontHeight;
		public string Alignment { get; } = alignment;
		public double? BarCodeHeight { get; set; }
		public string BarCodeSymbology { get; set; }
		/// <summary>
		/// A line is a bar code exactly when BarCodeHeight is set; rule lines instead carry null
		/// text and IsRule.
		/// </summary>
		public bool IsBarCode => this.BarCodeHeight != null;
		public bool IsRule { get; set; }
	}
}
