/*
 * Wraps a SystemConfigurationState and turns its raw TechConfig and OpeConfig strings into typed
 * settings objects. Each manager parses a string on first access, caches the result, and writes
 * its cached objects back only when Synchronize is called. Edits made through the typed properties
 * therefore reach the state only after Synchronize, and later changes to the raw strings are not
 * re-read once a value is cached. The accounting manager keeps semicolon-separated column lists
 * and formats AccountingExportLine values by reflection. The other managers round-trip option
 * objects through ObjectHelper serialization. BackUpMethod and Recurrence are fixed lookup sets
 * with a fallback value.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{
    /// <summary>
    /// Keeps the general export column list in OpeConfig and per-export-key column lists in
    /// TechConfig. Column names are resolved against AccountingExportLine either by
    /// DisplayAttribute name (GetValueV4, GetColumnDataType) or by the fixed constants below
    /// (GetValue).
    /// </summary>
    public class AccountingAccountColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        #region system constants
        /// <summary>
        /// Each constant's value equals its own identifier, so "Date" names both the constant and
        /// the column.
        /// </summary>
        const string Date = nameof(Date);
        const string JournalCode = nameof(JournalCode);
        const string CompteNum = nameof(CompteNum);
        const string CompteLib = nameof(CompteLib);
        const string Debit = nameof(Debit);
        const string Credit = nameof(Credit);
        const string PieceRef = nameof(PieceRef);
        const string Poste = nameof(Poste);
        const string Categorie = nameof(Categorie);
        #endregion system constants

        /// <summary>
        /// A new array is built on every call, so callers may change it freely; Categorie is not a
        /// default column.
        /// </summary>
        public static string[] GetDefaultColumns()
        {
            return new String[] { Date, JournalCode, CompteNum, CompteLib, Debit, Credit, PieceRef, Poste };
        }

        public static string[] GetSelectableColumns()
        {
            // The default columns in their order, followed by Categorie as the only extra
            // selectable column.
            return GetDefaultColumns().Concat(new string[] { Categorie }).ToArray();
        }

        /// <summary>
        /// Maps a DisplayAttribute name to the AccountingExportLine property carrying it. It is
        /// filled once by the static constructor and only read afterwards.
        /// </summary>
        static readonly Dictionary<String, PropertyInfo> S_Dictionnary;
        static AccountingAccountColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<String, PropertyInfo>();
            // A property is registered only when it declares exactly one DisplayAttribute itself,
            // not through inheritance. Two properties with the same display name make Add throw
            // inside the static constructor, which then fails the type's initialization.
            foreach (var pi in typeof(AccountingExportLine).GetProperties())
            {
                object[] displayAttributes = (pi.GetCustomAttributes(typeof(DisplayAttribute), false));
                if ((displayAttributes != null) && (displayAttributes.Length == 1))
                {
                    S_Dictionnary.Add((displayAttributes[0] as DisplayAttribute).Name, pi);
                }
            }
        }

        public static string[] GetAllColumns()
        {
            return S_Dictionnary.Keys.ToArray();
        }


        /// <summary>
        /// A null exclusion list keeps every key. The result is a fresh list, so changing it does
        /// not touch the shared dictionary.
        /// </summary>
        public static IEnumerable<string> GetAllColumns(List<String> columnsToExclude)
        {
            var result = new List<string>();
            foreach (var k in S_Dictionnary.Keys)
            {
                if ((columnsToExclude == null) || !columnsToExclude.Contains(k))
                {
                    result.Add(k);
                }
            }
            return result;
        }

        public AccountingAccountColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// A column unknown to the reflection map is reported as string; known columns take their
        /// type from the base class helper applied to the property.
        /// </summary>
        public Type GetColumnDataType(string column)
        {
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }
            return SystemConfigurationStateManager.GetDataTableColumnType(S_Dictionnary[column]);
        }

        /// <summary>
        /// Resolves the column by display name and reads the property by reflection. Dates use
        /// dd/MM/yyyy and numbers are formatted with the culture from
        /// ObjectHelper.GetFrCultureInfo. "0.00##" keeps two to four decimals, so 12.5 prints two
        /// decimals and 1.234567 rounds to four (1.2346 with the culture's separator). "0.###"
        /// drops trailing zeros, so 2.0 prints as 2. A null line or unknown column returns null,
        /// while a null property value returns an empty string.
        /// </summary>
        public string GetValueV4(AccountingExportLine line, string column)
        {
            var ci = ObjectHelper.GetFrCultureInfo();
            string DecimalFormat = "0.00##";
            string DoubleFormat = "0.###";
            string DateFormat = "dd/MM/yyyy";
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var value = S_Dictionnary[column].GetValue(line, null);

            // The type tests come before the null test; a null value matches none of them and so
            // reaches the empty-string branch.
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DateFormat, ci);
            }

            if (value is Decimal)
            {
                return ((Decimal)value).ToString(DecimalFormat, ci);
            }

            if (value is Double)
            {
                return ((Double)value).ToString(DoubleFormat, ci);
            }

            if (value == null)
            {
                return String.Empty;
            }

            return value.ToString();
        }

        /// <summary>
        /// Matches only the seven constants Date, JournalCode, CompteNum, CompteLib, Debit, Credit
        /// and PieceRef, and returns null for any other column, including Poste and Categorie.
        /// Debit and Credit use "0.0000##", four to six decimals, so 12.5 prints as 12.5000 with
        /// the culture's separator.
        /// </summary>
        public string GetValue(AccountingExportLine line, string column)
        {
            var ci = ObjectHelper.GetFrCultureInfo();
            string DecimalFormat = "0.0000##";
            string DateFormat = "dd/MM/yyyy";
            if (line == null)
            {
                return null;
            }

            if (column == Date)
            {
                return line.Date.ToString(DateFormat, ci);
            }

            if (column == JournalCode)
            {
                return line.JournalCode;
            }

            if (column == CompteNum)
            {
                return line.CompteNum;
            }

            if (column == CompteLib)
            {
                return line.CompteLib;
            }

            if (column == Debit)
            {
                return line.Debit.ToString(DecimalFormat, ci);
            }

            if (column == Credit)
            {
                return line.Credit.ToString(DecimalFormat, ci);
            }

            if (column == PieceRef)
            {
                return line.PieceRef;
            }

            return null;
        }
        /// <summary>
        /// Reading Columns and ExportColumns here loads them first if they were never accessed. An
        /// untouched OpeConfig is therefore rewritten with the default list, and an untouched
        /// TechConfig is rewritten from its own parsed content.
        /// </summary>
        public override void Synchronize()
        {
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            // Each entry becomes "key<TAB>c1;c2", entries are joined by newlines, and an empty
            // dictionary stores null. For example, key EXP with Date and Debit gives
            // "EXP\tDate;Debit".
            this.SystemConfigurationState.TechConfig = (ExportColumns.Count == 0) ? null : String.Join("\n", ExportColumns.Select(it => it.Key + "\t" + string.Join(";", it.Value.ToArray())).ToArray());
        }
        // config "export key\t c1;c2;c3\n..."
        Dictionary<string, List<string>> ExportColumns
        {
            // Empty lines are skipped, and a line is kept only if it splits into exactly two
            // tab-separated parts with a non-empty key. A repeated key overwrites the earlier one,
            // and empty column names are dropped, so "EXP\tDate;;Debit" yields EXP → [Date,
            // Debit].
            get
            {
                if (_ExportColumns == null)
                {
                    _ExportColumns = new Dictionary<string, List<string>>();
                    var lines = (this.SystemConfigurationState.TechConfig ?? string.Empty).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var l in lines)
                    {
                        var parts = l.Split('\t');
                        if ((parts.Length == 2) && (parts[0].Length > 0))
                        {
                            _ExportColumns[parts[0]] = parts[1].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        }
                    }
                }
                return _ExportColumns;
            }
        }
        /// <summary>
        /// A null or empty key is never reported as having its own columns.
        /// </summary>
        public bool HasColumnsFor(string exportKey)
        {
            return !String.IsNullOrEmpty(exportKey) && ExportColumns.ContainsKey(exportKey);
        }
        /// <summary>
        /// Both branches return a copy, so a caller changing the list alters nothing until
        /// SetColumnsFor or the Columns setter is used.
        /// </summary>
        public List<string> ColumnsFor(string exportKey)
        {
            if (!HasColumnsFor(exportKey)) return new List<string>(Columns);
            return new List<string>(ExportColumns[exportKey]);
        }
        /// <summary>
        /// Stores a snapshot of the sequence that is persisted at the next Synchronize. A null key
        /// makes the dictionary throw, and an empty key is stored but never reported by
        /// HasColumnsFor.
        /// </summary>
        public void SetColumnsFor(string exportKey, IEnumerable<string> columns)
        {
            ExportColumns[exportKey] = columns.ToList();
        }

        Dictionary<string, List<string>> _ExportColumns;

        /// <summary>
        /// Holds the parsed general column list; null means it has not been loaded yet.
        /// </summary>
        List<string> _Columns;
        /// <summary>
        /// On first read, an empty OpeConfig gives the default columns. Otherwise OpeConfig is
        /// split on ';' without dropping empties, so "Date;;Debit" includes an empty name. Setting
        /// null makes the next read reload from OpeConfig.
        /// </summary>
        public List<string> Columns
        {
            get
            {
                if (_Columns == null)
                {
                    if (String.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig))
                    {
                        _Columns = GetDefaultColumns().ToList();
                    }
                    else
                    {
                        _Columns = new List<string>();
                        _Columns.AddRange(this.SystemConfigurationState.OpeConfig.Split(';'));
                    }
                }
                return _Columns;
            }
            set
            {
                _Columns = value;
            }
        }

        /// <summary>
        /// Reports the item code regardless of activation.
        /// </summary>
        public override string Info
        {
            get
            {
                return this.SystemConfigurationState.SystemConfigurationItemCode;
            }
        }
    }

    /// <summary>
    /// Keeps a ClientServerPeripheric in TechConfig and ClientServerOptions in OpeConfig, both
    /// written through their ToString serialization.
    /// </summary>
    public class ClientServerSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public ClientServerSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// Reading the properties creates default objects when none were stored, so Synchronize
        /// always writes serialized text, never null.
        /// </summary>
        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = this.Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = this.Options.ToString();
        }

        ClientServerPeripheric _Peripheric;
        public ClientServerPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    // An empty TechConfig skips deserialization, and a null result is also
                    // replaced by a new instance, so the property never returns null.
                    var tmp = String.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) ? null : ClientServerPeripheric.Deserialize(this.SystemConfigurationState.TechConfig);
                    if (tmp == null)
                    {
                        tmp = new ClientServerPeripheric();
                    }
                    _Peripheric = tmp;
                }
                return _Peripheric;
            }
        }

        ClientServerOptions _Options;
        public ClientServerOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    var tmp = String.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? null : ClientServerOptions.Deserialize(this.SystemConfigurationState.OpeConfig);
                    if (tmp == null)
                    {
                        tmp = new ClientServerOptions();
                    }
                    _Options = tmp;
                }
                return _Options;
            }
        }

        /// <summary>
        /// Embeds the serialized options text in the message when active; otherwise returns null.
        /// </summary>
        public override string Info
        {
            get
            {
                if (this.IsActive)
                {
                    return $"ACTIVE A L'ADRESSE : {Options.ToString()}";
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Deserialize returns a new instance for null or empty input, and ToString returns the
    /// serialized form that the manager's Synchronize stores.
    /// </summary>
    [DataContract]
    public class ClientServerOptions : BaseObject
    {
        public static ClientServerOptions Deserialize(string periphericInJson)
        {
            if (!String.IsNullOrEmpty(periphericInJson))
            {
                return ObjectHelper.DeserializeObject<ClientServerOptions>(periphericInJson, true);
            }
            return new ClientServerOptions();
        }

        public static string Serialize(ClientServerOptions peripheric)
        {
            return ObjectHelper.SerializeObject(peripheric, true);
        }

        public override String ToString()
        {
            return Serialize(this);
        }
    }

    /// <summary>
    /// Same serialize and deserialize pattern as ClientServerOptions, but without the BaseObject
    /// base class.
    /// </summary>
    [DataContract]
    public class ClientServerPeripheric
    {
        public static ClientServerPeripheric Deserialize(string periphericInJson)
        {
            if (!String.IsNullOrEmpty(periphericInJson))
            {
                return ObjectHelper.DeserializeObject<ClientServerPeripheric>(periphericInJson, true);
            }
            return new ClientServerPeripheric();
        }

        public static string Serialize(ClientServerPeripheric peripheric)
        {
            return ObjectHelper.SerializeObject(peripheric, true);
        }

        public override String ToString()
        {
            return Serialize(this);
        }
    }


    /// <summary>
    /// Keeps a StoragePeripheric in TechConfig and RecurrenceOptions in OpeConfig; both are loaded
    /// lazily and written back by Synchronize.
    /// </summary>
    public class BackupSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public BackupSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = this.Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = this.Options.ToString();
        }

        StoragePeripheric _Peripheric;
        public StoragePeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    var tmp = String.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) ? null : StoragePeripheric.Deserialize(this.SystemConfigurationState.TechConfig);
                    if (tmp == null)
                    {
                        tmp = new StoragePeripheric();
                    }
                    _Peripheric = tmp;
                }
                return _Peripheric;
            }
        }

        RecurrenceOptions _Options;
        public RecurrenceOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    var tmp = String.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? null : RecurrenceOptions.Deserialize(this.SystemConfigurationState.OpeConfig);
                    if (tmp == null)
                    {
                        tmp = new RecurrenceOptions();
                    }
                    _Options = tmp;
                }
                return _Options;
            }
        }

        /// <summary>
        /// Shows the storage LocalPath only while the state is active.
        /// </summary>
        public override string Info
        {
            get
            {
                if (this.IsActive)
                {
                    return $"CHEMIN DE SAUVEGARDE : {Peripheric.LocalPath}";
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A newly constructed instance starts with LocalPath "C:\\"; the setter raises a change
    /// notification only when the value differs.
    /// </summary>
    [DataContract]
    public class StoragePeripheric : BaseObject
    {
        public static StoragePeripheric Deserialize(string periphericInJson)
        {
            if (!String.IsNullOrEmpty(periphericInJson))
            {
                return ObjectHelper.DeserializeObject<StoragePeripheric>(periphericInJson, true);
            }
            return new StoragePeripheric();
        }

        public static string Serialize(StoragePeripheric peripheric)
        {
            return ObjectHelper.SerializeObject(peripheric, true);
        }

        public StoragePeripheric()
        {
            _LocalPath = "C:\\";
        }

        string _LocalPath;
        [DataMember]
        public string LocalPath
        {
            get { return this._LocalPath; }
            set
            {
                if (this._LocalPath != value)
                {
                    this._LocalPath = value;
                    this.NotifyPropertyChanged("LocalPath");
                }
            }
        }

        public override String ToString()
        {
            return Serialize(this);
        }
    }

    /// <summary>
    /// The constructor starts with EndOfService recurrence, split on day 6 at hour 5, and 18 months
    /// before a split. MaxBackUpCount starts at 2 from its initializer, while AutoSplit (false) and
    /// TransferSpeed (0) keep their default values. Each serialized setter raises a notification
    /// only when the value changes.
    /// </summary>
    [DataContract]
    public class RecurrenceOptions : BaseObject
    {
        public static RecurrenceOptions Deserialize(string optionsInJson)
        {
            if (!String.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<RecurrenceOptions>(optionsInJson, true);
            }
            return new RecurrenceOptions();
        }

        public static string Serialize(RecurrenceOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        public RecurrenceOptions()
        {
            RecurrenceValue = Recurrence.EndOfService.Id;
            SplitDay = 6;
            MaxMonthCountInDbBeforeSplit = 18;
            SplitHour = 5;
        }

        int _RecurrenceValue;
        [DataMember]
        public int RecurrenceValue
        {
            get { return _RecurrenceValue; }
            set
            {
                if (_RecurrenceValue != value)
                {
                    this._RecurrenceValue = value;
                    this.NotifyPropertyChanged("RecurrenceValue");
                }
            }
        }

        int _BackUpMethodValue;
        [DataMember]
        public int BackUpMethodValue
        {
            get { return BackUpMethod.Incremental.Id; }
            set
            {
                if (_BackUpMethodValue != value)
                {
                    this._BackUpMethodValue = value;
                    this.NotifyPropertyChanged("BackUpMethodValue");
                    this.NotifyPropertyChanged("IsIncrementalBackup");
                    this.NotifyPropertyChanged("IsFastBackup");
                    this.NotifyPropertyChanged("IsDefaultBackup");
                }
            }
        }

        private int _MaxBackUpCount = 2;
        [DataMember]
        public int MaxBackUpCount
        {
            get { return this._MaxBackUpCount; }
            set
            {
                if (this._MaxBackUpCount != value)
                {
                    this._MaxBackUpCount = value;
                    this.NotifyPropertyChanged("MaxBackUpCount");
                }
            }
        }

        /// <summary>
        /// Unknown stored ids map to Recurrence.None through GetById. The comparison is by
        /// reference, which works because GetById returns the shared static instances, and
        /// assigning null stores None's id.
        /// </summary>
        public Recurrence Recurrence
        {
            get { return Recurrence.GetById(RecurrenceValue); }
            set
            {
                if (this.Recurrence != value)
                {
                    RecurrenceValue = value == null ? Recurrence.None.Id : value.Id;
                }
            }
        }

        /// <summary>
        /// Assigning null stores the Default method's id.
        /// </summary>
        public BackUpMethod BackUpMethod
        {
            get { return BackUpMethod.GetById(BackUpMethodValue); }
            set
            {
                if (this.BackUpMethod != value)
                {
                    BackUpMethodValue = value == null ? BackUpMethod.Default.Id : value.Id;
                }
            }
        }

        public bool IsIncrementalBackup
        {
            get { return BackUpMethodValue == BackUpMethod.Incremental.Id; }
        }

        public bool IsDefaultBackup
        {
            get { return BackUpMethodValue == BackUpMethod.Default.Id; }
        }

        public bool IsFastBackup
        {
            get { return BackUpMethodValue == BackUpMethod.Fast.Id; }
        }

        int _MaxMonthCountInDbBeforeSplit;
        [DataMember]
        public int MaxMonthCountInDbBeforeSplit
        {
            get { return _MaxMonthCountInDbBeforeSplit; }
            set
            {
                if (_MaxMonthCountInDbBeforeSplit != value)
                {
                    this._MaxMonthCountInDbBeforeSplit = value;
                    this.NotifyPropertyChanged("MaxMonthCountInDbBeforeSplit");
                }
            }
        }

        bool _AutoSplit;
        [DataMember]
        public bool AutoSplit
        {
            get { return _AutoSplit; }
            set
            {
                if (_AutoSplit != value)
                {
                    this._AutoSplit = value;
                    this.NotifyPropertyChanged("AutoSplit");
                }
            }
        }

        int _SplitDay;
        [DataMember]
        public int SplitDay
        {
            get { return _SplitDay; }
            set
            {
                if (_SplitDay != value)
                {
                    this._SplitDay = value;
                    this.NotifyPropertyChanged("SplitDay");
                }
            }
        }

        int _SplitHour;
        [DataMember]
        public int SplitHour
        {
            get { return _SplitHour; }
            set
            {
                if (_SplitHour != value)
                {
                    this._SplitHour = value;
                    this.NotifyPropertyChanged("SplitHour");
                }
            }
        }

        int _TransferSpeed;
        [DataMember]
        public int TransferSpeed
        {
            get { return _TransferSpeed; }
            set
            {
                if (_TransferSpeed != value)
                {
                    this._TransferSpeed = value;
                    this.NotifyPropertyChanged("TransferSpeed");
                }
            }
        }

        public override String ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Uses the current local time as the reference point.
        /// </summary>
        public DateTime GetNextSplitDate()
        {
            return this.GetNextSplitDate(DateTime.Now);
        }

        /// <summary>
        /// Builds day SplitDay of the current month at hour SplitHour and moves it one month later
        /// if it is already past. For example, at the 10th 08:00 with day 6 and hour 5, the 6th
        /// 05:00 has passed, so the result is the 6th 05:00 of next month. A moment equal to now is
        /// returned as is. A SplitDay larger than the month spills over into the next month through
        /// AddDays.
        /// </summary>
        public DateTime GetNextSplitDate(DateTime now)
        {
            var res = DateTime.MinValue;
            DateTime start = new DateTime(now.Year, now.Month, 1);
            start = start.AddDays(this.SplitDay - 1);
            res = start.AddHours(this.SplitHour);
            if (res < now)
            {
                res = res.AddMonths(1);
            }
            return res;
        }

        /// <summary>
        /// Returns today at SplitHour if that is strictly later than now, otherwise the same hour
        /// tomorrow. At 04:00 with hour 5 the result is 05:00 today, and at exactly 05:00 it is
        /// 05:00 tomorrow, unlike GetNextSplitDate, which keeps an exact match.
        /// </summary>
        public DateTime GetNextNightlyRun(DateTime now)
        {
            var nightlyRun = now.Date.AddHours(this.SplitHour);
            if (nightlyRun > now)
            {
                return nightlyRun;
            }
            return nightlyRun.AddDays(1);
        }
    }

    /// <summary>
    /// A fixed set of three shared instances with ids Default 0, Fast 1 and Incremental 2. Lookup
    /// by id or by exact, case-sensitive name falls back to Default when nothing matches. The list
    /// is built on first use in the order Default, Incremental, Fast.
    /// </summary>
    [DataContract]
    public class BackUpMethod
    {
        public static readonly BackUpMethod Default = new BackUpMethod() { Id = 0, Name = "DEFAUT" };
        public static readonly BackUpMethod Incremental = new BackUpMethod() { Id = 2, Name = "INCRÉMENTALE" };
        public static readonly BackUpMethod Fast = new BackUpMethod() { Id = 1, Name = "RAPIDE" };

        static List<BackUpMethod> S_EnumItems;

        public static BackUpMethod GetById(int id)
        {
            foreach (var bumethod in BackUpMethod.BackUpMethods)
            {
                if (bumethod.Id == id)
                {
                    return bumethod;
                }
            }
            return BackUpMethod.Default;
        }

        public static BackUpMethod GetByName(string name)
        {
            foreach (var bumethod in BackUpMethod.BackUpMethods)
            {
                if (bumethod.Name == name)
                {
                    return bumethod;
                }
            }
            return BackUpMethod.Default;
        }

        public static IEnumerable<BackUpMethod> BackUpMethods
        {
            get
            {
                if (S_EnumItems == null)
                {
                    S_EnumItems = new List<BackUpMethod>();

                    S_EnumItems.Add(BackUpMethod.Default);
                    S_EnumItems.Add(BackUpMethod.Incremental);
                    S_EnumItems.Add(BackUpMethod.Fast);
                }
                return S_EnumItems;
            }
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
    /// <summary>
    /// A fixed set of three shared instances with ids None 0, EndOfService 1 and External 2.
    /// Lookups by id or exact name fall back to None, and the list is built on first use.
    /// </summary>
    [DataContract]
    public class Recurrence
    {
        public static readonly Recurrence None = new Recurrence() { Id = 0, Name = "AUCUNE" };
        public static readonly Recurrence EndOfService = new Recurrence() { Id = 1, Name = "FIN DE SERVICE" };
        public static readonly Recurrence External = new Recurrence() { Id = 2, Name = "EXTERNE" };

        static List<Recurrence> S_EnumItems;

        public static Recurrence GetById(int id)
        {
            foreach (var r in Recurrence.Recurrences)
            {
                if (r.Id == id)
                {
                    return r;
                }
            }
            return Recurrence.None;
        }

        public static Recurrence GetByName(string name)
        {
            foreach (var r in Recurrence.Recurrences)
            {
                if (r.Name == name)
                {
                    return r;
                }
            }
            return Recurrence.None;
        }

        public static IEnumerable<Recurrence> Recurrences
        {
            get
            {
                if (S_EnumItems == null)
                {
                    S_EnumItems = new List<Recurrence>();
                    S_EnumItems.Add(Recurrence.None);
                    S_EnumItems.Add(Recurrence.EndOfService);
                    S_EnumItems.Add(Recurrence.External);
                }
                return S_EnumItems;
            }
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Stores only its options, in OpeConfig; Synchronize clears TechConfig to null, and Info is
    /// always null.
    /// </summary>
    public class CloudBackupSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public CloudBackupSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = null;
            this.SystemConfigurationState.OpeConfig = this.Options.ToString();
        }

        CloudBackupConfig _Options;
        public CloudBackupConfig Options
        {
            get
            {
                if (_Options == null)
                {
                    // An empty OpeConfig or a null deserialization result both give a new
                    // CloudBackupConfig, so Options is never null.
                    var tmp = String.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? null : CloudBackupConfig.Deserialize(this.SystemConfigurationState.OpeConfig);
                    if (tmp == null)
                    {
                        tmp = new CloudBackupConfig();
                    }
                    _Options = tmp;
                }
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Stores only ArchiveServerOptions in OpeConfig; Synchronize leaves TechConfig as it was.
    /// </summary>
    public class ArchiveServerSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public ArchiveServerSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.OpeConfig = this.Options.ToString();
        }

        ArchiveServerOptions _Options;
        public ArchiveServerOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    // Falls back to a new ArchiveServerOptions when OpeConfig is empty or
                    // deserializes to null.
                    var tmp = String.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? null : ArchiveServerOptions.Deserialize(this.SystemConfigurationState.OpeConfig);
                    if (tmp == null)
                    {
                        tmp = new ArchiveServerOptions();
                    }
                    _Options = tmp;
                }
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (this.IsActive)
                {
                    return $"ACTIVE";
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Serializable archive server entry with an index, a login and a password. UriIndex starts at
    /// 1 in the constructor, and each setter returns early or skips notification when the value is
    /// unchanged.
    /// </summary>
    [DataContract]
    public sealed class ArchiveServerUri : BaseObject
    {
        int _UriIndex;
        string _Login;
        string _Password;

        public static ArchiveServerUri Deserialize(string dataInJson)
        {
            if (!String.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<ArchiveServerUri>(dataInJson, true);
            }
            return new ArchiveServerUri();
        }

        public static string Serialize(ArchiveServerUri data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public ArchiveServerUri()
        {
            this._UriIndex = 1;
        }

        [DataMember]
        public int UriIndex
        {
            get { return this._UriIndex; }
            set
            {
                if (this._UriIndex == value)
                {
                    return;
                }
                this._UriIndex = value;
                this.NotifyPropertyChanged(nameof(UriIndex));
            }
        }

        [DataMember]
        public string Login
        {
            get { return this._Login; }
            set
            {
                if (this._Login != value)
                {
                    this._Login = value;
                    this.NotifyPropertyChanged(nameof(Login));
                }
            }
        }

        /// <summary>
        /// When Json.NET serializes this property, it goes through SecretStringConverter instead of
        /// default string handling.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Password
        {
            get { return this._Password; }
            set
            {
                if (this._Password != value)
                {
                    this._Password = value;
                    this.NotifyPropertyChanged(nameof(Password));
                }
            }
        }

        public override String ToString()
        {
            return Serialize(this);
        }
    }
}
