using System;

namespace DALTATO.Exceptions
{
    /// <summary>
    /// A mistake in what the user sent; its message is shown to the user.
    /// </summary>
    public class CustomException : Exception
    {
        public CustomException(string message) : base(message)
        {
        }
    }
}
