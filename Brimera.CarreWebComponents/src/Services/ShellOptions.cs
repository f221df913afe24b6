/*
 * Settings holder whose ShowStatusBar flag defaults to true.
 */
namespace Brimera.CarreWebComponents.Services;

public sealed class ShellOptions
{
    public bool ShowStatusBar { get; set; } = true;
}
