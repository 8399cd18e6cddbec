/*
 * Message-only exception type used to report tar archive problems, such as out-of-folder entries.
 */
namespace tar_cs
{
    public class TarException : System.Exception
    {
        public TarException(string message) : base(message)
        {
        }
    }
}
