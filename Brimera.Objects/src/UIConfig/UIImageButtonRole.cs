/*
 * Named roles an image button can take, with None as the zero default.
 */
using Newtonsoft.Json;
using Brimera.Common;

namespace Brimera.Objects.UIConfig
{
    public enum UIImageButtonRole
    {
        None,
        Primary,
        Secondary,
        Success,
        Danger,
        Warning,
        Info,
        Background,
        Surface
    }
}
