/*
 * A modal dialog that lists devices as "[key] name" and keeps the chosen dictionary key in
 * SelectedIndex, which the caller uses only when the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DALSANOShared {
  public partial class SelectDeviceByIndex : Form {
    private class DevID {
      public byte Index { get; set; }

      public string Name { get; set; }
    }

    public byte SelectedIndex;

    public SelectDeviceByIndex(Dictionary<byte, string> devNames) {
      InitializeComponent();

      foreach (var kvp in devNames) {
        var devID = new DevID {
          Index = kvp.Key,
          Name = "[" + kvp.Key + "] " + kvp.Value
        };
        listBox1.Items.Add(devID);
      }
      listBox1.DisplayMember = "Name";
      listBox1.ValueMember = "Index";
      // Selecting the first item fills SelectedIndex even if the user changes nothing. This needs
      // at least one entry.
      listBox1.SelectedIndex = 0;
    }

    private void listBox1_SelectedIndexChanged(object sender, EventArgs e) {
      if (listBox1.SelectedItem != null)
        SelectedIndex = ((DevID)listBox1.SelectedItem).Index;
    }
  }
}
