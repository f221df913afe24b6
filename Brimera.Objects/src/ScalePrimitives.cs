/// <summary>
/// Statics Class
/// Default implementation that contains basic primitives
/// Using this default implementation to centralize data across multiple modules
/// Instance should be assigned to a derived class instance (child Instance) at module initialization
/// </summary>
using System;

/// <summary>
/// Supplies fixed display durations and text formats; ScalePrimitives.Instance starts as one of
/// these and can be replaced by assigning another IScalePrimitives.
/// </summary>
public class DefaultScalePrimitives : IScalePrimitives
{
    public int GetTareDisplayDurationInMs()
    {
        return 2500;
    }
    
    public int GetWeightDisplayDurationInMs()
    {
        return 3000;
    }
    
    public string GetManualWeightSymbol()
    {
        return "M";
    }
    
    public string GetDisplayUnitPricePerUnitCode(decimal unitPrice, string currencySymbol, string unitCode, bool isTaxEcluding = false)
    {
        // Prices use two decimals in the current culture: unitPrice 3.5 with € and kg gives
        // 3.50€/kg, or 3.50€ HT/kg when tax-excluding.
        var unitPriceDisplay = isTaxEcluding ? $"{unitPrice:0.00}{currencySymbol} HT" : $"{unitPrice:0.00}{currencySymbol}";
        if (!string.IsNullOrEmpty(unitCode)) { unitPriceDisplay += $"/{unitCode}"; }
        return unitPriceDisplay;
    }
    
    public string GetDisplayQty(double qty, bool isManualWeight)
    {
        // Quantities keep three decimals, so 1.5 shows as 1.500, or M1.500 for a manual weight.
        var qtyDisplay = qty.ToString( "0.000" );
        if(isManualWeight)
        {
            qtyDisplay = GetManualWeightSymbol() + qtyDisplay;
        }
        return qtyDisplay;
    }
    
    public string GetDisplayQtyPerUnitCode(double qty, string unitCode , bool isManualWeight)
    {   
        var priceDisplay = GetDisplayQty(qty , isManualWeight);
        if (!string.IsNullOrEmpty(unitCode)) { priceDisplay += unitCode; }
        return priceDisplay;
    }
    
    public string GetDisplayQtyPerUnitCodeForCustomerDisplay(double qty, string unitCode, bool isManualWeight)
    {
        var priceDisplay = GetDisplayQty(qty , isManualWeight);
        if (!string.IsNullOrEmpty(unitCode)) { priceDisplay += unitCode; }
        return priceDisplay;
    }
    
    public string GetDisplayQtyPerUnitPricePerUnitCode(double qty, decimal unitPrice, string currencySymbol, string unitCode , bool isManualWeight)
    {
        // Callers get null, not text, when no unit code is given.
        if (string.IsNullOrEmpty(unitCode)) { return null; }
        var priceDisplay = GetDisplayQty(qty , isManualWeight);
        string manualWeightSymbol = string.Empty;
        if(isManualWeight)
        {
            manualWeightSymbol = GetManualWeightSymbol();
        }
        
        // The price is right-aligned in eight characters, so 3.5 becomes four spaces then 3.50;
        // without manual weight the line starts with a space.
        string unitPriceDisplay = unitPrice.ToString("0.00").PadLeft(8);
        
        return $"{manualWeightSymbol} {priceDisplay}{unitCode} X {unitPriceDisplay}{currencySymbol}/{unitCode}";
    }
    
    public string GetDisplayTareInfo(double qty, decimal unitPrice, string currencySymbol, string unitCode, int? tareInG)
    {
        if ((string.IsNullOrEmpty(unitCode)) || (!tareInG.HasValue) || (tareInG.Value == 0)) { return null; }
        // Grams become kilograms as a decimal, so 20 g gives 0.02.
        decimal tareInkg = tareInG.Value / (decimal)1000;
        
        decimal priceBeforeTare = Math.Round(((decimal)qty *unitPrice) , 2, MidpointRounding.AwayFromZero);
        // Tare is added to the quantity and both prices are rounded half away from zero: qty 0.5,
        // price 10, tare 20 g gives 5.00 and 5.20, a difference of -0.20.
        decimal priceAfterTare = Math.Round((((decimal)qty + tareInkg) * unitPrice), 2, MidpointRounding.AwayFromZero);
        decimal priceDifference = priceBeforeTare - priceAfterTare; // This will be negative or 0
        
        return $"Tare {tareInkg}{unitCode} X {unitPrice:0.00}{currencySymbol}/{unitCode} {priceDifference}{currencySymbol}";
    }
    
    public string GetDisplayTare(int? tareInG, string unitCode)
    {
        // Returns null when the unit is empty or the tare is absent or zero.
        if ((string.IsNullOrEmpty(unitCode)) || (!tareInG.HasValue) || (tareInG.Value == 0)) { return null; }
        decimal tareInkg = tareInG.Value / (decimal)1000;
        return $"Tare {tareInkg}{unitCode}";
    }
    
}

public static class ScalePrimitives
{
    /// <summary>
    /// Shared across modules through this static field; the default instance is used until another
    /// one is assigned.
    /// </summary>
    public static IScalePrimitives Instance = new DefaultScalePrimitives();
}
