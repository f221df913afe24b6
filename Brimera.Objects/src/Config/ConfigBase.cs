/*
 * Abstract base for configuration objects that adds a settable ConfigName string to BaseObject.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects.Config
{
    [DataContract]
    public abstract class ConfigBase : BaseObject
    {

        public ConfigBase()
        {
        }

        public string ConfigName { get; set; }
    }
}
