/*
 * Empty marker type that keys the customer labels' string localizer.
 */
namespace Brimera.CarreWebComponents.BackOffice.Customers.Resources;

public sealed class CustomersText;
