/*
 * A subclass registers its parameters with AddParameter, typically in its constructor, before Read
 * or Write is called, and each parameter gets a row holding a label and an editor. The editor and
 * the value's type are both keyed by the parameter's byte value. Read asks the connection for
 * every registered key and fills the editors from the reply. Write collects only the enabled
 * editors, converts each value back to its registered type and sends the lot. Failures never leave
 * these methods: they go to ReadError or WriteError, and EndReading or EndWriting is then skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DALSANOShared {
  /// <summary>
  /// Базовый компонент конфигурации устройства: по одному редактору на параметр, подписанному его
  /// именем. Чтение и запись идут через DeviceConnection класса устройства.
  /// </summary>
  public abstract class AConfigureDevice : UserControl, IConfigureDevice {
    private readonly Dictionary<byte, Control> _editors = new Dictionary<byte, Control>();
    private readonly Dictionary<byte, Type> _types = new Dictionary<byte, Type>();

    /// <summary>
    /// Must be set before Read or Write, or the NullReferenceException from reaching
    /// DeviceConnection goes to the error event.
    /// </summary>
    public IDeviceClass DeviceClass { get; set; }
    public DeviceInfo DeviceInfo { get; set; }

    public event EventHandler StartReading;
    public event EventHandler EndReading;
    public event EventHandler StartWriting;
    public event EventHandler EndWriting;
    public event ConfigurationError ReadError;
    public event ConfigurationError WriteError;

    protected AConfigureDevice() {
      AutoScroll = true;
    }

    /// <summary>
    /// A check box for a flag, a date box for a date, a number box for the rest. A read-only
    /// parameter is shown but never written. The value is boxed as the type given.
    /// </summary>
    protected void AddParameter(Enum parameter, Type type, bool readOnly) {
      // Rows are 26 pixels apart by registration order, so the third parameter (count 2) sits at
      // top 56, with its label 3 pixels lower at 59.
      int top = 4 + _editors.Count * 26;
      Controls.Add(new Label { Text = parameter.ToString(), Location = new Point(4, top + 3), AutoSize = true });
      Control editor;
      if (type == typeof(bool)) editor = new CheckBox();
      else if (type == typeof(DateTime)) editor = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" };
      else editor = new NumericUpDown { Minimum = -1000000000, Maximum = 1000000000, DecimalPlaces = type == typeof(int) ? 0 : 3 };
      editor.Name = parameter.ToString();
      editor.Location = new Point(220, top);
      editor.Width = 180;
      // Disabling is what makes a parameter read-only, because Write skips disabled editors.
      editor.Enabled = !readOnly;
      Controls.Add(editor);
      // The enum's underlying value is the key the connection sees; a value above 255 throws
      // OverflowException here.
      byte key = Convert.ToByte(parameter);
      _editors[key] = editor;
      _types[key] = type;
    }

    public void Read(ProgressBar pb) {
      try {
        if (StartReading != null) StartReading(this, EventArgs.Empty);
        var parameters = new Dictionary<byte, object>();
        // Every registered key is requested with a null value, and the connection fills the values
        // through the ref dictionary.
        foreach (var key in _editors.Keys) parameters[key] = null;
        DeviceClass.DeviceConnection.GetDeviceParameters(DeviceInfo, ref parameters);
        foreach (var p in parameters) {
          // A key that the connection returns but was never registered throws KeyNotFoundException
          // here. A value boxed as a type other than the editor expects fails its cast. Both are
          // caught and reported through ReadError.
          var editor = _editors[p.Key];
          if (editor is CheckBox) ((CheckBox)editor).Checked = (bool)p.Value;
          else if (editor is DateTimePicker) ((DateTimePicker)editor).Value = (DateTime)p.Value;
          else ((NumericUpDown)editor).Value = Convert.ToDecimal(p.Value);
        }
        // The bar isn't stepped during the call; it jumps to full only after success.
        pb.Value = pb.Maximum;
        if (EndReading != null) EndReading(this, EventArgs.Empty);
      } catch (Exception e) {
        // With no handler attached the exception is silently dropped.
        if (ReadError != null) ReadError(e);
      }
    }

    public void Write(ProgressBar pb) {
      try {
        if (StartWriting != null) StartWriting(this, EventArgs.Empty);
        var parameters = new Dictionary<byte, object>();
        foreach (var p in _editors) {
          if (!p.Value.Enabled) continue;
          object value;
          if (p.Value is CheckBox) value = ((CheckBox)p.Value).Checked;
          else if (p.Value is DateTimePicker) value = ((DateTimePicker)p.Value).Value;
          else value = ((NumericUpDown)p.Value).Value;
          // The editor's value is converted to the registered type, so a NumericUpDown's 0.125m
          // becomes the double 0.125 for a double parameter, and a bool or DateTime passes through
          // unchanged.
          parameters[p.Key] = Convert.ChangeType(value, _types[p.Key], CultureInfo.InvariantCulture);
        }
        DeviceClass.DeviceConnection.SetDeviceParameters(DeviceInfo, parameters);
        pb.Value = pb.Maximum;
        if (EndWriting != null) EndWriting(this, EventArgs.Empty);
      } catch (Exception e) {
        if (WriteError != null) WriteError(e);
      }
    }
  }
}
