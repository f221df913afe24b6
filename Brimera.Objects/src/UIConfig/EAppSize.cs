/*
 * Application sizes numbered 1 to 3, each with a matching description; the default value 0 names
 * no member.
 */
using System.ComponentModel;

namespace Brimera.Objects.UIConfig
{
    public enum EAppSize
    {
        [Description("Small")] Small = 1,
        [Description("Medium")] Medium = 2,
        [Description("Large")] Large = 3
    };
}
