/*
 * Manages one preparation printer's configuration held in a SystemConfigurationState: the
 * connection in TechConfig and PrintToPreparationOptions in OpeConfig. Peripheric and Options are
 * loaded lazily and cached. Synchronize serializes them back, and CancelChanges drops the caches
 * so the next access re-reads the stored strings. The state's item code does double duty: it is
 * parsed into a PrintLocation and used to look up a display name. Info, Name and FullName all read
 * Peripheric, so touching any of them also loads it.
 */
using System;

namespace Brimera.Objects
{
    public class KitchenPrinterSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        PosComPeripheric _Peripheric = null;
        PrintToPreparationOptions _Options = null;

        public KitchenPrinterSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        /// <summary>
        /// Discards edits not yet synchronized: with both caches null, Peripheric and Options
        /// rebuild from TechConfig and OpeConfig as they were last written.
        /// </summary>
        public void CancelChanges()
        {
            _Peripheric = null;
            _Options = null;
        }

        public PosComPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    _Peripheric = (!string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) == true) ? PosComPeripheric.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (_Peripheric == null)
                    {
                        _Peripheric = new PosComPeripheric();
                        // A new peripheral is named after the SystemConfigurationItem for this
                        // state's code, so Name has text even before any name is stored.
                        _Peripheric.Name = SystemConfigurationItem.GetByCode(this.SystemConfigurationState.SystemConfigurationItemCode).Name;
                    }
                }

                return _Peripheric;
            }
        }

        public EPrintLocation PrintLocation
        {
            get
            {
                EPrintLocation printLocation = EPrintLocation.None;
                // Enum.TryParse matches member names case-sensitively and also accepts numeric
                // strings; a code that fits neither falls through to None.
                if(Enum.TryParse<EPrintLocation>(this.SystemConfigurationState.SystemConfigurationItemCode, out printLocation))
                {
                    return printLocation;
                }

                return EPrintLocation.None;
            }
        }

        public PrintToPreparationOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? PrintToPreparationOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new PrintToPreparationOptions();
                    }
                }

                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (IsActive)
                {
                    // The checks run in priority order: server printing wins over USB, USB wins
                    // over TCP/IP, and the serial port name is the fallback when no flag is set.
                    if (Peripheric.IsPrintedByServer)
                    {
                        return string.Format("IMPRESSION SERVEUR");
                    }

                    if (Peripheric.IsUSBPrinter)
                    {
                        return string.Format("ACTIVE USB : {0}", Peripheric.USBPrinterName);
                    }

                    if (Peripheric.IsTcpIpPeripheric)
                    {
                        return string.Format("ACTIVE A L'IP : {0}:{1}", Peripheric.Ip, Peripheric.TcpIpPort);
                    }
                    
                    return string.Format("ACTIVE SUR PORT : {0}", Peripheric.PortName);
                }
                return null;
            }
        }

        public string Name { 
            get 
            {
                if (!string.IsNullOrEmpty(Peripheric.Name))
                {
                    return Peripheric.Name;
                }

                return SystemConfigurationItem.GetByCode(this.SystemConfigurationState.SystemConfigurationItemCode).Name;
            }
        }

        public string Code
        {
            get
            {
                return this.SystemConfigurationState.SystemConfigurationItemCode;
            }
        }

        public string FullName
        {
            get {

                // This tests the stored peripheral name, not Name. For example, code "K1" with
                // peripheral name "Grill" gives "K1 - Grill", while an empty peripheral name gives
                // just "K1".
                if (!string.IsNullOrEmpty(Peripheric.Name))
                {
                    return string.Format("{0} - {1}", Code, Name);
                }

                return Code;
            }
        }
        
    }
}
