/*
 * An exception whose message is always read from the localized resources.
 */
using System;

namespace DALSANOShared {
  public class DeviceIsAlreadyInUse : Exception {
    public override string Message {
      get { return Properties.Resources.ThisDeviceIsAlreadyUsedByAnotherUser; }
    }
  }
}
