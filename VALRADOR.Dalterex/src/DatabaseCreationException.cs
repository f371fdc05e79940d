/*
 * Defines an exception that callers can catch on its own for database creation failures,
 * optionally wrapping the original error.
 */
using System;

namespace VALRADOR.Dalterex
{
    public class DatabaseCreationException : System.Exception
    {
        public DatabaseCreationException()
            : base()
        {
        }

        public DatabaseCreationException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Keeps the triggering exception as InnerException so its details survive the rethrow.
        /// </summary>
        public DatabaseCreationException(string msg, System.Exception innerException)
            : base(msg, innerException)
        {
        }
    }
}
