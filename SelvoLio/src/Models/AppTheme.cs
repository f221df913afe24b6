/*
 * Six themes: light and dark variants of blue, green and purple.
 */
namespace SelvoLio.Models;

public enum AppTheme
{
    LightBlue,
    LightGreen,
    LightPurple,
    DarkBlue,
    DarkGreen,
    DarkPurple
}
