/*
 * Pairs a mail-template settings object that has no data members of its own with a state manager
 * that keeps it in SystemConfigurationState.OpeConfig. The manager builds the object on first
 * access of Config and caches it. Synchronize writes it back and clears TechConfig, and
 * CancelChanges drops the cache so the next access re-reads the stored text.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class MailTemplateConfig : BaseObject
    {
        public static MailTemplateConfig Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson)
                ? new MailTemplateConfig()
                : ObjectHelper.DeserializeObject<MailTemplateConfig>(dataInJson)!;
        }

        public static string Serialize(MailTemplateConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        public override string ToString() => Serialize(this);

    }

    public class MailTemplateSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private MailTemplateConfig? _Config;

        public MailTemplateSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // TechConfig is set to null on every save, so anything stored there is erased by the
            // next Synchronize.
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        public MailTemplateConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty OpeConfig skips parsing, and a null result is replaced by a new
                    // instance.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                        ? null : MailTemplateConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                        _Config = new MailTemplateConfig();
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
