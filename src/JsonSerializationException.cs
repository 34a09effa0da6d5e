using System;

namespace WelreNia {
  /// <summary>
  /// The exception thrown when an error occurs during Json serialization or deserialization.
  /// </summary>
  public class JsonSerializationException : Exception {
    /// <summary>
    /// Initializes a new instance of the <see cref="JsonSerializationException"/> class.
    /// </summary>
    public JsonSerializationException() {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonSerializationException"/> class
    /// with a specified error message.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    public JsonSerializationException(string message) : base(message) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonSerializationException"/> class
    /// with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.
    /// If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
    public JsonSerializationException(string message, Exception innerException) : base(message, innerException) {
    }
  }
}
