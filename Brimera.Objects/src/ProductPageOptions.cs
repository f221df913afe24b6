/*
 * Holds the display settings for product pages: on/off flags, grid row and column counts, image
 * height and margin, search flags, a layout number, and display names for a standard page type
 * plus thirty-six alternates. Each property setter stores a value only when it differs from the
 * current one, and then calls NotifyPropertyChanged with the property's name, so listeners hear
 * only real changes. The name getters fill a missing name with a default on first read, so every
 * name lookup and the name list see text and never null. Switch-based helpers map an
 * EProductPageType to a code, a name or a background color, map a name back to a type, and write a
 * name; all of them go through the same properties. Deserialize, Serialize and ToString convert
 * the whole object to and from a string through ObjectHelper.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Under data-contract serialization only members marked DataMember are written. Here those are
    /// the public properties, not the private fields, so values are read and written through the
    /// getters and setters below.
    /// </summary>
    [DataContract]
    public class ProductPageOptions : BaseObject 
    {
        #region Variables privées

        /// <summary>
        /// On/off flags start false here. The constructor then turns on _ShowInactiveProduct and
        /// _IsExtendedPagesVisibles, so a new instance has those two true and the other four false.
        /// </summary>
        private bool _ShowInternalCode = default; 
        private bool _IsBold = default; 
        private bool _ShowInactiveProduct = default; 
        private bool _ShowStockOrderedProduct = default;
        private bool _OffSalesEnabled = default; 
        private bool _IsExtendedPagesVisibles = default;
        /// <summary>
        /// The six grid counts start at zero, but the constructor overwrites all of them. A new
        /// instance has a pages grid of 1 row by 4 columns, a product page of 10 rows by 5 columns
        /// and a product set page of 3 rows by 5 columns. The setters accept any int, including
        /// zero or negatives.
        /// </summary>
        private int _PagesRows = default; 
		private int _PageColumns = default;
        private int _ProductPageColumns = default;
        private int _ProductPageRows = default;
        private int _ProductSetPageColumns = default;
        private int _ProductSetPageRows = default;
        /// <summary>
        /// Backing fields for the thirty-seven page names: one standard plus Alternate1 to
        /// Alternate36. Each stays null until its getter runs or a value is assigned. A null field
        /// always reads back as the default name from its property, so code outside the getter must
        /// not read these fields directly if it expects text.
        /// </summary>
        private string _StandardProductPagesName = default;
        private string _Alternate1ProductPagesName = default;
        private string _Alternate2ProductPagesName = default;
        private string _Alternate3ProductPagesName = default;
        private string _Alternate4ProductPagesName = default;
        private string _Alternate5ProductPagesName = default;
        private string _Alternate6ProductPagesName = default;
        private string _Alternate7ProductPagesName = default;
        private string _Alternate8ProductPagesName = default;
        private string _Alternate9ProductPagesName = default;
        private string _Alternate10ProductPagesName = default;
        private string _Alternate11ProductPagesName = default;
        private string _Alternate12ProductPagesName = default;
        private string _Alternate13ProductPagesName = default;
        private string _Alternate14ProductPagesName = default;
        private string _Alternate15ProductPagesName = default;
        private string _Alternate16ProductPagesName = default;
        private string _Alternate17ProductPagesName = default;
        private string _Alternate18ProductPagesName = default;
        private string _Alternate19ProductPagesName = default;
        private string _Alternate20ProductPagesName = default;
        private string _Alternate21ProductPagesName = default;
        private string _Alternate22ProductPagesName = default;
        private string _Alternate23ProductPagesName = default;
        private string _Alternate24ProductPagesName = default;
        private string _Alternate25ProductPagesName = default;
        private string _Alternate26ProductPagesName = default;
        private string _Alternate27ProductPagesName = default;
        private string _Alternate28ProductPagesName = default;
        private string _Alternate29ProductPagesName = default;
        private string _Alternate30ProductPagesName = default;
        private string _Alternate31ProductPagesName = default;
        private string _Alternate32ProductPagesName = default;
        private string _Alternate33ProductPagesName = default;
        private string _Alternate34ProductPagesName = default;
        private string _Alternate35ProductPagesName = default;
        private string _Alternate36ProductPagesName = default;
        /// <summary>
        /// Image height and bottom margin use field initializers instead of the constructor.
        /// Initializers run before the constructor body, so these hold 28 and 4 from the start of
        /// construction.
        /// </summary>
        private int _ProductImageHeight = 28;
        private int _ProductImageBottomMargin = 4;
        /// <summary>
        /// The search-in-all default choice starts false. Its availability flag starts true through
        /// its initializer, independent of the constructor.
        /// </summary>
        private bool _DefaultSearchInAllValue = default;
        private bool _SearchInAllAvailable = true;
        /// <summary>
        /// A plain int with no meaning assigned in this class; zero unless set.
        /// </summary>
        private int _LayoutType = default;

        #endregion

        #region StaticFunction
        /// <summary>
        /// Null or empty input never reaches ObjectHelper and yields a fresh instance with the
        /// constructor defaults. Any other string, including one made only of whitespace, goes to
        /// ObjectHelper.DeserializeObject, and whatever that returns or throws reaches the caller
        /// unchanged.
        /// </summary>
        public static ProductPageOptions Deserialize(string dataInJson) //Deserialize a model from json string.
        {
            if (!String.IsNullOrEmpty(dataInJson))
            {
                // Passes the same true argument that Serialize passes to
                // ObjectHelper.SerializeObject, so if one of the two calls changes, the other
                // should change to match.
                return ObjectHelper.DeserializeObject<ProductPageOptions>(dataInJson, true);
            }
            else
                return new ProductPageOptions();
        }
        
        public static string Serialize(ProductPageOptions data) //Serialize a Model to string.
        {
            // No null check is made here, so a null data argument goes straight to
            // ObjectHelper.SerializeObject, and its handling depends on that method.
            return ObjectHelper.SerializeObject(data,true);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Sets the grid counts and the two flags that differ from their field defaults. Because
        /// Deserialize returns a new instance for empty input, these are also the values a caller
        /// gets when no saved settings exist.
        /// </summary>
        public ProductPageOptions()
        {
            _IsExtendedPagesVisibles = true;
            _ShowInactiveProduct = true;
            _PageColumns = 4;
            _ProductPageColumns = 5;
            _ProductPageRows = 10;
            _PagesRows = 1;
            _ProductSetPageColumns = 5;
			_ProductSetPageRows = 3;
		}
		#endregion

        #region Propriété
        /// <summary>
        /// Every property from here down follows one pattern. The setter compares the new value
        /// with the backing field; only on a real change does it store the value and call
        /// NotifyPropertyChanged with the property's name written as a literal string. Assigning
        /// the current value again does nothing. When renaming a property, that string must be
        /// renamed with it, because it is not tied to the name by the compiler.
        /// </summary>
        [DataMember]
        public bool ShowInternalCode
        {
            get { return _ShowInternalCode; }
            set { if (_ShowInternalCode != value) { _ShowInternalCode = value; NotifyPropertyChanged("ShowInternalCode"); } }
        }

        [DataMember]
        public bool IsBold
        {
            get { return _IsBold; }
            set { if (_IsBold != value) { _IsBold = value; NotifyPropertyChanged("IsBold"); } }
        }

        [DataMember]
        public bool ShowInactiveProduct
        {
            get { return _ShowInactiveProduct; }
            set { if (_ShowInactiveProduct != value) { _ShowInactiveProduct = value; NotifyPropertyChanged("ShowInactiveProduct"); } }
        }

        [DataMember]
        public bool ShowStockOrderedProduct
        {
            get { return _ShowStockOrderedProduct; }
            set { if (_ShowStockOrderedProduct != value) { _ShowStockOrderedProduct = value; NotifyPropertyChanged("ShowStockOrderedProduct"); } }
        }

        [DataMember]
        public bool OffSalesEnabled
        {
            get { return _OffSalesEnabled; }
            set { if (_OffSalesEnabled != value) { _OffSalesEnabled = value; NotifyPropertyChanged("OffSalesEnabled"); } }
        }

        [DataMember]
        public bool IsExtendedPagesVisibles
        {
            get { return _IsExtendedPagesVisibles; }
            set { if (_IsExtendedPagesVisibles != value) { _IsExtendedPagesVisibles = value; NotifyPropertyChanged("IsExtendedPagesVisibles"); } }
        }
        /// <summary>
        /// PagesRows and PageColumns size the pages grid, which is 1 by 4 after construction. They
        /// are separate from the product page and product set page counts further down.
        /// </summary>
        [DataMember]
        public int PagesRows
        {
            get { return _PagesRows; }
            set { if (_PagesRows != value) { _PagesRows = value; NotifyPropertyChanged("PagesRows"); } }
        }
        [DataMember]
        public int PageColumns
        {
            get { return _PageColumns; }
            set { if (_PageColumns != value) { _PageColumns = value; NotifyPropertyChanged("PageColumns"); } }
        }

        /// <summary>
        /// The getter returns 28 until something assigns a different value. Unlike the grid counts,
        /// this default comes from the field initializer, not the constructor.
        /// </summary>
        [DataMember]
        public int ProductImageHeight
        {
            get { return _ProductImageHeight; }
            set { if (_ProductImageHeight != value) { _ProductImageHeight = value; NotifyPropertyChanged("ProductImageHeight"); } }
        }

        /// <summary>
        /// The default of 4 comes from the field initializer. Setting it to 4 again does not raise
        /// a notification, because the setter sees no change.
        /// </summary>
        [DataMember]
        public int ProductImageBottomMargin
        {
            get { return _ProductImageBottomMargin; }
            set { if (_ProductImageBottomMargin != value) { _ProductImageBottomMargin = value; NotifyPropertyChanged("ProductImageBottomMargin"); } }
        }

        /// <summary>
        /// Product page grid: 5 columns and 10 rows after construction, so a full page holds 5 × 10
        /// = 50 cells if each cell is one row by one column slot.
        /// </summary>
        [DataMember]
        public int ProductPageColumns
        {
            get { return _ProductPageColumns; }
            set { if (_ProductPageColumns != value) { _ProductPageColumns = value; NotifyPropertyChanged("ProductPageColumns"); } }
        }

        [DataMember]
        public int ProductPageRows
        {
            get { return _ProductPageRows; }
            set { if (_ProductPageRows != value) { _ProductPageRows = value; NotifyPropertyChanged("ProductPageRows"); } }
        }

        /// <summary>
        /// Product set grid: 5 columns and 3 rows after construction, giving 5 × 3 = 15 slots on
        /// the same counting.
        /// </summary>
        [DataMember]
        public int ProductSetPageColumns
        {
            get { return _ProductSetPageColumns; }
            set { if (_ProductSetPageColumns != value) { _ProductSetPageColumns = value; NotifyPropertyChanged("ProductSetPageColumns"); } }
        }
        [DataMember]
        public int ProductSetPageRows
        {
            get { return _ProductSetPageRows; }
            set { if (_ProductSetPageRows != value) { _ProductSetPageRows = value; NotifyPropertyChanged("ProductSetPageRows"); } }
        }

        /// <summary>
        /// The standard page name is the one GetProductPagesTypeByName checks first, so it wins
        /// over any alternate that has the same text.
        /// </summary>
        [DataMember]
        public string StandardProductPagesName
        {
            // A null field is replaced by the default "CLAVIER 1" and stored without a change
            // notification, so the first read itself changes state silently. Because null never
            // comes back, setting the name to null just restores the default on the next read.
            get { if (_StandardProductPagesName == null) _StandardProductPagesName = "CLAVIER 1"; return _StandardProductPagesName; }
            // The comparison is with the raw field, not the getter. While the field is still null,
            // assigning "CLAVIER 1" counts as a change and raises a notification, even though a
            // read would already have shown that text. String inequality compares by content, so
            // an equal string from elsewhere does not notify.
            set { if (_StandardProductPagesName != value) { _StandardProductPagesName = value; NotifyPropertyChanged("StandardProductPagesName"); } }
        }

        [DataMember]
        public string Alternate1ProductPagesName
        {
            // Each alternate name uses the same lazy default, numbered one higher than its
            // property: Alternate1 reads as "CLAVIER 2" until it is set, Alternate2 as "CLAVIER
            // 3", and so on.
            get { if (_Alternate1ProductPagesName == null) _Alternate1ProductPagesName = "CLAVIER 2"; return _Alternate1ProductPagesName; }
            set { if (_Alternate1ProductPagesName != value) { _Alternate1ProductPagesName = value; NotifyPropertyChanged("Alternate1ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate2ProductPagesName
        {
            get { if (_Alternate2ProductPagesName == null) _Alternate2ProductPagesName = "CLAVIER 3"; return _Alternate2ProductPagesName; }
            set { if (_Alternate2ProductPagesName != value) { _Alternate2ProductPagesName = value; NotifyPropertyChanged("Alternate2ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate3ProductPagesName
        {
            get { if (_Alternate3ProductPagesName == null) _Alternate3ProductPagesName = "CLAVIER 4"; return _Alternate3ProductPagesName; }
            set { if (_Alternate3ProductPagesName != value) { _Alternate3ProductPagesName = value; NotifyPropertyChanged("Alternate3ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate4ProductPagesName
        {
            get { if (_Alternate4ProductPagesName == null) _Alternate4ProductPagesName = "CLAVIER 5"; return _Alternate4ProductPagesName; }
            set { if (_Alternate4ProductPagesName != value) { _Alternate4ProductPagesName = value; NotifyPropertyChanged("Alternate4ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate5ProductPagesName
        {
            get { if (_Alternate5ProductPagesName == null) _Alternate5ProductPagesName = "CLAVIER 6"; return _Alternate5ProductPagesName; }
            set { if (_Alternate5ProductPagesName != value) { _Alternate5ProductPagesName = value; NotifyPropertyChanged("Alternate5ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate6ProductPagesName
        {
            get { if (_Alternate6ProductPagesName == null) _Alternate6ProductPagesName = "CLAVIER 7"; return _Alternate6ProductPagesName; }
            set { if (_Alternate6ProductPagesName != value) { _Alternate6ProductPagesName = value; NotifyPropertyChanged("Alternate6ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate7ProductPagesName
        {
            get { if (_Alternate7ProductPagesName == null) _Alternate7ProductPagesName = "CLAVIER 8"; return _Alternate7ProductPagesName; }
            set { if (_Alternate7ProductPagesName != value) { _Alternate7ProductPagesName = value; NotifyPropertyChanged("Alternate7ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate8ProductPagesName
        {
            get { if (_Alternate8ProductPagesName == null) _Alternate8ProductPagesName = "CLAVIER 9"; return _Alternate8ProductPagesName; }
            set { if (_Alternate8ProductPagesName != value) { _Alternate8ProductPagesName = value; NotifyPropertyChanged("Alternate8ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate9ProductPagesName
        {
            // Worked example of the offset: Alternate9 defaults to "CLAVIER 10", and
            // GetProductPagesTypeCode gives "K10" for the same type, so default names and codes
            // share a number.
            get { if (_Alternate9ProductPagesName == null) _Alternate9ProductPagesName = "CLAVIER 10"; return _Alternate9ProductPagesName; }
            set { if (_Alternate9ProductPagesName != value) { _Alternate9ProductPagesName = value; NotifyPropertyChanged("Alternate9ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate10ProductPagesName
        {
            get { if (_Alternate10ProductPagesName == null) _Alternate10ProductPagesName = "CLAVIER 11"; return _Alternate10ProductPagesName; }
            set { if (_Alternate10ProductPagesName != value) { _Alternate10ProductPagesName = value; NotifyPropertyChanged("Alternate10ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate11ProductPagesName
        {
            get { if (_Alternate11ProductPagesName == null) _Alternate11ProductPagesName = "CLAVIER 12"; return _Alternate11ProductPagesName; }
            set { if (_Alternate11ProductPagesName != value) { _Alternate11ProductPagesName = value; NotifyPropertyChanged("Alternate11ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate12ProductPagesName
        {
            get { if (_Alternate12ProductPagesName == null) _Alternate12ProductPagesName = "CLAVIER 13"; return _Alternate12ProductPagesName; }
            set { if (_Alternate12ProductPagesName != value) { _Alternate12ProductPagesName = value; NotifyPropertyChanged("Alternate12ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate13ProductPagesName
        {
            get { if (_Alternate13ProductPagesName == null) _Alternate13ProductPagesName = "CLAVIER 14"; return _Alternate13ProductPagesName; }
            set { if (_Alternate13ProductPagesName != value) { _Alternate13ProductPagesName = value; NotifyPropertyChanged("Alternate13ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate14ProductPagesName
        {
            get { if (_Alternate14ProductPagesName == null) _Alternate14ProductPagesName = "CLAVIER 15"; return _Alternate14ProductPagesName; }
            set { if (_Alternate14ProductPagesName != value) { _Alternate14ProductPagesName = value; NotifyPropertyChanged("Alternate14ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate15ProductPagesName
        {
            get { if (_Alternate15ProductPagesName == null) _Alternate15ProductPagesName = "CLAVIER 16"; return _Alternate15ProductPagesName; }
            set { if (_Alternate15ProductPagesName != value) { _Alternate15ProductPagesName = value; NotifyPropertyChanged("Alternate15ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate16ProductPagesName
        {
            get { if (_Alternate16ProductPagesName == null) _Alternate16ProductPagesName = "CLAVIER 17"; return _Alternate16ProductPagesName; }
            set { if (_Alternate16ProductPagesName != value) { _Alternate16ProductPagesName = value; NotifyPropertyChanged("Alternate16ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate17ProductPagesName
        {
            // Alternate17 defaults to "CLAVIER 18". As with every name, the default is written
            // back into the field the first time it is read while null.
            get { if (_Alternate17ProductPagesName == null) _Alternate17ProductPagesName = "CLAVIER 18"; return _Alternate17ProductPagesName; }
            set { if (_Alternate17ProductPagesName != value) { _Alternate17ProductPagesName = value; NotifyPropertyChanged("Alternate17ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate18ProductPagesName
        {
            get { if (_Alternate18ProductPagesName == null) _Alternate18ProductPagesName = "CLAVIER 19"; return _Alternate18ProductPagesName; }
            set { if (_Alternate18ProductPagesName != value) { _Alternate18ProductPagesName = value; NotifyPropertyChanged("Alternate18ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate19ProductPagesName
        {
            get { if (_Alternate19ProductPagesName == null) _Alternate19ProductPagesName = "CLAVIER 20"; return _Alternate19ProductPagesName; }
            set { if (_Alternate19ProductPagesName != value) { _Alternate19ProductPagesName = value; NotifyPropertyChanged("Alternate19ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate20ProductPagesName
        {
            get { if (_Alternate20ProductPagesName == null) _Alternate20ProductPagesName = "CLAVIER 21"; return _Alternate20ProductPagesName; }
            set { if (_Alternate20ProductPagesName != value) { _Alternate20ProductPagesName = value; NotifyPropertyChanged("Alternate20ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate21ProductPagesName
        {
            get { if (_Alternate21ProductPagesName == null) _Alternate21ProductPagesName = "CLAVIER 22"; return _Alternate21ProductPagesName; }
            set { if (_Alternate21ProductPagesName != value) { _Alternate21ProductPagesName = value; NotifyPropertyChanged("Alternate21ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate22ProductPagesName
        {
            get { if (_Alternate22ProductPagesName == null) _Alternate22ProductPagesName = "CLAVIER 23"; return _Alternate22ProductPagesName; }
            set { if (_Alternate22ProductPagesName != value) { _Alternate22ProductPagesName = value; NotifyPropertyChanged("Alternate22ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate23ProductPagesName
        {
            get { if (_Alternate23ProductPagesName == null) _Alternate23ProductPagesName = "CLAVIER 24"; return _Alternate23ProductPagesName; }
            set { if (_Alternate23ProductPagesName != value) { _Alternate23ProductPagesName = value; NotifyPropertyChanged("Alternate23ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate24ProductPagesName
        {
            get { if (_Alternate24ProductPagesName == null) _Alternate24ProductPagesName = "CLAVIER 25"; return _Alternate24ProductPagesName; }
            set { if (_Alternate24ProductPagesName != value) { _Alternate24ProductPagesName = value; NotifyPropertyChanged("Alternate24ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate25ProductPagesName
        {
            get { if (_Alternate25ProductPagesName == null) _Alternate25ProductPagesName = "CLAVIER 26"; return _Alternate25ProductPagesName; }
            set { if (_Alternate25ProductPagesName != value) { _Alternate25ProductPagesName = value; NotifyPropertyChanged("Alternate25ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate26ProductPagesName
        {
            get { if (_Alternate26ProductPagesName == null) _Alternate26ProductPagesName = "CLAVIER 27"; return _Alternate26ProductPagesName; }
            set { if (_Alternate26ProductPagesName != value) { _Alternate26ProductPagesName = value; NotifyPropertyChanged("Alternate26ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate27ProductPagesName
        {
            get { if (_Alternate27ProductPagesName == null) _Alternate27ProductPagesName = "CLAVIER 28"; return _Alternate27ProductPagesName; }
            set { if (_Alternate27ProductPagesName != value) { _Alternate27ProductPagesName = value; NotifyPropertyChanged("Alternate27ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate28ProductPagesName
        {
            get { if (_Alternate28ProductPagesName == null) _Alternate28ProductPagesName = "CLAVIER 29"; return _Alternate28ProductPagesName; }
            set { if (_Alternate28ProductPagesName != value) { _Alternate28ProductPagesName = value; NotifyPropertyChanged("Alternate28ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate29ProductPagesName
        {
            get { if (_Alternate29ProductPagesName == null) _Alternate29ProductPagesName = "CLAVIER 30"; return _Alternate29ProductPagesName; }
            set { if (_Alternate29ProductPagesName != value) { _Alternate29ProductPagesName = value; NotifyPropertyChanged("Alternate29ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate30ProductPagesName
        {
            get { if (_Alternate30ProductPagesName == null) _Alternate30ProductPagesName = "CLAVIER 31"; return _Alternate30ProductPagesName; }
            set { if (_Alternate30ProductPagesName != value) { _Alternate30ProductPagesName = value; NotifyPropertyChanged("Alternate30ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate31ProductPagesName
        {
            get { if (_Alternate31ProductPagesName == null) _Alternate31ProductPagesName = "CLAVIER 32"; return _Alternate31ProductPagesName; }
            set { if (_Alternate31ProductPagesName != value) { _Alternate31ProductPagesName = value; NotifyPropertyChanged("Alternate31ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate32ProductPagesName
        {
            get { if (_Alternate32ProductPagesName == null) _Alternate32ProductPagesName = "CLAVIER 33"; return _Alternate32ProductPagesName; }
            set { if (_Alternate32ProductPagesName != value) { _Alternate32ProductPagesName = value; NotifyPropertyChanged("Alternate32ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate33ProductPagesName
        {
            get { if (_Alternate33ProductPagesName == null) _Alternate33ProductPagesName = "CLAVIER 34"; return _Alternate33ProductPagesName; }
            set { if (_Alternate33ProductPagesName != value) { _Alternate33ProductPagesName = value; NotifyPropertyChanged("Alternate33ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate34ProductPagesName
        {
            get { if (_Alternate34ProductPagesName == null) _Alternate34ProductPagesName = "CLAVIER 35"; return _Alternate34ProductPagesName; }
            set { if (_Alternate34ProductPagesName != value) { _Alternate34ProductPagesName = value; NotifyPropertyChanged("Alternate34ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate35ProductPagesName
        {
            get { if (_Alternate35ProductPagesName == null) _Alternate35ProductPagesName = "CLAVIER 36"; return _Alternate35ProductPagesName; }
            set { if (_Alternate35ProductPagesName != value) { _Alternate35ProductPagesName = value; NotifyPropertyChanged("Alternate35ProductPagesName"); } }
        }

        [DataMember]
        public string Alternate36ProductPagesName
        {
            // Last of the thirty-six alternates, defaulting to "CLAVIER 37". Adding another page
            // type would need a field, a property and a case in each switch, the chain in
            // GetProductPagesTypeByName and the array in GetProductPagesTypeNames, because none of
            // these lists are generated.
            get { if (_Alternate36ProductPagesName == null) _Alternate36ProductPagesName = "CLAVIER 37"; return _Alternate36ProductPagesName; }
            set { if (_Alternate36ProductPagesName != value) { _Alternate36ProductPagesName = value; NotifyPropertyChanged("Alternate36ProductPagesName"); } }
        }

        /// <summary>
        /// The default search-in-all choice, false unless set. Nothing in this class ties it to
        /// SearchInAllAvailable, so it can be true while availability is false.
        /// </summary>
        [DataMember]
        public bool DefaultSearchInAllValue
        {
            get { return _DefaultSearchInAllValue; }
            set { if (_DefaultSearchInAllValue != value) { _DefaultSearchInAllValue = value; NotifyPropertyChanged("DefaultSearchInAllValue"); } }
        }

        /// <summary>
        /// Starts true from its initializer, so a newly built instance reports search-in-all as
        /// available.
        /// </summary>
        [DataMember]
        public bool SearchInAllAvailable
        {
            get { return _SearchInAllAvailable; }
            set { if (_SearchInAllAvailable != value) { _SearchInAllAvailable = value; NotifyPropertyChanged("SearchInAllAvailable"); } }
        }

        /// <summary>
        /// Stored and compared as a raw int; no values are validated or named here.
        /// </summary>
        [DataMember]
        public int LayoutType
        {
            get { return _LayoutType; }
            set { if (_LayoutType != value) { _LayoutType = value; NotifyPropertyChanged("LayoutType"); } }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Maps a page type to a short code: Standard gives "K1", and AlternateN gives "K" followed
        /// by N + 1. For example, Alternate4 gives "K5" and Alternate36 gives "K37". The result
        /// does not depend on any setting, so renaming a page never changes its code.
        /// </summary>
        public string GetProductPagesTypeCode(EProductPageType productPageType)
        {
            switch (productPageType)
            {
                // The case order in the switch does not matter. Standard is listed last here, but
                // it still maps to "K1".
                case EProductPageType.Alternate1: return "K2";
                case EProductPageType.Alternate2: return "K3";
                case EProductPageType.Alternate3: return "K4";
                case EProductPageType.Alternate4: return "K5";
                case EProductPageType.Alternate5: return "K6";
                case EProductPageType.Alternate6: return "K7";
                case EProductPageType.Alternate7: return "K8";
                case EProductPageType.Alternate8: return "K9";
                case EProductPageType.Alternate9: return "K10";
                case EProductPageType.Alternate10: return "K11";
                case EProductPageType.Alternate11: return "K12";
                case EProductPageType.Alternate12: return "K13";
                case EProductPageType.Alternate13: return "K14";
                case EProductPageType.Alternate14: return "K15";
                case EProductPageType.Alternate15: return "K16";
                case EProductPageType.Alternate16: return "K17";
                case EProductPageType.Alternate17: return "K18";
                case EProductPageType.Alternate18: return "K19";
                case EProductPageType.Alternate19: return "K20";
                case EProductPageType.Alternate20: return "K21";
                case EProductPageType.Alternate21: return "K22";
                case EProductPageType.Alternate22: return "K23";
                case EProductPageType.Alternate23: return "K24";
                case EProductPageType.Alternate24: return "K25";
                case EProductPageType.Alternate25: return "K26";
                case EProductPageType.Alternate26: return "K27";
                case EProductPageType.Alternate27: return "K28";
                case EProductPageType.Alternate28: return "K29";
                case EProductPageType.Alternate29: return "K30";
                case EProductPageType.Alternate30: return "K31";
                case EProductPageType.Alternate31: return "K32";
                case EProductPageType.Alternate32: return "K33";
                case EProductPageType.Alternate33: return "K34";
                case EProductPageType.Alternate34: return "K35";
                case EProductPageType.Alternate35: return "K36";
                case EProductPageType.Alternate36: return "K37";
                case EProductPageType.Standard: return "K1";
                // Any value not listed, such as an enum member not covered above or an undefined
                // number cast to the enum, falls back to the enum's ToString text. That is the
                // member name, or the digits for an undefined value, not a K code.
                default:
                    return productPageType.ToString();
            }
        }

        /// <summary>
        /// Returns the current display name for a page type through its property getter, so unset
        /// names come back as their "CLAVIER n" defaults and the matching field is filled as a side
        /// effect.
        /// </summary>
        public string GetProductPagesTypeName(EProductPageType productPageType)
        {
            switch (productPageType)
            {
                // Each case reads the property, not the field. Reading the field directly would
                // return null for names never read or set.
                case EProductPageType.Alternate1: return Alternate1ProductPagesName;
                case EProductPageType.Alternate2: return Alternate2ProductPagesName;
                case EProductPageType.Alternate3: return Alternate3ProductPagesName;
                case EProductPageType.Alternate4: return Alternate4ProductPagesName;
                case EProductPageType.Alternate5: return Alternate5ProductPagesName;
                case EProductPageType.Alternate6: return Alternate6ProductPagesName;
                case EProductPageType.Alternate7: return Alternate7ProductPagesName;
                case EProductPageType.Alternate8: return Alternate8ProductPagesName;
                case EProductPageType.Alternate9: return Alternate9ProductPagesName;
                case EProductPageType.Alternate10: return Alternate10ProductPagesName;
                case EProductPageType.Alternate11: return Alternate11ProductPagesName;
                case EProductPageType.Alternate12: return Alternate12ProductPagesName;
                case EProductPageType.Alternate13: return Alternate13ProductPagesName;
                case EProductPageType.Alternate14: return Alternate14ProductPagesName;
                case EProductPageType.Alternate15: return Alternate15ProductPagesName;
                case EProductPageType.Alternate16: return Alternate16ProductPagesName;
                case EProductPageType.Alternate17: return Alternate17ProductPagesName;
                case EProductPageType.Alternate18: return Alternate18ProductPagesName;
                case EProductPageType.Alternate19: return Alternate19ProductPagesName;
                case EProductPageType.Alternate20: return Alternate20ProductPagesName;
                case EProductPageType.Alternate21: return Alternate21ProductPagesName;
                case EProductPageType.Alternate22: return Alternate22ProductPagesName;
                case EProductPageType.Alternate23: return Alternate23ProductPagesName;
                case EProductPageType.Alternate24: return Alternate24ProductPagesName;
                case EProductPageType.Alternate25: return Alternate25ProductPagesName;
                case EProductPageType.Alternate26: return Alternate26ProductPagesName;
                case EProductPageType.Alternate27: return Alternate27ProductPagesName;
                case EProductPageType.Alternate28: return Alternate28ProductPagesName;
                case EProductPageType.Alternate29: return Alternate29ProductPagesName;
                case EProductPageType.Alternate30: return Alternate30ProductPagesName;
                case EProductPageType.Alternate31: return Alternate31ProductPagesName;
                case EProductPageType.Alternate32: return Alternate32ProductPagesName;
                case EProductPageType.Alternate33: return Alternate33ProductPagesName;
                case EProductPageType.Alternate34: return Alternate34ProductPagesName;
                case EProductPageType.Alternate35: return Alternate35ProductPagesName;
                case EProductPageType.Alternate36: return Alternate36ProductPagesName;
                case EProductPageType.Standard: return StandardProductPagesName;
                // Types not handled fall back to the enum's own text, the same rule as
                // GetProductPagesTypeCode, so callers always get non-null text.
                default:
                    return productPageType.ToString();
            }
        }

        /// <summary>
        /// Returns a color name as text for a page type. Only five types get their own color:
        /// Standard is "Silver", and Alternate1 to Alternate4 go from "Yellow" through "Gold" and
        /// "Orange" to "DarkOrange".
        /// </summary>
        public string GetProductPagesTypeBackColor(EProductPageType productPageType)
        {
            switch (productPageType)
            {
                case EProductPageType.Alternate1: return "Yellow";
                case EProductPageType.Alternate2: return "Gold";
                case EProductPageType.Alternate3: return "Orange";
                case EProductPageType.Alternate4: return "DarkOrange";
                case EProductPageType.Standard: return "Silver";
                // Alternate5 to Alternate36 and every other value share "White", so those page
                // types cannot be told apart by color.
                default: return "White";
            }
        }

        /// <summary>
        /// Reverse lookup from a display name to its page type. It tests Standard first, then
        /// Alternate1 to Alternate36 in order, and returns the first match, or null when nothing
        /// matches. Equality is exact and case-sensitive, so "clavier 1" does not match "CLAVIER
        /// 1".
        /// </summary>
        public EProductPageType? GetProductPagesTypeByName(string name)
        {
            // Each test reads through the getter, so default names match even before they are
            // stored. "CLAVIER 5" returns Alternate4 while that name is unset. Since the getters
            // never return null, a null name argument matches nothing and the method returns null.
            if (StandardProductPagesName == name)
                return EProductPageType.Standard;
            // Names are not required to be unique. If Alternate3 is renamed to "CLAVIER 1" while
            // Standard keeps its default, looking up "CLAVIER 1" returns Standard, so a
            // name-to-type round trip does not always return the type that was renamed.
            if (Alternate1ProductPagesName == name)
                return EProductPageType.Alternate1;
            if (Alternate2ProductPagesName == name)
                return EProductPageType.Alternate2;
            if (Alternate3ProductPagesName == name)
                return EProductPageType.Alternate3;
            if (Alternate4ProductPagesName == name)
                return EProductPageType.Alternate4;
            if (Alternate5ProductPagesName == name)
                return EProductPageType.Alternate5;
            if (Alternate6ProductPagesName == name)
                return EProductPageType.Alternate6;
            if (Alternate7ProductPagesName == name)
                return EProductPageType.Alternate7;
            if (Alternate8ProductPagesName == name)
                return EProductPageType.Alternate8;
            if (Alternate9ProductPagesName == name)
                return EProductPageType.Alternate9;
            if (Alternate10ProductPagesName == name)
                return EProductPageType.Alternate10;
            if (Alternate11ProductPagesName == name)
                return EProductPageType.Alternate11;
            if (Alternate12ProductPagesName == name)
                return EProductPageType.Alternate12;
            if (Alternate13ProductPagesName == name)
                return EProductPageType.Alternate13;
            if (Alternate14ProductPagesName == name)
                return EProductPageType.Alternate14;
            if (Alternate15ProductPagesName == name)
                return EProductPageType.Alternate15;
            if (Alternate16ProductPagesName == name)
                return EProductPageType.Alternate16;
            if (Alternate17ProductPagesName == name)
                return EProductPageType.Alternate17;
            if (Alternate18ProductPagesName == name)
                return EProductPageType.Alternate18;
            if (Alternate19ProductPagesName == name)
                return EProductPageType.Alternate19;
            if (Alternate20ProductPagesName == name)
                return EProductPageType.Alternate20;
            if (Alternate21ProductPagesName == name)
                return EProductPageType.Alternate21;
            if (Alternate22ProductPagesName == name)
                return EProductPageType.Alternate22;
            if (Alternate23ProductPagesName == name)
                return EProductPageType.Alternate23;
            if (Alternate24ProductPagesName == name)
                return EProductPageType.Alternate24;
            if (Alternate25ProductPagesName == name)
                return EProductPageType.Alternate25;
            if (Alternate26ProductPagesName == name)
                return EProductPageType.Alternate26;
            if (Alternate27ProductPagesName == name)
                return EProductPageType.Alternate27;
            if (Alternate28ProductPagesName == name)
                return EProductPageType.Alternate28;
            if (Alternate29ProductPagesName == name)
                return EProductPageType.Alternate29;
            if (Alternate30ProductPagesName == name)
                return EProductPageType.Alternate30;
            if (Alternate31ProductPagesName == name)
                return EProductPageType.Alternate31;
            if (Alternate32ProductPagesName == name)
                return EProductPageType.Alternate32;
            if (Alternate33ProductPagesName == name)
                return EProductPageType.Alternate33;
            if (Alternate34ProductPagesName == name)
                return EProductPageType.Alternate34;
            if (Alternate35ProductPagesName == name)
                return EProductPageType.Alternate35;
            if (Alternate36ProductPagesName == name)
                return EProductPageType.Alternate36;
            // Reached only when no name of the thirty-seven matches, including names that differ
            // only in case or spacing.
            return null;
        }

        /// <summary>
        /// Writes a page name through the matching property setter, so a notification is raised
        /// only when the name really changes. No check stops two types from sharing a name, which
        /// affects which type GetProductPagesTypeByName returns.
        /// </summary>
        public void SetProductPagesTypeName(string name, EProductPageType productPagesType)
        {
            switch (productPagesType)
            {
                // Passing null stores null, but the getter then brings back the default. For
                // example, after setting null for Alternate1, the next read gives "CLAVIER 2".
                case EProductPageType.Alternate1: Alternate1ProductPagesName = name; break;
                case EProductPageType.Alternate2: Alternate2ProductPagesName = name; break;
                case EProductPageType.Alternate3: Alternate3ProductPagesName = name; break;
                case EProductPageType.Alternate4: Alternate4ProductPagesName = name; break;
                case EProductPageType.Alternate5: Alternate5ProductPagesName = name; break;
                case EProductPageType.Alternate6: Alternate6ProductPagesName = name; break;
                case EProductPageType.Alternate7: Alternate7ProductPagesName = name; break;
                case EProductPageType.Alternate8: Alternate8ProductPagesName = name; break;
                case EProductPageType.Alternate9: Alternate9ProductPagesName = name; break;
                case EProductPageType.Alternate10: Alternate10ProductPagesName = name; break;
                case EProductPageType.Alternate11: Alternate11ProductPagesName = name; break;
                case EProductPageType.Alternate12: Alternate12ProductPagesName = name; break;
                case EProductPageType.Alternate13: Alternate13ProductPagesName = name; break;
                case EProductPageType.Alternate14: Alternate14ProductPagesName = name; break;
                case EProductPageType.Alternate15: Alternate15ProductPagesName = name; break;
                case EProductPageType.Alternate16: Alternate16ProductPagesName = name; break;
                case EProductPageType.Alternate17: Alternate17ProductPagesName = name; break;
                case EProductPageType.Alternate18: Alternate18ProductPagesName = name; break;
                case EProductPageType.Alternate19: Alternate19ProductPagesName = name; break;
                case EProductPageType.Alternate20: Alternate20ProductPagesName = name; break;
                case EProductPageType.Alternate21: Alternate21ProductPagesName = name; break;
                case EProductPageType.Alternate22: Alternate22ProductPagesName = name; break;
                case EProductPageType.Alternate23: Alternate23ProductPagesName = name; break;
                case EProductPageType.Alternate24: Alternate24ProductPagesName = name; break;
                case EProductPageType.Alternate25: Alternate25ProductPagesName = name; break;
                case EProductPageType.Alternate26: Alternate26ProductPagesName = name; break;
                case EProductPageType.Alternate27: Alternate27ProductPagesName = name; break;
                case EProductPageType.Alternate28: Alternate28ProductPagesName = name; break;
                case EProductPageType.Alternate29: Alternate29ProductPagesName = name; break;
                case EProductPageType.Alternate30: Alternate30ProductPagesName = name; break;
                case EProductPageType.Alternate31: Alternate31ProductPagesName = name; break;
                case EProductPageType.Alternate32: Alternate32ProductPagesName = name; break;
                case EProductPageType.Alternate33: Alternate33ProductPagesName = name; break;
                case EProductPageType.Alternate34: Alternate34ProductPagesName = name; break;
                case EProductPageType.Alternate35: Alternate35ProductPagesName = name; break;
                case EProductPageType.Alternate36: Alternate36ProductPagesName = name; break;
                case EProductPageType.Standard: StandardProductPagesName = name; break;
                // Any page type without a case here is ignored: nothing is stored and no
                // notification is raised.
                default: break;
            }
        }

        #endregion
               
        #region Public Method

        /// <summary>
        /// Builds the list of all thirty-seven current names in a fixed order. Index 0 is Standard,
        /// and index i for i from 1 to 36 is Alternate i. For example, index 9 holds the Alternate9
        /// name, which is "CLAVIER 10" by default.
        /// </summary>
        public string[] GetProductPagesTypeNames()
        {
            // A new array is built on each call from the getters, so it reflects renames made
            // since the last call, and changing the array does not change the settings. No entry
            // is null, because each getter supplies a default.
            return new string[] 
            {
                   GetProductPagesTypeName(EProductPageType.Standard),GetProductPagesTypeName(EProductPageType.Alternate1),GetProductPagesTypeName(EProductPageType.Alternate2),GetProductPagesTypeName(EProductPageType.Alternate3),
                   GetProductPagesTypeName(EProductPageType.Alternate4),GetProductPagesTypeName(EProductPageType.Alternate5),GetProductPagesTypeName(EProductPageType.Alternate6),GetProductPagesTypeName(EProductPageType.Alternate7),
                   GetProductPagesTypeName(EProductPageType.Alternate8),GetProductPagesTypeName(EProductPageType.Alternate9),GetProductPagesTypeName(EProductPageType.Alternate10),GetProductPagesTypeName(EProductPageType.Alternate11),
                   GetProductPagesTypeName(EProductPageType.Alternate12),GetProductPagesTypeName(EProductPageType.Alternate13),GetProductPagesTypeName(EProductPageType.Alternate14),GetProductPagesTypeName(EProductPageType.Alternate15),
                   GetProductPagesTypeName(EProductPageType.Alternate16),GetProductPagesTypeName(EProductPageType.Alternate17),GetProductPagesTypeName(EProductPageType.Alternate18),GetProductPagesTypeName(EProductPageType.Alternate19),
                   GetProductPagesTypeName(EProductPageType.Alternate20),GetProductPagesTypeName(EProductPageType.Alternate21),GetProductPagesTypeName(EProductPageType.Alternate22),GetProductPagesTypeName(EProductPageType.Alternate23),
                   GetProductPagesTypeName(EProductPageType.Alternate24),GetProductPagesTypeName(EProductPageType.Alternate25),GetProductPagesTypeName(EProductPageType.Alternate26),GetProductPagesTypeName(EProductPageType.Alternate27),
                   GetProductPagesTypeName(EProductPageType.Alternate28),GetProductPagesTypeName(EProductPageType.Alternate29),GetProductPagesTypeName(EProductPageType.Alternate30),GetProductPagesTypeName(EProductPageType.Alternate31),
                   GetProductPagesTypeName(EProductPageType.Alternate32),GetProductPagesTypeName(EProductPageType.Alternate33),GetProductPagesTypeName(EProductPageType.Alternate34),GetProductPagesTypeName(EProductPageType.Alternate35),
                   GetProductPagesTypeName(EProductPageType.Alternate36)

            };
        }

        /// <summary>
        /// Returns the full serialized form produced by Serialize, not a short label, so logging or
        /// displaying this object shows every setting, and each call runs the serializer through
        /// ObjectHelper.
        /// </summary>
        public override string ToString()
        {
            return ProductPageOptions.Serialize(this);
        } 
        #endregion
      

        
    }

}
