using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace DALSANOShared
{
    /// <summary>
    /// Device connection interface
    /// </summary>
    public interface IDeviceConnection
    {
        /// <summary>
        /// Owner form
        /// </summary>
        Form OwnerForm { get; set; }

        /// <summary>
        /// Application culture
        /// </summary>
        CultureInfo Culture { get; set; }

        /// <summary>
        /// Connection information object
        /// </summary>
        IConnectionInfo ConnectionInfo { get; set; }

        /// <summary>
        /// Connection event
        /// </summary>
        event EventHandler Connected;

        /// <summary>
        /// Disconnection event
        /// </summary>
        event EventHandler Disonnected;

        /// <summary>
        /// Connection timeout event
        /// </summary>
        event EventHandler ConnectionTimeout;

        /// <summary>
        /// Connection processing error event
        /// </summary>
        event ConnectionError ConnectionError;

        /// <summary>
        /// Device find timeout event
        /// </summary>
        event EventHandler FindTimeout;

        /// <summary>
        /// Data reading error event
        /// </summary>
        event DataReadingError DataReadingError;

        /// <summary>
        /// Data writing error event
        /// </summary>
        event DataWritingError DataWritingError;

        /// <summary>
        /// Connect to detector
        /// </summary>
        void Connect();

        /// <summary>
        /// Connect to detector
        /// </summary>
        /// <param name="connectionInfo">Detector connection information</param>
        void Connect(IConnectionInfo connectionInfo);

        /// <summary>
        /// Disconnect from detector
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Disconnect from detector
        /// </summary>
        /// <param name="connectionInfo">Detector connection information</param>
        void Disconnect(IConnectionInfo connectionInfo);

        /// <summary>
        /// Find the device (using current connection info)
        /// </summary>
        /// <returns>Device connection session information (null if fails)</returns>
        DeviceInfo FindDevice();

        /// <summary>
        /// Find the device
        /// </summary>
        /// <param name="connectionInfo">Detector connection information</param>
        /// <returns>Device connection session information (null if fails)</returns>
        DeviceInfo FindDevice(IConnectionInfo connectionInfo);

        /// <summary>
        /// Reset connection context
        /// </summary>
        void ResetConnectionContext();

        /// <summary>
        /// Get list of dose history records for the given date interval
        /// </summary>
        /// <param name="deviceInfo">Detector connection information</param>
        /// <param name="startDate">Start of date interval</param>
        /// <param name="endDate">End of date interval</param>
        List<HistoryRecord> GetDoseHistory(DeviceInfo deviceInfo, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Get list of saved history records
        /// </summary>
        /// <param name="deviceInfo">Detector connection information</param>
        List<HistoryRecord> GetHistory(DeviceInfo deviceInfo);

        /// <summary>
        /// Clear all history records
        /// </summary>
        /// <param name="deviceInfo">Detector connection information</param>
        void ClearHistory(DeviceInfo deviceInfo);

        /// <summary>
        /// Set new value of detector parameter
        /// </summary>
        /// <param name="parameter">Parameter tag</param>
        /// <param name="parameterValue">Parameter value</param>
        void SetDeviceParameter(byte parameter, object parameterValue);

        /// <summary>
        /// Set new values of detector parameters
        /// </summary>
        /// <param name="deviceInfo">Device info object</param>
        /// <param name="parameters">Device parameters dictionary, keys = parameter tags, values = parameter values</param>
        void SetDeviceParameters(DeviceInfo deviceInfo, Dictionary<byte, object> parameters);

        /// <summary>
        /// Get value of device parameter
        /// </summary>
        /// <param name="parameter">Parameter tag</param>
        /// <returns>Parameter value</returns>
        object GetDeviceParameter(byte parameter);

        /// <summary>
        /// Get values of device parameters
        /// </summary>
        /// <param name="deviceInfo">Device info object</param>
        /// <param name="parameters">Reference to the dictionary of device parameters, keys = parameter tags, values = parameter values</param>
        void GetDeviceParameters(DeviceInfo deviceInfo, ref Dictionary<byte, object> parameters);

        /// <summary>
        /// Set date and time devices
        /// </summary>
        /// <param name="deviceInfo">Device connection information</param>
        /// <param name="dateTime">Date and time</param>
        void SetDateTime(DeviceInfo deviceInfo, DateTime dateTime);

        /// <summary>
        /// Get date and time from device
        /// </summary>
        /// <param name="deviceInfo">Device connection information</param>
        /// <returns>Date and time (null if error)</returns>
        DateTime? GetDateTime(DeviceInfo deviceInfo);

        /// <summary>
        /// Get accumulated dose value in µSv
        /// </summary>
        /// <param name="deviceInfo">Device connection information</param>
        /// <returns>Accumulated dose value in µSv</returns>
        double GetDose(DeviceInfo deviceInfo);

        /// <summary>
        /// Reset the accumulated dose value
        /// </summary>
        /// <param name="deviceInfo">Device connection information</param>
        void ResetDose(DeviceInfo deviceInfo);
    }
}
