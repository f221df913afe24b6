/*
 * Records one cash drawer movement: its type, amount, comment, and creation date and user. Value
 * and Comment assign and announce a change only when the new value differs; the other members are
 * plain properties.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashDrawerMovementItem : BaseObject
    {
        private decimal _Value;
        private string _Comment;

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public decimal Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    _Value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        [DataMember]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string CreateUser { get; set; }
    }
}
