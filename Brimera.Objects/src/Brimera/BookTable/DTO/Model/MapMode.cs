/*
 * The map modes Simple, Advanced and Free, numbered 0 to 2.
 */
namespace Brimera.BookTable.DTO.Model
{
    public enum MapMode
    {
        Simple = 0,
        Advanced = 1,
        Free = 2
    }
}
