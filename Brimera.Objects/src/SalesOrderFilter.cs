/*
 * Search criteria for sales orders: a date range, document type, creating and closing user,
 * closing machine, cash drawer, report number and order id, plus free text, a quotations-only flag
 * and an archived-dates flag. Ten of these properties go through the inherited
 * NotifyPropertyChanged, and only when the value actually changes, so bound views refresh.
 * CustomerLogin, ReceiptNumber, SearchText and OnlyQuotations are plain auto-properties and raise
 * no notification.
 */
using System;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects;

public class SalesOrderFilter : BaseObject
{
    /// <summary>
    /// Both dates start at SystemConfig.OriginDate rather than DateTime.MinValue, so an untouched
    /// filter holds that value at both ends of the range.
    /// </summary>
    private DateTime _BeginDate = SystemConfig.OriginDate;
    private DateTime _EndDate = SystemConfig.OriginDate;
    private string _DocumentType;
    private string _CreateUserLogin;
    private string _ClosedUserLogin;
    private string _ClosedPosMachineName;
    private string _CashDrawerCode;
    private string _ReportNumber;
    private Guid? _SalesOrderId;
    private bool _FilterByArchivedDates;

    [DataMember]
    public DateTime BeginDate
    {
        get { return _BeginDate; }
        set
        {
            // Comparing before assigning means setting the same date again raises no notification;
            // for example, rebinding an unchanged date stays silent.
            if (_BeginDate != value)
            {
                _BeginDate = value;
                // This literal is the name reported to listeners, so it must be kept equal to the
                // property name if the property is renamed.
                NotifyPropertyChanged("BeginDate");
            }
        }
    }

    [DataMember]
    public DateTime EndDate
    {
        get { return _EndDate; }
        set
        {
            if (_EndDate != value)
            {
                _EndDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }
    }

    /// <summary>
    /// Plain auto-property: setting it raises no change event, so views bound to it are not
    /// refreshed by this setter.
    /// </summary>
    [DataMember]
    public string CustomerLogin { get; set; }

    [DataMember]
    public string ReceiptNumber { get; set; }

    [DataMember]
    public string SearchText { get; set; }

    [DataMember]
    public bool OnlyQuotations { get; set; }

    [DataMember]
    public string DocumentType
    {
        get { return _DocumentType; }
        set
        {
            // Strings are compared by value, so assigning an equal string, or null over null,
            // raises no notification.
            if (_DocumentType != value)
            {
                _DocumentType = value;
                NotifyPropertyChanged("DocumentType");
            }
        }
    }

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
    public string ClosedUserLogin
    {
        get { return _ClosedUserLogin; }
        set
        {
            if (_ClosedUserLogin != value)
            {
                _ClosedUserLogin = value;
                NotifyPropertyChanged("ClosedUserLogin");
            }
        }
    }

    [DataMember]
    public string ClosedPosMachineName
    {
        get { return _ClosedPosMachineName; }
        set
        {
            if (_ClosedPosMachineName != value)
            {
                _ClosedPosMachineName = value;
                NotifyPropertyChanged("ClosedPosMachineName");
            }
        }
    }

    [DataMember]
    public string CashDrawerCode
    {
        get { return _CashDrawerCode; }
        set
        {
            if (_CashDrawerCode != value)
            {
                _CashDrawerCode = value;
                NotifyPropertyChanged("CashDrawerCode");
            }
        }
    }

    [DataMember]
    public string ReportNumber
    {
        get { return _ReportNumber; }
        set
        {
            if (_ReportNumber != value)
            {
                _ReportNumber = value;
                NotifyPropertyChanged("ReportNumber");
            }
        }
    }

    [DataMember]
    public Guid? SalesOrderId
    {
        get { return _SalesOrderId; }
        set
        {
            // Lifted nullable comparison: switching between null and any Guid counts as a change,
            // while null replacing null does not.
            if (_SalesOrderId != value)
            {
                _SalesOrderId = value;
                NotifyPropertyChanged("SalesOrderId");
            }
        }
    }

    [DataMember]
    public bool FilterByArchivedDates
    {
        get { return _FilterByArchivedDates; }
        set
        {
            // Starts as false; each switch between true and false raises one notification.
            if (_FilterByArchivedDates != value)
            {
                _FilterByArchivedDates = value;
                NotifyPropertyChanged("FilterByArchivedDates");
            }
        }
    }
}
