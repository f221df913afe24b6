using SelvoLio.ViewModels;

using Camera.MAUI;

using CommunityToolkit.Maui.Core.Views;
using CommunityToolkit.Mvvm.Messaging;


using Binding = Microsoft.Maui.Controls.Binding;
using View = Microsoft.Maui.Controls.View;

namespace SelvoLio.Views
{
    public partial class ProductFormDialog : ContentPage
    {
        //bool PricingOptions.IsPrice4Enabled
        Binding IsPrice4EnabledBinding() => new Binding("PricingOptions.IsPrice4Enabled");
        //decimal Product.UnitSellPrice4
        Binding UnitSellPrice4Binding() => new Binding("Product.UnitSellPrice4");
        //bool PricingOptions.IsPrice5Enabled
        Binding IsPrice5EnabledBinding() => new Binding("PricingOptions.IsPrice5Enabled");
        //decimal Product.UnitSellPrice5
        Binding UnitSellPrice5Binding() => new Binding("Product.UnitSellPrice5");
        //decimal Product.SetUnitSellPrice
        Binding SetUnitSellPriceBinding() => new Binding("Product.SetUnitSellPrice");
        //decimal? Product.ExtraD1
        Binding ExtraD1Binding() => new Binding("Product.ExtraD1");
        //decimal? Product.ExtraD2
        Binding ExtraD2Binding() => new Binding("Product.ExtraD2");
        //IAsyncRelayCommand SelectTaxRateCommand
        Binding SelectTaxRateCommandBinding() => new Binding("SelectTaxRateCommand");
        //string DisplayTaxRate
        Binding DisplayTaxRateBinding() => new Binding("DisplayTaxRate");
        //IAsyncRelayCommand SelectPropertyTypeCommand
        Binding SelectPropertyTypeCommandBinding() => new Binding("SelectPropertyTypeCommand");
        //string Product.AccountingAccountGroupCode
        Binding AccountingAccountGroupCodeBinding() => new Binding("Product.AccountingAccountGroupCode");
        //bool Product.OffSales
        Binding OffSalesBinding() => new Binding("Product.OffSales");
        //bool IsAdvancedTabSelected
        Binding IsAdvancedTabSelectedBinding() => new Binding("IsAdvancedTabSelected");
        //IAsyncRelayCommand SelectSuppliersCommand
        Binding SelectSuppliersCommandBinding() => new Binding("SelectSuppliersCommand");
        //List<Supplier> SelectedSuppliers
        Binding SelectedSuppliersBinding() => new Binding("SelectedSuppliers");
        //string Product.UpcCode
        Binding UpcCodeBinding() => new Binding("Product.UpcCode");
        //string Product.Family
        Binding FamilyBinding() => new Binding("Product.Family");
        //IAsyncRelayCommand SelectBrandCommand
        Binding SelectBrandCommandBinding() => new Binding("SelectBrandCommand");
        //string SelectedBrand.Name
        Binding SelectedBrand_NameBinding() => new Binding("SelectedBrand.Name");
        //decimal? Product.UnitCostPriceTaxExcludingFromRatio
        Binding UnitCostPriceTaxExcludingFromRatioBinding() => new Binding("Product.UnitCostPriceTaxExcludingFromRatio");
        //decimal Product.UnitPricePerUnitCode
        Binding UnitPricePerUnitCodeBinding() => new Binding("Product.UnitPricePerUnitCode");
        //IAsyncRelayCommand SelectUnitCodeCommand
        Binding SelectUnitCodeCommandBinding() => new Binding("SelectUnitCodeCommand");
        //string Product.UnitCode
        Binding UnitCodeBinding() => new Binding("Product.UnitCode");
        //string Product.Capacity
        Binding CapacityBinding() => new Binding("Product.Capacity");
        //string Product.NameAlias1
        Binding NameAlias1Binding() => new Binding("Product.NameAlias1");
        //string Product.NameAlias2
        Binding NameAlias2Binding() => new Binding("Product.NameAlias2");
        //string Product.ExternalRef
        Binding ExternalRefBinding() => new Binding("Product.ExternalRef");
        //string Product.GroupName
        Binding GroupNameBinding() => new Binding("Product.GroupName");
    }
}
