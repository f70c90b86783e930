/*
 * Wraps a value with two flags, Valid and Changed, and an update event. The typed subclasses store
 * a new value only when the tracker is not yet valid or the value differs, then call Update. The
 * first store sets Valid, later differing stores set Changed, and the handler then receives the
 * tracker itself. Reset returns a tracker to its unset state; Touch clears only Changed. The
 * static sIgnoreChanges flag blocks writes to Changed on every instance at once.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelmeLor
{
    public class ChangeTracker
    {
        /// <summary>
        /// While true, the Changed setter drops every write on all trackers, so Update, Reset and
        /// Touch leave Changed as it was; Valid is still written.
        /// </summary>
        public static bool sIgnoreChanges = false;

        public delegate void ValueUpdate(Object val);
        /// <summary>
        /// Handler list behind iUpdate. The Synchronized add and remove accessors lock on this
        /// instance while they change the list.
        /// </summary>
        private ValueUpdate updateHandler = null;
        public event ValueUpdate iUpdate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { updateHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { updateHandler -= value; }
        }

        protected bool iValid;
        protected bool iChanged;

        public ChangeTracker()
        {
        }

        /// <summary>
        /// Attaches a handler at construction, so it is called on the first store too.
        /// </summary>
        public ChangeTracker(ValueUpdate uHandler)
        {
            updateHandler += uHandler;
        }

        /// <summary>
        /// On the first store after construction or Reset, only Valid flips, so an initial load is
        /// not reported as a change. For example, setting 5 on a fresh INT gives Valid true and
        /// Changed false; setting 6 afterwards gives Changed true. The handler runs in both cases.
        /// </summary>
        protected void Update()
        {
            if (iValid)
                Changed = true;
            else
                Valid = true;

            if (updateHandler != null)
                updateHandler(this);
        }

        /// <summary>
        /// Clears both flags, so the next Value assignment passes the !iValid test even if it
        /// equals the stored value, and it counts as a first load again.
        /// </summary>
        public void Reset()
        {
            Valid = false;
            Changed = false;
        }
        /// <summary>
        /// Acknowledges a change but keeps Valid, so later stores still count as changes.
        /// </summary>
        public void Touch()
        {
            Changed = false;
        }

        public bool Valid
        {
            get { return iValid; }
            set { iValid = value; }
        }

        public bool Changed
        {
            get { return iChanged; }
            set
            {
                if (!sIgnoreChanges)
                    iChanged = value;
            }
        }
    }

    /// <summary>
    /// Generic tracker that compares with Object.Equals, which handles null on either side and uses
    /// T's own Equals.
    /// </summary>
    public class ChangeTracker<T> : ChangeTracker
    {
        private T iData;
        public ChangeTracker() : base()
        { }

        public T Value
        {
            get { return iData; }
            set
            {
                // The !iValid test forces the first assignment through even when it equals
                // default(T).
                if ((!iValid) || (!Object.Equals(iData, value)))
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    /// <summary>
    /// INT, LONG, U32 and U16 apply the same store rule, using numeric == in place of Equals.
    /// </summary>
    public class INT : ChangeTracker
    {
        private int iData;
        public INT() : base()
        { }

        public int Value
        {
            get { return iData; }
            set
            {
                if ((!iValid) || (iData != value))
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class LONG : ChangeTracker
    {
        private long iData;
        public LONG()
            : base()
        { }

        public long Value
        {
            get { return iData; }
            set
            {
                if ((!iValid) || (iData != value))
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class U32 : ChangeTracker
    {
        private UInt32 iData;
        public U32()
            : base()
        { }

        public UInt32 Value
        {
            get { return iData; }
            set
            {
                if ((!iValid) || (iData != value))
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class U16 : ChangeTracker
    {
        private UInt16 iData;
        public U16()
            : base()
        { }

        public UInt16 Value
        {
            get { return iData; }
            set
            {
                if ((!iValid) || (iData != value))
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

    public class STRING : ChangeTracker
    {
        /// <summary>
        /// Starts as empty rather than null, so Value reads "" before the first store.
        /// </summary>
        private String iData = String.Empty;
        public STRING()
            : base()
        {
        }

        public String Value
        {
            get { return iData; }
            set
            {
                // String.Compare without options is culture-sensitive; null compares less than any
                // string, and two nulls compare equal.
                if ((!iValid) || (String.Compare(iData, value) != 0))
                {
                    iData = value;
                    Update();
                }
            }
        }
    }

}
