/*
 * Checks that ModuleLoader finds the IDeviceClass modules in the program's folder, announcing each
 * one and finding it again by Guid, and that SelectDeviceByIndex maps list rows back to dictionary
 * keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DALSANOShared;
using DALSANOShared.Utils;
using Xunit;

namespace Tests {
  public class SharedTests {
    [Fact]
    public void LoadListsTheModulesBesideTheProgramAndPassesOverOtherFiles() {
      string folder = AppDomain.CurrentDomain.BaseDirectory;
      string junk = Path.Combine(folder, "NotAnAssembly.dll");
      // A .dll that is not an assembly must be passed over rather than stop the load.
      File.WriteAllText(junk, "not an assembly");
      var announced = new List<string>();
      ModuleLoader.ModuleLoaded handler = announced.Add;
      // MODULES is cleared first so that only this load's modules are announced.
      ModuleLoader.MODULES.Clear();
      ModuleLoader.moduleLoaded += handler;
      try {
        ModuleLoader.LOAD(folder, "IDeviceClass");
      } finally {
        ModuleLoader.moduleLoaded -= handler;
        File.Delete(junk);
      }

      // Sorted because the test does not fix the order in which modules are loaded.
      announced.Sort();
      Assert.Equal(new[] { "PM1603", "PM1610" }, announced);
      var pm1610 = ModuleLoader.MODULES.Find(m => m.DeviceClassName == "PM1610");
      Assert.Same(pm1610, ModuleLoader.FIND_MODULE(pm1610.Guid));
      Assert.Null(ModuleLoader.FIND_MODULE(Guid.NewGuid()));
    }

    [Fact]
    public void SelectDeviceByIndexGivesTheKeyOfTheChosenLine() {
      var dialog = new SelectDeviceByIndex(new Dictionary<byte, string> { { 4, "COM4" }, { 9, "COM9" } });
      // The first row is selected from the start, and SelectedIndex reports its key 4, not the row
      // number 0.
      Assert.Equal(4, dialog.SelectedIndex);

      ((ListBox)dialog.Controls["listBox1"]).SelectedIndex = 1;

      Assert.Equal(9, dialog.SelectedIndex);
    }
  }
}
