using System;

namespace WelreNia {
  /// <summary>
  /// The exception thrown when an error occurs while reading Json text.
  /// </summary>
  public class JsonReaderException : Exception {
    /// <summary>
    /// Initializes a new instance of the <see cref="JsonReaderException"/> class.
    /// </summary>
    public JsonReaderException() {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonReaderException"/> class
    /// with a specified error message.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    public JsonReaderException(string message) : base(message) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonReaderException"/> class
    /// with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.
    /// If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
    public JsonReaderException(string message, Exception innerException) : base(message, innerException) {
    }

    /// <summary>
    /// Keeps the position of the failure in the input text alongside the message. The public
    /// constructors leave both values at 0.
    /// </summary>
    internal JsonReaderException(string message, Exception innerException, int lineNumber, int linePosition)
        : base(message, innerException) {
      LineNumber = lineNumber;
      LinePosition = linePosition;
    }

    /// <summary>
    /// Gets the line number indicating where the error occurred.
    /// </summary>
    /// <value>The line number indicating where the error occurred.</value>
    public int LineNumber { get; private set; }
    /// <summary>
    /// Gets the line position indicating where the error occurred.
    /// </summary>
    /// <value>The line position indicating where the error occurred.</value>
    public int LinePosition { get; private set; }
  }
}
