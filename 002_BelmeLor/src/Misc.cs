/*
 * Wraps single values in ChangeTracker subclasses so that an assignment calls Update only when
 * needed. Each setter calls Update when iValid is false or when the new value differs from the
 * stored one; otherwise it does nothing. VERSION and DATE compare with CompareTo, TMSVERSION
 * compares the Short form, BYTE and BOOL compare directly, and IPADDRESS compares four bytes.
 */
using System;

namespace BelmeLor
{
    public class BYTE : ChangeTracker
    {
        byte iData = 0;

        public byte Value
        {
            get { return iData; }
            set
            {
                if (!iValid || iData != value)
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class VERSION : ChangeTracker
    {
        /// <summary>
        /// Starts as null. While iValid is false the setter skips CompareTo, so this null is not
        /// dereferenced there.
        /// </summary>
        Version iData = null;

        public Version Value
        {
            get { return iData; }
            set
            {
                if (!iValid || iData.CompareTo(value) != 0)
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class TMSVERSION : ChangeTracker
    {
        TMSVersion iData = new TMSVersion();

        public TMSVersion Value
        {
            get { return iData; }
            set
            {
                // Two versions with equal Short values count as unchanged, even if they are
                // different objects.
                if (!iValid || iData.Short != value.Short)
                {
                    iData = value;
                    Update();
                }
            }
        }
    }


    public class DATE : ChangeTracker
    {
        DateTime iData = new DateTime(0);

        public DateTime Value
        {
            get { return iData; }
            set
            {
                if (!iValid || iData.CompareTo(value) != 0)
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class BOOL : ChangeTracker
    {
        bool iData;

        public bool Value
        {
            get { return iData; }
            set
            {
                if (!iValid || iData != value)
                {
                    iData = value;
                    Update();
                }
            }
        }
    }


    public class IPADDRESS : ChangeTracker
    {
        byte[] iData = new byte[4];

        public byte[] Value
        {
            get { return iData; }
            set
            {
                if (!iValid || value[0] != iData[0] || value[1] != iData[1] || value[2] != iData[2] || value[3] != iData[3])
                {
                    // Stores the caller's array, not a copy, so later edits to that array change
                    // this value without calling Update.
                    iData = value;
                    Update();
                }
            }
        }
        public string DottedString()
        {
            return iData[0].ToString() + '.' + iData[1].ToString() + '.' + iData[2].ToString() + '.' + iData[3].ToString();
        }
    }
}
