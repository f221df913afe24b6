/*
 * Data-contract payload with a store id, a QR code string and an optional auto-enroll flag. Every
 * setter writes the field and calls BaseObject's NotifyPropertyChanged only when the value
 * changes. Setting the same value again therefore does nothing.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.LittleBill.Dtos;

[DataContract]
public class LittleBillIdentifyPayload : BaseObject
{
    private string _StoreId;
    [DataMember]
    public string StoreId
    {
        get => _StoreId;
        set
        {
            if (_StoreId != value)
            {
                _StoreId = value;
                NotifyPropertyChanged("StoreId");
            }
        }
    }

    private string _QrCode;
    [DataMember]
    public string QrCode
    {
        get => _QrCode;
        set
        {
            if (_QrCode != value)
            {
                _QrCode = value;
                NotifyPropertyChanged("QrCode");
            }
        }
    }

    /// <summary>
    /// Nullable bool, so null, false and true are three distinct states.
    /// </summary>
    private bool? _AutoEnroll;
    [DataMember]
    public bool? AutoEnroll
    {
        get => _AutoEnroll;
        set
        {
            // Lifted != treats null and false as different, so going from null to false does
            // trigger the notification.
            if (_AutoEnroll != value)
            {
                _AutoEnroll = value;
                NotifyPropertyChanged("AutoEnroll");
            }
        }
    }
}
