using System;
using System.IO;
using DALSANOShared;
using DALSANOShared.Utils;
using Xunit;

// The stand-ins read the ports folder from the process environment: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
  /// <summary>
  /// The modules as the program loads them, and ports folders of device files for them.
  /// </summary>
  static class Devices {
    public const string PM1610 = @"serial=1610001
firmware=2.05
manufactured=2021-03-15
clock=2026-12-01T08:00:00
dose=12.5
dosereset=2026-11-01T00:00:00
param.Lang=1
param.Sound=3
param.Light=True
param.Vibro=False
param.MeasUnits=True
param.HistoryStep=10
param.HistoryDelay=5
param.DERThresh1=0.3
param.DERThresh1On=True
param.DERThresh2=1.2
param.DERThresh2On=False
param.DEThresh1=100
param.DEThresh1On=True
param.DEThresh2=500
param.DEThresh2On=True
param.NextCalibrationDate=2027-03-15T00:00:00
param.HistoryMode=2
event=2026-11-30T08:00:00;EVENT_INFO_STATECHANGE_SWITCHON;5000;150
event=2026-11-30T09:00:00;EVENT_ALARM_C_DOSERATEFULL;8000;900
event=2026-11-30T10:00:00;EVENT_SETUP_RESET;2000;120
";

    public const string PM1603 = @"serial=1603005
firmware=1.12
manufactured=2020-06-01
clock=2026-12-01T08:00:00
dose=7.25
dosereset=2026-11-01T00:00:00
param.DoseRateTh1=0.5
param.DoseRateTh2=2
param.DoseTh1=10
param.DoseTh2=50
param.Voltage=3.6
param.Rate=0.12
param.Units=0
param.HistoryType=1
param.HistoryStep=10
param.HistoryWriteDose=True
param.HistoryWriteRate=True
param.SoundRateAlarm=True
param.SoundDoseAlarm=False
event=2026-11-30T08:00:00;37;5;0.1
event=2026-11-30T08:00:00;36;5;0.1
event=2026-11-30T09:00:00;21;6;1.5
event=2026-11-30T09:10:00;37;6.5;0.2
event=2026-11-30T10:00:00;25;0;0.1
event=2026-11-30T11:00:00;37;1;0.1
";

    /// <summary>
    /// A new ports folder with these files (name, text, name, text ...), named by DALSANO_PORTS.
    /// </summary>
    public static string Ports(params string[] files) {
      string folder = Path.Combine(Path.GetTempPath(), "ports-" + Guid.NewGuid());
      Directory.CreateDirectory(folder);
      for (int i = 0; i < files.Length; i += 2) File.WriteAllText(Path.Combine(folder, files[i]), files[i + 1]);
      Environment.SetEnvironmentVariable("DALSANO_PORTS", folder);
      return folder;
    }

    /// <summary>
    /// The module of that name, loaded from the program's folder, with a fresh connection context.
    /// </summary>
    public static IDeviceClass Module(string name) {
      if (!ModuleLoader.MODULES.Exists(m => m.DeviceClassName == name))
        ModuleLoader.LOAD(AppDomain.CurrentDomain.BaseDirectory, "IDeviceClass");
      var module = ModuleLoader.MODULES.Find(m => m.DeviceClassName == name);
      module.DeviceConnection.ResetConnectionContext();
      return module;
    }
  }
}
