/*
 * Drives the PM1603 module through its IDeviceConnection against a COM5 device file, checking
 * device discovery, history, dose history, parameters, clock, dose and the configuration
 * component. xUnit builds a new instance for each test, so the field initializers, run in declared
 * order, give every test its own ports folder and a module whose connection context has been
 * reset. Tests that need other ports call Devices.Ports again, which repoints DALSANO_PORTS while
 * _ports keeps the first folder.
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
  /// ModuleLoader -> the PM1603 module -> PM1603ConnectionMulti -> PM1603Work -> the devices'
  /// stand-in.
  /// </summary>
  public class PM1603Tests {
    private readonly string _ports = Devices.Ports("COM5.pm1603", Devices.PM1603);
    private readonly IDeviceClass _module = Devices.Module("PM1603");
    private IDeviceConnection Con { get { return _module.DeviceConnection; } }
    /// <summary>
    /// Rereads the file on each access, so asserts see whatever the module has written by then.
    /// </summary>
    private string File1603 { get { return File.ReadAllText(Path.Combine(_ports, "COM5.pm1603")); } }

    [Fact]
    public void FindReadsTheOnlyDevice() {
      var info = Con.FindDevice();

      Assert.Equal(1603005, info.SerialNumber);
      Assert.Equal("1.12", info.FirmwareVersion);
      Assert.Equal(new DateTime(2020, 6, 1), info.ManufacturedDate);
    }

    [Fact]
    public void SeveralDevicesWithoutAnOwnerFormAreNotChosen() {
      // Both ports hold the same text; with no OwnerForm set, FindDevice is expected to refuse to
      // choose rather than take one of them.
      Devices.Ports("COM5.pm1603", Devices.PM1603, "COM7.pm1603", Devices.PM1603);

      var ex = Assert.Throws<Exception>(() => Con.FindDevice());

      Assert.Equal(Resources.DeviceToProcessIsNotSelected, ex.Message);
    }

    [Fact]
    public void SeveralDevicesAreChosenInTheSelectionDialog() {
      // The second copy gets serial 1603007 so the final assert can tell which port the dialog
      // picked.
      Devices.Ports("COM5.pm1603", Devices.PM1603, "COM7.pm1603", Devices.PM1603.Replace("1603005", "1603007"));
      var owner = new Form();
      // Reading Handle creates the window, and the assert makes sure that has happened before the
      // form is handed over as owner.
      Assert.NotEqual(IntPtr.Zero, owner.Handle);
      Con.OwnerForm = owner;
      // A Forms Timer ticks through this thread's message loop, so it can act only while
      // FindDevice is showing the dialog and pumping messages; it polls every 100 ms until a
      // SelectDeviceByIndex appears.
      var timer = new Timer { Interval = 100 };
      timer.Tick += (s, e) => {
        foreach (Form form in Application.OpenForms) {
          if (!(form is SelectDeviceByIndex)) continue;
          // Stopped before touching the dialog so a later tick cannot click a second time.
          timer.Stop();
          ((ListBox)form.Controls["listBox1"]).SelectedIndex = 1;
          ((Button)form.Controls["button2"]).PerformClick();
          return;
        }
      };
      timer.Start();

      var info = Con.FindDevice();

      Assert.Equal(1603007, info.SerialNumber);
    }

    [Fact]
    public void HistoryGivesLabelsAndDoseDeltas() {
      var history = Con.GetHistory(Con.FindDevice());

      // As asserted, code 37 records become type 3 holding the dose gained since the previous one
      // (0, then 6.5 − 5 = 1.5, then 1 after the code 25 reset), 36 becomes type 4 with its 0.1,
      // and 21 and 25 keep their codes with value 0.
      Assert.Equal(new byte[] { 3, 4, 21, 3, 25, 3 }, history.ConvertAll(r => r.Type));
      Assert.Equal(new[] { 0, 0.1, 0, 1.5, 0, 1 }, history.ConvertAll(r => r.Value));
      Assert.Equal("Превышение порога 1-го уровня предупредительной сигнализации по мощности дозы", _module.HistoryRecordTypes[history[2].Type]);
      Assert.Equal("Сброс дозы", _module.HistoryRecordTypes[history[4].Type]);
    }

    [Fact]
    public void DoseHistoryKeepsDoseRecordsOfThePeriodWithBothBounds() {
      // Both bounds fall exactly on records; the 08:00 pair and the 09:10 record are kept, while
      // the code 21 record at 09:00 is dropped.
      var history = Con.GetDoseHistory(Con.FindDevice(), new DateTime(2026, 11, 30, 8, 0, 0), new DateTime(2026, 11, 30, 9, 10, 0));

      Assert.Equal(new byte[] { 3, 4, 3 }, history.ConvertAll(r => r.Type));
      Assert.Equal(new DateTime(2026, 11, 30, 9, 10, 0), history[2].DateTime);
    }

    [Fact]
    public void ClearHistoryEmptiesTheDeviceLog() {
      var info = Con.FindDevice();
      Con.ClearHistory(info);

      Assert.Empty(Con.GetHistory(info));
      Assert.DoesNotContain("event=", File1603);
    }

    [Fact]
    public void ParametersAreWrittenAndReadBack() {
      var info = Con.FindDevice();
      // Keys are parameter numbers; the read-back below shows key 4 carries the clock.
      Con.SetDeviceParameters(info, new Dictionary<byte, object> { { 0, 0.75 }, { 8, 1 }, { 11, false }, { 4, new DateTime(2026, 12, 24, 10, 0, 0) } });

      // Keys 5 and 7 are only read and come back as the file's voltage 3.6 and dose 7.25; the null
      // values are filled in by GetDeviceParameters.
      var read = new Dictionary<byte, object> { { 0, null }, { 8, null }, { 11, null }, { 4, null }, { 5, null }, { 7, null } };
      Con.GetDeviceParameters(info, ref read);

      // Values are compared in the order the keys were added, which this dictionary keeps because
      // nothing is removed.
      Assert.Equal(new object[] { 0.75, 1, false, new DateTime(2026, 12, 24, 10, 0, 0), 3.6, 7.25 }, read.Values);
    }

    [Fact]
    public void UnknownOrReadOnlyParameterRaisesDataWritingError() {
      Con.FindDevice();
      var errors = new List<Exception>();
      Con.DataWritingError += (s, e) => errors.Add(e);

      // 99 is no parameter and 5 cannot be written; each throws and each also raises
      // DataWritingError, hence two errors.
      var unknown = Assert.Throws<Exception>(() => Con.SetDeviceParameter(99, 1));
      Assert.Throws<Exception>(() => Con.SetDeviceParameter(5, 4.2));

      Assert.Equal(Resources.UnableToSetDeviceConfigurationParameter, unknown.Message);
      Assert.Equal(2, errors.Count);
      // The refused write must leave the voltage in the file unchanged.
      Assert.Contains("param.Voltage=3.6", File1603);
    }

    [Fact]
    public void ClockIsReadAndSet() {
      var info = Con.FindDevice();
      Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), Con.GetDateTime(info));

      Con.SetDateTime(info, new DateTime(2026, 12, 24, 10, 0, 0));

      Assert.Equal(new DateTime(2026, 12, 24, 10, 0, 0), Con.GetDateTime(info));
    }

    [Fact]
    public void DoseIsReadAndReset() {
      var info = Con.FindDevice();
      Assert.Equal(7.25, Con.GetDose(info));

      Con.ResetDose(info);

      Assert.Equal(0, Con.GetDose(info));
    }

    [Fact]
    public void ConfigurationComponentReadsAndWritesTheDevice() {
      var component = _module.ConfigurationComponent;
      component.DeviceInfo = Con.FindDevice();
      var errors = new List<Exception>();
      // Errors come through these events, so an empty list shows both the read and the write
      // passes succeeded.
      component.ReadError += errors.Add;
      component.WriteError += errors.Add;
      var editors = ((Control)component).Controls;

      component.Read(new ProgressBar());
      Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), ((DateTimePicker)editors["DateTime"]).Value);
      Assert.Equal(3.6m, ((NumericUpDown)editors["Voltage"]).Value);
      ((NumericUpDown)editors["DoseTh1"]).Value = 20;
      // Write must send the edited DoseTh1 of 20 down to the device file.
      component.Write(new ProgressBar());

      Assert.Empty(errors);
      Assert.Contains("param.DoseTh1=20", File1603);
    }
  }
}
