/*
 * Backs a filterable list of sales orders for a UI. Items holds the full array, and changes to
 * Value, Me, IsOrderedByName or Group call RefreshFilteredItems, which rebuilds FilteredItems; its
 * setter then updates FilteredCount. OnAppearing resolves a prompt string of up to five letters
 * from the selected sales type, then the default sales type, then a built-in fallback. It splits
 * that string into Letter1 to Letter5 and ends by refreshing the list. Every property notifies
 * through the local SetProperty, which only fires when the value actually differs.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using System.Collections.ObjectModel;

namespace SelvoLio.Models
{
    public class SalesOrderListHolder : BaseObject
    {
        private readonly SalesTypeService _SalesTypeService;
        private readonly SalesLocationItemService _SalesLocationItemService;
        private readonly SalesOrderService _SalesOrderService;
        private readonly UserService _UserService;

        private SalesType? _SelectedSalesType = null;
        /// <summary>
        /// Kept in step with FilteredItems by that property's setter.
        /// </summary>
        private int? _FilteredCount = 0;
        private bool _IsMapEnabled = false;

        public SalesTypeService SalesTypeService { get => _SalesTypeService; }
        public SalesLocationItemService SalesLocationItemService { get => _SalesLocationItemService; }
        public SalesOrderService SalesOrderService { get => _SalesOrderService; }
        public UserService UserService { get => _UserService; }

        /// <summary>
        /// GetFilteredItems overwrites this each time group filtering applies; otherwise it keeps
        /// the last computed list.
        /// </summary>
        public List<string> NamesInGroup { get; set; } = [];

        public SalesOrderListHolder(SalesTypeService salesTypeService, SalesLocationItemService salesLocationItemService, SalesOrderService salesOrderService, UserService userService)
        {
            _SalesTypeService = salesTypeService;
            _SalesLocationItemService = salesLocationItemService;
            _SalesOrderService = salesOrderService;
            _UserService = userService;
        }
        /// <summary>
        /// Falls back to "TOUS" when no sales type is selected.
        /// </summary>
        public string Name => SelectedSalesType?.Name ?? "TOUS";

        public SalesType? SelectedSalesType { get => _SelectedSalesType; set => SetProperty(ref _SelectedSalesType, value); }
        public int? FilteredCount { get => _FilteredCount; set => SetProperty(ref _FilteredCount, value); }
        public ObservableCollection<SalesOrder> FilteredItems
        {
            get => _FilteredItems;
            set
            {
                // The count changes only when a different collection is assigned; assigning null
                // sets it to 0.
                if (SetProperty(ref _FilteredItems, value))
                    FilteredCount = value?.Count ?? 0;
            }
        }

        /// <summary>
        /// The selected sales type overwrites Letters. If that leaves it empty, the default sales
        /// type is tried. The literal fallback is used only for splitting and is never stored in
        /// Letters.
        /// </summary>
        public async void OnAppearing(bool withDelay)
        {
            IsBusy = true;
            string? internalLetters = null;
            if (SelectedSalesType != null)
                Letters = SelectedSalesType.PromptSalesLocationItemName_Letters;

            internalLetters = Letters;
            if (string.IsNullOrEmpty(internalLetters))
            {
                //valeur par défaut
                SalesType? defaultSalesType = SalesTypeService.GetDefaultSalesType();
                if (defaultSalesType != null)
                {
                    Letters = defaultSalesType.PromptSalesLocationItemName_Letters;
                    internalLetters = Letters;
                }
            }

            if (string.IsNullOrEmpty(internalLetters))
                internalLetters = "TABCE"; //valeur par défaut

            // Past the end of the string, ElementAtOrDefault returns the null character. For
            // example, "TAB" gives Letter4 and Letter5 a one-character string holding '\0', not an
            // empty string.
            Letter1 = internalLetters.ElementAtOrDefault(0).ToString();
            Letter2 = internalLetters.ElementAtOrDefault(1).ToString();
            Letter3 = internalLetters.ElementAtOrDefault(2).ToString();
            Letter4 = internalLetters.ElementAtOrDefault(3).ToString();
            Letter5 = internalLetters.ElementAtOrDefault(4).ToString();

            if (withDelay)
                await Task.Delay(20);

            // Runs only while Items is unset. The offline flag and error text are reset, and an
            // exception switches to offline mode with its message.
            if (Items == null)
            {
                try
                {
                    IsOfflineMode = false;
                    ErrorInfo = string.Empty;
                }
                catch (Exception e)
                {
                    IsOfflineMode = true;
                    ErrorInfo = e.Message;
                    Items = null;
                }
            }

            // RefreshFilteredItems returns immediately while Items is still null.
            IsBusy = false;
            RefreshFilteredItems();
        }

        #region "Somme des variables internes"
        private ObservableCollection<SalesOrder> _FilteredItems = [];
        private bool _IsBusy = false;
        private bool _IsOfflineMode = false;
        private string _Letters = string.Empty;
        private string _Letter1 = string.Empty;
        private string _Letter2 = string.Empty;
        private string _Letter3 = string.Empty;
        private string _Letter4 = string.Empty;
        private string _Letter5 = string.Empty;
        private string _ErrorInfo = string.Empty;
        private string _OKText = string.Empty;
        private string _Value = string.Empty;
        private bool _Me = false;
        private bool _IsOrderedByName = false;
        private bool _IsNewEnabled = true;
        private bool _IsNumberPanVisible = true;
        private string _Group = string.Empty;

        public bool IsBusy { get => _IsBusy; set => SetProperty(ref _IsBusy, value); }
        public bool IsOfflineMode { get => _IsOfflineMode; set => SetProperty(ref _IsOfflineMode, value); }
        public string Letters { get => _Letters; set => SetProperty(ref _Letters, value); }
        public string Letter1 { get => _Letter1; set => SetProperty(ref _Letter1, value); }
        public string Letter2 { get => _Letter2; set => SetProperty(ref _Letter2, value); }
        public string Letter3 { get => _Letter3; set => SetProperty(ref _Letter3, value); }
        public string Letter4 { get => _Letter4; set => SetProperty(ref _Letter4, value); }
        public string Letter5 { get => _Letter5; set => SetProperty(ref _Letter5, value); }
        public string ErrorInfo { get => _ErrorInfo; set => SetProperty(ref _ErrorInfo, value); }
        public string OKText { get => _OKText; set => SetProperty(ref _OKText, value); }
        public string Value { get => _Value; set { if (SetProperty(ref _Value, value)) RefreshFilteredItems(); } }

        public void RefreshFilteredItems()
        {
            if (Items == null)
                return;

            FilteredItems = [.. GetFilteredItems()];
            // Example: with Value "12", an order named exactly "12" gives "Ouvrir\n12", no exact
            // match gives "Nouveau\n12", and an empty Value gives "OK". Only the filtered list is
            // checked, so an order hidden by other filters counts as absent.
            OKText = string.IsNullOrEmpty(Value) ? "OK" : FilteredItems.Any(it => it.Name == Value) ? "Ouvrir\n" + Value : "Nouveau\n" + Value;
        }
        public bool Me { get => _Me; set { if (SetProperty(ref _Me, value)) RefreshFilteredItems(); } }
        public bool IsOrderedByName { get => _IsOrderedByName; set { if (SetProperty(ref _IsOrderedByName, value)) RefreshFilteredItems(); } }
        public bool IsNewEnabled { get => _IsNewEnabled; set => SetProperty(ref _IsNewEnabled, value); }
        public bool IsMapEnabled { get => _IsMapEnabled; set => SetProperty(ref _IsMapEnabled, value); }
        public bool IsNumberPanVisible { get => _IsNumberPanVisible; set => SetProperty(ref _IsNumberPanVisible, value); }
        public string Group { get => _Group; set { if (SetProperty(ref _Group, value)) RefreshFilteredItems(); } }

        #endregion

        /// <summary>
        /// The query is deferred. Value, SelectedSalesType and NamesInGroup are read when
        /// RefreshFilteredItems materialises it, which happens right after this returns; the login
        /// is captured once beforehand.
        /// </summary>
        private IEnumerable<SalesOrder> GetFilteredItems()
        {
            if (Items == null)
                return [];

            var its = Items.AsEnumerable();
            // string.Contains is ordinal and case-sensitive. A whitespace-only Value skips this
            // step but is still applied below, because that check uses IsNullOrEmpty.
            if (!string.IsNullOrWhiteSpace(Value)) its = its.Where(it => it.Name.Contains(Value));
            if (SelectedSalesType != null) its = its.Where(it => it.SalesTypeName == SelectedSalesType.Name);
            if (Me)
            {
                string login = UserService.GetCurrentUserLogin();
                its = its.Where(it => it.CreateUserLogin == login);
            }

            // With the number pad visible, names need only contain Value, which repeats the
            // earlier step. Otherwise a name must equal Value exactly.
            its = IsNumberPanVisible
                ? its.Where(it => string.IsNullOrEmpty(Value) || it.Name.Contains(Value))
                : its.Where(it => string.IsNullOrEmpty(Value) || it.Name.Equals(Value));

            // The group restricts the list only while the map is enabled; the stored group names
            // are re-read from the service on each refresh.
            if (!string.IsNullOrEmpty(Group) && IsMapEnabled) //IsMapEnabled précise si le groupe doit être affiché
            {
                //liste des noms de tables situés dans le group
                NamesInGroup = [.. SalesLocationItemService.GetSalesLocationItems().Where(it => it.Group == Group).Select(it => it.Name)];

                its = its.Where(it => NamesInGroup.Contains(it.Name));
            }

            // Writes Group onto every order in Items, not just the filtered ones, and fetches the
            // location list again for each order that has a location id. Orders whose location
            // isn't found keep their previous Group.
            if (IsMapEnabled)
            {
                //on affecte aux commandes le groupe de leur table
                foreach (var so in Items)
                {
                    if (so.SalesLocationItemId != null)
                    {
                        var salesLocationItem = SalesLocationItemService.GetSalesLocationItems().Where(it => it.SalesLocationItemId == so.SalesLocationItemId!.Value).FirstOrDefault();
                        if (salesLocationItem != null)
                            so.Group = salesLocationItem.Group;
                    }
                }
            }

            // Names are left-padded with zeros to 10 characters, so "9" becomes "0000000009" and
            // sorts before "0000000010". Longer names are unchanged, and comparison uses the
            // default culture-sensitive string comparer.
            return IsOrderedByName ? its.OrderBy(it => it.Name.PadLeft(10, '0')) : its.OrderBy(it => it.CreateDate);
        }

        /// <summary>
        /// Setting Items does not rebuild FilteredItems. That happens on the next
        /// RefreshFilteredItems call, such as at the end of OnAppearing or after a filter change.
        /// </summary>
        public SalesOrder[]? Items { get => _Items; set => SetProperty(ref _Items, value); }
        private SalesOrder[]? _Items;
        public SalesOrder? SelectedSalesOrder { get => _SelectedSalesOrder; set => SetProperty(ref _SelectedSalesOrder, value); }
        private SalesOrder? _SelectedSalesOrder;

        /// <summary>
        /// Compares with the default equality comparer, so an equal value or the same reference
        /// neither runs onChanged nor notifies. onChanged runs after the store and before the
        /// notification. The return value lets setters trigger a refresh only on real changes.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action? onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
