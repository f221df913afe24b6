/*
 * Which of five table maps a sale is on; 0 means no table.
 */
namespace Brimera.Objects;

public enum ESalesLocationIndex
{
    NoTable = 0,
    Map1 = 1,
    Map2 = 2,
    Map3 = 3,
    Map4 = 4,
    Map5 = 5,
}
