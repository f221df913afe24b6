/*
 * Gives ProductLineView a bindable command and its parameter, plus plain properties that pass
 * straight through to the Product held in BindingContext, so a bound view can read and edit
 * product fields through the control. Every getter and setter casts BindingContext to Product on
 * each call, so a context of another type throws InvalidCastException. Getters written with ?.
 * yield null while no context is set. The other getters, and every setter, throw
 * NullReferenceException in that case. These pass-through properties raise no property-change
 * notification of their own.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Controls;

public partial class ProductLineView : ContentView
{
    /// <summary>
    /// Backed by CommandProperty, so a binding can set it. Command and CommandParameter are the
    /// only bindable properties here.
    /// </summary>
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    
    
    /// <summary>
    /// The default binding mode is TwoWay, so a binding with no explicit mode also pushes a value
    /// set on the control back to its source.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(
     nameof(Command),
     typeof(ICommand),
     typeof(ProductLineView),
     defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Also TwoWay by default, matching CommandProperty, so the parameter can flow back to the
    /// source as well.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
        nameof(CommandParameter),
        typeof(object),
        typeof(ProductLineView),
        defaultBindingMode: BindingMode.TwoWay);


    //Product Based Property pass to Bound View
    public Guid? Id { get => ((Product)BindingContext)?.Id; set { ((Product)BindingContext!).Id=value.GetValueOrDefault(); } }
    /// <summary>
    /// With no BindingContext the getter returns null, but the setter still dereferences the
    /// context and throws.
    /// </summary>
    public string Name { get => ((Product)BindingContext)?.Name; set { ((Product)BindingContext!).Name = value; } }
    public string ProductCategoryName { get => ((Product)BindingContext)?.ProductCategoryName; set { ((Product)BindingContext!).ProductCategoryName = value; } }
    public string ProductSubCategoryName { get => ((Product)BindingContext)?.ProductSubCategoryName; set { ((Product)BindingContext!).ProductSubCategoryName = value; } }
    public string? AccountingAccountGroupCode { get => ((Product)BindingContext)?.AccountingAccountGroupCode; set { ((Product)BindingContext!).AccountingAccountGroupCode = value; } }
    public string AccountingAccountGroupCode1 { get => ((Product)BindingContext)?.AccountingAccountGroupCode; set { ((Product)BindingContext!).AccountingAccountGroupCode = value; } }
    /// <summary>
    /// Reads false unless the product's value compares equal to true. Unlike the ?. getters above,
    /// it throws when BindingContext is null.
    /// </summary>
    public bool OffSales { get => ((Product)BindingContext).OffSales == true; set => ((Product)BindingContext!).OffSales = value; }
    public bool IsActive { get => ((Product)BindingContext).IsActive == true; set => ((Product)BindingContext!).IsActive = value; }

    public string BackColor { get => ((Product)BindingContext).BackColor; set => ((Product)BindingContext!).BackColor = value; }
    public string ForeColor { get => ((Product)BindingContext).ForeColor; set => ((Product)BindingContext!).ForeColor = value; }
    public int? AffectedLevel { get => ((Product)BindingContext)?.AffectedLevel; set { ((Product)BindingContext!).AffectedLevel = value; } }
    public int? HearthLevel { get => ((Product)BindingContext)?.AffectedLevel; set { ((Product)BindingContext!).AffectedLevel = value; } }
    public EPrintLocation PrintLocations { get => ((Product)BindingContext).PrintLocations; set => ((Product)BindingContext!).PrintLocations = value; }
    public bool IsSendStatusToReady { get => ((Product)BindingContext).IsSendStatusToReady; set => ((Product)BindingContext!).IsSendStatusToReady = value; }
    public bool PrintProductVoucher { get => ((Product)BindingContext).PrintProductVoucher == true; set => ((Product)BindingContext!).PrintProductVoucher = value; }
    /// <summary>
    /// Uses the same pattern as Name: the getter tolerates a missing context and the setter does
    /// not.
    /// </summary>
    public decimal? Duration { get => ((Product)BindingContext)?.Duration; set { ((Product)BindingContext!).Duration = value; } }
    public bool IsSideDishRequired { get => ((Product)BindingContext).IsSideDishRequired; set => ((Product)BindingContext!).IsSideDishRequired = value; }
    public bool IsSetRequired { get => ((Product)BindingContext).IsSetRequired; set => ((Product)BindingContext!).IsSetRequired = value; }
    public bool IsCompositionRequired { get => ((Product)BindingContext).IsCompositionRequired; set => ((Product)BindingContext!).IsCompositionRequired = value; }
    public bool IsModifierRequired { get => ((Product)BindingContext).IsModifierRequired; set => ((Product)BindingContext!).IsModifierRequired = value; }
    public bool IsReadBalanceRequired { get => ((Product)BindingContext).IsReadBalanceRequired; set => ((Product)BindingContext!).IsReadBalanceRequired = value; }
    public bool IsAttachedProduct { get => ((Product)BindingContext).IsAttachedProduct; set => ((Product)BindingContext!).IsAttachedProduct = value; }
    public bool IsConfigurationRequired { get => ((Product)BindingContext).IsConfigurationRequired; set => ((Product)BindingContext!).IsConfigurationRequired = value; }
    /// <summary>
    /// Codes are stored exactly as given, and nothing here trims or validates them.
    /// </summary>
    public string InternalCode { get => ((Product)BindingContext).InternalCode; set => ((Product)BindingContext!).InternalCode = value; }
    public string BarCode { get => ((Product)BindingContext).BarCode; set => ((Product)BindingContext!).BarCode = value; }
    public decimal? UnitCostPriceTaxExcluding { get => ((Product)BindingContext)?.UnitCostPriceTaxExcluding; set { ((Product)BindingContext!).UnitCostPriceTaxExcluding = value; } }
    public double? TaxRate { get => ((Product)BindingContext).TaxRate; set => ((Product)BindingContext!).TaxRate = value; }
    /// <summary>
    /// Read-only and recomputed on every read as the sell price minus the tax-excluded price; for
    /// example, 12.00 and 10.00 give 2.00. It is null when BindingContext is null, and the lifted
    /// decimal subtraction also yields null if either operand is null.
    /// </summary>
    public decimal? TaxAmount { get => ((Product)BindingContext)?.StandardUnitSellPrice - ((Product)BindingContext)?.StandardUnitSellPriceTaxExcluding; }
    /// <summary>
    /// The type is non-nullable, so the getter throws when BindingContext is null instead of
    /// returning null.
    /// </summary>
    public decimal StandardUnitSellPrice { get => ((Product)BindingContext).StandardUnitSellPrice; set => ((Product)BindingContext!).StandardUnitSellPrice = value; }
}
