/*
 * Abstract base for parsing one reply. Subclasses set timeout and rlength in their constructors
 * and implement FromBytes.
 */
namespace BelmeLor.Coms
{
    public abstract class ComResponse
    {
        protected int timeout;
        protected int rlength;
        protected bool success;

        public bool DontDropOnParseError
        {
            get;
            set;
        }

        public bool Success
        {
            get
            {
                return success;
            }
        }

        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }

        public int ResponseLength
        {
            get
            {
                return rlength;
            }
        }

        /// <summary>
        /// Returns true only if the bytes are recognised as this reply, and sets Success from their
        /// content.
        /// </summary>
        public abstract bool FromBytes(ref byte[] data, int len, ComLink link);

        protected ComResponse()
        {
        }
    }
}
