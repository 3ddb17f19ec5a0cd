/*
 * Registers the PM1610 module. The constructor gives it a DeviceConnection with fresh
 * PM1610ConnectionInfo and the current thread's culture. It fills HistoryRecordTypes with a label
 * for each history and event code. Each read of ConfigurationComponent builds a new editor bound
 * to this class.
 */
using System;
using System.Reflection;
using System.Threading;
using DALSANOShared;

namespace PM1610
{
    /// <summary>
    /// Main module information
    /// </summary>
    class PM1610DeviceClass : ADeviceClass
    {
        const string _name = "PM1610";

        /// <summary>
        /// Computed once, when the type is initialised, from the class name.
        /// </summary>
        private static readonly Guid _guid = GET_GUID(_name);

        public PM1610DeviceClass()
        {
            this.DeviceConnection = new DeviceConnection { ConnectionInfo = new PM1610ConnectionInfo(), Culture = Thread.CurrentThread.CurrentCulture };

            // No label texts exist for these codes, so each constant's name is its label.
            foreach (FieldInfo field in typeof(HistoryRecordType).GetFields())
            {
                // The unboxing cast needs every public field of HistoryRecordType to be a byte; a
                // field of any other type would throw InvalidCastException here.
                this.HistoryRecordTypes.Add((byte)field.GetValue(null), field.Name);
            }
            foreach (ADeviceConnection.DeviceEventTypes eventType in Enum.GetValues(typeof(ADeviceConnection.DeviceEventTypes)))
            {
                this.HistoryRecordTypes.Add((byte)eventType, eventType.ToString());
            }
        }

        public override string DeviceClassName
        {
            get { return _name; }
        }

        public override string Description
        {
            get { return "PM1610 personal dosimeter on a COM port"; }
        }

        public override Version Version
        {
            // The version of the assembly that holds this class, so it follows the module's build.
            get { return Assembly.GetAssembly(typeof(PM1610DeviceClass)).GetName().Version; }
        }

        public override Guid Guid
        {
            get { return _guid; }
        }

        public override byte DoseAccuracy
        {
            get { return 3; }
        }

        public override byte DoseRateAccuracy
        {
            get { return 3; }
        }

        public override IConfigureDevice ConfigurationComponent
        {
            get
            {
                // A new component each time; the caller still has to set DeviceInfo before reading
                // or writing.
                ConfigureDevice configureDevice = new ConfigureDevice();
                configureDevice.DeviceClass = this;

                return configureDevice;
            }
        }
    }
}
