/*
 * Handler for connection failures; it receives the sender and the exception.
 */
using System;

namespace DALSANOShared {
  public delegate void ConnectionError(object sender, Exception args);
}
