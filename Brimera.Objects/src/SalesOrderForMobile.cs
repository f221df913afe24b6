/*
 * Compact serializable view of a sales order for mobile clients. It carries the name, status,
 * guest count, total, creation data, customer, location and editing machine, plus the current,
 * next and present levels and their send status. Most properties notify through the inherited
 * NotifyPropertyChanged, and only on a real change. The id, the level fields, the creation date
 * and the sales type fields are plain auto-properties. One read-only property builds a short level
 * label from CurrentLevelToSend and PresentLevels through SemanticLevelRules.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class SalesOrderForMobile : BaseObject
{
    private string _Name;
    private ESalesStatus _Status;
    private int? _GuestCount;
    private decimal _TotalDue;
    private string _CreateUserLogin;
    private string _CreatePosMachineName;
    private string _CustomerLogin;
    private string _Information;
    private Guid? _SalesLocationItemId;
    private string _EditPosMachineName;

    /// <summary>
    /// Plain auto-property: setting the id raises no change event.
    /// </summary>
    [DataMember]
    public Guid SalesOrderId { get; set; }

    [DataMember]
    public string Name
    {
        get { return _Name; }
        set
        {
            if (_Name != value)
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }
    }

    [DataMember]
    public ESalesStatus Status
    {
        get { return _Status; }
        set
        {
            // Enum comparison, so assigning the same status twice raises only one notification.
            if (_Status != value)
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }
    }

    [DataMember]
    public int? GuestCount
    {
        get { return _GuestCount; }
        set
        {
            // Nullable comparison: going from null to a count, or back to null, notifies; null
            // replacing null does not.
            if (_GuestCount != value)
            {
                _GuestCount = value;
                NotifyPropertyChanged("GuestCount");
            }
        }
    }

    /// <summary>
    /// CurrentLevelToSend and CurrentLevelSendStatus are plain ints with no change events. Bindings
    /// to them, or to the label built from them, are therefore not refreshed by these setters.
    /// </summary>
    [DataMember]
    public int CurrentLevelToSend { get; set; }

    [DataMember]
    public int CurrentLevelSendStatus { get; set; }

    /// <summary>
    /// With EmitDefaultValue set to false, a null array is left out of the serialized payload, and
    /// the receiver then gets null rather than an empty array.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int[] PresentLevels { get; set; }

    /// <summary>
    /// Computed on every read and not a data member, so it is never serialized. It raises no change
    /// event when CurrentLevelToSend or PresentLevels change.
    /// </summary>
    public string LastRequesteLevelToString
    {
        get { return SemanticLevelRules.ShortName(this.CurrentLevelToSend, this.PresentLevels); }
    }

    /// <summary>
    /// Nullable and set separately from CurrentLevelToSend; nothing in this type keeps the two in
    /// step.
    /// </summary>
    [DataMember]
    public int? NextLevelToSend { get; set; }

    [DataMember]
    public decimal TotalDue
    {
        get { return _TotalDue; }
        set
        {
            // Decimal equality ignores trailing zeros: assigning 12.50 over 12.5 counts as no
            // change, raises no notification and keeps the old scale.
            if (_TotalDue != value)
            {
                _TotalDue = value;
                NotifyPropertyChanged("TotalDue");
            }
        }
    }

    /// <summary>
    /// Plain auto-property, like SalesTypeName and SalesTypeCode below, so setting it raises no
    /// change event.
    /// </summary>
    [DataMember]
    public DateTime CreateDate { get; set; }

    [DataMember]
    public string CreateUserLogin
    {
        get { return _CreateUserLogin; }
        set
        {
            if (_CreateUserLogin != value)
            {
                _CreateUserLogin = value;
                NotifyPropertyChanged("CreateUserLogin");
            }
        }
    }

    [DataMember]
    public string CreatePosMachineName
    {
        get { return _CreatePosMachineName; }
        set
        {
            if (_CreatePosMachineName != value)
            {
                _CreatePosMachineName = value;
                NotifyPropertyChanged("CreatePosMachineName");
            }
        }
    }

    [DataMember]
    public string CustomerLogin
    {
        get { return _CustomerLogin; }
        set
        {
            if (_CustomerLogin != value)
            {
                _CustomerLogin = value;
                NotifyPropertyChanged("CustomerLogin");
            }
        }
    }

    [DataMember]
    public string Information
    {
        get { return _Information; }
        set
        {
            if (_Information != value)
            {
                _Information = value;
                NotifyPropertyChanged("Information");
            }
        }
    }

    [DataMember]
    public Guid? SalesLocationItemId
    {
        get { return _SalesLocationItemId; }
        set
        {
            if (_SalesLocationItemId != value)
            {
                _SalesLocationItemId = value;
                NotifyPropertyChanged("SalesLocationItemId");
            }
        }
    }

    [DataMember]
    public string EditPosMachineName
    {
        get { return _EditPosMachineName; }
        set
        {
            if (_EditPosMachineName != value)
            {
                _EditPosMachineName = value;
                NotifyPropertyChanged("EditPosMachineName");
            }
        }
    }

    [DataMember]
    public string SalesTypeName { get; set; }

    [DataMember]
    public string SalesTypeCode { get; set; }
}
