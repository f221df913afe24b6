/*
 * Filter for the notification panel; its default value 0 shows everything except direct claims.
 */
namespace Brimera.Objects;

public enum EPrintPreparationNotificationPanelMode
{
    AllExcludeDirectClaims = 0,
    All = 1,
    OnlyClaims = 2,
    OnlyOrders = 3,
}
