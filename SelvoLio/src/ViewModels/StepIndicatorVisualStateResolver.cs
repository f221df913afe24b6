/*
 * Chooses the background, border and text colors for one step indicator, active or inactive, from
 * configured colors, theme colors and fixed fallbacks.
 */
namespace SelvoLio.ViewModels;

internal readonly record struct StepIndicatorVisualState(
    string BackgroundColor,
    string BorderColor,
    string TextColor);

internal static class StepIndicatorVisualStateResolver
{
    public static StepIndicatorVisualState Resolve(
        bool isActive,
        string configuredBackColor,
        string configuredBorderColor,
        string configuredTextColor,
        string primaryColor,
        string onPrimaryColor,
        string onSurfaceColor)
    {
        // Each color takes the first non-empty value in its chain. The active text color ignores
        // configuredTextColor.
        string activeBackground = !string.IsNullOrEmpty(configuredBackColor)
            ? configuredBackColor
            : !string.IsNullOrEmpty(primaryColor) ? primaryColor : "#FF6200EE";

        string activeText = !string.IsNullOrEmpty(onPrimaryColor) ? onPrimaryColor : "#FFFFFFFF";

        string inactiveBackground = "Transparent";
        string inactiveText = !string.IsNullOrEmpty(configuredTextColor)
            ? configuredTextColor
            : !string.IsNullOrEmpty(onSurfaceColor) ? onSurfaceColor : "#FF1C1B1F";

        // The two borders rank the colors in opposite order. With primary "#A" and configured
        // border "#B", the active border is "#A" and the inactive one is "#B". If both are empty,
        // the active border copies activeBackground.
        string activeBorder = !string.IsNullOrEmpty(primaryColor)
            ? primaryColor
            : !string.IsNullOrEmpty(configuredBorderColor) ? configuredBorderColor : activeBackground;
        string inactiveBorder = !string.IsNullOrEmpty(configuredBorderColor)
            ? configuredBorderColor
            : !string.IsNullOrEmpty(onSurfaceColor) ? onSurfaceColor : "#FF1C1B1F";

        if (!isActive)
        {
            return new StepIndicatorVisualState(inactiveBackground, inactiveBorder, inactiveText);
        }

        return new StepIndicatorVisualState(activeBackground, activeBorder, activeText);
    }
}
