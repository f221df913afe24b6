/*
 * Action taken on closing in print preparation: none, archive or transfer (0 to 2).
 */
namespace Brimera.Objects;

public enum EPrintPreparationClosingAction
{
    None = 0,
    Archive = 1,
    Transfer = 2,
}
