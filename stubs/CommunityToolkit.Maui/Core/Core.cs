// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: the core types the
// app names (touch state, status bar style, drawing lines). Holds only what the app calls.
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Core;

public enum TouchState
{
    Normal,
    Pressed
}

public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent
}

/// <summary>A stroke drawn on a DrawingView.</summary>
public interface IDrawingLine
{
    ObservableCollection<PointF> Points { get; }
}

public class DrawingLineCompletedEventArgs : EventArgs
{
}
