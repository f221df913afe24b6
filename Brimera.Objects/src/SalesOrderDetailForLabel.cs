/*
 * Pairs a sales order detail with its product and derives from the product whether a label is
 * printed and whether the quantity is split or displayed.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderDetailForLabel : BaseObject
	{
		public SalesOrderDetailForLabel(SalesOrderDetail salesOrderDetail, Product product)
		{
			SalesOrderDetail = salesOrderDetail;
			Product = product;
		}

		[DataMember]
		public SalesOrderDetail SalesOrderDetail { get; private set; }

		[DataMember]
		public Product Product { get; private set; }

		private bool? _PrintLabel = null;
		/// <summary>
		/// Read once from Product and then cached. With no Product it defaults to true, while
		/// SplitQty defaults to false, so DisplayQty is then true.
		/// </summary>
		public bool PrintLabel
		{
			get
			{
				if (_PrintLabel == null)
				{
					_PrintLabel = true;
					if (Product != null)
					{
						_PrintLabel = Product.PrintLabel;
					}
				}
				return _PrintLabel.Value;
			}
		}

		private bool? _SplitQty = null;
		public bool SplitQty
		{
			get
			{
				if (_SplitQty == null)
				{
					_SplitQty = false;
					if (Product != null)
					{
						_SplitQty = Product.IsLabelSplitQty;
					}
				}
				return _SplitQty.Value;
			}
		}

		public bool DisplayQty
		{
			get { return !SplitQty; }
		}
	}
}
