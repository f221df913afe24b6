/*
 * Holds the persisted record for one configuration item on one machine. The record is identified
 * by PosMachineId and SystemConfigurationItemCode and carries an activation status plus raw string
 * slots, TechConfig, OpeConfig and twelve OpeConfigExt fields, which the configuration managers
 * parse and rewrite. Only status changes raise property notifications; the string setters store
 * their values silently.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SystemConfigurationState : BaseObject
    {
        public readonly static string FilePrefix = "SCS_";

        /// <summary>
        /// Sets xModifiedDate to local now at construction; no setter in this class updates it
        /// afterwards.
        /// </summary>
        public SystemConfigurationState()
        {
            this.xModifiedDate = DateTime.Now;
        }

        #region public properties
        [DataMember]
        public Guid PosMachineId { get; set; }
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public string SystemConfigurationItemCode { get; set; }
        private ESystemConfigurationStateStatus _SystemConfigurationStatus;
        [DataMember]
        public ESystemConfigurationStateStatus SystemConfigurationStatus
        {
            get
            {
                return _SystemConfigurationStatus;
            }
            // Returns early when the value is unchanged. Otherwise it notifies both
            // SystemConfigurationStatus and IsActive, because IsActive is computed from the status
            // and bindings to it would not refresh otherwise.
            set
            {
                if (this._SystemConfigurationStatus == value)
                {
                    return;
                }
                this._SystemConfigurationStatus = value;
                this.NotifyPropertyChanged(nameof(SystemConfigurationStatus));
                this.NotifyPropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// Plain storage with no change notification. Managers cache what they parse from this
        /// value, so replacing it after a manager has read it is not seen by that manager.
        /// </summary>
        private string _TechConfig;
        [DataMember]
        public string TechConfig
        {
            get { return _TechConfig; }
            set
            {
                _TechConfig = value;
            }
        }

        private string _OpeConfig;
        [DataMember]
        public string OpeConfig
        {
            get { return _OpeConfig; }
            set
            {
                _OpeConfig = value;
            }
        }

        /// <summary>
        /// The OpeConfigExt slots store strings the same way as OpeConfig, without notification or
        /// validation.
        /// </summary>
        private string _OpeConfigExt1;
        [DataMember]
        public string OpeConfigExt1
        {
            get { return _OpeConfigExt1; }
            set
            {
                _OpeConfigExt1 = value;
            }
        }

        private string _OpeConfigExt2;
        [DataMember]
        public string OpeConfigExt2
        {
            get { return _OpeConfigExt2; }
            set
            {
                _OpeConfigExt2 = value;
            }
        }

        private string _OpeConfigExt3;
        [DataMember]
        public string OpeConfigExt3
        {
            get { return _OpeConfigExt3; }
            set
            {
                _OpeConfigExt3 = value;
            }
        }

        private string _OpeConfigExt4;
        [DataMember]
        public string OpeConfigExt4
        {
            get { return _OpeConfigExt4; }
            set
            {
                _OpeConfigExt4 = value;
            }
        }

        private string _OpeConfigExt5;
        [DataMember]
        public string OpeConfigExt5
        {
            get { return _OpeConfigExt5; }
            set
            {
                _OpeConfigExt5 = value;
            }
        }

        private string _OpeConfigExt6;
        [DataMember]
        public string OpeConfigExt6
        {
            get { return _OpeConfigExt6; }
            set
            {
                _OpeConfigExt6 = value;
            }
        }

        private string _OpeConfigExt7;
        [DataMember]
        public string OpeConfigExt7
        {
            get { return _OpeConfigExt7; }
            set
            {
                _OpeConfigExt7 = value;
            }
        }

        private string _OpeConfigExt8;
        [DataMember]
        public string OpeConfigExt8
        {
            get { return _OpeConfigExt8; }
            set
            {
                _OpeConfigExt8 = value;
            }
        }

        private string _OpeConfigExt9;
        [DataMember]
        public string OpeConfigExt9
        {
            get { return _OpeConfigExt9; }
            set
            {
                _OpeConfigExt9 = value;
            }
        }

        private string _OpeConfigExt10;
        [DataMember]
        public string OpeConfigExt10
        {
            get { return _OpeConfigExt10; }
            set
            {
                _OpeConfigExt10 = value;
            }
        }

        private string _OpeConfigExt11;
        [DataMember]
        public string OpeConfigExt11
        {
            get { return _OpeConfigExt11; }
            set
            {
                _OpeConfigExt11 = value;
            }
        }

        private string _OpeConfigExt12;
        [DataMember]
        public string OpeConfigExt12
        {
            get { return _OpeConfigExt12; }
            set
            {
                _OpeConfigExt12 = value;
            }
        }

        /// <summary>
        /// True only for Active. Setting false always stores NotActive, replacing whatever other
        /// status was there.
        /// </summary>
        public bool IsActive
        {
            get { return this.SystemConfigurationStatus == ESystemConfigurationStateStatus.Active; }
            set { this.SystemConfigurationStatus = value ? ESystemConfigurationStateStatus.Active : ESystemConfigurationStateStatus.NotActive; }
        }
        #endregion public properties

        /// <summary>
        /// Joins the Guid in its default hyphenated text form and the item code with a comma; a
        /// null item code leaves a trailing comma.
        /// </summary>
        public String GetUniqueId()
        {
            return String.Format("{0},{1}", this.PosMachineId, this.SystemConfigurationItemCode);
        }
    }
}
