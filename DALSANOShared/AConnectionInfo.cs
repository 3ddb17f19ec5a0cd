namespace DALSANOShared {
  /// <summary>
  /// Базовый класс для данных о соединении
  /// </summary>
  public abstract class AConnectionInfo : IConnectionInfo {
    /// <summary>
    /// Таймаут
    /// </summary>
    public int Timeout { get; set; }
  }

}
