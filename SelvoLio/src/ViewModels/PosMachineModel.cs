/*
 * Wraps a POS machine with its profile and the two licence readers built from its keys. It also
 * holds a selection flag and a label that marks the machine acting as server.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Licences;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class PosMachineModel:ObservableObject
    {
        [ObservableProperty]
        private PosMachine _PosMachine;
        [ObservableProperty]
        private LicenceReader _LicenceReader;
        [ObservableProperty]
        private LicenceReader _LicenceReaderExtension;
        [ObservableProperty]
        private PosMachineProfil _PosMachineProfil;
        [ObservableProperty]
        private bool _IsSelected;
        /// <summary>
        /// The initial value is the server's machine name, used only for the comparison in the
        /// constructor.
        /// </summary>
        [ObservableProperty]
        private string _ServerMachineName = BusinessContext.Current.ServerMachineName;

        public PosMachineModel(PosMachine posMachine, PosMachineProfil posMachineProfil)
        {
            _PosMachine = posMachine;
            _PosMachineProfil = posMachineProfil;
            // A profile without a name takes the machine's name, and this writes into the profile
            // object passed in.
            if (posMachineProfil.Name == null)
            {
                _PosMachineProfil.Name = posMachine.Name;
            }

            _LicenceReader = new LicenceReader(posMachine.LicenceKey);
            _LicenceReaderExtension = new LicenceReader(posMachine.LicenceKeyExtension);

            IsMachineServer();
        }

        /// <summary>
        /// For example, with server name "POS1", a machine named "POS1" gets "(Serveur)" and any
        /// other gets an empty string. The field then holds this label and no longer the server
        /// name.
        /// </summary>
        private void IsMachineServer()
        {
            if (PosMachine.Name == ServerMachineName)
            {
                ServerMachineName = "(Serveur)";
            }
            else
            {
                ServerMachineName = string.Empty;
            }
        }
    }
}
