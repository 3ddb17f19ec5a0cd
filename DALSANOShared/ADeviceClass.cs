/*
 * Abstract base for a device module: subclasses supply its name, description, version, Guid and
 * accuracy values, while the base holds the device connection and a table of history record type
 * names keyed by byte code.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace DALSANOShared {
  public abstract class ADeviceClass : IDeviceClass {
    public override string ToString() {
      return DeviceClassName;
    }

    public abstract string DeviceClassName { get; }
    public abstract string Description { get; }
    public abstract Version Version { get; }

    public abstract Guid Guid { get; }
    public abstract byte DoseAccuracy { get; }
    public abstract byte DoseRateAccuracy { get; }

    public IDeviceConnection DeviceConnection { get; set; }

    public abstract IConfigureDevice ConfigurationComponent { get; }

    private readonly Dictionary<byte, string> _historyRecordTypes = new Dictionary<byte, string>();
    public Dictionary<byte, string> HistoryRecordTypes { get { return this._historyRecordTypes; } }

    /// <summary>
    /// MD5 gives exactly 16 bytes, the size the Guid constructor needs, so the same name always
    /// maps to the same Guid.
    /// </summary>
    protected static Guid GET_GUID(string name) {
      return new Guid(new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(name)));
    }
  }
}
