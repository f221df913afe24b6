/*
 * Keeps an SmtpConfig in the TechConfig string of a SystemConfigurationState. The first read
 * parses and caches it, falling back to defaults. Synchronize writes it back and clears OpeConfig.
 */
namespace Brimera.Objects
{
    public class SmtpConfigurationStateManager : SystemConfigurationStateManager
    {
        private SmtpConfig _SmtpConfig;

        public SmtpConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = this.SmtpConfig.ToString();
            this.SystemConfigurationState.OpeConfig = null;
        }

        public SmtpConfig SmtpConfig
        {
            get
            {
                if (_SmtpConfig == null)
                {
                    SmtpConfig smtpConfig = !string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig)
                        ? SmtpConfig.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (smtpConfig == null)
                    {
                        smtpConfig = new SmtpConfig();
                    }
                    _SmtpConfig = smtpConfig;
                }
                return _SmtpConfig;
            }
        }

        public override string Info
        {
            get
            {
                // Unlike the other managers shown, Info ignores IsActive and always returns text.
                // It shows the custom sender address when IsCustomSmtp is set, and otherwise a
                // fixed service address.
                if (this.SmtpConfig.IsCustomSmtp)
                {
                    return string.Format("COMPTE : {0}", this.SmtpConfig.CustomSmtpEmail);
                }
                return string.Format("COMPTE : {0}", "noreply@pos-mailer.example");
            }
        }
    }
}
