/*
 * Holds one payment type code with an amount, raising change notices when either changes, plus a
 * label computed from the type.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class TypeGroupedSalesOrderPayment : BaseObject
    {
        private string _Type;
        [DataMemberAttribute()]
        public string Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        public string Label
        {
            get
            {
                // The plain name PaymentType resolves to the type here, as this class has no
                // member of that name; the label is recomputed on every read and gets no notice of
                // its own when Type changes.
                return PaymentType.GetPaymentTypeLabel(Type);
            }
        }

        private decimal _Value;
		[DataMemberAttribute()]
		public decimal Value
        {
            get { return _Value; }
			set
            {
				if(_Value != value)
                {
					_Value = value;
					NotifyPropertyChanged("Value");
				}
			}
		}
	}
}
