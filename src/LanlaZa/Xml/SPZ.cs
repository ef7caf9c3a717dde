using System.Diagnostics;
using System.IO;

namespace LanlaZa.Xml
{
    /// <summary>
    /// A stream that holds its own copy of serialized XML, so it stays readable after the stream it
    /// was made from is closed.
    /// </summary>
    public class SPZ : MemoryStream
    {
        /// <summary>
        /// Copies the bytes of the source stream from its current position and rewinds to the start.
        /// </summary>
        /// <param name="source">Stream to copy</param>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public SPZ(Stream source)
        {
            source.CopyTo(this);
            Position = 0L;
        }
    }
}
