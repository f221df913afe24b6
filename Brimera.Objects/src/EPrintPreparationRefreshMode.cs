/*
 * How the preparation view refreshes: apply differences (0, the default) or replace everything.
 */
namespace Brimera.Objects;

public enum EPrintPreparationRefreshMode
{
    Diff = 0,
    Replace = 1
}
