/*
 * Data-contract payload holding a store id and a customer id. Each setter stores the new value and
 * calls BaseObject's NotifyPropertyChanged with the property name, but only when the value
 * differs.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.LittleBill.Dto;

[DataContract]
public class LittleBillGetCustomerLoyaltyPayload : BaseObject
{
    private string _StoreId;
    [DataMember]
    public string StoreId
    {
        get => _StoreId;
        set
        {
            // String != compares text, so assigning equal content makes no call. The literal
            // passed below must match the property name.
            if (_StoreId != value)
            {
                _StoreId = value;
                NotifyPropertyChanged("StoreId");
            }
        }
    }

    private string _CustomerId;
    [DataMember]
    public string CustomerId
    {
        get => _CustomerId;
        set
        {
            if (_CustomerId != value)
            {
                _CustomerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }
    }
}
