using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DALSANOShared {
  /// <summary>
  /// Базовый класс для сборки коннекшнов к DALSANO устройствам
  /// </summary>
  public abstract class ADeviceConnection : IDeviceConnection {
    /// <summary>
    /// Интерфейс общения с DALSANO устройством
    /// </summary>
    public abstract void Connect();

    /// <summary>
    /// Интерфейс общения с DALSANO устройством
    /// </summary>
    public abstract void Disconnect();

    /// <summary>
    /// Интерфейс общения с DALSANO устройством
    /// </summary>
    public abstract DeviceInfo FindDevice();

    /// <summary>
    /// Интерфейс общения с DALSANO устройством
    /// </summary>
    public abstract List<HistoryRecord> GetDoseHistory(DeviceInfo deviceInfo, DateTime startDate, DateTime endDate);

    public abstract List<HistoryRecord> GetHistory(DeviceInfo deviceInfo);
    public abstract void ClearHistory(DeviceInfo deviceInfo);
    public abstract void SetDeviceParameter(byte parameter, object parameterValue);
    public abstract void SetDeviceParameters(DeviceInfo deviceInfo, Dictionary<byte, object> parameters);
    public abstract object GetDeviceParameter(byte parameter);
    /// <summary>
    /// The dictionary is passed by ref, so an implementation may fill it or replace it.
    /// </summary>
    public abstract void GetDeviceParameters(DeviceInfo deviceInfo, ref Dictionary<byte, object> parameters);
    public abstract void SetDateTime(DeviceInfo deviceInfo, DateTime dateTime);
    /// <summary>
    /// Null means the device clock could not be obtained.
    /// </summary>
    public abstract DateTime? GetDateTime(DeviceInfo deviceInfo);
    public abstract double GetDose(DeviceInfo deviceInfo);
    public abstract void ResetDose(DeviceInfo deviceInfo);

    /// <summary>
    /// Проверка устройства на равенство 
    /// </summary>
    protected void CheckDevice(DeviceInfo deviceInfo) {
      // This may show the selection dialog in multi-device connections. A null result passes
      // silently. deviceInfo must not be null when a device is found.
      var fDev = FindDevice();
      // Only serial numbers are compared. Other fields may differ.
      if (fDev != null && deviceInfo.SerialNumber != fDev.SerialNumber) throw new FoundDeviceIsNotDesired();
    }

    #region SELF_WORK_PROPS

    /// <summary>
    /// Локаль
    /// </summary>
    public System.Globalization.CultureInfo Culture { get; set; }

    /// <summary>
    /// Форма для кокоректного запуска текстовых диалогов
    /// </summary>
    public Form OwnerForm { get; set; }

    /// <summary>
    /// Информация о соединении
    /// </summary>
    public IConnectionInfo ConnectionInfo { get; set; }

    #endregion

    #region ERRORS
    /// <summary>
    /// Each Invoke helper below raises its event only when a handler is attached. With none,
    /// nothing happens.
    /// </summary>
    public event EventHandler Connected;
    protected void InvokeConnected(EventArgs e) { if (Connected != null) Connected(this, e); }
    public event EventHandler Disonnected;
    protected void InvokeDisonnected(EventArgs e) { if (Disonnected != null) Disonnected(this, e); }
    public event EventHandler ConnectionTimeout;
    protected void InvokeConnectionTimeout(EventArgs e) { if (ConnectionTimeout != null) ConnectionTimeout(this, e); }
    public event ConnectionError ConnectionError;
    protected void InvokeConnectionError(Exception e) { if (ConnectionError != null) ConnectionError(this, e); }
    public event DataReadingError DataReadingError;
    protected void InvokeDataReadingError(Exception e) { if (DataReadingError != null) DataReadingError(this, e); }
    public event DataWritingError DataWritingError;
    protected void InvokeDataWritingError(Exception e) { if (DataWritingError != null) DataWritingError(this, e); }
    public event EventHandler FindTimeout;
    protected void InvokeFindTimeout(EventArgs e) { if (FindTimeout != null) FindTimeout(this, e); }
    #endregion

    #region INTERFACE_IMPL
    /// <summary>
    /// The given info stays stored and is used by later calls that take no connection info.
    /// </summary>
    public void Connect(IConnectionInfo connectionInfo) {
      ConnectionInfo = connectionInfo;
      Connect();
    }

    public void Disconnect(IConnectionInfo connectionInfo) {
      ConnectionInfo = connectionInfo;
      Disconnect();
    }

    /// <summary>
    /// Stores the info first because the parameterless FindDevice reads ConnectionInfo.
    /// </summary>
    public DeviceInfo FindDevice(IConnectionInfo connectionInfo) {
      ConnectionInfo = connectionInfo;
      return FindDevice();
    }

    /// <summary>
    /// The base reset drops only the owner form. The multi-device override also clears the stored
    /// index.
    /// </summary>
    public virtual void ResetConnectionContext() {
      OwnerForm = null;
    }
    #endregion
  }
}
