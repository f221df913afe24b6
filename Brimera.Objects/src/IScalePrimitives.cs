/// <summary>
/// Provides methods for working with primitive scale data and display formatting.
/// </summary>
public interface IScalePrimitives
{
    /// <summary>
    /// Gets the duration, in milliseconds, for which the tare value is displayed on the scale.
    /// </summary>
    int GetTareDisplayDurationInMs();

    /// <summary>
    /// Gets the duration, in milliseconds, for which the current weight is displayed.
    /// </summary>
    int GetWeightDisplayDurationInMs();

    /// <summary>
    /// Retrieves the symbol used to represent manual weight measurements.
    /// </summary>
    string GetManualWeightSymbol();

    /// <summary>
    /// Gets a display string for the unit price per unit code with the specified currency symbol.
    /// </summary>
    /// <param name="unitPrice">The unit price to display.</param>
    /// <param name="currencySymbol">The currency symbol to include in the display string.</param>
    /// <param name="unitCode">The code of the unit of measurement for the price display.</param>
    /// <param name="isTaxEcluding">true to indicate that the price excludes tax; otherwise, false.</param>
    string GetDisplayUnitPricePerUnitCode(decimal unitPrice, string currencySymbol, string unitCode, bool isTaxEcluding = false);

    /// <summary>
    /// Returns a display string for the specified quantity.
    /// </summary>
    /// <param name="qty">The quantity value to format for display.</param>
    /// <param name="isManualWeight">Whether the quantity represents a manual weight entry.</param>
    string GetDisplayQty(double qty, bool isManualWeight);

    /// <summary>
    /// Returns a display string for the specified quantity and unit code on a customer display.
    /// </summary>
    /// <param name="qty">The quantity value to format for display.</param>
    /// <param name="unitCode">The code of the unit of measurement for the quantity.</param>
    /// <param name="isManualWeight">Whether the quantity is a manual weight entry.</param>
    string GetDisplayQtyPerUnitCodeForCustomerDisplay(double qty, string unitCode, bool isManualWeight);

    /// <summary>
    /// Returns a display string for the specified quantity and unit code.
    /// </summary>
    /// <param name="qty">The quantity value to format for display.</param>
    /// <param name="unitCode">The unit code used to interpret the quantity.</param>
    /// <param name="isManualWeight">Whether the quantity is a manually entered weight.</param>
    string GetDisplayQtyPerUnitCode(double qty, string unitCode, bool isManualWeight);

    /// <summary>
    /// Returns a display string for the quantity, unit price and currency.
    /// </summary>
    /// <param name="qty">The quantity value to display.</param>
    /// <param name="unitPrice">The price per unit for the specified quantity.</param>
    /// <param name="currencySymbol">The symbol of the currency to use in the display.</param>
    /// <param name="unitCode">The code of the unit of measurement for the quantity.</param>
    /// <param name="isManualWeight">Whether the quantity is based on a manual weight measurement.</param>
    string GetDisplayQtyPerUnitPricePerUnitCode(double qty, decimal unitPrice, string currencySymbol, string unitCode, bool isManualWeight);

    /// <summary>
    /// Returns a display string for the quantity, unit price, currency symbol, unit code and tare information.
    /// </summary>
    /// <param name="qty">The quantity value to display.</param>
    /// <param name="unitPrice">The price per unit.</param>
    /// <param name="currencySymbol">The symbol of the currency to use in the display.</param>
    /// <param name="unitCode">The code of the unit of measurement for the quantity.</param>
    /// <param name="tareInG">The tare weight in grams, or null when there is none.</param>
    string GetDisplayTareInfo(double qty, decimal unitPrice, string currencySymbol, string unitCode, int? tareInG);

    /// <summary>
    /// Returns a display string for the tare weight in grams for the specified unit code.
    /// </summary>
    /// <param name="tareInG">The tare weight in grams to display, or null when unspecified.</param>
    /// <param name="unitCode">The code of the unit of measurement to use for formatting the tare weight.</param>
    string GetDisplayTare(int? tareInG, string unitCode);
}
