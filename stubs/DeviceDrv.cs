// STAND-IN for the PM1610 driver (PM1610wrap.DeviceDrv), the device maker's code that can't be
// had here: only the calls that PM1610.DeviceConnection makes, played on the device file
// <PORT>.pm1610 in the ports folder (see README, "Stand-ins"). An event's code is an EVENTTYPE name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DeviceStubs;

namespace PM1610wrap {
  public static class DeviceDrv {
    public enum EVENTTYPE {
      EVENT_ALARM_DOSE_EQ, EVENT_ALARM_C_DOSEFULL, EVENT_ALARM_C_POWERVERYLOW, EVENT_ALARM_COINC_ERR,
      EVENT_ALARM_OVER_RANGE, EVENT_FAIL_POWERFAIL, EVENT_SETUP_RESET, EVENT_ALARM_SETLEVELDOSERATE,
      EVENT_ALARM_CL_DOSEFULL, EVENT_ALARM_CL_DOSERATEFULL, EVENT_ALARM_DOSERATE_EQ, EVENT_ALARM_C_DOSERATEFULL,
      EVENT_ALARM_MEASERROR, EVENT_FAIL_DISPLAY, EVENT_FAIL_M4, EVENT_FAIL_M3, EVENT_FAIL_M2, EVENT_FAIL_M1,
      EVENT_INFO_STATECHANGE_SWITCHOFF, EVENT_INFO_STATECHANGE_SWITCHON, EVENT_INFO_INNERDOSEOBSERVANCE,
      EVENT_INFO_INNERCHANGEINTERVAL, EVENT_CALIB_START, EVENT_CALIB_END, EVENT_INFO_INNERNONREACTIONBTIN,
      EVENT_INFO_SETCALDATA, EVENT_INFO_ADJUST, EVENT_CALIB_CANCEL
    }

    public class CEventData {
      public DateTime ev_DateTime;
      public EVENTTYPE ev_Code;
      public double ev_Dose;
      public double ev_Rate;
    }

    private const string KIND = "pm1610";
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private static DeviceFile _device;
    private static string _logFile;

    public static void SetLogFileName(string fileName) { _logFile = fileName; }

    private static void Log(string call) {
      if (_logFile != null) File.AppendAllText(_logFile, DateTime.Now.ToString("s") + " " + call + Environment.NewLine);
    }

    /// <summary>Runs a call on the open port; false while none is open or when the device refuses.</summary>
    private static bool Run(string call, Action action) {
      Log(call);
      if (_device == null) return false;
      try {
        action();
        return true;
      } catch (Exception) {
        return false;
      }
    }

    private static bool Get<T>(string call, Func<T> read, out T value) {
      T result = default(T);
      bool ok = Run(call, () => result = read());
      value = result;
      return ok;
    }

    private static bool GetParam<T>(string name, out T value) {
      return Get("Get" + name, () => (T)Convert.ChangeType(_device["param." + name], typeof(T), Inv), out value);
    }

    private static bool SetParam(string name, object value) {
      return Run("Set" + name, () => _device["param." + name] = Convert.ToString(value, Inv));
    }

    public static string GetFirstPort() {
      Log("GetFirstPort");
      var ports = DeviceFile.Ports(KIND);
      return ports.Count > 0 ? ports[0] : "";
    }

    public static bool InitPort(string port, uint baudRate) {
      Log("InitPort " + port + " " + baudRate);
      _device = DeviceFile.Open(port, KIND);
      return _device != null;
    }

    public static void ClosePort() {
      Log("ClosePort");
      _device = null;
    }

    public static bool GetDeviceID(out int id) { return Get("GetDeviceID", () => _device.Serial, out id); }
    public static bool GetDeviceVersion(out string version) { return Get("GetDeviceVersion", () => _device.Firmware, out version); }
    public static bool GetManufactureDate(out DateTime date) { return Get("GetManufactureDate", () => _device.Manufactured, out date); }
    public static bool GetHistoryCount(out int count) { return Get("GetHistoryCount", () => _device.Events.Count, out count); }

    public static bool GetHistory(int start, ref int count, out List<CEventData> list) {
      var events = new List<CEventData>();
      int wanted = count;
      bool ok = Run("GetHistory", () => {
        for (int i = start; i < _device.Events.Count && events.Count < wanted; i++) {
          var e = _device.Events[i];
          events.Add(new CEventData { ev_DateTime = e.Time, ev_Code = (EVENTTYPE)Enum.Parse(typeof(EVENTTYPE), e.Code), ev_Dose = e.Dose, ev_Rate = e.Rate });
        }
      });
      list = events;
      count = events.Count;
      return ok;
    }

    public static bool ClearHistory() { return Run("ClearHistory", () => _device.ClearEvents()); }

    public static bool SetLang(int lang) { return SetParam("Lang", lang); }
    public static bool GetLang(out int lang) { return GetParam("Lang", out lang); }
    public static bool SetSound(int volume) { return SetParam("Sound", volume); }
    public static bool GetSound(out int volume) { return GetParam("Sound", out volume); }
    public static bool SetLight(bool on) { return SetParam("Light", on); }
    public static bool GetLight(out bool on) { return GetParam("Light", out on); }
    public static bool SetVibro(bool on) { return SetParam("Vibro", on); }
    public static bool GetVibro(out bool on) { return GetParam("Vibro", out on); }
    public static bool SetMeasUnits(bool units) { return SetParam("MeasUnits", units); }
    public static bool GetMeasUnits(out bool units) { return GetParam("MeasUnits", out units); }
    public static bool SetHistoryMode(int mode) { return SetParam("HistoryMode", mode); }
    public static bool GetHistoryMode(out int mode) { return GetParam("HistoryMode", out mode); }

    public static bool SetHistoryStep(TimeSpan step) { return SetParam("HistoryStep", step.TotalMinutes); }
    public static bool GetHistoryStep(ref TimeSpan step) { return GetMinutes("HistoryStep", ref step); }
    public static bool SetHistoryDelay(TimeSpan delay) { return SetParam("HistoryDelay", delay.TotalMinutes); }
    public static bool GetHistoryDelay(ref TimeSpan delay) { return GetMinutes("HistoryDelay", ref delay); }

    private static bool GetMinutes(string name, ref TimeSpan span) {
      double minutes;
      if (!GetParam(name, out minutes)) return false;
      span = TimeSpan.FromMinutes(minutes);
      return true;
    }

    public static bool SetDERThreshValue(int level, double value) { return SetParam("DERThresh" + level, value); }
    public static bool SetDERThreshState(int level, bool on) { return SetParam("DERThresh" + level + "On", on); }
    public static bool GetDERThresh(int level, out double value, out bool on) {
      return GetParam("DERThresh" + level, out value) & GetParam("DERThresh" + level + "On", out on);
    }
    public static bool SetDEThreshValue(int level, double value) { return SetParam("DEThresh" + level, value); }
    public static bool SetDEThreshState(int level, bool on) { return SetParam("DEThresh" + level + "On", on); }
    public static bool GetDEThresh(int level, out double value, out bool on) {
      return GetParam("DEThresh" + level, out value) & GetParam("DEThresh" + level + "On", out on);
    }

    public static bool GetNextCalibrationDate(out DateTime date) { return GetParam("NextCalibrationDate", out date); }

    /// <summary>Sets the device clock to the computer's time.</summary>
    public static bool SetDeviceTime() { return Run("SetDeviceTime", () => _device.Clock = DateTime.Now); }
    public static bool GetDeviceTime(out DateTime time) { return Get("GetDeviceTime", () => _device.Clock, out time); }

    /// <summary>The accumulated dose and the time since its last reset.</summary>
    public static bool GetDose(out double dose, out TimeSpan time) {
      return Get("GetDose", () => _device.Dose, out dose) & Get("GetDoseTime", () => DateTime.Now - _device.DoseReset, out time);
    }

    public static bool ResetDose() { return Run("ResetDose", () => _device.ResetDose()); }
  }
}
