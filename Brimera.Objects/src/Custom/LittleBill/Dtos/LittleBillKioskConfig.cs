/*
 * Data-contract config with a licensed flag, an active flag and a store id. Each setter calls
 * BaseObject's NotifyPropertyChanged only when the stored value actually changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.LittleBill.Dtos;

[DataContract]
public class LittleBillKioskConfig : BaseObject
{
    /// <summary>
    /// Both bools start as false, so assigning false on a new instance makes no notification call.
    /// </summary>
    private bool _IsLicensed;
    [DataMember]
    public bool IsLicensed
    {
        get => _IsLicensed;
        set
        {
            if (_IsLicensed != value)
            {
                _IsLicensed = value;
                NotifyPropertyChanged("IsLicensed");
            }
        }
    }

    /// <summary>
    /// Example: setting Active true calls NotifyPropertyChanged("Active") once; setting true again
    /// makes no further call.
    /// </summary>
    private bool _Active;
    [DataMember]
    public bool Active
    {
        get => _Active;
        set
        {
            if (_Active != value)
            {
                _Active = value;
                NotifyPropertyChanged("Active");
            }
        }
    }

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
}
