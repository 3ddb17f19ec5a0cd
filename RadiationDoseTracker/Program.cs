/*
 * Loads the device modules from the program's folder. With no arguments it prints one
 * tab-separated line per module. Otherwise the first argument picks a module by exact name and the
 * second is a command. The module's connection finds the device, and Run dispatches the command
 * with the remaining arguments. The exit code is 0 on success and 1 for a usage error, no device
 * or any exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using DALSANOShared;
using DALSANOShared.Utils;

namespace RadiationDoseTracker {
  /// <summary>
  /// RadiationDoseTracker [-debug] [MODULE COMMAND [ARGS]]: lists the device modules found beside
  /// the program, or finds the device through one module and runs one command on it.
  /// </summary>
  public static class Program {
    /// <summary>
    /// True when the program is started with -debug.
    /// </summary>
    public static bool DEBUG_MODE;

    [STAThread]
    public static int Main(string[] arguments) {
      // UTF-8 without a byte order mark, so redirected output doesn't start with marker bytes.
      Console.OutputEncoding = new UTF8Encoding(false);
      var args = new List<string>(arguments);
      // Remove takes out only the first "-debug", wherever it stands, and returns whether one was
      // found.
      DEBUG_MODE = args.Remove("-debug");
      ModuleLoader.LOAD(AppDomain.CurrentDomain.BaseDirectory, "IDeviceClass");

      if (args.Count == 0) {
        foreach (var m in ModuleLoader.MODULES)
          Console.WriteLine("{0}\t{1}\t{2}\t{3}", m.DeviceClassName, m.Version, m.Guid, m.Description);
        return 0;
      }

      // The match is case-sensitive and takes the first module whose name is equal.
      var module = ModuleLoader.MODULES.Find(m => m.DeviceClassName == args[0]);
      if (module == null || args.Count < 2) {
        Console.Error.WriteLine("Usage: RadiationDoseTracker [-debug] [MODULE COMMAND [ARGS]]");
        return 1;
      }
      var con = module.DeviceConnection;
      var owner = new Form();
      // Reading Handle forces the hidden form's window to be created so it can act as owner.
      var handle = owner.Handle; // the selection dialog among several devices is run through it
      con.OwnerForm = owner;
      // Errors reported through these events are only printed; the exit code becomes 1 only if an
      // exception reaches the catch below.
      con.ConnectionError += (s, e) => Console.Error.WriteLine("connection error: " + e.Message);
      con.DataReadingError += (s, e) => Console.Error.WriteLine("reading error: " + e.Message);
      con.DataWritingError += (s, e) => Console.Error.WriteLine("writing error: " + e.Message);

      try {
        var info = con.FindDevice();
        if (info == null) {
          Console.Error.WriteLine("No device found.");
          return 1;
        }
        // For "PM1610 get 0 3" the command is "get" and the arguments passed on are "0" and "3".
        Run(module, info, args[1], args.GetRange(2, args.Count - 2));
        return 0;
      } catch (Exception e) {
        Console.Error.WriteLine(e.Message);
        return 1;
      }
    }

    private static void Run(IDeviceClass module, DeviceInfo info, string command, List<string> args) {
      var con = module.DeviceConnection;
      switch (command) {
        case "find":
          Console.WriteLine("serial={0} firmware={1} manufactured={2:yyyy-MM-dd}", info.SerialNumber, info.FirmwareVersion, info.ManufacturedDate);
          break;
        case "history":
          Print(module, con.GetHistory(info));
          break;
        case "dosehistory":
          // Both bounds are required; a missing one throws ArgumentOutOfRangeException, which Main
          // reports with exit code 1.
          Print(module, con.GetDoseHistory(info, DateTime.Parse(args[0], CultureInfo.InvariantCulture), DateTime.Parse(args[1], CultureInfo.InvariantCulture)));
          break;
        case "clearhistory":
          con.ClearHistory(info);
          break;
        case "time":
          Console.WriteLine("{0:s}", con.GetDateTime(info));
          break;
        case "settime":
          // Without an argument the clock is set to the computer's local time.
          con.SetDateTime(info, args.Count > 0 ? DateTime.Parse(args[0], CultureInfo.InvariantCulture) : DateTime.Now);
          break;
        case "dose":
          Console.WriteLine(con.GetDose(info).ToString(CultureInfo.InvariantCulture));
          break;
        case "resetdose":
          con.ResetDose(info);
          break;
        case "get":
          var parameters = new Dictionary<byte, object>();
          // Each argument is a parameter number. Repeats collapse to one key, and a number above
          // 255 throws OverflowException.
          foreach (var p in args) parameters[byte.Parse(p)] = null;
          con.GetDeviceParameters(info, ref parameters);
          foreach (var p in parameters) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}={1}", p.Key, p.Value));
          break;
        case "set":
          var values = new Dictionary<byte, object>();
          // Each argument is key=value, so "3=1.5" sends the double 1.5 under key 3.
          foreach (var p in args) values[byte.Parse(p.Split('=')[0])] = Value(p.Substring(p.IndexOf('=') + 1));
          con.SetDeviceParameters(info, values);
          break;
        case "configure":
          Configure(module, info);
          break;
        default:
          throw new ArgumentException("Unknown command: " + command);
      }
    }

    /// <summary>
    /// The connections cast the boxed value as it comes: a bool, an int, a double or a date.
    /// </summary>
    private static object Value(string text) {
      bool flag;
      int integer;
      double number;
      // The order decides the boxed type. "true" (any case) gives a bool, "2" an int, "2.0" a
      // double, and "2024-01-01" falls through to a date. Text that matches none of these throws
      // FormatException. A parameter read as double must therefore be given with a decimal point.
      if (bool.TryParse(text, out flag)) return flag;
      if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer)) return integer;
      if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
      return DateTime.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Print(IDeviceClass module, List<HistoryRecord> records) {
      foreach (var r in records) {
        string label;
        // A code without a label leaves label null, which prints as an empty column.
        module.HistoryRecordTypes.TryGetValue(r.Type, out label);
        // The columns are time, channel, type code and label, value, units, and the dose the
        // device reported.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:s}\t{1}\t{2} {3}\t{4}\t{5}\t{6}",
          r.DateTime, r.Channel, r.Type, label, r.Value, r.ValueUnits, r.DeviceDose));
      }
    }

    /// <summary>
    /// The module's configuration component in a window: read when it opens, written on OK.
    /// </summary>
    private static void Configure(IDeviceClass module, DeviceInfo info) {
      var component = module.ConfigurationComponent;
      // DeviceClass was already set by the module's getter; DeviceInfo must be set here before
      // Read runs.
      component.DeviceInfo = info;
      component.ReadError += e => Console.Error.WriteLine("reading error: " + e.Message);
      component.WriteError += e => Console.Error.WriteLine("writing error: " + e.Message);
      var progress = new ProgressBar { Dock = DockStyle.Bottom };
      var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
      var control = (Control)component;
      control.Dock = DockStyle.Fill;
      var form = new Form { Text = module.DeviceClassName, AcceptButton = ok, Width = 480, Height = 560 };
      // The fill control goes first because WinForms docks controls from the last in the
      // collection, so the button and the bar take the bottom before the component fills the rest.
      form.Controls.AddRange(new[] { control, progress, ok });
      // Reading starts once the window is visible; a read failure is printed but the window stays
      // open.
      form.Shown += (s, e) => component.Read(progress);
      // Only OK writes. Closing the window any other way discards the edits.
      if (form.ShowDialog() == DialogResult.OK) component.Write(progress);
    }
  }
}
