/*
 * Registers the PM1603 module with the shared framework: the class constructor builds a
 * PM1603ConnectionMulti for the current thread's culture, gives it a PM1603ConnectionInfo and
 * stores it as the module's DeviceConnection. It then maps the byte history event codes declared
 * in HistoryRecordType to localized display names. Its overridden properties report the module's
 * name, description, assembly version, GUID, display accuracy and a fresh configuration component.
 * ConfigureParams holds the byte keys that PM1603ConnectionMulti casts incoming parameter numbers
 * to before passing them to PM1603Work.
 */
#region Using directives

using System;
using System.Reflection;
using System.Xml.Serialization;
using DALSANOShared;
using System.Threading;

#endregion

namespace Module_PM1603
{    
    /// <summary>
    /// Device history types
    /// </summary>
    public class HistoryRecordType
    {
        /// <summary>
        /// Codes are not contiguous and not in numeric order (END_OVERLOAD_RATE is 38, between
        /// OVERLOAD_RATE at 19 and ERROR at 39); each one is a key in the constructor's
        /// HistoryRecordTypes table, so a new code needs both a constant here and an entry there.
        /// </summary>
        public const byte DEVICE_RESET = 9;
        public const byte DOSEALARM1_EXCESS = 11;
        public const byte DOSEALARM2_EXCESS = 12;
        public const byte LOW_VOLTAGE = 17;
        public const byte OVERLOAD_RATE = 19;
        public const byte END_OVERLOAD_RATE = 38;
        public const byte RATEALARM1_EXCESS = 21;
        public const byte RATEALARM1_DESCENT = 22;
        public const byte RATEALARM2_EXCESS = 23;
        public const byte RATEALARM2_DESCENT = 24;
        public const byte RESET_DOSE = 25;
        public const byte RATEVALUE = 36;
        public const byte DOSEVALUE = 37;
        public const byte ERROR = 39;
    }

    /// <summary>
    /// Main module information
    /// </summary>
    class PM1603DeviceClass : ADeviceClass
    {
        /// <summary>
        /// Device name
        /// </summary>
        const string _name = "PM1603";

        /// <summary>
        /// GUID device class
        /// </summary>
        private static readonly Guid _guid = GET_GUID(_name);
        
        /// <summary>
        /// Initialization
        /// </summary>
        public PM1603DeviceClass()
        {
            //Create instance for multiple devices connection
            PM1603ConnectionMulti con = new PM1603ConnectionMulti(Thread.CurrentThread.CurrentCulture);
            
            //Set simultaneous work work module           
            con.ConnectionInfo = new PM1603ConnectionInfo();
            // The connection receives its ConnectionInfo before it is published as
            // DeviceConnection, so anything that reads DeviceConnection sees a fully set-up
            // object.
            this.DeviceConnection = con;
            
            //Fill device history types
            Module_PM1603.Properties.Resources.Culture = Thread.CurrentThread.CurrentCulture;

            // Each name is looked up with the current thread culture passed explicitly, so the
            // text is fixed in the language active when the module is constructed; a later culture
            // change does not rename these entries.
            this.HistoryRecordTypes.Add(HistoryRecordType.DEVICE_RESET, Module_PM1603.Properties.Resources.ResourceManager.GetString("DeviceReset", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.DOSEALARM1_EXCESS, Module_PM1603.Properties.Resources.ResourceManager.GetString("DoseAlarm1_Excess", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.DOSEALARM2_EXCESS, Module_PM1603.Properties.Resources.ResourceManager.GetString("DoseAlarm2_Excess", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.LOW_VOLTAGE, Module_PM1603.Properties.Resources.ResourceManager.GetString("LowVoltage", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.OVERLOAD_RATE, Module_PM1603.Properties.Resources.ResourceManager.GetString("OverloadRate", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.END_OVERLOAD_RATE, Module_PM1603.Properties.Resources.ResourceManager.GetString("OverloadRateEnd", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.RATEALARM1_EXCESS, Module_PM1603.Properties.Resources.ResourceManager.GetString("RateAlarm1_Excess", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.RATEALARM1_DESCENT, Module_PM1603.Properties.Resources.ResourceManager.GetString("RateAlarm1_Descent", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.RATEALARM2_EXCESS, Module_PM1603.Properties.Resources.ResourceManager.GetString("RateAlarm2_Excess", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.RATEALARM2_DESCENT, Module_PM1603.Properties.Resources.ResourceManager.GetString("RateAlarm2_Descent", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.RESET_DOSE, Module_PM1603.Properties.Resources.ResourceManager.GetString("ResetDose", Thread.CurrentThread.CurrentCulture));           
            this.HistoryRecordTypes.Add(HistoryRecordType.RATEVALUE, Module_PM1603.Properties.Resources.ResourceManager.GetString("DoseRateValue", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.DOSEVALUE, Module_PM1603.Properties.Resources.ResourceManager.GetString("DoseValue", Thread.CurrentThread.CurrentCulture));
            this.HistoryRecordTypes.Add(HistoryRecordType.ERROR, Module_PM1603.Properties.Resources.ResourceManager.GetString("Error", Thread.CurrentThread.CurrentCulture));
        }
          
        /// <summary>
        /// Getting device class name
        /// </summary>
        public override string DeviceClassName
        {
            get
            {
                // Same constant that GET_GUID uses to derive the class GUID, so renaming it also
                // changes Guid.
                return _name;
            }
        }

        /// <summary>
        /// Getting device class description
        /// </summary>
        public override string Description
        {
            // Uses Resources.Culture, which the constructor set to the thread culture at that
            // time.
            get { return Module_PM1603.Properties.Resources.ModuleDescription; }
        }

        /// <summary>
        /// Module version
        /// </summary>
        public override Version Version
        {
            // Read from the assembly that contains this class, so it follows the module's assembly
            // version rather than the host application's.
            get { return Assembly.GetAssembly(typeof(PM1603DeviceClass)).GetName().Version; }
        }

        /// <summary>
        /// Getting device class GUID
        /// </summary>
        public override Guid Guid
        {
            // Computed once in the static field from the device name, so every instance reports
            // the same value.
            get { return _guid; }
        }

        /// <summary>
        /// Getting device dose accuracy
        /// </summary>
        public override byte DoseAccuracy
        {
            get 
            {                
                    // Fixed value with no dependence on the connected device; DoseRateAccuracy
                    // returns the same number.
                    return 3;                
            }
        }

        /// <summary>
        /// Getting device dose rate accuracy
        /// </summary>
        public override byte DoseRateAccuracy
        {
            get
            {               
                    return 3;                
            }
        }

        /// <summary>
        /// Getting the component to configure device configuration
        /// </summary>
        public override IConfigureDevice ConfigurationComponent
        {
            get
            {
                // A new component is created on every read and given a back-reference to this
                // device class, so callers that keep one instance should not expect it to see a
                // later one.
                ConfigureDevice configureDevice = new ConfigureDevice();
                configureDevice.DeviceClass = this;

                return configureDevice;
            }
        }       
    }

    /// <summary>
    /// Device parameters
    /// </summary>
    public enum ConfigureParams : byte
    {   
        /// <summary>
        /// Values must match the byte keys callers pass in parameter dictionaries, because
        /// PM1603ConnectionMulti casts those bytes straight to this enum; for example GetDateTime
        /// passes (byte)DateTime, that is 4, and casts the result to System.DateTime.
        /// </summary>
        DoseRateTh1 = 0,           
        DoseRateTh2 = 1,
        DoseTh1 = 2,
        DoseTh2 = 3,
        DateTime = 4,
        Voltage = 5,
        Rate = 6,
        Dose = 7,
        Units = 8,    
        HistoryType = 9,
        HistoryStep = 10,    
        HistoryWriteDose = 11,
        HistoryWriteRate = 12,
        SoundRateAlarm = 13,
        SoundDoseAlarm = 14
    }
}
