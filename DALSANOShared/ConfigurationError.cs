/*
 * Callback for configuration read or write failures; it receives only the exception.
 */
using System;

namespace DALSANOShared {
  public delegate void ConfigurationError(Exception exception);
}
