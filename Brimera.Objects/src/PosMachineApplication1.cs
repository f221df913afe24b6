/*
 * Turns a stored int into one bool switch per application, so a view can tick each application on
 * or off. Reading a switch tests its bit, and writing it sets or clears that bit and raises a
 * change notice for that switch. PosMachineProfil listens for these notices and copies the new int
 * back into its own serialized value.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// The applications a machine (or machine profile) may open, one switch per
    /// EPosMachineApplication1 bit, over the stored int PosMachineApplications1Value.
    /// </summary>
    public class PosMachineApplication1 : BaseObject
    {
        public PosMachineApplication1(int value)
        {
            PosMachineApplications1Value = value;
        }

        /// <summary>
        /// This is written only by the constructor and by Set, and Set's notice names the switch
        /// rather than this property.
        /// </summary>
        public int PosMachineApplications1Value { get; private set; }

        /// <summary>
        /// True only when all of app's bits are set, so a flag made of several bits counts as on
        /// only if every one of them is on.
        /// </summary>
        private bool Get(EPosMachineApplication1 app) => ((EPosMachineApplication1)PosMachineApplications1Value & app) == app;

        private void Set(EPosMachineApplication1 app, bool value, string propertyName)
        {
            // Clears with the complement of app, which leaves the other applications' bits as they
            // are.
            int newValue = value ? PosMachineApplications1Value | (int)app : PosMachineApplications1Value & ~(int)app;
            // Setting a switch to the state it already has changes nothing and raises no notice.
            if (newValue != PosMachineApplications1Value)
            {
                PosMachineApplications1Value = newValue;
                NotifyPropertyChanged(propertyName);
            }
        }

        public bool PosApp { get => Get(EPosMachineApplication1.PosApp); set => Set(EPosMachineApplication1.PosApp, value, nameof(PosApp)); }
        public bool UserAdminApp { get => Get(EPosMachineApplication1.UserAdminApp); set => Set(EPosMachineApplication1.UserAdminApp, value, nameof(UserAdminApp)); }
        public bool ProductAdminApp { get => Get(EPosMachineApplication1.ProductAdminApp); set => Set(EPosMachineApplication1.ProductAdminApp, value, nameof(ProductAdminApp)); }
        public bool CustomerManagementApp { get => Get(EPosMachineApplication1.CustomerManagementApp); set => Set(EPosMachineApplication1.CustomerManagementApp, value, nameof(CustomerManagementApp)); }
        public bool DevelopperApp { get => Get(EPosMachineApplication1.DevelopperApp); set => Set(EPosMachineApplication1.DevelopperApp, value, nameof(DevelopperApp)); }
        public bool CashCounterApp { get => Get(EPosMachineApplication1.CashCounterApp); set => Set(EPosMachineApplication1.CashCounterApp, value, nameof(CashCounterApp)); }
    }
}
