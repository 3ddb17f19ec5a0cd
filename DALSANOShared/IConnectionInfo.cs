namespace DALSANOShared {
  /// <summary>
  /// Интерфейс информации о сединении
  /// </summary>
  public interface IConnectionInfo {
    /// <summary>
    /// Таймаут ожидания запроса
    /// </summary>
    int Timeout { get; set; }
  }
}
