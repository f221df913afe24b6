/*
 * Holds, for five report kinds (Z, X, day, month and date), which sections to print. Each kind has
 * a serialized long of EZReportSection flags plus a lazily built ZReportSection that exposes those
 * flags as booleans. Editing a ZReportSection writes its Sections back into the matching
 * ...SectionsValue through a PropertyChanged handler, which is how edits reach the serialized
 * form, and SectionsOf picks the object for a report type. ZReportSection mixes With... bits,
 * which turn a section on, and Hide... bits, which turn it off, so a zero value turns the
 * Hide-controlled sections on and the With-controlled ones off.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ZReportConfig : BaseObject
    {
        /// <summary>
        /// Each report kind has a pair: the long that is serialized, and the ZReportSection view
        /// built from it on first access.
        /// </summary>
        private long _ZSectionsValue;
        private ZReportSection _ZSections;

        private long _XSectionsValue;
        private ZReportSection _XSections;

        private long _DaySectionsValue;
        private ZReportSection _DaySections;

        private long _MonthSectionsValue;
        private ZReportSection _MonthSections;

        private long _DateSectionsValue;
        private ZReportSection _DateSections;

        /// <summary>
        /// Empty or null input is the only path that seeds default sections.
        /// </summary>
        public static ZReportConfig Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<ZReportConfig>(dataInJson, false);
            // When the configuration is missing, every report kind starts with the lost, free and
            // discount sections on and e-reporting reconciliation hidden. Every other
            // Hide-controlled section, such as abort, e-reporting sales or deposits, stays shown
            // because its Hide bit is clear. Calling new ZReportConfig() directly skips this and
            // leaves all five values at 0.
            return new ZReportConfig() { XSectionsValue = (long)(EZReportSection.WithLostReport | EZReportSection.WithFreeReport | EZReportSection.WithDiscountReport | EZReportSection.HideEReportingReconciliation), ZSectionsValue = (long)(EZReportSection.WithLostReport | EZReportSection.WithFreeReport | EZReportSection.WithDiscountReport | EZReportSection.HideEReportingReconciliation), DaySectionsValue = (long)(EZReportSection.WithLostReport | EZReportSection.WithFreeReport | EZReportSection.WithDiscountReport | EZReportSection.HideEReportingReconciliation), MonthSectionsValue = (long)(EZReportSection.WithLostReport | EZReportSection.WithFreeReport | EZReportSection.WithDiscountReport | EZReportSection.HideEReportingReconciliation), DateSectionsValue = (long)(EZReportSection.WithLostReport | EZReportSection.WithFreeReport | EZReportSection.WithDiscountReport | EZReportSection.HideEReportingReconciliation) };
        }

        public static string Serialize(ZReportConfig data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }

        /// <summary>
        /// This long, not ZSections, is the serialized member, and it is the source that ZSections
        /// is built from.
        /// </summary>
        [DataMember]
        public long ZSectionsValue
        {
            get { return _ZSectionsValue; }
            set
            {
                if (_ZSectionsValue != value)
                {
                    _ZSectionsValue = value;
                    NotifyPropertyChanged("ZSectionsValue");
                }
            }
        }

        /// <summary>
        /// Unlike ZSectionsValue, this view is not a DataMember, and each ZReportConfig instance
        /// builds its own ZReportSection.
        /// </summary>
        public ZReportSection ZSections
        {
            get
            {
                // Built once from the current ZSectionsValue. A later direct assignment to
                // ZSectionsValue does not reach an already built ZSections, so the value has to be
                // set before this property is first read for the two to agree.
                if (_ZSections == null)
                {
                    _ZSections = new ZReportSection(ZSectionsValue);
                    // When a boolean setter on the section changes Sections, this handler copies
                    // the flags back into ZSectionsValue, which then raises its own notification.
                    // Notifications for the With... names are ignored, because every boolean
                    // setter changes Sections and so also raises Sections.
                    _ZSections.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "Sections")
                            ZSectionsValue = (int)ZSections.Sections;
                    };
                }
                return _ZSections;
            }
        }

        /// <summary>
        /// Serialized flags for the X report; its non-zero defaults come only from Deserialize.
        /// </summary>
        [DataMember]
        public long XSectionsValue
        {
            get { return _XSectionsValue; }
            set
            {
                if (_XSectionsValue != value)
                {
                    _XSectionsValue = value;
                    NotifyPropertyChanged("XSectionsValue");
                }
            }
        }

        public ZReportSection XSections
        {
            get
            {
                if (_XSections == null)
                {
                    // Same lazy build and write-back as ZSections, applied to the X report.
                    _XSections = new ZReportSection(XSectionsValue);
                    _XSections.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "Sections")
                            XSectionsValue = (int)XSections.Sections;
                    };
                }
                return _XSections;
            }
        }

        [DataMember]
        public long DaySectionsValue
        {
            get { return _DaySectionsValue; }
            set
            {
                if (_DaySectionsValue != value)
                {
                    _DaySectionsValue = value;
                    NotifyPropertyChanged("DaySectionsValue");
                }
            }
        }

        public ZReportSection DaySections
        {
            get
            {
                if (_DaySections == null)
                {
                    // Same lazy build and write-back as ZSections, applied to the day report.
                    _DaySections = new ZReportSection(DaySectionsValue);
                    _DaySections.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "Sections")
                            DaySectionsValue = (int)DaySections.Sections;
                    };
                }
                return _DaySections;
            }
        }

        [DataMember]
        public long MonthSectionsValue
        {
            get { return _MonthSectionsValue; }
            set
            {
                if (_MonthSectionsValue != value)
                {
                    _MonthSectionsValue = value;
                    NotifyPropertyChanged("MonthSectionsValue");
                }
            }
        }

        public ZReportSection MonthSections
        {
            get
            {
                if (_MonthSections == null)
                {
                    // The month view uses opt-in for the others section. It shows only when
                    // ShowOthersReport is set, so a value without that bit hides it, unlike the Z,
                    // X and day views.
                    _MonthSections = new ZReportSection(MonthSectionsValue) { OthersReportOptIn = true };
                    _MonthSections.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "Sections")
                            MonthSectionsValue = (int)MonthSections.Sections;
                    };
                }
                return _MonthSections;
            }
        }

        [DataMember]
        public long DateSectionsValue
        {
            get { return _DateSectionsValue; }
            set
            {
                if (_DateSectionsValue != value)
                {
                    _DateSectionsValue = value;
                    NotifyPropertyChanged("DateSectionsValue");
                }
            }
        }

        public ZReportSection DateSections
        {
            get
            {
                if (_DateSections == null)
                {
                    // The date view uses the same opt-in scheme for the others section as the
                    // month view.
                    _DateSections = new ZReportSection(DateSectionsValue) { OthersReportOptIn = true };
                    _DateSections.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "Sections")
                            DateSectionsValue = (int)DateSections.Sections;
                    };
                }
                return _DateSections;
            }
        }

        /// <summary>
        /// Maps a report type to its sections. EZReportType.Z, and any value not listed, falls to
        /// the default branch and gets ZSections.
        /// </summary>
        public ZReportSection SectionsOf(EZReportType zReportType)
        {
            switch (zReportType)
            {
                case EZReportType.X:
                    return XSections;
                case EZReportType.Day:
                    return DaySections;
                case EZReportType.Month:
                    return MonthSections;
                case EZReportType.Date:
                    return DateSections;
                default:
                    return ZSections;
            }
        }

        public override string ToString()
        {
            return Serialize(this);
        }
    }

    /// <summary>
    /// Boolean view over an EZReportSection flag set. Every boolean setter goes through the
    /// Sections setter, so a change raises Sections plus the listed derived names. An assignment
    /// that leaves the flags equal raises nothing.
    /// </summary>
    public class ZReportSection : BaseObject
    {
        public ZReportSection(long sectionsValue)
        {
            _Sections = (EZReportSection)(int)sectionsValue;
        }

        /// <summary>
        /// Backing store for all the booleans below, set either by the constructor or through the
        /// Sections setter.
        /// </summary>
        private EZReportSection _Sections;
        public EZReportSection Sections
        {
            get { return _Sections; }
            set
            {
                // Comparing first means setting a boolean to the state it already has raises no
                // events.
                if (_Sections != value)
                {
                    _Sections = value;
                    NotifyPropertyChanged("Sections");
                    // Every derived boolean reads from Sections, so their names are raised here
                    // for listeners bound to them.
                    NotifyPropertyChanged("WithSalesDetailPerNameReport");
                    NotifyPropertyChanged("WithDayPartReport");
                    NotifyPropertyChanged("WithPlatformReport");
                    NotifyPropertyChanged("WithLostReport");
                    NotifyPropertyChanged("WithDiscountReport");
                    NotifyPropertyChanged("WithFreeReport");
                    NotifyPropertyChanged("WithCashFundReport");
                    NotifyPropertyChanged("WithCashInCashControlPerPaymentTypeReport");
                    NotifyPropertyChanged("WithCashInPerPaymentTypeReport");
                    NotifyPropertyChanged("WithUserCashInReport");
                    NotifyPropertyChanged("WithSalesPerPosMachineReport");
                    NotifyPropertyChanged("WithAbortReport");
                    NotifyPropertyChanged("WithServiceRateReport");     
                    NotifyPropertyChanged("WithEReportingSales");
                    NotifyPropertyChanged("WithEReportingCollections");
                    NotifyPropertyChanged("WithEReportingCreditNotes");
                    NotifyPropertyChanged("WithEReportingOutstanding");
                    NotifyPropertyChanged("WithEReportingOrderBook");
                    NotifyPropertyChanged("WithEReportingReconciliation");
                    NotifyPropertyChanged("WithEReportingFlows");
                    NotifyPropertyChanged("WithDepositList");
                    NotifyPropertyChanged("WithSalesPerSalesTypeReport");
                    NotifyPropertyChanged("WithOthersReport");
                }
            }
        }
        public bool WithSalesPerPosMachineReport
        {
            get { return (Sections & EZReportSection.WithSalesPerPosMachineReport) == EZReportSection.WithSalesPerPosMachineReport; }
            // Setting true ORs the bit in. Setting false XORs it out only when the getter reports
            // it as set, since XOR on a clear bit would set it. For example, from
            // WithLostReport|WithSalesPerPosMachineReport, setting false leaves WithLostReport,
            // and setting false again changes nothing.
            set { if (value) Sections |= EZReportSection.WithSalesPerPosMachineReport; else if (WithSalesPerPosMachineReport) Sections ^= EZReportSection.WithSalesPerPosMachineReport; }
        }
        public bool WithSalesDetailPerNameReport
        {
            get { return (Sections & EZReportSection.WithSalesDetailPerNameReport) == EZReportSection.WithSalesDetailPerNameReport; }
            set { if (value) Sections |= EZReportSection.WithSalesDetailPerNameReport; else if (WithSalesDetailPerNameReport) Sections ^= EZReportSection.WithSalesDetailPerNameReport; }
        }
        public bool WithDayPartReport
        {
            get { return (Sections & EZReportSection.WithDayPartReport) == EZReportSection.WithDayPartReport; }
            set { if (value) Sections |= EZReportSection.WithDayPartReport; else if (WithDayPartReport) Sections ^= EZReportSection.WithDayPartReport; }
        }
        public bool WithPlatformReport
        {
            get { return (Sections & EZReportSection.WithPlatformReport) == EZReportSection.WithPlatformReport; }
            set { if (value) Sections |= EZReportSection.WithPlatformReport; else if (WithPlatformReport) Sections ^= EZReportSection.WithPlatformReport; }
        }
        public bool WithLostReport
        {
            get { return (Sections & EZReportSection.WithLostReport) == EZReportSection.WithLostReport; }
            set { if (value) Sections |= EZReportSection.WithLostReport; else if (WithLostReport) Sections ^= EZReportSection.WithLostReport; }
        }
        public bool WithDiscountReport
        {
            get { return (Sections & EZReportSection.WithDiscountReport) == EZReportSection.WithDiscountReport; }
            set { if (value) Sections |= EZReportSection.WithDiscountReport; else if (WithDiscountReport) Sections ^= EZReportSection.WithDiscountReport; }
        }
        public bool WithFreeReport
        {
            get { return (Sections & EZReportSection.WithFreeReport) == EZReportSection.WithFreeReport; }
            set { if (value) Sections |= EZReportSection.WithFreeReport; else if (WithFreeReport) Sections ^= EZReportSection.WithFreeReport; }
        }
        /// <summary>
        /// Inverted flag: the section shows while HideAbortReport is clear. Setting true clears the
        /// bit with AND NOT and setting false sets it with OR. Both operations give the same result
        /// when repeated, so no guard is needed.
        /// </summary>
        public bool WithAbortReport
        {
            get { return (Sections & EZReportSection.HideAbortReport) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideAbortReport; else Sections |= EZReportSection.HideAbortReport; }
        }
        public bool WithCashFundReport
        {
            get { return (Sections & EZReportSection.WithCashFundReport) == EZReportSection.WithCashFundReport; }
            set { if (value) Sections |= EZReportSection.WithCashFundReport; else if (WithCashFundReport) Sections ^= EZReportSection.WithCashFundReport; }
        }
        public bool WithCashInCashControlPerPaymentTypeReport
        {
            get { return (Sections & EZReportSection.WithCashInCashControlPerPaymentTypeReport) == EZReportSection.WithCashInCashControlPerPaymentTypeReport; }
            set { if (value) Sections |= EZReportSection.WithCashInCashControlPerPaymentTypeReport; else if (WithCashInCashControlPerPaymentTypeReport) Sections ^= EZReportSection.WithCashInCashControlPerPaymentTypeReport; }
        }
        public bool WithCashInPerPaymentTypeReport
        {
            get { return (Sections & EZReportSection.WithCashInPerPaymentTypeReport) == EZReportSection.WithCashInPerPaymentTypeReport; }
            set { if (value) Sections |= EZReportSection.WithCashInPerPaymentTypeReport; else if (WithCashInPerPaymentTypeReport) Sections ^= EZReportSection.WithCashInPerPaymentTypeReport; }
        }
        public bool WithTaxReport
        {
            get { return (Sections & EZReportSection.WithTaxReport) == EZReportSection.WithTaxReport; }
            set { if (value) Sections |= EZReportSection.WithTaxReport; else if (WithTaxReport) Sections ^= EZReportSection.WithTaxReport; }
        }
        public bool WithUserCashInReport
        {
            get { return (Sections & EZReportSection.WithUserCashInReport) == EZReportSection.WithUserCashInReport; }
            set { if (value) Sections |= EZReportSection.WithUserCashInReport; else if (WithUserCashInReport) Sections ^= EZReportSection.WithUserCashInReport; }
        }
        public bool WithServiceRateReport
        {
            get { return (Sections & EZReportSection.WithServiceRateReport) == EZReportSection.WithServiceRateReport; }
            set { if (value) Sections |= EZReportSection.WithServiceRateReport; else if (WithServiceRateReport) Sections ^= EZReportSection.WithServiceRateReport; }
        }
        /// <summary>
        /// The e-reporting, deposit list and sales-type views below use the same inverted scheme as
        /// WithAbortReport. Each is on while its Hide bit is clear, so a flag value of zero shows
        /// them all.
        /// </summary>
        public bool WithEReportingSales
        {
            get { return (Sections & EZReportSection.HideEReportingSales) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingSales; else Sections |= EZReportSection.HideEReportingSales; }
        }
        public bool WithEReportingCollections
        {
            get { return (Sections & EZReportSection.HideEReportingCollections) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingCollections; else Sections |= EZReportSection.HideEReportingCollections; }
        }
        public bool WithEReportingCreditNotes
        {
            get { return (Sections & EZReportSection.HideEReportingCreditNotes) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingCreditNotes; else Sections |= EZReportSection.HideEReportingCreditNotes; }
        }
        public bool WithEReportingOutstanding
        {
            get { return (Sections & EZReportSection.HideEReportingOutstanding) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingOutstanding; else Sections |= EZReportSection.HideEReportingOutstanding; }
        }
        public bool WithEReportingOrderBook
        {
            get { return (Sections & EZReportSection.HideEReportingOrderBook) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingOrderBook; else Sections |= EZReportSection.HideEReportingOrderBook; }
        }
        public bool WithEReportingReconciliation
        {
            get { return (Sections & EZReportSection.HideEReportingReconciliation) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingReconciliation; else Sections |= EZReportSection.HideEReportingReconciliation; }
        }
        public bool WithEReportingFlows
        {
            get { return (Sections & EZReportSection.HideEReportingFlows) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideEReportingFlows; else Sections |= EZReportSection.HideEReportingFlows; }
        }
        public bool WithDepositList
        {
            get { return (Sections & EZReportSection.HideDepositList) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideDepositList; else Sections |= EZReportSection.HideDepositList; }
        }
        public bool WithSalesPerSalesTypeReport
        {
            get { return (Sections & EZReportSection.HideSalesPerSalesType) == 0; }
            set { if (value) Sections &= ~EZReportSection.HideSalesPerSalesType; else Sections |= EZReportSection.HideSalesPerSalesType; }
        }
        /// <summary>
        /// Chooses which bit WithOthersReport uses, and ZReportConfig sets it to true only for the
        /// month and date views. It is not part of the flag value, so neither ToString nor the
        /// write-back to ZReportConfig carries it.
        /// </summary>
        public bool OthersReportOptIn { get; set; }
        public bool WithOthersReport
        {
            // With opt-in, the section shows only when ShowOthersReport is set; otherwise it shows
            // unless HideOthersReport is set. With Sections equal to zero, this is false for month
            // and date but true for Z, X and day.
            get { return OthersReportOptIn ? (Sections & EZReportSection.ShowOthersReport) != 0 : (Sections & EZReportSection.HideOthersReport) == 0; }
            set
            {
                // Only the bit of the active scheme is touched and the other bit keeps its value.
                // Switching OthersReportOptIn later therefore reads a bit this setter may never
                // have written.
                if (OthersReportOptIn)
                    Sections = value ? (Sections | EZReportSection.ShowOthersReport) : (Sections & ~EZReportSection.ShowOthersReport);
                else
                    Sections = value ? (Sections & ~EZReportSection.HideOthersReport) : (Sections | EZReportSection.HideOthersReport);
            }
        }

        public override string ToString()
        {
            // Writes the raw flag set as a decimal integer, not as enum names.
            return ((long)Sections).ToString();
        }
    }
}
