// STAND-IN: not the devices' code. One dosimeter on one COM port, played from a text file
// (see README, "Stand-ins"): <PORT>.<kind> in the ports folder named by DALSANO_PORTS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DeviceStubs {
  public class DeviceFile {
    public class Event {
      public DateTime Time;
      public string Code;
      public double Dose, Rate;
    }

    protected static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private readonly string _path;
    private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
    public readonly List<Event> Events = new List<Event>();

    private static string Folder {
      get { return Environment.GetEnvironmentVariable("DALSANO_PORTS") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ports"); }
    }

    /// <summary>The ports that hold a device of this kind, in name order.</summary>
    public static List<string> Ports(string kind) {
      var ports = new List<string>();
      if (Directory.Exists(Folder))
        foreach (var file in Directory.GetFiles(Folder, "*." + kind)) ports.Add(Path.GetFileNameWithoutExtension(file));
      ports.Sort(StringComparer.Ordinal);
      return ports;
    }

    /// <summary>Opens the device on that port; null when none answers there.</summary>
    public static DeviceFile Open(string port, string kind) {
      return Ports(kind).Contains(port) ? new DeviceFile(port, kind) : null;
    }

    protected DeviceFile(string port, string kind) {
      _path = Path.Combine(Folder, port + "." + kind);
      foreach (var line in File.ReadAllLines(_path)) {
        int eq = line.IndexOf('=');
        if (eq < 0) continue;
        string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
        if (key != "event") _values[key] = value;
        else {
          var f = value.Split(';');
          Events.Add(new Event { Time = DateTime.Parse(f[0], Inv), Code = f[1], Dose = double.Parse(f[2], Inv), Rate = double.Parse(f[3], Inv) });
        }
      }
    }

    /// <summary>A value of the device; setting one writes the file back.</summary>
    public string this[string key] {
      get {
        string value;
        if (!_values.TryGetValue(key, out value)) throw new KeyNotFoundException(key);
        return value;
      }
      set { _values[key] = value; Save(); }
    }

    public int Serial { get { return int.Parse(this["serial"], Inv); } }
    public string Firmware { get { return this["firmware"]; } }
    public DateTime Manufactured { get { return DateTime.Parse(this["manufactured"], Inv); } }
    public DateTime Clock { get { return DateTime.Parse(this["clock"], Inv); } set { this["clock"] = value.ToString("s"); } }
    public double Dose { get { return double.Parse(this["dose"], Inv); } }
    public DateTime DoseReset { get { return DateTime.Parse(this["dosereset"], Inv); } }

    public void ResetDose() {
      _values["dose"] = "0";
      this["dosereset"] = DateTime.Now.ToString("s");
    }

    public void ClearEvents() {
      Events.Clear();
      Save();
    }

    private void Save() {
      var lines = new List<string>();
      foreach (var kvp in _values) lines.Add(kvp.Key + "=" + kvp.Value);
      foreach (var e in Events)
        lines.Add(string.Format(Inv, "event={0:s};{1};{2};{3}", e.Time, e.Code, e.Dose, e.Rate));
      File.WriteAllLines(_path, lines);
    }
  }

  /// <summary>
  /// STAND-IN for the PM1603 dosimeters on the reader line: each <PORT>.pm1603 file is one device
  /// that answers on that port. An event's code is a Module_PM1603.HistoryRecordType number.
  /// </summary>
  public class PM1603Device : DeviceFile {
    private PM1603Device(string port) : base(port, "pm1603") { }

    /// <summary>The device's status-query mode; the stand-in only keeps the flag.</summary>
    public bool StatusQuery;

    public static List<string> Ports() { return Ports("pm1603"); }

    public static PM1603Device Open(string port) {
      return Ports().Contains(port) ? new PM1603Device(port) : null;
    }
  }
}
