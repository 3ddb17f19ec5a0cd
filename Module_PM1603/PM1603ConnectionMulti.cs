#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using DALSANOShared;
using System.Globalization;

#endregion

namespace Module_PM1603
{    
    /// <summary>
    /// Class intended to implement device connection
    /// </summary>
    public class PM1603ConnectionMulti : ADeviceConnectionMulti
    {
        /// <summary>
        /// internal instance of working class
        /// </summary>
        private readonly PM1603Work dw;

        /// <summary>
        /// device list
        /// </summary>
        private Dictionary<byte, string> deviceList;

        /// <summary>
        /// selected device info
        /// </summary>
        private DeviceInfo SelectedDevice = null;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_Culture">Current Culture</param>
        public PM1603ConnectionMulti(CultureInfo _Culture)
        {
            // Culture is stored before the work object is built, so any error message produced
            // during construction can already be localized.
            this.Culture = _Culture;

            dw = new PM1603Work(_Culture);
        }

        /// <summary>
        /// Connect to device
        /// </summary>    
        public override void Connect()
        {
            // A null index means no device was picked through FindSelectedDevice, so the cast to
            // int is only reached when an index exists; both a missing index and a refused
            // connection raise the same connection error event.
            if (ConnectedDeviceIndex == null || !dw.Connect((int)ConnectedDeviceIndex)) // connect
            {
                Exception ex = new Exception(DALSANOShared.Properties.Resources.ResourceManager.GetString("ConnectionIsNotInitialized", this.Culture)); 
                InvokeConnectionError(ex);
            }
            else
            {
                InvokeConnected(null);
            }
        }

        /// <summary>
        /// Disconnect from device
        /// </summary>  
        public override void Disconnect()
        {           
            dw.Disconnect();
            InvokeDisonnected(null);
        }

        /// <summary>
        /// Downloading data from selected device for its time period
        /// </summary>
        /// <param name="deviceInfo">device info</param>
        /// <param name="startDate">Report start date</param>
        /// <param name="endDate">Report end date</param>
        /// <returns>Collecting data from device for its time period</returns>
        public override List<HistoryRecord> GetDoseHistory(DeviceInfo deviceInfo, DateTime startDate, DateTime endDate)
        {
            // The whole event history is read from the device and filtered here, so the device is
            // never asked for a date range and the cost is the same for any period.
            List<HistoryRecord> loadedRecords = GetHistory(deviceInfo);
            List<HistoryRecord> doseLoadedRecords = new List<HistoryRecord>();

            foreach (HistoryRecord hr in loadedRecords)
            {
                // Only record types 3 and 4 count as dose records; every other event type is
                // dropped even when its time falls inside the range.
                if ((hr.Type == HistoryRecordType_Base.ACCUMULATED_DOSE_DELTA) || (hr.Type == HistoryRecordType_Base.DOSE_RATE))
                {                    
                    // Both bounds are inclusive, so a record stamped exactly at startDate or
                    // endDate is returned; if startDate is later than endDate the result is empty.
                    if (hr.DateTime >= startDate && hr.DateTime <= endDate)
                    {                       
                        doseLoadedRecords.Add(hr);
                    }
                }
            }

            return doseLoadedRecords;
        }

        /// <summary>
        /// Getting events history from device
        /// </summary>
        /// <param name="deviceInfo">device info</param>
        /// <returns>List of history records from device</returns>
        public override List<HistoryRecord> GetHistory(DeviceInfo deviceInfo)
        {
            try
            {
                CheckDevice(deviceInfo);

                return dw.GetHistory();
            }
            catch (Exception ex)
            {
                InvokeDataReadingError(ex);
                // The error event is raised for listeners and the exception is still rethrown, so
                // callers must handle it as well.
                throw;
            }
        }

        /// <summary>
        /// Clearing device history
        /// </summary>
        /// <param name="deviceInfo">device info</param>
        public override void ClearHistory(DeviceInfo deviceInfo)
        {
            try
            {
                CheckDevice(deviceInfo);

                dw.ClearHistory();
            }
            catch (Exception ex)
            {
                // Failures while clearing history are reported as connection errors, not as
                // writing errors.
                InvokeConnectionError(ex);
                throw;
            }
        }

        /// <summary>
        /// Setting device parameter
        /// </summary>
        /// <param name="parameter">Device parameter type</param>
        /// <param name="parameterValue">parameter value</param>     
        public override void SetDeviceParameter(byte parameter, object parameterValue)
        {
            try
            {
                // The byte is cast straight to ConfigureParams without a range check, so any value
                // outside 0 to 14 is passed on as an undefined enum value.
                dw.SetDeviceParam((ConfigureParams)parameter, parameterValue);
            }
            catch (Exception ex)
            {
                InvokeDataWritingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Setting device parameters of device
        /// </summary>
        /// <param name="parameters">parameters</param>
        /// <param name="deviceInfo">device info</param>
        public override void SetDeviceParameters(DeviceInfo deviceInfo, Dictionary<byte, object> parameters)
        {
            try
            {
                CheckDevice(deviceInfo);

                // Status query mode is held on for the whole batch and turned off only after the
                // last parameter; if any write throws, the flag stays true because it is not reset
                // in the catch block.
                dw.StatusQueryMode = true;

                foreach (byte key in parameters.Keys)
                {
                    // Each failed write raises a writing error here and again in the outer catch,
                    // so one failure produces two events.
                    SetDeviceParameter(key, parameters[key]);
                }

                dw.StatusQueryMode = false;
            }
            catch (Exception ex)
            {
                InvokeDataWritingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Getting device parameter
        /// </summary>
        /// <param name="parameter">Device parameter type</param>
        /// <returns>Device parameters</returns>        
        public override object GetDeviceParameter(byte parameter)
        {
            try
            {
                return dw.GetDeviceParam((ConfigureParams)parameter);
            }
            catch (Exception ex)
            {
                InvokeDataReadingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Getting device parameters of device
        /// </summary>
        /// <param name="parameters">parameters</param>
        /// <param name="deviceInfo">device info</param>
        public override void GetDeviceParameters(DeviceInfo deviceInfo, ref Dictionary<byte, object> parameters)
        {
            // The device check sits outside the try block, so a failed check is not reported
            // through the reading error event.
            CheckDevice(deviceInfo);

            try
            {
                dw.StatusQueryMode = true;

                // The keys are copied into a list first because assigning to the dictionary while
                // enumerating it would invalidate the enumerator.
                List<byte> keys = new List<byte>();

                foreach (KeyValuePair<byte, object> item in parameters)
                {
                    keys.Add(item.Key);
                }

                foreach (byte key in keys)
                {
                    parameters[key] = GetDeviceParameter(key);
                }

                // As with writing, status query mode stays on if any read throws before this line.
                dw.StatusQueryMode = false;
            }
            catch (Exception ex)
            {
                InvokeDataReadingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Setting date and time of device
        /// </summary>
        /// <param name="DeviceInfo">device info</param>
        /// <param name="dateTime">datetime</param>
        public override void SetDateTime(DeviceInfo DeviceInfo, DateTime dateTime)
        {
            CheckDevice(DeviceInfo);

            try
            {                
                dw.DeviceTime = dateTime;
            }
            catch (Exception ex)
            {
                InvokeDataWritingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Getting date and time of device
        /// </summary>
        /// <param name="DeviceInfo">device info</param>
        /// <returns>device date and time</returns>
        public override DateTime? GetDateTime(DeviceInfo DeviceInfo)
        {
            CheckDevice(DeviceInfo);

            try
            {
                // The cast assumes the DateTime parameter always comes back as a boxed DateTime;
                // any other type throws InvalidCastException, which is reported as a reading
                // error.
                return (DateTime)GetDeviceParameter((byte)ConfigureParams.DateTime);
            }
            catch (Exception ex)
            {
                InvokeDataReadingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Getting doses
        /// </summary>
        /// <param name="DeviceInfo">device info</param>
        /// <returns>dose</returns>
        public override double GetDose(DeviceInfo DeviceInfo)
        {
            CheckDevice(DeviceInfo);

            try
            {
                return dw.GetDose();
            }
            catch (Exception ex)
            {
                InvokeDataReadingError(ex);
                throw;
            }
        }

        /// <summary>
        /// Resetting doses
        /// </summary>
        /// <param name="DeviceInfo">device info</param>
        public override void ResetDose(DeviceInfo DeviceInfo)
        {
            try
            {
                CheckDevice(DeviceInfo);
                dw.ClearDose();
            }
            catch (Exception ex)
            {
                // A failed dose reset is reported as a connection error, in the same way as
                // ClearHistory.
                InvokeConnectionError(ex);
                throw;
            }
        }

        /// <summary>
        /// Getting device names
        /// </summary>
        /// <returns>List of device names</returns>
        protected override Dictionary<byte, string> GetDeviceNames()
        {
            try
            {
                List<string> names = dw.DeviceList;

                // Indexes are assigned by position in the list the device reports and cast to
                // byte, so they are only distinct for up to 256 devices.
                deviceList = new Dictionary<byte, string>(names.Count);

                for (int i = 0; i < names.Count; i++)
                {
                    deviceList.Add((byte)i, names[i]);
                }

                return deviceList;
            }
            catch (Exception)
            {
                // Any failure while listing devices is reported as a find timeout, whatever the
                // real cause.
                InvokeFindTimeout(null);
                throw;
            }
        }

        /// <summary>
        /// Getting device info by index
        /// </summary>
        /// <param name="selectedIndex">Device index</param>
        /// <returns>Setting connection to the appropriate device</returns>
        /// <exception cref="System.Exception">Device is not selected or connection could not be set</exception>
        protected override DeviceInfo FindSelectedDevice(byte? selectedIndex)
        {
            try
            {
                // This throws NullReferenceException if GetDeviceNames has not been called yet,
                // because deviceList is only created there.
                if (deviceList.Count == 0) // check device list
                {
                    throw new Exception(DALSANOShared.Properties.Resources.ResourceManager.GetString("DeviceToProcessIsNotSelected", this.Culture));
                }
                else if (selectedIndex == null || selectedIndex >= deviceList.Count)
                {
                    throw new Exception(DALSANOShared.Properties.Resources.ResourceManager.GetString("DeviceToProcessIsNotSelected", this.Culture));
                }

                // The index is stored before the connection attempt, so it stays set even when the
                // connection fails.
                ConnectedDeviceIndex = selectedIndex;

                if (!dw.Connect((int)ConnectedDeviceIndex))
                {
                    throw new Exception(DALSANOShared.Properties.Resources.ResourceManager.GetString("CantIntializePort", this.Culture));
                }

                SelectedDevice = dw.DevInfo;                

                return SelectedDevice;
            }
            catch (Exception ex)
            {
                InvokeConnectionError(ex);
                throw;
            }
        }
    }       
}
