/*
 * Holds the access settings for point-of-sale functions as observable data-contract properties,
 * turned to and from JSON through ObjectHelper. Each guarded action pairs an IsXSecured flag with,
 * for many actions, a code string and an int check field. That check field's enum wrapper and
 * IsXCodeCheck flag are computed from it rather than stored. Every setter stores its value and
 * raises NotifyPropertyChanged only when the value differs, and the int check setters also
 * announce their derived properties, so bound views refresh together. Deserialize falls back to a
 * fresh default instance on null or empty JSON, and ToString returns the same JSON as Serialize.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class FunctionSecurityOptions : BaseObject
    {
        /// <summary>
        /// Static readonly, so one value is shared by all instances; static members are not data
        /// members, so it never travels in the serialized JSON.
        /// </summary>
        public static readonly string WarningReasonMessage = "CETTE ACTION SERA ENREGISTRÉE";

        /// <summary>
        /// The constructor leaves this flag and SecretKeyApi alone, so a new instance starts with
        /// false and null.
        /// </summary>
        private bool _UseSecretKeyApiSecurity;
        private string? _SecretKeyApi;

        // Open Drawer
        private bool _IsOpenDrawerSecured;
        /// <summary>
        /// Among the open-drawer fields only this code gets a value in the constructor; the secured
        /// flag starts false.
        /// </summary>
        private string _OpenDrawerCode;
        /// <summary>
        /// Check modes are kept as int rather than ESecurityCodeCheck, and each is read and written
        /// as the enum through its XCheckEnum wrapper. Field initializers run before the
        /// constructor body, so these are the modes a new instance starts with.
        /// </summary>
        private int _OpenDrawerCheck = (int)ESecurityCodeCheck.OpenDrawerCode;

        // End Service
        private bool _IsEndOfServiceSecured;
        /// <summary>
        /// Unlike most codes, this one is not set by the constructor, so it stays null until
        /// assigned or deserialized.
        /// </summary>
        private string _EndOfServiceCode;
        private int _EndOfServiceCheck = (int)ESecurityCodeCheck.EndOfServiceCode;

        // Admin
        private string _AdminCode;

        // Kiosk
        private string _KioskConfigCode;

        // Manager 
        private string _ManagerCode;

        //Discount
        private bool _IsDiscountSecured;
        /// <summary>
        /// Discount has a check mode here, but its code lives in DiscountCode, declared further
        /// down with SalesCode.
        /// </summary>
        private int _DiscountCheck = (int)ESecurityCodeCheck.DiscountCode;

        // ChangeQty
        private bool _IsChangeQtySecured;
        /// <summary>
        /// ChangeQty and ChangePreparingQty both start at BothSellerAndSupervisorCode. Unlike the
        /// other checks, they have no code field and no IsXCodeCheck flag.
        /// </summary>
        private int _ChangeQtyCheck = (int)ESecurityCodeCheck.BothSellerAndSupervisorCode;

        // ChangePreparingQty
        private bool _IsChangePreparingQtySecured;
        private int _ChangePreparingQtyCheck = (int)ESecurityCodeCheck.BothSellerAndSupervisorCode;

        private string _SalesCode;
        private string _DiscountCode;

        /// <summary>
        /// Nullable and left null by default. The setter's != handles null, so replacing null with
        /// a number, or a number with null, counts as a change and notifies.
        /// </summary>
        private int? _MaxNoteCount;


        // Print Note
        private string _PrintNoteCode;
        /// <summary>
        /// PrintNoteCode gets no constructor value and stays null, while this check already starts
        /// at PrintNoteCode.
        /// </summary>
        private int _PrintNoteCheck = (int)ESecurityCodeCheck.PrintNoteCode;

        // Cancel
        private bool _IsCancelSalesOrderSecured;
        private int _CancelSalesOrderCheck = (int)ESecurityCodeCheck.CancelCode;
        private string _CancelSalesOrderCode;

        // Proof
        private bool _IsProofSecured;
        private string _ProofCode;
        private int _ProofCheck = (int)ESecurityCodeCheck.ProofCode;
        /// <summary>
        /// Manual CB validation and cash automate refund are plain flags with no code or check
        /// mode.
        /// </summary>
        private bool _IsManualCBValidationSecured;

        private bool _IsCashAutomateRefundSecured;

        /// <summary>
        /// The explicit false equals the bool default. ShutdownCode is not set in the constructor
        /// and starts null.
        /// </summary>
        private bool _IsShutdownSecured = false;
        private int _ShutdownCheck = (int)ESecurityCodeCheck.ShutdownCode;
        private string _ShutdownCode;

        // Connection by Code
        private bool _IsConnectionByCodeEnabled = false;
        /// <summary>
        /// IsConnectionByCodeEnabled and IsOnlyPlanifiedUsersDiplayed are independent flags, both
        /// off until set.
        /// </summary>
        private bool _IsOnlyPlanifiedUsersDiplayed = false;

        // Point of sales from Note
        private bool _IsPointOfSalesFromNoteMaidSecured = false;
        private string _PointOfSalesFromNoteMaidCode;
        private bool _IsPointOfSalesFromNoteMaidVisible = false;
        /// <summary>
        /// IsAutoTransfert sits with the note-maid settings but is a standalone flag with no code
        /// or check.
        /// </summary>
        private bool _IsAutoTransfert = false;

        // QuitPrimaryApp
        private bool _QuitPrimaryApp = false;

        // FixPayment
        private bool _IsFixPaymentSecured = false;

        // Admin
        private bool _IsAdminFunctionSecured = false;
        private string _AdminFunctionCode;
        /// <summary>
        /// Starts at AdminCode, which is not the value IsAdminFunctionCodeCheck tests for
        /// (AdminFunctionCode). A new instance therefore reports IsAdminFunctionCodeCheck as false
        /// until the check is changed.
        /// </summary>
        private int _AdminFunctionCheck = (int)ESecurityCodeCheck.AdminCode;

        // Reasons
        private bool _UseWarningReason;
        /// <summary>
        /// Free and discount reasons start off, while the lost, negative and cancel reasons below
        /// start on through their initializers.
        /// </summary>
        private bool _IsReasonFreeUsed;
        private bool _IsReasonDiscountUsed;
        private bool _IsReasonLostUsed = true;
        private bool _IsReasonNegativeUsed = true;
        private bool _IsReasonCancelUsed = true;



        /// <summary>
        /// Null or empty JSON returns a new default instance, so that path always yields an object.
        /// Non-empty input goes to ObjectHelper.DeserializeObject with the flag true, and malformed
        /// input is handled there.
        /// </summary>
        public static FunctionSecurityOptions Deserialize(string optionsInJson)
        {
            if (!string.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<FunctionSecurityOptions>(optionsInJson, true);
            }

            return new FunctionSecurityOptions();
        }

        /// <summary>
        /// Counterpart of Deserialize, passing the same true flag. ToString calls this, so
        /// formatting or logging an instance yields this JSON.
        /// </summary>
        public static string Serialize(FunctionSecurityOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// Runs after the field initializers, so the check fields already hold their defaults here.
        /// Each code is assigned through its setter, which notifies because the field moves from
        /// null to a value. EndOfServiceCode, PrintNoteCode and ShutdownCode are not assigned and
        /// stay null.
        /// </summary>
        public FunctionSecurityOptions()
        {
            OpenDrawerCode = "789";
            // The discount code shares its constructor default with the open-drawer, admin,
            // cancel, proof and note-maid codes.
            DiscountCode = "789";
            AdminCode = "789";
            CancelSalesOrderCode = "789";
            ProofCode = "789";
            PointOfSalesFromNoteMaidCode = "789";
            // Empty rather than null: the setter sees a change from null and stores the empty
            // string.
            KioskConfigCode = "";
            SalesCode = "123";
            ManagerCode = "456";
            // This matches the field initializer, so the setter finds no difference and raises
            // nothing; QuitPrimaryApp = false below likewise matches the bool default.
            AdminFunctionCheck = (int)ESecurityCodeCheck.AdminCode;
            AdminFunctionCode = "0000";
            QuitPrimaryApp = false;
        }

        /// <summary>
        /// Every data-member setter follows this shape of compare, store, notify, so assigning the
        /// current value is a no-op that raises no event.
        /// </summary>
        [DataMember]
        public bool UseSecretKeyApiSecurity
        {
            get => _UseSecretKeyApiSecurity;
            set
            {
                if (_UseSecretKeyApiSecurity != value)
                {
                    _UseSecretKeyApiSecurity = value;
                    NotifyPropertyChanged(nameof(UseSecretKeyApiSecurity));
                }
            }
        }

        /// <summary>
        /// The JsonConverter attribute routes this property through SecretStringConverter whenever
        /// Newtonsoft.Json reads or writes it. Its JSON form is whatever that converter produces,
        /// not the plain string handling the other properties get.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string? SecretKeyApi
        {
            get => _SecretKeyApi;
            set
            {
                if (_SecretKeyApi != value)
                {
                    _SecretKeyApi = value;
                    NotifyPropertyChanged(nameof(SecretKeyApi));
                }
            }
        }

        /// <summary>
        /// The open-drawer code and check mode are stored and serialized whether this flag is on or
        /// off.
        /// </summary>
        [DataMember]
        public bool IsOpenDrawerSecured
        {
            get => _IsOpenDrawerSecured;
            set
            {
                if (_IsOpenDrawerSecured != value)
                {
                    _IsOpenDrawerSecured = value;
                    NotifyPropertyChanged(nameof(IsOpenDrawerSecured));
                }
            }
        }

        [DataMember]
        public string OpenDrawerCode
        {
            get => _OpenDrawerCode;
            set
            {
                if (_OpenDrawerCode != value)
                {
                    _OpenDrawerCode = value;
                    NotifyPropertyChanged(nameof(OpenDrawerCode));
                }
            }
        }

        /// <summary>
        /// The raw int form of the check mode, which is the form marked [DataMember]. A change also
        /// notifies OpenDrawerCheckEnum and IsOpenDrawerCodeCheck, since both are computed from
        /// this value and have no field of their own.
        /// </summary>
        [DataMember]
        public int OpenDrawerCheck
        {

            get => _OpenDrawerCheck;
            set
            {
                if (_OpenDrawerCheck != value)
                {
                    _OpenDrawerCheck = value;
                    NotifyPropertyChanged(nameof(OpenDrawerCheck));
                    NotifyPropertyChanged(nameof(OpenDrawerCheckEnum));
                    NotifyPropertyChanged(nameof(IsOpenDrawerCodeCheck));
                }
            }
        }

        /// <summary>
        /// Casts the stored int. An int with no matching ESecurityCodeCheck member casts without
        /// error and gives an unnamed enum value. The setter goes through OpenDrawerCheck, so the
        /// change test and all three notifications still apply.
        /// </summary>
        public ESecurityCodeCheck OpenDrawerCheckEnum
        {
            get => (ESecurityCodeCheck)OpenDrawerCheck;

            set => OpenDrawerCheck = (int)value;
        }

        /// <summary>
        /// True only when the mode is exactly OpenDrawerCode; any other mode, including an
        /// undefined int, gives false.
        /// </summary>
        public bool IsOpenDrawerCodeCheck
        {
            get => OpenDrawerCheckEnum == ESecurityCodeCheck.OpenDrawerCode;
        }

        [DataMember]
        public bool IsEndOfServiceSecured
        {
            get => _IsEndOfServiceSecured;
            set
            {
                if (_IsEndOfServiceSecured != value)
                {
                    _IsEndOfServiceSecured = value;
                    NotifyPropertyChanged(nameof(IsEndOfServiceSecured));
                }
            }
        }

        [DataMember]
        public string EndOfServiceCode
        {
            get => _EndOfServiceCode;
            set
            {
                if (_EndOfServiceCode != value)
                {
                    _EndOfServiceCode = value;
                    NotifyPropertyChanged(nameof(EndOfServiceCode));
                }
            }
        }

        /// <summary>
        /// Same pattern as OpenDrawerCheck: it notifies its enum wrapper and
        /// IsEndOfServiceCodeCheck along with itself.
        /// </summary>
        [DataMember]
        public int EndOfServiceCheck
        {

            get => _EndOfServiceCheck;
            set
            {
                if (_EndOfServiceCheck != value)
                {
                    _EndOfServiceCheck = value;
                    NotifyPropertyChanged(nameof(EndOfServiceCheck));
                    NotifyPropertyChanged(nameof(EndOfServiceCheckEnum));
                    NotifyPropertyChanged(nameof(IsEndOfServiceCodeCheck));
                }
            }
        }

        public ESecurityCodeCheck EndOfServiceCheckEnum
        {
            get => (ESecurityCodeCheck)EndOfServiceCheck;

            set => EndOfServiceCheck = (int)value;
        }

        public bool IsEndOfServiceCodeCheck
        {
            get => EndOfServiceCheckEnum == ESecurityCodeCheck.EndOfServiceCode;
        }


        [DataMember]
        public string AdminCode
        {
            get => _AdminCode;
            set
            {
                if (_AdminCode != value)
                {
                    _AdminCode = value;
                    NotifyPropertyChanged(nameof(AdminCode));
                }
            }
        }

        [DataMember]
        public string KioskConfigCode
        {
            get => _KioskConfigCode;
            set
            {
                if (_KioskConfigCode != value)
                {
                    _KioskConfigCode = value;
                    NotifyPropertyChanged(nameof(KioskConfigCode));
                }
            }
        }


        [DataMember]
        public string ManagerCode
        {
            get => _ManagerCode;
            set
            {
                if (_ManagerCode != value)
                {
                    _ManagerCode = value;
                    NotifyPropertyChanged(nameof(ManagerCode));
                }
            }
        }


        [DataMember]
        public bool IsDiscountSecured
        {
            get => _IsDiscountSecured;
            set
            {
                if (_IsDiscountSecured != value)
                {
                    _IsDiscountSecured = value;
                    NotifyPropertyChanged(nameof(IsDiscountSecured));
                }
            }
        }

        /// <summary>
        /// Notifies IsDiscountCodeCheck before DiscountCheckEnum, the reverse of the other check
        /// setters, so listeners see the flag update first.
        /// </summary>
        [DataMember]
        public int DiscountCheck
        {

            get => _DiscountCheck;
            set
            {
                if (_DiscountCheck != value)
                {
                    _DiscountCheck = value;
                    NotifyPropertyChanged(nameof(DiscountCheck));
                    NotifyPropertyChanged(nameof(IsDiscountCodeCheck));
                    NotifyPropertyChanged(nameof(DiscountCheckEnum));
                }
            }
        }

        /// <summary>
        /// Declared before its enum wrapper but computed the same way: true only for DiscountCode.
        /// </summary>
        public bool IsDiscountCodeCheck
        {
            get => DiscountCheckEnum == ESecurityCodeCheck.DiscountCode;
        }

        public ESecurityCodeCheck DiscountCheckEnum
        {
            get => (ESecurityCodeCheck)DiscountCheck;

            set => DiscountCheck = (int)value;
        }



        [DataMember]
        public bool IsChangeQtySecured
        {
            get => _IsChangeQtySecured;
            set
            {
                if (_IsChangeQtySecured != value)
                {
                    _IsChangeQtySecured = value;
                    NotifyPropertyChanged(nameof(IsChangeQtySecured));
                }
            }
        }

        /// <summary>
        /// Notifies only itself and ChangeQtyCheckEnum, because this action has no IsXCodeCheck
        /// flag.
        /// </summary>
        [DataMember]
        public int ChangeQtyCheck
        {

            get => _ChangeQtyCheck;
            set
            {
                if (_ChangeQtyCheck != value)
                {
                    _ChangeQtyCheck = value;
                    NotifyPropertyChanged(nameof(ChangeQtyCheck));
                    NotifyPropertyChanged(nameof(ChangeQtyCheckEnum));
                }
            }
        }

        public ESecurityCodeCheck ChangeQtyCheckEnum
        {
            get => (ESecurityCodeCheck)ChangeQtyCheck;

            set => ChangeQtyCheck = (int)value;
        }




        [DataMember]
        public bool IsChangePreparingQtySecured
        {
            get => _IsChangePreparingQtySecured;
            set
            {
                if (_IsChangePreparingQtySecured != value)
                {
                    _IsChangePreparingQtySecured = value;
                    NotifyPropertyChanged(nameof(IsChangePreparingQtySecured));
                }
            }
        }

        /// <summary>
        /// Like ChangeQtyCheck, it raises two notifications only.
        /// </summary>
        [DataMember]
        public int ChangePreparingQtyCheck
        {

            get => _ChangePreparingQtyCheck;
            set
            {
                if (_ChangePreparingQtyCheck != value)
                {
                    _ChangePreparingQtyCheck = value;
                    NotifyPropertyChanged(nameof(ChangePreparingQtyCheck));
                    NotifyPropertyChanged(nameof(ChangePreparingQtyCheckEnum));
                }
            }
        }

        public ESecurityCodeCheck ChangePreparingQtyCheckEnum
        {
            get => (ESecurityCodeCheck)ChangePreparingQtyCheck;

            set => ChangePreparingQtyCheck = (int)value;
        }

        [DataMember]
        public string SalesCode
        {
            get => _SalesCode;
            set
            {
                if (_SalesCode != value)
                {
                    _SalesCode = value;
                    NotifyPropertyChanged(nameof(SalesCode));
                }
            }
        }

        [DataMember]
        public string DiscountCode
        {
            get => _DiscountCode;
            set
            {
                if (_DiscountCode != value)
                {
                    _DiscountCode = value;
                    NotifyPropertyChanged(nameof(DiscountCode));
                }
            }
        }

        [DataMember]
        public int? MaxNoteCount
        {
            get => _MaxNoteCount;
            set
            {
                if (_MaxNoteCount != value)
                {
                    _MaxNoteCount = value;
                    NotifyPropertyChanged(nameof(MaxNoteCount));
                }
            }
        }

        [DataMember]
        public string PrintNoteCode
        {
            get => _PrintNoteCode;
            set
            {
                if (_PrintNoteCode != value)
                {
                    _PrintNoteCode = value;
                    NotifyPropertyChanged(nameof(PrintNoteCode));
                }
            }
        }

        /// <summary>
        /// A change also notifies PrintNoteCheckEnum and IsPrintNoteCodeCheck, both derived from
        /// this int.
        /// </summary>
        [DataMember]
        public int PrintNoteCheck
        {
            get => _PrintNoteCheck;

            set
            {
                if (_PrintNoteCheck != value)
                {
                    _PrintNoteCheck = value;
                    NotifyPropertyChanged(nameof(PrintNoteCheck));
                    NotifyPropertyChanged(nameof(PrintNoteCheckEnum));
                    NotifyPropertyChanged(nameof(IsPrintNoteCodeCheck));
                }
            }
        }

        public ESecurityCodeCheck PrintNoteCheckEnum
        {
            get => (ESecurityCodeCheck)PrintNoteCheck;

            set => PrintNoteCheck = (int)value;
        }

        public bool IsPrintNoteCodeCheck
        {
            get => PrintNoteCheckEnum == ESecurityCodeCheck.PrintNoteCode;
        }

        [DataMember]
        public bool IsCancelSalesOrderSecured
        {
            get => _IsCancelSalesOrderSecured;
            set
            {
                if (_IsCancelSalesOrderSecured != value)
                {
                    _IsCancelSalesOrderSecured = value;
                    NotifyPropertyChanged(nameof(IsCancelSalesOrderSecured));
                }
            }
        }

        /// <summary>
        /// The CancelCode default makes IsCancelSalesOrderCodeCheck true for a new instance.
        /// </summary>
        [DataMember]
        public int CancelSalesOrderCheck
        {

            get => _CancelSalesOrderCheck;
            set
            {
                if (_CancelSalesOrderCheck != value)
                {
                    _CancelSalesOrderCheck = value;
                    NotifyPropertyChanged(nameof(CancelSalesOrderCheck));
                    NotifyPropertyChanged(nameof(CancelSalesOrderCheckEnum));
                    NotifyPropertyChanged(nameof(IsCancelSalesOrderCodeCheck));
                }
            }
        }

        public ESecurityCodeCheck CancelSalesOrderCheckEnum
        {
            get => (ESecurityCodeCheck)CancelSalesOrderCheck;

            set => CancelSalesOrderCheck = (int)value;
        }

        public bool IsCancelSalesOrderCodeCheck
        {
            get => CancelSalesOrderCheckEnum == ESecurityCodeCheck.CancelCode;
        }



        [DataMember]
        public string CancelSalesOrderCode
        {
            get => _CancelSalesOrderCode;
            set
            {
                if (_CancelSalesOrderCode != value)
                {
                    _CancelSalesOrderCode = value;
                    NotifyPropertyChanged(nameof(CancelSalesOrderCode));
                }
            }
        }

        [DataMember]
        public bool IsProofSecured
        {
            get => _IsProofSecured;
            set
            {
                if (_IsProofSecured != value)
                {
                    _IsProofSecured = value;
                    NotifyPropertyChanged(nameof(IsProofSecured));
                }
            }
        }

        [DataMember]
        public string ProofCode
        {
            get => _ProofCode;
            set
            {
                if (_ProofCode != value)
                {
                    _ProofCode = value;
                    NotifyPropertyChanged(nameof(ProofCode));
                }
            }
        }

        /// <summary>
        /// The ProofCode default makes IsProofCodeCheck true for a new instance.
        /// </summary>
        [DataMember]
        public int ProofCheck
        {
            get => _ProofCheck;
            set
            {
                if (_ProofCheck != value)
                {
                    _ProofCheck = value;
                    NotifyPropertyChanged(nameof(ProofCheck));
                    NotifyPropertyChanged(nameof(ProofCheckEnum));
                    NotifyPropertyChanged(nameof(IsProofCodeCheck));
                }
            }
        }

        public ESecurityCodeCheck ProofCheckEnum
        {
            get => (ESecurityCodeCheck)ProofCheck;
            set => ProofCheck = (int)value;
        }

        public bool IsProofCodeCheck
        {
            get => ProofCheckEnum == ESecurityCodeCheck.ProofCode;
        }

        [DataMember]
        public bool IsManualCBValidationSecured
        {
            get => _IsManualCBValidationSecured;
            set
            {
                if (_IsManualCBValidationSecured != value)
                {
                    _IsManualCBValidationSecured = value;
                    NotifyPropertyChanged(nameof(IsManualCBValidationSecured));
                }
            }
        }

        [DataMember]
        public bool IsCashAutomateRefundSecured
        {
            get => _IsCashAutomateRefundSecured;
            set
            {
                if (_IsCashAutomateRefundSecured != value)
                {
                    _IsCashAutomateRefundSecured = value;
                    NotifyPropertyChanged(nameof(IsCashAutomateRefundSecured));
                }
            }
        }

        [DataMember]
        public bool IsShutdownSecured
        {
            get => _IsShutdownSecured;

            set
            {
                if (_IsShutdownSecured != value)
                {
                    _IsShutdownSecured = value;
                    NotifyPropertyChanged(nameof(IsShutdownSecured));
                }
            }
        }


        [DataMember]
        public string ShutdownCode
        {
            get => _ShutdownCode;
            set
            {
                if (_ShutdownCode != value)
                {
                    _ShutdownCode = value;
                    NotifyPropertyChanged(nameof(ShutdownCode));
                }
            }
        }

        /// <summary>
        /// The ShutdownCode default makes IsShutdownCodeCheck true at start, even though
        /// ShutdownCode itself is null.
        /// </summary>
        [DataMember]
        public int ShutdownCheck
        {
            get => _ShutdownCheck;

            set
            {
                if (_ShutdownCheck != value)
                {
                    _ShutdownCheck = value;
                    NotifyPropertyChanged(nameof(ShutdownCheck));
                    NotifyPropertyChanged(nameof(ShutdownCheckEnum));
                    NotifyPropertyChanged(nameof(IsShutdownCodeCheck));
                }
            }
        }

        public ESecurityCodeCheck ShutdownCheckEnum
        {
            get => (ESecurityCodeCheck)ShutdownCheck;

            set => ShutdownCheck = (int)value;
        }

        public bool IsShutdownCodeCheck
        {
            get => ShutdownCheckEnum == ESecurityCodeCheck.ShutdownCode;
        }

        [DataMember]
        public bool IsConnectionByCodeEnabled
        {
            get => _IsConnectionByCodeEnabled;

            set
            {
                if (_IsConnectionByCodeEnabled != value)
                {
                    _IsConnectionByCodeEnabled = value;
                    NotifyPropertyChanged(nameof(IsConnectionByCodeEnabled));
                }
            }
        }

        [DataMember]
        public bool IsOnlyPlanifiedUsersDiplayed
        {
            get => _IsOnlyPlanifiedUsersDiplayed;

            set
            {
                if (_IsOnlyPlanifiedUsersDiplayed != value)
                {
                    _IsOnlyPlanifiedUsersDiplayed = value;
                    NotifyPropertyChanged(nameof(IsOnlyPlanifiedUsersDiplayed));
                }
            }
        }

        /// <summary>
        /// Starts false, as does IsPointOfSalesFromNoteMaidVisible, while
        /// PointOfSalesFromNoteMaidCode gets a constructor default.
        /// </summary>
        [DataMember]
        public bool IsPointOfSalesFromNoteMaidSecured
        {
            get => _IsPointOfSalesFromNoteMaidSecured;

            set
            {
                if (_IsPointOfSalesFromNoteMaidSecured != value)
                {
                    _IsPointOfSalesFromNoteMaidSecured = value;
                    NotifyPropertyChanged(nameof(IsPointOfSalesFromNoteMaidSecured));
                }
            }
        }

        [DataMember]
        public string PointOfSalesFromNoteMaidCode
        {
            get => _PointOfSalesFromNoteMaidCode;
            set
            {
                if (_PointOfSalesFromNoteMaidCode != value)
                {
                    _PointOfSalesFromNoteMaidCode = value;
                    NotifyPropertyChanged(nameof(PointOfSalesFromNoteMaidCode));
                }
            }
        }


        [DataMember]
        public bool IsPointOfSalesFromNoteMaidVisible
        {
            get => _IsPointOfSalesFromNoteMaidVisible;

            set
            {
                if (_IsPointOfSalesFromNoteMaidVisible != value)
                {
                    _IsPointOfSalesFromNoteMaidVisible = value;
                    NotifyPropertyChanged(nameof(IsPointOfSalesFromNoteMaidVisible));
                }
            }
        }

        [DataMember]
        public bool IsAutoTransfert
        {
            get => _IsAutoTransfert;
            set
            {
                if (_IsAutoTransfert != value)
                {
                    _IsAutoTransfert = value;
                    NotifyPropertyChanged(nameof(IsAutoTransfert));
                }
            }
        }


        /// <summary>
        /// Set to false by both its initializer and the constructor, and both match the bool
        /// default.
        /// </summary>
        [DataMember]
        public bool QuitPrimaryApp
        {
            get => _QuitPrimaryApp;

            set
            {
                if (_QuitPrimaryApp != value)
                {
                    _QuitPrimaryApp = value;
                    NotifyPropertyChanged(nameof(QuitPrimaryApp));
                }
            }
        }


        [DataMember]
        public bool IsFixPaymentSecured
        {
            get => _IsFixPaymentSecured;

            set
            {
                if (_IsFixPaymentSecured != value)
                {
                    _IsFixPaymentSecured = value;
                    NotifyPropertyChanged(nameof(IsFixPaymentSecured));
                }
            }
        }



        [DataMember]
        public bool IsAdminFunctionSecured
        {
            get => _IsAdminFunctionSecured;

            set
            {
                if (_IsAdminFunctionSecured != value)
                {
                    _IsAdminFunctionSecured = value;
                    NotifyPropertyChanged(nameof(IsAdminFunctionSecured));
                }
            }
        }

        [DataMember]
        public string AdminFunctionCode
        {
            get => _AdminFunctionCode;
            set
            {
                if (_AdminFunctionCode != value)
                {
                    _AdminFunctionCode = value;
                    NotifyPropertyChanged(nameof(AdminFunctionCode));
                }
            }
        }


        /// <summary>
        /// Its enum wrapper and IsAdminFunctionCodeCheck are declared at the end of the class,
        /// after the reason flags, but are notified here like the other derived check properties.
        /// </summary>
        [DataMember]
        public int AdminFunctionCheck
        {
            get => _AdminFunctionCheck;

            set
            {
                if (_AdminFunctionCheck != value)
                {
                    _AdminFunctionCheck = value;
                    NotifyPropertyChanged(nameof(AdminFunctionCheck));
                    NotifyPropertyChanged(nameof(AdminFunctionCheckEnum));
                    NotifyPropertyChanged(nameof(IsAdminFunctionCodeCheck));
                }
            }
        }

        /// <summary>
        /// Only this flag is serialized; WarningReasonMessage is static and stays outside the
        /// contract.
        /// </summary>
        [DataMember]
        public bool UseWarningReason
        {
            get => _UseWarningReason;

            set
            {
                if (_UseWarningReason != value)
                {
                    _UseWarningReason = value;
                    NotifyPropertyChanged(nameof(UseWarningReason));
                }
            }
        }

        [DataMember]
        public bool IsReasonFreeUsed
        {
            get => _IsReasonFreeUsed;

            set
            {
                if (_IsReasonFreeUsed != value)
                {
                    _IsReasonFreeUsed = value;
                    NotifyPropertyChanged(nameof(IsReasonFreeUsed));
                }
            }
        }

        [DataMember]
        public bool IsReasonDiscountUsed
        {
            get => _IsReasonDiscountUsed;

            set
            {
                if (_IsReasonDiscountUsed != value)
                {
                    _IsReasonDiscountUsed = value;
                    NotifyPropertyChanged(nameof(IsReasonDiscountUsed));
                }
            }
        }

        /// <summary>
        /// Defaults to true through its field initializer, as do IsReasonNegativeUsed and
        /// IsReasonCancelUsed.
        /// </summary>
        [DataMember]
        public bool IsReasonLostUsed
        {
            get => _IsReasonLostUsed;

            set
            {
                if (_IsReasonLostUsed != value)
                {
                    _IsReasonLostUsed = value;
                    NotifyPropertyChanged(nameof(IsReasonLostUsed));
                }
            }
        }

        [DataMember]
        public bool IsReasonNegativeUsed
        {
            get => _IsReasonNegativeUsed;

            set
            {
                if (_IsReasonNegativeUsed != value)
                {
                    _IsReasonNegativeUsed = value;
                    NotifyPropertyChanged(nameof(IsReasonNegativeUsed));
                }
            }
        }

        [DataMember]
        public bool IsReasonCancelUsed
        {
            get => _IsReasonCancelUsed;

            set
            {
                if (_IsReasonCancelUsed != value)
                {
                    _IsReasonCancelUsed = value;
                    NotifyPropertyChanged(nameof(IsReasonCancelUsed));
                }
            }
        }


        public ESecurityCodeCheck AdminFunctionCheckEnum
        {
            get => (ESecurityCodeCheck)AdminFunctionCheck;

            set => AdminFunctionCheck = (int)value;
        }

        /// <summary>
        /// True only when AdminFunctionCheck equals AdminFunctionCode. With the AdminCode default,
        /// a new instance gives false.
        /// </summary>
        public bool IsAdminFunctionCodeCheck
        {
            get => AdminFunctionCheckEnum == ESecurityCodeCheck.AdminFunctionCode;
        }

        /// <summary>
        /// Formatting an instance as a string produces the full serialized JSON, the same text
        /// Serialize returns.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }


    }


}
