/*
 * Filter settings for reports, each property raising NotifyPropertyChanged only when its value
 * changes. Most multi-value filters are arrays whose getters turn a null field into an empty
 * array, so readers can enumerate them without null checks. Several arrays also have a
 * single-value companion that reads the first element and writes a one-element array. Their array
 * setters notify both names, so views bound to either one refresh. Deserialize and Serialize
 * convert the whole object to and from a string through ObjectHelper.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{
    [DataContract]
    public class ReportItemFilters : BaseObject
    {
        /// <summary>
        /// Filters start enabled; this is the only field here with a non-default starting value.
        /// </summary>
        private bool _IsEnabled = true;

        public ReportItemFilters()
        {

        }


        /// <summary>
        /// Null means no preference; any change among true, false and null raises a notification.
        /// </summary>
        private bool? _OffSales;
        [DataMember]
        public bool? OffSales
        {
            get { return _OffSales; }
            set
            {
                if (_OffSales != value)
                {
                    _OffSales = value;
                    NotifyPropertyChanged(nameof(OffSales));
                }
            }
        }

        /// <summary>
        /// Left at default(DateTime) until set; nothing here checks that it comes before EndDate.
        /// </summary>
        private DateTime _BeginDate;
        [DataMember]

        public DateTime BeginDate
        {
            get { return _BeginDate; }
            set
            {
                if (_BeginDate != value)
                {
                    _BeginDate = value;
                    NotifyPropertyChanged(nameof(BeginDate));
                }
            }
        }

        /// <summary>
        /// BeginDate and EndDate notify independently, so a caller setting both raises two
        /// notifications.
        /// </summary>
        private DateTime _EndDate;
        [DataMember]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                if (_EndDate != value)
                {
                    _EndDate = value;
                    NotifyPropertyChanged(nameof(EndDate));
                }
            }
        }

        private string[] _UserLogins;
        [DataMember]
        public string[] UserLogins
        {
            get
            {
                // A null field is replaced by a fresh empty array on read, so this getter never
                // returns null; the replacement raises no notification.
                if (_UserLogins == null)
                {
                    _UserLogins = new string[] { };
                }
                return _UserLogins;
            }
            set
            {
                // Arrays compare by reference, so assigning a new array with the same contents
                // still counts as a change and notifies.
                if (_UserLogins != value)
                {
                    // Only the first element is checked: for example ["", "a"] is dropped entirely
                    // and stored as null, while ["a", ""] is kept as it is.
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _UserLogins = null;
                    else
                        _UserLogins = value;
                    // Both names are raised because UserLogin has no field of its own and is read
                    // from this array.
                    NotifyPropertyChanged(nameof(UserLogins));
                    NotifyPropertyChanged(nameof(UserLogin));
                }
            }
        }


        /// <summary>
        /// Single-value view over UserLogins with no backing field and no DataMember, so it is
        /// outside the data contract and only UserLogins carries the value.
        /// </summary>
        public string UserLogin
        {
            get
            {
                // Returns the first login, or null when the array is empty; later elements are
                // ignored.
                if (UserLogins != null && UserLogins.Length > 0)
                    return UserLogins[0];
                else
                    return null;
            }
            set
            {
                // Null or empty becomes an empty array, which the UserLogins setter stores as
                // null; a whitespace value such as " " becomes a one-element array that the same
                // setter also stores as null.
                if (string.IsNullOrEmpty(value))
                {
                    // Even when the filter is already clear, this assigns a new array that differs
                    // by reference from the null field, so both notifications fire again.
                    UserLogins = new string[] { };
                }
                else
                {
                    UserLogins = new string[] { value };
                }
            }
        }


        /// <summary>
        /// Uses the same pattern as UserLogins: a normalizing setter, a getter that never returns
        /// null, and the first-element companion ClosedUserLogin.
        /// </summary>
        private string[] _ClosedUserLogins;
        [DataMember]
        public string[] ClosedUserLogins
        {
            get
            {
                if (_ClosedUserLogins == null)
                {
                    _ClosedUserLogins = new string[] { };
                }
                return _ClosedUserLogins;
            }
            set
            {
                if (_ClosedUserLogins != value)
                {
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _ClosedUserLogins = null;
                    else
                        _ClosedUserLogins = value;
                    NotifyPropertyChanged(nameof(ClosedUserLogins));
                    NotifyPropertyChanged(nameof(ClosedUserLogin));
                }
            }
        }


        /// <summary>
        /// Reads and writes the first element of ClosedUserLogins in the same way UserLogin does.
        /// </summary>
        public string ClosedUserLogin
        {
            get
            {
                if (ClosedUserLogins != null && ClosedUserLogins.Length > 0)
                    return ClosedUserLogins[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ClosedUserLogins = new string[] { };
                }
                else
                {
                    ClosedUserLogins = new string[] { value };
                }
            }
        }

        /// <summary>
        /// Normalized like UserLogins, with the companion PosMachineName exposing the first name.
        /// </summary>
        private string[] _PosMachineNames;
        [DataMember]
        public string[] PosMachineNames
        {
            get
            {
                if (_PosMachineNames == null)
                {
                    _PosMachineNames = new string[] { };
                }
                return _PosMachineNames;
            }
            set
            {
                if (_PosMachineNames != value)
                {
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _PosMachineNames = null;
                    else
                        _PosMachineNames = value;

                    NotifyPropertyChanged(nameof(PosMachineNames));
                    NotifyPropertyChanged(nameof(PosMachineName));
                }
            }
        }


        /// <summary>
        /// First-element view of PosMachineNames; a single name set here replaces the whole array.
        /// </summary>
        public string PosMachineName
        {
            get
            {
                if (PosMachineNames != null && PosMachineNames.Length > 0)
                    return PosMachineNames[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    PosMachineNames = new string[] { };
                }
                else
                    PosMachineNames = new string[] { value };
            }
        }

        /// <summary>
        /// Same normalizing pattern, paired with CreatePosMachineName.
        /// </summary>
        private string[] _CreatePosMachineNames;
        [DataMember]
        public string[] CreatePosMachineNames
        {
            get
            {
                if (_CreatePosMachineNames == null)
                {
                    _CreatePosMachineNames = new string[] { };
                }
                return _CreatePosMachineNames;
            }
            set
            {
                if (_CreatePosMachineNames != value)
                {
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _CreatePosMachineNames = null;
                    else
                        _CreatePosMachineNames = value;

                    NotifyPropertyChanged(nameof(CreatePosMachineNames));
                    NotifyPropertyChanged(nameof(CreatePosMachineName));
                }
            }
        }

        /// <summary>
        /// Single-value view of CreatePosMachineNames, outside the data contract.
        /// </summary>
        public string CreatePosMachineName
        {
            get
            {
                if (CreatePosMachineNames != null && CreatePosMachineNames.Length > 0)
                    return CreatePosMachineNames[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    CreatePosMachineNames = new string[] { };
                }
                else
                    CreatePosMachineNames = new string[] { value };
            }
        }




        /// <summary>
        /// Same normalizing pattern, paired with ClosedPosMachineName.
        /// </summary>
        private string[] _ClosedPosMachineNames;
        [DataMember]
        public string[] ClosedPosMachineNames
        {
            get
            {
                if (_ClosedPosMachineNames == null)
                {
                    _ClosedPosMachineNames = new string[] { };
                }
                return _ClosedPosMachineNames;
            }
            set
            {
                if (_ClosedPosMachineNames != value)
                {
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _ClosedPosMachineNames = null;
                    else
                        _ClosedPosMachineNames = value;

                    NotifyPropertyChanged(nameof(ClosedPosMachineNames));
                    NotifyPropertyChanged(nameof(ClosedPosMachineName));
                }
            }
        }

        /// <summary>
        /// First-element view of ClosedPosMachineNames; a null or empty value clears the array.
        /// </summary>
        public string ClosedPosMachineName
        {
            get
            {
                if (ClosedPosMachineNames != null && ClosedPosMachineNames.Length > 0)
                    return ClosedPosMachineNames[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ClosedPosMachineNames = new string[] { };
                }
                else
                    ClosedPosMachineNames = new string[] { value };
            }
        }

        /// <summary>
        /// Unlike the login and machine arrays, this setter stores any array as given, including
        /// null or an array with a blank first entry, and notifies only SalesTypes, not SalesType.
        /// </summary>
        private string[] _SalesTypes;
        [DataMember]
        public string[] SalesTypes
        {
            get
            {
                if (_SalesTypes == null)
                {
                    _SalesTypes = new string[] { };
                }
                return _SalesTypes;
            }
            set
            {
                if (_SalesTypes != value)
                {
                    _SalesTypes = value;
                    NotifyPropertyChanged(nameof(SalesTypes));
                }
            }
        }


        /// <summary>
        /// Reads the first sales type; changes made through the SalesTypes array raise no
        /// notification for this name.
        /// </summary>
        public string SalesType
        {
            get
            {
                if (SalesTypes != null && SalesTypes.Length > 0)
                    return SalesTypes[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Clearing leaves an empty array in the field rather than null, because
                    // SalesTypes does not normalize.
                    SalesTypes = new string[] { };
                }
                else
                    SalesTypes = new string[] { value };
            }
        }


        /// <summary>
        /// Normalized like UserLogins and paired with PaymentType.
        /// </summary>
        private string[] _PaymentTypes;
        [DataMember]
        public string[] PaymentTypes
        {
            get
            {
                if (_PaymentTypes == null)
                {
                    _PaymentTypes = new string[] { };
                }
                return _PaymentTypes;
            }
            set
            {
                if (_PaymentTypes != value)
                {
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _PaymentTypes = null;
                    else
                        _PaymentTypes = value;

                    NotifyPropertyChanged(nameof(PaymentTypes));
                    NotifyPropertyChanged(nameof(PaymentType));
                }
            }
        }

        /// <summary>
        /// First-element view of PaymentTypes, which its setter clears or replaces with one
        /// element.
        /// </summary>
        public string PaymentType
        {
            get
            {
                if (PaymentTypes != null && PaymentTypes.Length > 0)
                    return PaymentTypes[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    PaymentTypes = new string[] { };
                }
                else
                    PaymentTypes = new string[] { value };
            }
        }

        /// <summary>
        /// Stored as given with no normalization and no single-value companion; the getter still
        /// turns null into an empty array.
        /// </summary>
        private string[] _Brands;
        [DataMember]
        public string[] Brands
        {
            get
            {
                if (_Brands == null)
                {
                    _Brands = new string[] { };
                }
                return _Brands;
            }
            set
            {
                if (_Brands != value)
                {
                    _Brands = value;
                    NotifyPropertyChanged(nameof(Brands));
                }
            }
        }


        /// <summary>
        /// The Guid arrays below follow the same plain pattern: no normalization, null read back as
        /// an empty array, and a notification on any change of reference.
        /// </summary>
        private Guid[] _ProductSubCategories;
        [DataMember]
        public Guid[] ProductSubCategories
        {
            get
            {
                if (_ProductSubCategories == null)
                {
                    _ProductSubCategories = new Guid[] { };
                }
                return _ProductSubCategories;
            }
            set
            {
                if (_ProductSubCategories != value)
                {
                    _ProductSubCategories = value;
                    NotifyPropertyChanged(nameof(ProductSubCategories));
                }
            }
        }

        private Guid[] _ProductCategories;
        [DataMember]
        public Guid[] ProductCategories
        {
            get
            {
                if (_ProductCategories == null)
                {
                    _ProductCategories = new Guid[] { };
                }
                return _ProductCategories;
            }
            set
            {
                if (_ProductCategories != value)
                {
                    _ProductCategories = value;
                    NotifyPropertyChanged(nameof(ProductCategories));
                }
            }
        }


        /// <summary>
        /// Setting the same array instance again raises nothing, even if its contents were changed
        /// in place.
        /// </summary>
        private Guid[] _Products;
        [DataMember]
        public Guid[] Products
        {
            get
            {
                if (_Products == null)
                {
                    _Products = new Guid[] { };
                }
                return _Products;
            }
            set
            {
                if (_Products != value)
                {
                    _Products = value;
                    NotifyPropertyChanged(nameof(Products));
                }
            }
        }

        private Guid[] _ProductConfigurations;
        [DataMember]
        public Guid[] ProductConfigurations
        {
            get
            {
                if (_ProductConfigurations == null)
                {
                    _ProductConfigurations = new Guid[] { };
                }
                return _ProductConfigurations;
            }
            set
            {
                if (_ProductConfigurations != value)
                {
                    _ProductConfigurations = value;
                    NotifyPropertyChanged(nameof(ProductConfigurations));
                }
            }
        }

        /// <summary>
        /// A plain string array, stored as given, with blank entries kept.
        /// </summary>
        private string[] _SalesLocationItemNames;
        [DataMember]
        public string[] SalesLocationItemNames
        {
            get
            {
                if (_SalesLocationItemNames == null)
                {
                    _SalesLocationItemNames = new string[] { };
                }
                return _SalesLocationItemNames;
            }
            set
            {
                if (_SalesLocationItemNames != value)
                {
                    _SalesLocationItemNames = value;
                    NotifyPropertyChanged(nameof(SalesLocationItemNames));
                }
            }
        }

        /// <summary>
        /// A plain string array with no companion; blank entries are kept.
        /// </summary>
        private string[] _ReportNumbers;
        [DataMember]
        public string[] ReportNumbers
        {
            get
            {
                if (_ReportNumbers == null)
                {
                    _ReportNumbers = new string[] { };
                }
                return _ReportNumbers;
            }
            set
            {
                if (_ReportNumbers != value)
                {
                    _ReportNumbers = value;
                    NotifyPropertyChanged(nameof(ReportNumbers));
                }
            }
        }

        /// <summary>
        /// Stored as given; CashDrawerPosMachineName beside it is a single string with no array
        /// form.
        /// </summary>
        private string[] _CashDrawerCodes;
        [DataMember]
        public string[] CashDrawerCodes
        {
            get
            {
                if (_CashDrawerCodes == null)
                {
                    _CashDrawerCodes = new string[] { };
                }
                return _CashDrawerCodes;
            }
            set
            {
                if (_CashDrawerCodes != value)
                {
                    _CashDrawerCodes = value;
                    NotifyPropertyChanged(nameof(CashDrawerCodes));
                }
            }
        }


        /// <summary>
        /// Unlike the array filters, this getter returns null when the value is unset.
        /// </summary>
        private string _CashDrawerPosMachineName;
        [DataMember]
        public string CashDrawerPosMachineName
        {
            get
            {
                return _CashDrawerPosMachineName;
            }
            set
            {
                if (_CashDrawerPosMachineName != value)
                {
                    _CashDrawerPosMachineName = value;
                    NotifyPropertyChanged(nameof(CashDrawerPosMachineName));
                }
            }
        }

        /// <summary>
        /// Stored as given; null reads back as an empty array.
        /// </summary>
        private Guid[] _SalesOrderIds;
        [DataMember]
        public Guid[] SalesOrderIds
        {
            get
            {
                if (_SalesOrderIds == null)
                {
                    _SalesOrderIds = new Guid[] { };
                }
                return _SalesOrderIds;
            }
            set
            {
                if (_SalesOrderIds != value)
                {
                    _SalesOrderIds = value;
                    NotifyPropertyChanged(nameof(SalesOrderIds));
                }
            }
        }

        /// <summary>
        /// The single string filters from here on return null when unset and notify only when the
        /// value differs under the ordinal comparison of string !=.
        /// </summary>
        private string _ReceiptNumber;
        [DataMember]
        public string ReceiptNumber
        {
            get { return _ReceiptNumber; }
            set
            {
                if (_ReceiptNumber != value)
                {
                    _ReceiptNumber = value;
                    NotifyPropertyChanged(nameof(ReceiptNumber));
                }
            }
        }


        /// <summary>
        /// Stored as free-form text; nothing here checks it against any property name.
        /// </summary>
        private string _OrderBy;
        [DataMember]
        public string OrderBy
        {
            get { return _OrderBy; }
            set
            {
                if (_OrderBy != value)
                {
                    _OrderBy = value;
                    NotifyPropertyChanged(nameof(OrderBy));
                }
            }
        }

        /// <summary>
        /// A single customer login, stored with no trimming or normalization.
        /// </summary>
        private string _CustomerLogin;
        [DataMember]
        public string CustomerLogin
        {
            get { return _CustomerLogin; }
            set
            {
                if (_CustomerLogin != value)
                {
                    _CustomerLogin = value;
                    NotifyPropertyChanged(nameof(CustomerLogin));
                }
            }
        }

        /// <summary>
        /// A single value with no array form, unlike CreatePosMachineNames.
        /// </summary>
        private string _CreateUserLogin;
        [DataMember]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set
            {
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged(nameof(CreateUserLogin));
                }
            }
        }

        /// <summary>
        /// Another single-value login filter, separate from UserLogins and ClosedUserLogins.
        /// </summary>
        private string _OrderUserLogin;
        [DataMember]
        public string OrderUserLogin
        {
            get { return _OrderUserLogin; }
            set
            {
                if (_OrderUserLogin != value)
                {
                    _OrderUserLogin = value;
                    NotifyPropertyChanged(nameof(OrderUserLogin));
                }
            }
        }

        /// <summary>
        /// Normalized like UserLogins and paired with ProductCategoryName.
        /// </summary>
        private string[] _ProductCategoryNames;
        [DataMember]
        public string[] ProductCategoryNames
        {
            get
            {
                if (_ProductCategoryNames == null)
                {
                    _ProductCategoryNames = new string[] { };
                }
                return _ProductCategoryNames;
            }
            set
            {
                if (_ProductCategoryNames != value)
                {
                    if (value == null || value.Length == 0 || string.IsNullOrWhiteSpace(value[0]))
                        _ProductCategoryNames = null;
                    else
                        _ProductCategoryNames = value;

                    NotifyPropertyChanged(nameof(ProductCategoryNames));
                    NotifyPropertyChanged(nameof(ProductCategoryName));
                }
            }
        }

        /// <summary>
        /// First-element view of ProductCategoryNames; an empty value clears it.
        /// </summary>
        public string ProductCategoryName
        {
            get
            {
                if (ProductCategoryNames != null && ProductCategoryNames.Length > 0)
                    return ProductCategoryNames[0];
                else
                    return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ProductCategoryNames = new string[] { };
                }
                else
                    ProductCategoryNames = new string[] { value };
            }
        }

        /// <summary>
        /// Count and the properties after it carry no DataMember, so they are outside the data
        /// contract; nothing here computes Count from the filters.
        /// </summary>
        private int _Count;
        public int Count
        {
            get { return _Count; }
            set
            {
                if (_Count != value)
                {
                    _Count = value;
                    NotifyPropertyChanged(nameof(Count));
                }
            }
        }


        /// <summary>
        /// BackColor and Name are auto-properties that raise no change notification, unlike the
        /// rest of the class.
        /// </summary>
        public string BackColor { get; set; }

        public string Name { get; set; }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }
        /// <summary>
        /// Nullable hour bounds where null leaves the bound unset; nothing here limits the range or
        /// compares BeginHour with EndHour.
        /// </summary>
        private int? _BeginHour;
        public int? BeginHour
        {
            get { return _BeginHour; }
            set
            {
                if (_BeginHour != value)
                {
                    _BeginHour = value;
                    NotifyPropertyChanged(nameof(BeginHour));
                }
            }
        }

        private int? _EndHour;
        public int? EndHour
        {
            get { return _EndHour; }
            set
            {
                if (_EndHour != value)
                {
                    _EndHour = value;
                    NotifyPropertyChanged(nameof(EndHour));
                }
            }
        }



        /// <summary>
        /// Null or empty input gives null rather than an empty filter set, so callers must check
        /// the result.
        /// </summary>
        public static ReportItemFilters Deserialize(string filtersInJson)
        {
            if (!string.IsNullOrEmpty(filtersInJson))
                return ObjectHelper.DeserializeObject<ReportItemFilters>(filtersInJson, true);
            return null;
        }

        /// <summary>
        /// Delegates to ObjectHelper with the same true flag that Deserialize passes.
        /// </summary>
        public static string Serialize(ReportItemFilters filters)
        {
            return ObjectHelper.SerializeObject(filters, true);
        }
    }
}
