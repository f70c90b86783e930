/*
 * Abstract base for a command sent over a connection. Each subclass supplies the outgoing bytes
 * through Data and a display Name, and registers the reply it expects through the m_response
 * setter. The base tracks run state, retry counting and the candidate responses, and owns a
 * manual-reset completion handle. A waiter blocks on that handle through WaitCompletion and the
 * finishing side signals it through SetCompletion. A non-blocking command closes the handle as
 * soon as it is signalled, so after that waits fall back to a plain sleep.
 */
using System;
using System.Collections.Generic;
using System.Threading;


namespace BelmeLor.Coms
{
    public abstract class ComCommand
    {
        /// <summary>
        /// Manual reset, so once it is set it stays signalled and any later wait returns at once;
        /// null after Close.
        /// </summary>
        private EventWaitHandle m_completed = new EventWaitHandle(false, EventResetMode.ManualReset);

        public const int INFINITE_RETRIES = -1;
        protected const int DEFAULT_RETRIES = 0;

        public delegate void ResultCallback(Connection owner, ComCommand cmd);
        public enum CmdState { PENDING, RUNNING, COMPLETE, FAILED }

        protected CmdState m_state;
        protected byte m_cid;
        protected bool m_frame;

        protected bool m_disconnectOnError = true;
        protected bool m_canJoin = true;
        protected bool m_notify = true;

        protected event ResultCallback m_callback;

        protected int m_retries;
        protected int m_rcount;
        protected List<ComResponse> m_responses = new List<ComResponse>();

        protected string m_err;

        public abstract byte[] Data();
        public abstract string Name { get; }

        public string Error
        {
            get
            {
                return m_err;
            }

            set
            {
                m_err = value;
            }
        }

        public bool DisconnectOnError
        {
            get
            {
                return this.m_disconnectOnError;
            }

            set
            {
                this.m_disconnectOnError = value;
            }
        }

        public List<ComResponse> Responses
        {
            get
            {
                return m_responses;
            }
        }

        public ComResponse Response
        {
            get;
            private set;
        }

        /// <summary>
        /// Largest timeout among the candidate responses, starting from 0, so an empty list gives
        /// 0; timeouts of 500 and 10000 give 10000.
        /// </summary>
        public int ResponseTimeout
        {
            get
            {
                int tout = 0;
                foreach (ComResponse rsp in Responses)
                {
                    tout = Math.Max(tout, rsp.Timeout);
                }

                return tout;
            }
        }

        public void DropResponse(ComResponse rsp)
        {
            Responses.Remove(rsp);
        }

        public void SetValidResponse(ComResponse rsp)
        {
            Response = rsp;
        }


        /// <summary>
        /// Replaces every candidate with the single given response; assigning null leaves the list
        /// empty.
        /// </summary>
        protected ComResponse m_response
        {
            set
            {
                m_responses.Clear();
                if(value != null)
                    m_responses.Add(value);
            }
        }


        public int Retries
        {
            set
            {
                m_retries = value;
            }
        }

        public ResultCallback NotifyEvent
        {
            set
            {
                m_callback = value;
            }

            get
            {
                return m_callback;
            }
        }

        /// <summary>
        /// Reading this counts an attempt, so it has a side effect. With the default 0 retries the
        /// first read is false; with 2 the reads give true, true, false. INFINITE_RETRIES returns
        /// true without counting.
        /// </summary>
        public bool Retry
        {
            get
            {
                if (m_retries == INFINITE_RETRIES)
                    return true;

                if (m_rcount++ < m_retries)
                    return true;

                return false;
            }
        }

        public bool Frame
        {
            get
            {
                return m_frame;
            }
        }

        public CmdState State
        {
            get
            {
                return m_state;
            }

            set
            {
                m_state = value;
            }
        }

        public bool Blocking
        {
            get;
            set;
        }

        /// <summary>
        /// Once the handle has been closed and nulled, it sleeps for the given time instead of
        /// waiting.
        /// </summary>
        public void WaitCompletion(int ms)
        {
            if (m_completed == null)
            {
                System.Threading.Thread.Sleep(ms);
                return;
            }

            m_completed.WaitOne(100, false);
        }

        /// <summary>
        /// Signals waiters first, then closes the handle only for non-blocking commands; a blocking
        /// command keeps its handle until Close is called. Any exception from the handle is
        /// swallowed, and after Close further calls do nothing.
        /// </summary>
        public void SetCompletion()
        {
            if (m_completed != null)
            {
                try
                {
                    m_completed.Set();

                    if (!Blocking)
                    {
                        Close();
                    }
                }
                catch
                {
                }
            }
        }

        public bool CanJoin
        {
            get
            {
                return m_canJoin;
            }
        }

        public bool Notify
        {
            get
            {
                return m_notify;
            }
        }

        /// <summary>
        /// Nulls the field so a second Close or a later SetCompletion skips the handle.
        /// </summary>
        public void Close()
        {
            if(m_completed != null)
            {
                m_completed.Close();
                m_completed = null;
            }
        }
    }
}
