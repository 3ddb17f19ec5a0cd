/*
 * Abstract base for device connections: subclasses implement the transport and device commands,
 * and the base holds the shared context (culture, owner form, connection info) and raises the
 * connection and error events. Each overload that takes an IConnectionInfo stores it in
 * ConnectionInfo before calling the parameterless abstract method, so implementations read their
 * settings from that property. CheckDevice reuses FindDevice to confirm that the device on the
 * line is the expected one.
 */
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

    /// <summary>
    /// Unlike GetDoseHistory, this takes no date range.
    /// </summary>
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
    /// The return type is nullable, so an implementation can report an unreadable clock as null.
    /// </summary>
    public abstract DateTime? GetDateTime(DeviceInfo deviceInfo);
    public abstract double GetDose(DeviceInfo deviceInfo);
    public abstract void ResetDose(DeviceInfo deviceInfo);

    /// <summary>
    /// Проверка устройства на равенство 
    /// </summary>
    protected void CheckDevice(DeviceInfo deviceInfo) {
      // If no device is found (null), the check passes. Otherwise a different serial number throws
      // FoundDeviceIsNotDesired: for example, expected 1234 and found 5678 throws.
      var fDev = FindDevice();
      if (fDev != null && deviceInfo.SerialNumber != fDev.SerialNumber) throw new FoundDeviceIsNotDesired();
    }

    #region TYPES
    /// <summary>
    /// Единицы значения записи истории (HistoryRecord.ValueUnits)
    /// </summary>
    public static class HistoryValueTypes {
      /// <summary>
      /// These byte codes are stored in HistoryRecord.ValueUnits, and 0 marks a value with no unit.
      /// </summary>
      public const byte None = 0;
      public const byte Gray = 1;
      public const byte MicrogrypPerHour = 2;
    }

    /// <summary>
    /// События устройства в HistoryRecord.Type. Коды начинаются с 40, чтобы не совпасть с
    /// HistoryRecordType_Base (0-4) и кодами событий модулей (5-39).
    /// </summary>
    public enum DeviceEventTypes {
      Alarm_DoseEquivalent = 40,
      Alarm_Dose = 41,
      Alarm_BatteryVeryLow = 42,
      Alarm_Chanals = 43,
      Alarm_RangeExceeded = 44,
      Alarm_Power = 45,
      Setup_Reset = 46,
      Alarm_DoseRateThreshold = 47,
      AlarmRemovedOrReset_Dose = 48,
      AlarmRemovedOrReset_DoseRate = 49,
      Alarm_DoseRateEquivalent = 50,
      Alarm_DoseRate = 51,
      Alarm_Measurement = 52,
      Alarm_Display = 53,
      Alarm_InnerDenegeration = 54,
      Alarm_InnerScin = 55,
      Alarm_AnodeShift = 56,
      Alarm_AnodeLow = 57,
      StatusChange_PowerOff = 58,
      StatusChange_PowerOn = 59,
      Message_InnerDosePermission = 60,
      Message_InnerDoseAllowed = 61,
      Calibration_Start = 62,
      Calibration_End = 63,
      Message_NotInformativeDiagnostic = 64,
      Calibration_SetData = 65,
      Calibration_Adjust = 66,
      Calibration_Cancel = 67
    }
    #endregion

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
    /// Each Invoke method raises its event only when a handler is attached, with this connection as
    /// sender. The error events pass the exception instead of EventArgs.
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
    /// ConnectionInfo must be stored first because the parameterless Connect reads its settings
    /// from it. The info stays set after the call.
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
    /// As with Connect, the info is stored first. The result may be null when no device is found.
    /// </summary>
    public DeviceInfo FindDevice(IConnectionInfo connectionInfo) {
      ConnectionInfo = connectionInfo;
      return FindDevice();
    }

    /// <summary>
    /// Only the owner form is cleared here, and ConnectionInfo and Culture are kept.
    /// ADeviceConnectionMulti also forgets its chosen device index.
    /// </summary>
    public virtual void ResetConnectionContext() {
      OwnerForm = null;
    }
    #endregion
  }
}
