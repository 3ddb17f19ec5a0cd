/*
 * Handler for failures while writing data to the device.
 */
using System;

namespace DALSANOShared {
  public delegate void DataWritingError(object sender, Exception args);
}
