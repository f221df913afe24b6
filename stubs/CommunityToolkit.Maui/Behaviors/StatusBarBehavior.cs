// Stand-in for the CommunityToolkit.Maui package, which no registry here serves. There is no
// system status bar here: the behaviour keeps the colour and style a page asks for.
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Behaviors;

public class StatusBarBehavior : Behavior<Page>
{
    public Color StatusBarColor { get; set; }

    public StatusBarStyle StatusBarStyle { get; set; }
}
