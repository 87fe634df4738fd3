// A small stand-in for the OopFactory X12 parser, which no registry here serves, written from what src/ calls.
using System;

namespace OopFactory.X12.Parsing.Errors
{
    /// <summary>
    /// Thrown when the input does not begin with an ISA segment.
    /// </summary>
    public class NotAnInterchangeException : Exception
    {
        public NotAnInterchangeException(string message) : base(message)
        {
        }
    }
}
