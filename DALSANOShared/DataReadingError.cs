/*
 * Handler for failures while reading data from the device.
 */
using System;

namespace DALSANOShared {
  public delegate void DataReadingError(object sender, Exception args);
}
