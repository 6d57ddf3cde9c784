using System;

[Serializable]
internal sealed class InvalidInputException : ArgumentException
{
  public InvalidInputException()
  {
  }

  public InvalidInputException(string message)
    : base(message)
  {
  }
}
