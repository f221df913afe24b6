namespace Brimera.Objects.Permissions
{
    /// <summary>
    /// User rights may be totally different from roles perceived in human language
    /// This is an enum because permissions are defined by the software,
    /// hence the need for new permissions for every new version.
    /// </summary>
    public enum UserPermission
    {
        /// <summary>
        /// Values are explicit and get persisted; give new permissions a new number and never reuse
        /// one.
        /// </summary>
        CanCashIn = 0,
        CanDiscount = 1,
        CanVoidOrder = 2,
        /// <summary>Blocage de la réduction de quantité après envoi en préparation.
        /// Distincte du geste métier <see cref="Gesture.ReduceQuantityAfterSend"/>.</summary>
        CanReduceQuantityAfterSend = 3,
        CanReprintReceipt = 4,
        CanCloseZ = 5,
        CanOpenCashDrawer = 6,
        CanEditProductPrice = 7,
        CanManageUsers = 8,
        CanAnonymizeCustomer = 9,
        CanViewStatistics = 10,
        CanAccessToCustomers = 11,
        CanFree = 12,
        CanSetNegativePrice = 13,
        CanReduceQuantity = 14,
        CanDeleteProduct = 15,
        CanConfigure = 16,
        /// <summary>
        /// The highest value is 17; the next permission takes 18.
        /// </summary>
        CanPrintProof = 17,
        // Names the back office gives to these permissions.
        CanMaintainUsers = CanManageUsers,
        OTI_EDIT_USERS = CanManageUsers,
        CreateAdmin = CanManageUsers,
        Admin = CanManageUsers,
        BackOfficeAdmin = CanConfigure,
        TaxOptions = CanConfigure,
        ModificationEntreprise = CanConfigure,
        ReadCurrentReport = CanViewStatistics,
        Administration = CanConfigure,
        PosParameterManagement = CanConfigure,
        DbSplit = CanConfigure,
        BackOfficeBasic = CanConfigure,
        Customers = CanAccessToCustomers,
        CRM_Customer = CanAccessToCustomers,
        OpenCustomerMaintenance = CanAccessToCustomers,
        CirculationAdministration = CanAccessToCustomers,
        SalesOrderSearch = CanReprintReceipt,
        ChangeProductStandardUnitSellPrice = CanEditProductPrice,
        ProductTransfertConfiguration = CanEditProductPrice,
        ProductSavePrice = CanEditProductPrice,
        ProductDeleteOrDeactivate = CanDeleteProduct,
        // Names the till's screens give to these permissions.
        CustomersView = CanAccessToCustomers,
        SelectCustomer = CanAccessToCustomers,
        OpenDrawer = CanOpenCashDrawer,
        ProductEdit = CanDeleteProduct,
        Price = CanEditProductPrice,
        GetAdminPage = CanEditProductPrice,
        TvConfigureButtons = CanConfigure,
        View = CanCashIn,
        CancelReturn = CanReduceQuantity,
    }
}
