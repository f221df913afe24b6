/*
 * Empty type used as the IStringLocalizer type argument in FranchiseVatBlock.
 */
namespace Brimera.CarreWebComponents.BackOffice.Administration.Resources;

public sealed class AdministrationText {
}
