/*
 * Planification alert options: Disable is 0 and the default, Warn is 1 and NoAlert is 2.
 */
namespace Brimera.Objects;

public enum EPlanificationAlertOption
{
    Disable,
    Warn,
    NoAlert
}
