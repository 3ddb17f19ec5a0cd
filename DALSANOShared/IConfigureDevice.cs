using System;
using System.Windows.Forms;

namespace DALSANOShared {
  /// <summary>
  /// Интерфейс сборки для чтения конфигурации устройства
  /// </summary>
  public interface IConfigureDevice {
    /// <summary>
    /// Информация об устройстве
    /// </summary>
    IDeviceClass DeviceClass { get; set; }
    DeviceInfo DeviceInfo { get; set; }

    /// <summary>
    /// Скачать параметры устройства
    /// </summary>
    /// <param name="pb">Шкала прогресса</param>
    void Read(ProgressBar pb);

    /// <summary>
    /// Counterpart of Read: sends the parameters to the device and reports progress on pb.
    /// </summary>
    void Write(ProgressBar pb);

    event EventHandler StartReading;
    event EventHandler EndReading;
    event EventHandler StartWriting;
    event EventHandler EndWriting;
    /// <summary>
    /// Failures carry the exception through ConfigurationError, without a sender.
    /// </summary>
    event ConfigurationError ReadError;
    event ConfigurationError WriteError;
  }
}
