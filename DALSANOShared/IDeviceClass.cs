using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DALSANOShared
{
    /// <summary>
    /// Interface for the device class that represents a detector
    /// </summary>
    public interface IDeviceClass
    {
        /// <summary>
        /// Device class name
        /// </summary>
        string DeviceClassName { get; }

        /// <summary>
        /// Device class description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Device class version
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Device class Guid
        /// </summary>
        Guid Guid { get; }

        /// <summary>
        /// Dose accuracy
        /// </summary>
        byte DoseAccuracy { get; }
        /// <summary>
        /// Dose rate accuracy
        /// </summary>
        byte DoseRateAccuracy { get; }

        /// <summary>
        /// Device connection interface
        /// </summary>
        IDeviceConnection DeviceConnection { get; set; }

        /// <summary>
        /// Configuration component
        /// </summary>
        IConfigureDevice ConfigurationComponent { get; }

        /// <summary>
        /// Gets device history record types
        /// Key is type tag, value is type description
        /// </summary>

        Dictionary<byte, string> HistoryRecordTypes { get; }
    }
}
