/*
 * Runs the PM1610 module's connection against a COM3 device file: discovery, history and dose
 * history, parameters, clock, dose, the configuration component, and the paths for no device, a
 * wrong device and the driver log in debug mode. Each test gets a new instance, so the fields give
 * it a fresh ports folder and a module with a reset connection context; File1610 rereads the file
 * on every access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DALSANOShared;
using DALSANOShared.Properties;
using Xunit;

namespace Tests {
  /// <summary>
  /// ModuleLoader -> the PM1610 module -> its DeviceConnection -> the driver's stand-in.
  /// </summary>
  public class PM1610Tests {
    private readonly string _ports = Devices.Ports("COM3.pm1610", Devices.PM1610);
    private readonly IDeviceClass _module = Devices.Module("PM1610");
    private IDeviceConnection Con { get { return _module.DeviceConnection; } }
    private string File1610 { get { return File.ReadAllText(Path.Combine(_ports, "COM3.pm1610")); } }

    [Fact]
    public void FindReadsSerialFirmwareAndManufactureDate() {
      var info = Con.FindDevice();

      Assert.Equal(1610001, info.SerialNumber);
      Assert.Equal("2.05", info.FirmwareVersion);
      Assert.Equal(new DateTime(2021, 3, 15), info.ManufacturedDate);
    }

    [Fact]
    public void HistoryGivesDoseDeltasAcrossADeviceResetAndEventTypes() {
      var history = Con.GetHistory(Con.FindDevice());

      // Only the ACCUMULATED_DOSE_DELTA records are compared: 0 for the first reading, 3 between
      // the first two events, and 2 after the reset event, counted from zero again.
      var doses = history.FindAll(r => r.Type == HistoryRecordType_Base.ACCUMULATED_DOSE_DELTA).ConvertAll(r => r.Value);
      Assert.Equal(new[] { 0, 3.0, 2.0 }, doses);
      // The three events give nine records; index 4 must hold 0.9, compared to six decimal places
      // to allow for floating-point rounding.
      Assert.Equal(9, history.Count);
      Assert.Equal((byte)ADeviceConnection.DeviceEventTypes.Alarm_DoseRate, history[5].Type);
      Assert.Equal("Alarm_DoseRate", _module.HistoryRecordTypes[history[5].Type]);
      Assert.Equal(0.9, history[4].Value, 6);
    }

    [Fact]
    public void DoseHistoryKeepsThePeriodAndEstimatesTheFirstShare() {
      // The lower bound 08:30 falls between records, while the upper bound 10:00 falls exactly on
      // the reset event.
      var history = Con.GetDoseHistory(Con.FindDevice(), new DateTime(2026, 11, 30, 8, 30, 0), new DateTime(2026, 11, 30, 10, 0, 0));

      Assert.Equal(4, history.Count);
      Assert.Equal(new DateTime(2026, 11, 30, 9, 0, 0), history[0].DateTime);
      Assert.Equal(1.5, history[0].Value, 6); // half of the 3 built up between 08:00 and 09:00
      // Index 2 is the 2 built up after the reset at 10:00, so the upper bound is inclusive.
      Assert.Equal(2, history[2].Value, 6);
    }

    [Fact]
    public void ClearHistoryEmptiesTheDeviceLog() {
      var info = Con.FindDevice();
      Con.ClearHistory(info);

      Assert.Empty(Con.GetHistory(info));
      Assert.DoesNotContain("event=", File1610);
    }

    [Fact]
    public void ParametersAreWrittenAndReadBack() {
      var info = Con.FindDevice();
      var written = new Dictionary<byte, object> { { 0, 2 }, { 1, 4 }, { 2, false }, { 5, 90 }, { 6, 75.0 }, { 7, false }, { 11, 0.4 }, { 16, 1 } };
      Con.SetDeviceParameters(info, written);

      // Key 15 is never written; it is read back from the calibration date in the file, at
      // midnight.
      var read = new Dictionary<byte, object> { { 0, null }, { 1, null }, { 2, null }, { 5, null }, { 6, null }, { 7, null }, { 11, null }, { 16, null }, { 15, null } };
      Con.GetDeviceParameters(info, ref read);

      // Key 6 went in as 75.0 but must come back as an int 75, because the object comparison
      // checks type as well as value.
      Assert.Equal(new object[] { 2, 4, false, 90, 75, false, 0.4, 1, new DateTime(2027, 3, 15) }, read.Values);
    }

    [Fact]
    public void ClockIsReadAndSetToTheComputersTime() {
      var info = Con.FindDevice();
      Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), Con.GetDateTime(info));

      Con.SetDateTime(info, DateTime.Now);

      // The upper bound is taken after the read, so the device clock must lie within the minute
      // before the computer's and never ahead of it.
      Assert.InRange(Con.GetDateTime(info).Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
    }

    [Fact]
    public void DoseIsReadAndReset() {
      var info = Con.FindDevice();
      Assert.Equal(12.5, Con.GetDose(info));

      Con.ResetDose(info);

      Assert.Equal(0, Con.GetDose(info));
    }

    [Fact]
    public void ConfigurationComponentReadsAndWritesTheDevice() {
      var component = _module.ConfigurationComponent;
      component.DeviceInfo = Con.FindDevice();
      var errors = new List<Exception>();
      component.ReadError += errors.Add;
      component.WriteError += errors.Add;
      var editors = ((Control)component).Controls;

      component.Read(new ProgressBar());
      Assert.Equal(10, ((NumericUpDown)editors["HISTORY_STEP"]).Value);
      Assert.True(((CheckBox)editors["LIGHT_SIGNAL"]).Checked);
      ((NumericUpDown)editors["HISTORY_STEP"]).Value = 90;
      ((CheckBox)editors["LIGHT_SIGNAL"]).Checked = false;
      // Write must store the edited step of 90 and the cleared light setting under the file's own
      // key names.
      component.Write(new ProgressBar());

      Assert.Empty(errors);
      Assert.Contains("param.HistoryStep=90", File1610);
      Assert.Contains("param.Light=False", File1610);
    }

    [Fact]
    public void NoDeviceOnAnyPortRaisesConnectionError() {
      // With no files, Ports makes an empty folder and points DALSANO_PORTS at it, leaving _ports
      // on the earlier one.
      Devices.Ports();
      var errors = new List<Exception>();
      Con.ConnectionError += (s, e) => errors.Add(e);

      var ex = Assert.Throws<Exception>(() => Con.FindDevice());

      Assert.Equal(Resources.CantFindDeviceOnAvailablePorts, ex.Message);
      // FindDevice both throws and raises ConnectionError, and it must raise the event exactly
      // once.
      Assert.Single(errors);
    }

    [Fact]
    public void AnotherDeviceThanTheOneFoundIsRefused() {
      // FindDevice is never called here; the only device, on COM3, has serial 1610001, so asking
      // for 1610002 must be refused.
      var other = new DeviceInfo { SerialNumber = 1610002 };

      Assert.Throws<FoundDeviceIsNotDesired>(() => Con.GetDose(other));
    }

    [Fact]
    public void DebugModeWritesTheDriversLog() {
      string folder = Devices.Ports("COM3.pm1610", Devices.PM1610);
      string current = Environment.CurrentDirectory;
      // The log is looked for in the current directory, so that is switched to the ports folder
      // for the call.
      Environment.CurrentDirectory = folder;
      RadiationDoseTracker.Program.DEBUG_MODE = true;
      try {
        Con.FindDevice();
      } finally {
        // The debug flag, the driver's log name and the current directory are process-wide, so
        // they are restored even if FindDevice throws.
        RadiationDoseTracker.Program.DEBUG_MODE = false;
        PM1610wrap.DeviceDrv.SetLogFileName(null);
        Environment.CurrentDirectory = current;
      }

      // The log must record the GetDeviceID call made during discovery.
      Assert.Contains("GetDeviceID", File.ReadAllText(Path.Combine(folder, "PM1610_drv.log")));
    }
  }
}
