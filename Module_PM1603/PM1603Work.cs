#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using DALSANOShared;
using DeviceStubs;

#endregion

namespace Module_PM1603
{
    /// <summary>
    /// Working class: talks to the PM1603 devices on the reader line
    /// </summary>
    class PM1603Work
    {
        /// <summary>
        /// culture of the error messages
        /// </summary>
        private readonly CultureInfo culture;

        /// <summary>
        /// connected device, null while none is connected
        /// </summary>
        private PM1603Device device;

        public PM1603Work(CultureInfo _Culture)
        {
            culture = _Culture;
        }

        /// <summary>
        /// Ports of the PM1603 devices that answer on the line, one entry a device
        /// </summary>
        public List<string> DeviceList
        {
            get { return PM1603Device.Ports(); }
        }

        /// <summary>
        /// Connects to that entry of DeviceList; false when there is none or it doesn't answer
        /// </summary>
        public bool Connect(int index)
        {
            List<string> ports = DeviceList;
            device = (index >= 0 && index < ports.Count) ? PM1603Device.Open(ports[index]) : null;
            return device != null;
        }

        public void Disconnect()
        {
            device = null;
        }

        /// <summary>
        /// Serial number, firmware version and manufacture date of the connected device
        /// </summary>
        public DeviceInfo DevInfo
        {
            get
            {
                PM1603Device d = Device;
                return new DeviceInfo { SerialNumber = d.Serial, FirmwareVersion = d.Firmware, ManufacturedDate = d.Manufactured };
            }
        }

        /// <summary>
        /// The device's event log, oldest first: a dose entry becomes the change of the accumulated
        /// dose since the previous one, a dose-rate entry the rate, every other entry keeps its code
        /// </summary>
        public List<HistoryRecord> GetHistory()
        {
            List<HistoryRecord> records = new List<HistoryRecord>();
            double? previousDose = null;

            foreach (DeviceFile.Event e in Device.Events)
            {
                HistoryRecord record = new HistoryRecord { DateTime = e.Time, Type = byte.Parse(e.Code, CultureInfo.InvariantCulture), DeviceDose = e.Dose };

                if (record.Type == HistoryRecordType.DOSEVALUE)
                {
                    // The first entry only seeds the total; a drop means the dose was reset, so the
                    // new total is the whole change.
                    if (previousDose != null)
                    {
                        record.Value = (e.Dose < previousDose) ? e.Dose : e.Dose - previousDose.Value;
                    }
                    previousDose = e.Dose;
                    record.Type = HistoryRecordType_Base.ACCUMULATED_DOSE_DELTA;
                    record.Channel = 2;
                    record.ValueUnits = ADeviceConnection.HistoryValueTypes.Gray;
                }
                else if (record.Type == HistoryRecordType.RATEVALUE)
                {
                    record.Type = HistoryRecordType_Base.DOSE_RATE;
                    record.Value = e.Rate;
                    record.Channel = 2;
                    record.ValueUnits = ADeviceConnection.HistoryValueTypes.MicrogrypPerHour;
                }

                records.Add(record);
            }

            return records;
        }

        public void ClearHistory()
        {
            Device.ClearEvents();
        }

        /// <summary>
        /// The type a parameter's value has on the device
        /// </summary>
        internal static Type ParameterType(ConfigureParams parameter)
        {
            if (parameter == ConfigureParams.DateTime) return typeof(DateTime);
            if (parameter >= ConfigureParams.HistoryWriteDose) return typeof(bool);
            return (parameter >= ConfigureParams.Units) ? typeof(int) : typeof(double);
        }

        /// <summary>
        /// Voltage, Rate and Dose can only be read
        /// </summary>
        internal static bool IsReadOnly(ConfigureParams parameter)
        {
            return parameter >= ConfigureParams.Voltage && parameter <= ConfigureParams.Dose;
        }

        public void SetDeviceParam(ConfigureParams parameter, object value)
        {
            PM1603Device d = Device;
            try
            {
                if (!Enum.IsDefined(typeof(ConfigureParams), parameter) || IsReadOnly(parameter))
                {
                    throw new ArgumentOutOfRangeException("parameter");
                }

                object converted = Convert.ChangeType(value, ParameterType(parameter), CultureInfo.InvariantCulture);
                if (parameter == ConfigureParams.DateTime) d.Clock = (DateTime)converted;
                else d["param." + parameter] = Convert.ToString(converted, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new Exception(Message("UnableToSetDeviceConfigurationParameter"));
            }
        }

        public object GetDeviceParam(ConfigureParams parameter)
        {
            PM1603Device d = Device;
            try
            {
                if (!Enum.IsDefined(typeof(ConfigureParams), parameter))
                {
                    throw new ArgumentOutOfRangeException("parameter");
                }

                if (parameter == ConfigureParams.DateTime) return d.Clock;
                if (parameter == ConfigureParams.Dose) return d.Dose;
                return Convert.ChangeType(d["param." + parameter], ParameterType(parameter), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new Exception(Message("UnableToGetDeviceConfigurationParameter"));
            }
        }

        /// <summary>
        /// Status-query mode of the connected device
        /// </summary>
        public bool StatusQueryMode
        {
            set { Device.StatusQuery = value; }
        }

        /// <summary>
        /// Sets the device clock
        /// </summary>
        public DateTime DeviceTime
        {
            set { Device.Clock = value; }
        }

        public double GetDose()
        {
            return Device.Dose;
        }

        public void ClearDose()
        {
            Device.ResetDose();
        }

        /// <summary>
        /// The connected device; throws while none is connected
        /// </summary>
        private PM1603Device Device
        {
            get
            {
                if (device == null) throw new Exception(Message("PortIsNotConnected"));
                return device;
            }
        }

        private string Message(string name)
        {
            return DALSANOShared.Properties.Resources.ResourceManager.GetString(name, culture);
        }
    }
}
