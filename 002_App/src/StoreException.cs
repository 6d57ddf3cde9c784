using System;

/// <summary>
/// Класс StoreException.
/// </summary>
public class StoreException : Exception
{
  /// <summary>
  /// Конструктор по умолчанию для класса <see cref="StoreException" />.
  /// </summary>
  public StoreException()
  {
  }
  /// <summary>
  /// Конструктор для класса <see cref="StoreException" />.
  /// </summary>
  /// <param name="message">Сообщение.</param>
  public StoreException(string message) : base(message)
  {
  }
  /// <summary>
  /// Конструктор для класса <see cref="StoreException" />.
  /// </summary>
  /// <param name="message">Сообщение.</param>
  /// <param name="innerException">Исключительная ситуация.</param>
  public StoreException(string message, Exception innerException) : base(message, innerException)
  {
  }
}
