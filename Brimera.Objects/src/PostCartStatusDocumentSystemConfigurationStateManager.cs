/*
 * Keeps the PostActions being edited for one SystemConfigurationState. The property parses
 * OpeConfig on first read, or creates a new instance when the text is empty or parsing gives null,
 * and caches the result. Synchronize writes its text back and clears TechConfig.
 */
namespace Brimera.Objects
{
    public class PostCartStatusDocumentSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public override string Info => null;

        private PostActions _PostActions;

        public PostCartStatusDocumentSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            // Reading the property here means an empty OpeConfig is replaced by a new PostActions'
            // text.
            SystemConfigurationState.OpeConfig = PostActions.ToString();
        }
        public void CancelChanges()
        {
            _PostActions = null;
        }
        public PostActions PostActions
        {
            get
            {
                if (_PostActions == null)
                {
                    _PostActions = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? Brimera.Objects.PostActions.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (_PostActions == null)
                    {
                        _PostActions = new PostActions();
                    }
                }
                return _PostActions;
            }
        }
    }
}
