using System;

namespace DALSANOShared {
  /// <summary>
  /// Базовый класс для данных об устройстве DALSANO
  /// </summary>
  public class DeviceInfo {
    public string FirmwareVersion;
    public DateTime ManufacturedDate;

    /// <summary>
    /// -1 marks a serial number that has not been read. New instances start with it.
    /// </summary>
    public const int NOSERIALNUMBER = -1;
    public int SerialNumber = NOSERIALNUMBER;
  }
}
