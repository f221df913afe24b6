/*
 * Booking data whose every setter compares the new value with the old one and calls
 * NotifyPropertyChanged from BaseObject only when they differ, with the property's name. Assigning
 * an equal value is therefore silent, and observers see one notification per real change. Flags is
 * a bit field that BookingFlagExtension reads and writes. All public properties carry DataMember
 * so they take part in serialization.
 */
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.BookTable.DTO.Model;

public class BookingInfos : BaseObject
{
    /// <summary>
    /// Backing fields; apart from the notifications, the properties add no checks to them.
    /// </summary>
    private DateTimeOffset _BookedFor;
    private string _CustomerName = string.Empty;
    private string _CustomerPhone = string.Empty;
    private string _CustomerMail = string.Empty;
    private string _Comment = string.Empty;
    private string _LocationName = string.Empty;
    private List<string> _Tags = [];
    private BookingEvent _Created = new();
    private string _CustomerGender = string.Empty;
    /// <summary>
    /// ServiceName starts null despite its non-nullable type, while the other strings start empty.
    /// The first non-null assignment therefore always notifies.
    /// </summary>
    private string _ServiceName = null!;
    private int? _GuestCount;
    private uint _Flags;

    [DataMember]
    public DateTimeOffset BookedFor
    {
        get => _BookedFor;
        // DateTimeOffset equality compares the instant and ignores the offset. Setting 10:00+02:00
        // over 08:00+00:00 counts as equal, so the stored offset stays +00:00 and no notification
        // is raised.
        set
        {
            if (_BookedFor != value)
            {
                _BookedFor = value;
                NotifyPropertyChanged(nameof(BookedFor));
            }
        }
    }

    [DataMember]
    public string ServiceName
    {
        get => _ServiceName;
        // String inequality is by value and ordinal, so a change in letter case alone notifies.
        set
        {
            if (_ServiceName != value)
            {
                _ServiceName = value;
                NotifyPropertyChanged(nameof(ServiceName));
            }
        }
    }

    [DataMember]
    public string CustomerName
    {
        get => _CustomerName;
        set
        {
            if (_CustomerName != value)
            {
                _CustomerName = value;
                NotifyPropertyChanged(nameof(CustomerName));
            }
        }
    }

    [DataMember]
    public string CustomerPhone
    {
        get => _CustomerPhone;
        set
        {
            if (_CustomerPhone != value)
            {
                _CustomerPhone = value;
                NotifyPropertyChanged(nameof(CustomerPhone));
            }
        }
    }

    [DataMember]
    public string CustomerMail
    {
        get => _CustomerMail;
        set
        {
            if (_CustomerMail != value)
            {
                _CustomerMail = value;
                NotifyPropertyChanged(nameof(CustomerMail));
            }
        }
    }

    [DataMember]
    public string Comment
    {
        get => _Comment;
        set
        {
            if (_Comment != value)
            {
                _Comment = value;
                NotifyPropertyChanged(nameof(Comment));
            }
        }
    }

    [DataMember]
    public string LocationName
    {
        get => _LocationName;
        set
        {
            if (_LocationName != value)
            {
                _LocationName = value;
                NotifyPropertyChanged(nameof(LocationName));
            }
        }
    }

    [DataMember]
    public int? GuestCount
    {
        get => _GuestCount;
        // The nullable comparison treats null and 0 as different, so going from no count to zero
        // guests does notify.
        set
        {
            if (_GuestCount != value)
            {
                _GuestCount = value;
                NotifyPropertyChanged(nameof(GuestCount));
            }
        }
    }

    [DataMember]
    public List<string> Tags
    {
        get => _Tags;
        // Lists compare by reference. Adding to or removing from the current list in place raises
        // nothing; only assigning a different list instance notifies.
        set
        {
            if (_Tags != value)
            {
                _Tags = value;
                NotifyPropertyChanged(nameof(Tags));
            }
        }
    }

    [DataMember]
    public uint Flags

    {
        get => _Flags;
        // Each bit is one flag, so setting or clearing a single flag goes through this setter once
        // and raises one notification when the value changes.
        set
        {
            if (_Flags != value)
            {
                _Flags = value;
                NotifyPropertyChanged(nameof(Flags));
            }
        }
    }

    [DataMember]
    public BookingEvent Created
    {
        get => _Created;
        set
        {
            if (_Created != value)
            {
                _Created = value;
                NotifyPropertyChanged(nameof(Created));
            }
        }
    }

    [DataMember]
    public string CustomerGender
    {
        get => _CustomerGender;
        set
        {
            if (_CustomerGender != value)
            {
                _CustomerGender = value;
                NotifyPropertyChanged(nameof(CustomerGender));
            }
        }
    }
}
