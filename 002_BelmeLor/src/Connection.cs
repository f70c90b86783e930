/*
 * Runs a queue-driven command pump over one communication link. Callers put commands on a locked
 * queue and signal an event, and one background worker thread takes them off one at a time, writes
 * each to the link, then reads and parses its expected reply. The worker moves each command
 * through RUNNING to COMPLETE or FAILED and reports through the shared m_callback event and the
 * command's own NotifyEvent. It wakes waiting callers through SetCompletion. A failure either puts
 * the command back at the head of the queue or fails everything queued and closes the connection.
 * A connect method must run first, because the state starts CLOSED and commands queued before then
 * are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Collections;

using BelmeLor.Coms;
using BelmeLor.Coms.Inet;
using BelmeLor.Coms.Serial;
using BelmeLor.Coms.Internal;
using EventWaitHandle = BelmeLor.Coms.EventWaitHandle;

namespace BelmeLor
{
    /// <summary>
    /// Owns m_link and the worker thread: the worker closes the link during cleanup, and a static
    /// pool lets CloseAll reach every connection whose worker is still running.
    /// </summary>
    public class Connection
    {

        /// <summary>
        /// Capacity of the receive buffer that pump_response fills from offset 0 for each reply.
        /// </summary>
        private const int m_bufferSize = 8192;

        /// <summary>
        /// IRDA, GPRS and BPSTCP name link kinds the firmware writer treats apart. No connect
        /// method here creates them, so on this library's links they never occur.
        /// </summary>
        public enum ComType
        {
            NONE,
            SERIAL,
            TCP,
            UDP,
            USB,
            IRDA,
            GPRS,
            BPSTCP,
        }
        /// <summary>
        /// CLOSED is the start state and the state after cleanup, and EnQueue drops commands in it.
        /// INIT lasts until the open command runs. TERMINATE is set by the close command and makes
        /// the worker loop exit.
        /// </summary>
        public enum ComState
        {
            CLOSED,
            INIT,
            OPEN,
            TERMINATE
        }
        public delegate void ResultCallback(Connection owner, ComCommand cmd);
        /// <summary>
        /// Raised with the command when it starts in pump_cmd, on completion when Notify is set,
        /// and on failure. It is raised with a null command when the worker cleans up.
        /// </summary>
        public event ResultCallback m_callback;
        private ComType m_type;
        private ComLink m_link;
        private ComState m_state;
        private string m_status = "";
        private byte[] m_buffer = new byte[m_bufferSize];
        /// <summary>
        /// True while the worker handles a command and false while it waits on an empty queue;
        /// flush and isBusy read it without a lock.
        /// </summary>
        private bool m_busy;

        private ILogTrace m_console;

        /// <summary>
        /// Connections whose worker thread is running; added when the worker starts, removed in
        /// CleanupConnectionThread, and always accessed under a lock on itself.
        /// </summary>
        private static ArrayList m_connectPool = new ArrayList();

        /// <summary>
        /// The console must be non-null, since it is dereferenced to link it back to this
        /// connection. The state stays CLOSED, so nothing can be queued until a connect method
        /// runs.
        /// </summary>
        public Connection(ILogTrace console)
        {
            m_type = ComType.NONE;
            m_state = ComState.CLOSED;
            m_console = console;
            m_console.Connection = this;
            m_cmdQueue = new Queue<ComCommand>();
            // Auto-reset, so each Set releases a single wait by the worker.
            m_cmdEnqueued = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        /// <summary>
        /// Creates the serial link, starts the worker and queues the open command. The state stays
        /// INIT until the worker runs that command and then becomes OPEN or CLOSED from its result;
        /// commands sent in the meantime queue behind it.
        /// </summary>
        public void connectRS232(int port,int speed)
        {
            m_link = new SerialComLink(port, speed, m_console);
            m_type = ComType.SERIAL;
            m_status = "Opening RS232 port";
            m_state = ComState.INIT;
            m_workerThread = new Thread(WorkerThread);
            m_workerThread.IsBackground = true;
            m_workerThread.Name = "RS232 Connection thread [" + port.ToString() + "," + speed.ToString() + "]";
            m_workerThread.Start();
            EnQueue(new InternalOpenCmd(this));
        }
        /// <summary>
        /// Same flow as the port-and-speed overload, but builds the serial link from an existing
        /// handle.
        /// </summary>
        public void connectRS232(int handle)
        {
            m_link = new SerialComLink(handle, m_console);
            m_type = ComType.SERIAL;
            m_status = "Opening RS232 port";
            m_state = ComState.INIT;
            m_workerThread = new Thread(WorkerThread);
            m_workerThread.IsBackground = true;
            m_workerThread.Name = "RS232 Connection thread [" + handle.ToString() + "]";
            m_workerThread.Start();
            EnQueue(new InternalOpenCmd(this));
        }
        /// <summary>
        /// Same flow as the serial connect: the listen flag goes to the TCP link, and the open
        /// command decides whether the state ends OPEN or CLOSED.
        /// </summary>
        public void connectTCP(IPAddress address, int port,bool listen)
        {

            m_link = new TCPComLink(address, port,listen, m_console);
            m_type = ComType.TCP;
            m_state = ComState.INIT;
            m_workerThread = new Thread(WorkerThread);
            m_workerThread.IsBackground = true;
            m_workerThread.Name = "TCP Connection thread [" + address.ToString() + "," + port.ToString() + "," + listen.ToString() + "]";
            m_workerThread.Start();
            EnQueue(new InternalOpenCmd(this));
        }

        /// <summary>
        /// Uses the link as given and queues no open command, moving straight to OPEN, so the link
        /// must already be usable. The worker is started while the state is still INIT.
        /// </summary>
        public void connectLink(ComLink link,ComType type)
        {
            m_link = link;
            m_type = type;
            m_state = ComState.INIT;
            m_status = "Link open";
            m_workerThread = new Thread(WorkerThread);
            m_workerThread.IsBackground = true;
            m_workerThread.Name = type + " connection thread [" + link.ToString() + "]";
            m_workerThread.Start();
            m_state = ComState.OPEN;
        }

        /// <summary>
        /// Like connectLink, but the kind is fixed to SERIAL and the stream link is expected to be
        /// open already.
        /// </summary>
        public void connectStream(StreamLink link)
        {
            m_link = link;
            m_type = ComType.SERIAL;
            m_state = ComState.INIT;
            m_status = "Stream open";
            m_workerThread = new Thread(WorkerThread);
            m_workerThread.IsBackground = true;
            m_workerThread.Name = "Stream Connection thread [" + link.ToString() + "]";
            m_workerThread.Start();
            m_state = ComState.OPEN;
        }

        /// <summary>
        /// Acts only on a CLOSED connection that has a link. It reopens the link on the calling
        /// thread and, if that succeeds, starts a new worker; if Open fails, nothing changes.
        /// </summary>
        public void reconnect()
        {

            if (m_link != null && m_state == ComState.CLOSED)
            {
                if (m_link.Open())
                {
                    m_state = ComState.INIT;
                    m_status = "Stream open";
                    m_workerThread = new Thread(WorkerThread);
                    m_workerThread.IsBackground = true;
                    m_workerThread.Name = "Stream Connection thread [" + m_link.ToString() + "]";
                    // Cleanup closed the previous wait handle, so a new one is needed before the
                    // new worker can wait on it.
                    m_cmdEnqueued = new EventWaitHandle(false, EventResetMode.AutoReset);
                    m_workerThread.Start();
                    m_state = ComState.OPEN;
                }
            }
        }

        /// <summary>
        /// Closes the link straight from the caller's thread, bypassing the queue and leaving
        /// m_state unchanged; any exception from Close is ignored.
        /// </summary>
        public void forceClose()
        {
            try
            {
                if (m_link != null)
                {
                    m_link.Close();
                }
            }
            catch (Exception)
            {
                
            }
        }

        public void close()
        {
           
            // A closed connection ignores this call.
            if (m_state != ComState.CLOSED)
            {
                // Closing is queued like any command, so everything queued before it still runs
                // first.
                EnQueue(new InternalCloseCmd(this));
            }
        }

        /// <summary>
        /// Polls every 100 ms until the queue is empty and the worker is idle, or the connection is
        /// CLOSED. timeout stays 0, which the loop treats as no limit, so only those conditions end
        /// the wait.
        /// </summary>
        public void flush()
        {
            int timeout = 0;
            DateTime start = DateTime.UtcNow;

            while (m_state != ComState.CLOSED &&
                  ((m_cmdQueue.Count > 0) || (m_busy)) &&
                   (timeout == 0 || (DateTime.UtcNow - start).TotalMilliseconds < timeout))
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Queues a close on every pooled connection, then waits for their workers to leave the
        /// pool.
        /// </summary>
        public static void CloseAll()
        {
            lock (m_connectPool)
            {
                foreach (Connection conn in m_connectPool)
                {
                    try
                    {
                        if (conn != null)
                        {
                            conn.close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Gives up after 20 checks of 100 ms, about 2 s, and returns whether or not the pool
            // has emptied.
            for (int i = 0; i < 20; i++)
            {
                if (m_connectPool.Count == 0)
                {
                    return;
                }
                Thread.Sleep(100);
            }
        }

        public ComState State
        {
            get { return m_state; }
        }

        public ComType Type
        {
            get { return m_type; }
        }

        public ComLink Link
        {
            get { return m_link; }
        }
        public bool isBusy()
        {
            return m_busy;
        }

        public ILogTrace Console
        {
            get
            {
                return m_console;
            }
        }

        public string Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public bool AutoReconnect { get; set; }

        /// <summary>
        /// Shared by callers and the worker under m_queueLock; the retry path replaces the whole
        /// queue object with a reordered copy.
        /// </summary>
        private Queue<ComCommand> m_cmdQueue;
        private readonly object m_queueLock = new object();
        EventWaitHandle m_cmdEnqueued;
        Thread m_workerThread;

        /// <summary>
        /// Queues an internal sleep command, so the pause takes place on the worker between the
        /// commands queued around it.
        /// </summary>
        public virtual void sleep(int ms)
        {
            EnQueue(new InternalSleepCmd(ms));
        }
        /// <summary>
        /// Returns at once; the outcome arrives only through m_callback and the command's
        /// NotifyEvent.
        /// </summary>
        public virtual void send(ComCommand msg)
        {
            msg.Blocking = false;
            EnQueue(msg);
        }
        /// <summary>
        /// One EnQueue call holds the lock for the whole array, so commands from other threads
        /// cannot interleave with these.
        /// </summary>
        public virtual void send(ComCommand[] msgstack)
        {
            foreach(ComCommand c in msgstack)
                c.Blocking = false;
            EnQueue(msgstack);
        }
        public virtual void recv(ComCommand msg)
        {
            msg.Blocking = false;
            EnQueue(msg);
        }

        /// <summary>
        /// Marks the command blocking, queues it and waits for the worker to finish it, returning
        /// its Response only when it ends COMPLETE and null otherwise.
        /// </summary>
        public virtual ComResponse sendBlocking(ComCommand msg)
        {
            msg.Blocking = true;

            EnQueue(msg);
            // Waits in 10 ms slices. It also stops when the connection reaches CLOSED, because
            // cleanup may end the worker before this command is handled; on an already closed
            // connection the command was never queued and the loop does not wait.
            while ((msg.State != ComCommand.CmdState.COMPLETE && 
                    msg.State != ComCommand.CmdState.FAILED) &&
                    m_state != ComState.CLOSED)
            {
                msg.WaitCompletion(10);
            }

            msg.Close();

            if (msg.State == ComCommand.CmdState.COMPLETE)
            {
                return msg.Response;
            }

            return null;
        }

        /// <summary>
        /// Adds all commands under m_queueLock and then wakes the worker. On a CLOSED connection
        /// the commands are dropped with no state change and no completion, and any exception is
        /// swallowed.
        /// </summary>
        private void EnQueue(ComCommand[] cmd)
        {
            try
            {
                if (m_state != ComState.CLOSED)
                {
                    lock (m_queueLock)
                    {
                        foreach(var c in cmd)
                            m_cmdQueue.Enqueue(c);
                    }
                    m_cmdEnqueued.Set();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Single-command form of the array overload, with the same dropping on CLOSED and
        /// swallowing of exceptions.
        /// </summary>
        private void EnQueue(ComCommand cmd)
        {
            try
            {
                if (m_state != ComState.CLOSED)
                {
                    lock (m_queueLock)
                    {
                        m_cmdQueue.Enqueue(cmd);
                    }
                   m_cmdEnqueued.Set();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Worker loop, one command per pass: send it with pump_cmd, then read its replies with
        /// pump_response, then complete it, requeue it or tear the connection down. Any exception
        /// ends the loop, and the finally block always runs cleanup.
        /// </summary>
        private void WorkerThread()
        {
            bool retry;
            bool disconnect;
            ComLink.ResponseCode rspCode;
            // Holds the command handled in the current pass; it is cleared at the start of each
            // pass.
            Queue ExpectedResponses = new Queue();

            try
            {
                lock (m_connectPool)
                {
                    // Joining the pool here lets CloseAll find this connection for as long as the
                    // worker runs.
                    m_connectPool.Add(this);
                }

                while (m_state != ComState.TERMINATE)
                {
                    DateTime last;
                    last = DateTime.Now;
                    // Waits in 200 ms slices, so the queue is rechecked even when no signal
                    // arrives.
                    while (m_cmdQueue.Count == 0)
                    {
                        // After five minutes with an empty queue the connection closes itself.
                        // last is not reset inside this loop, and the queued close command is what
                        // ends the wait.
                        if ((DateTime.Now - last).TotalMinutes >= 5)
                        {
                            m_console.Message("Zombie command loop terminating");
                            close();
                        }
                        m_busy = false;
                        m_cmdEnqueued.WaitOne(200, false);
                    }
                    m_busy = true;
                    retry = false;
                    disconnect = false;


                    ExpectedResponses.Clear();

                    ComCommand cmd;
                    lock (m_queueLock)
                    {
                        cmd = m_cmdQueue.Dequeue();
                    }
                    if (cmd != null)
                    {
                        // Framing is rejected by throwing; the catch below logs it and the worker
                        // ends through cleanup, failing everything still queued.
                        if (cmd.Frame)
                        {
                            throw new Exception("Command framing unsupported");
                        }
                        ExpectedResponses.Enqueue(cmd);

                        foreach (ComCommand c in ExpectedResponses)
                        {
                            c.State = ComCommand.CmdState.RUNNING;
                            // Sets RUNNING before pump_cmd so the start notifications it raises
                            // already see the command as running.
                            rspCode = pump_cmd(c);

                            // A send error or abort ends the worker at once. The command fails,
                            // both callbacks hear of it, cleanup fails the queue, and the thread
                            // returns. A failed internal open also lands here, because pump_cmd
                            // maps a false Cmd() to RESP_ERROR.
                            if (rspCode == ComLink.ResponseCode.RESP_ERROR ||
                                rspCode == ComLink.ResponseCode.RESP_ABORT)
                            {
                                //something went horribly wrong for this command
                                c.State = ComCommand.CmdState.FAILED;
                                if (m_callback != null)
                                {
                                    m_callback(this, c);
                                }
                                if (c.NotifyEvent != null)
                                {
                                    c.NotifyEvent(this, c);
                                }

                                CleanupConnectionThread();

                                return;
                            }
                            else if (rspCode == ComLink.ResponseCode.RESP_TOUT)
                            {
                                // A send timeout is retried on any link type, TCP included, when
                                // Retry is set, and otherwise tears the connection down. cmd is
                                // pointed at the timed-out command so the disconnect branch
                                // reports it.
                                m_console.Message("TIMEOUT");
                                m_console.Message(m_link.Message);
                                if (cmd.Retry)
                                {
                                    retry = true;
                                }
                                else
                                {
                                    disconnect = true;
                                }
                                cmd = c;
                                break;
                            }
                            else
                            {
                                if (m_callback != null && c.Notify)
                                {
                                    m_callback(this, c);
                                }
                                if (c.Notify && c.NotifyEvent != null)
                                {
                                    c.NotifyEvent(this, c);
                                }
                            }
                        }

                        /*
                         * If nothing has gone wrong pump responses
                         */
                        if (!disconnect && !retry)
                        {
                            // The replies of the single command in ExpectedResponses are read
                            // here. A command that expects no responses skips the read and
                            // completes in the else branch below.
                            while (!retry && !disconnect && ExpectedResponses.Count != 0)
                            {
                                //if the first responses are empty, fire them back
                                cmd = (ComCommand)ExpectedResponses.Peek();
                                if (cmd.Responses.Count > 0)
                                {

                                    // Uses the command's own reply timeout for the reads in
                                    // pump_response.
                                    m_link.SetTimeout(cmd.ResponseTimeout);

                                    rspCode = pump_response(cmd);

                                    switch (rspCode)
                                    {
                                        case ComLink.ResponseCode.RESP_TOUT:
                                            {
                                                m_console.Message("TIMEOUT");
                                                // A reply failure is never retried on TCP. There,
                                                // DisconnectOnError decides between tearing the
                                                // connection down and failing this command alone.
                                                if (m_type != ComType.TCP && cmd.Retry)
                                                {
                                                    retry = true;
                                                }
                                                else
                                                {
                                                    if (cmd.DisconnectOnError)
                                                    {
                                                        disconnect = true;
                                                    }
                                                    else
                                                    {
                                                        // With DisconnectOnError clear, only this command
                                                        // fails; the connection stays open and the next
                                                        // queued command runs.
                                                        cmd = (ComCommand)ExpectedResponses.Dequeue();
                                                        cmd.State = ComCommand.CmdState.FAILED;
                                                        if (m_callback != null && cmd.Notify)
                                                        {
                                                            m_callback(this, cmd);
                                                        }
                                                        if (cmd.Notify && cmd.NotifyEvent != null)
                                                        {
                                                            cmd.NotifyEvent(this, cmd);
                                                        }
                                                        cmd.SetCompletion();
                                                    }
                                                }
                                            }
                                            break;
                                        case ComLink.ResponseCode.RESP_ABORT:
                                            {
                                                m_console.Message("ABORT");
                                                m_console.Message(m_link.Error);
                                                m_console.Message(m_link.Message);
                                                if (m_type != ComType.TCP && cmd.Retry)
                                                {
                                                    retry = true;
                                                }
                                                else
                                                {
                                                    if (cmd.DisconnectOnError)
                                                    {
                                                        disconnect = true;
                                                    }
                                                    else
                                                    {
                                                        cmd = (ComCommand)ExpectedResponses.Dequeue();
                                                        cmd.State = ComCommand.CmdState.FAILED;
                                                        if (m_callback != null && cmd.Notify)
                                                        {
                                                            m_callback(this, cmd);
                                                        }

                                                        if (cmd.Notify && cmd.NotifyEvent != null)
                                                        {
                                                            cmd.NotifyEvent(this, cmd);
                                                        }
                                                        cmd.SetCompletion();
                                                    }
                                                }

                                            }
                                            break;

                                        case ComLink.ResponseCode.RESP_ERROR:
                                            {
                                                m_console.Message("ERROR");
                                                m_console.Message(m_link.Error);
                                                m_console.Message(m_link.Message);
                                                if (m_type != ComType.TCP && cmd.Retry)
                                                {
                                                    retry = true;
                                                }
                                                else
                                                {
                                                    if (cmd.DisconnectOnError)
                                                    {
                                                        disconnect = true;
                                                    }
                                                    else
                                                    {
                                                        cmd = (ComCommand)ExpectedResponses.Dequeue();
                                                        cmd.State = ComCommand.CmdState.FAILED;
                                                        if (m_callback != null && cmd.Notify)
                                                        {
                                                            m_callback(this, cmd);
                                                        }

                                                        if (cmd.Notify && cmd.NotifyEvent != null)
                                                        {
                                                            cmd.NotifyEvent(this, cmd);
                                                        }
                                                        cmd.SetCompletion();
                                                    }
                                                }

                                            }
                                            break;

                                        case ComLink.ResponseCode.RESP_INVALID:
                                            {
                                                m_console.Message("INVALID RESPONSE");
                                                // An invalid reply ignores DisconnectOnError:
                                                // without a retry it always tears the connection
                                                // down.
                                                if (m_type != ComType.TCP && cmd.Retry)
                                                {
                                                    retry = true;
                                                }
                                                else
                                                {
                                                    disconnect = true;
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                // RESP_OK: a response was accepted, or a UserCmd
                                                // failure was turned into OK, so the command is
                                                // marked COMPLETE.
                                                cmd = (ComCommand)ExpectedResponses.Dequeue();
                                                cmd.State = ComCommand.CmdState.COMPLETE;
                                                if (m_callback != null && cmd.Notify)
                                                {
                                                    m_callback(this, cmd);
                                                }

                                                if (cmd.Notify && cmd.NotifyEvent != null)
                                                {
                                                    cmd.NotifyEvent(this, cmd);
                                                }
                                                cmd.SetCompletion();
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    // A command that expects no responses counts as complete as
                                    // soon as it has been sent.
                                    cmd = (ComCommand)ExpectedResponses.Dequeue();
                                    cmd.State = ComCommand.CmdState.COMPLETE;
                                    if (m_callback != null && cmd.Notify)
                                    {
                                        m_callback(this, cmd);
                                    }

                                    if (cmd.Notify && cmd.NotifyEvent != null)
                                    {
                                        cmd.NotifyEvent(this, cmd);
                                    }

                                    cmd.SetCompletion();
                                }
                            }
                        }

                        if (retry)
                        {
                            m_console.Message("Retrying");
                            // The retried command goes back to PENDING at the head, ahead of
                            // everything still queued, so the order is kept; null entries are
                            // dropped while copying. This loop keeps no attempt count.
                            lock (m_queueLock)
                            {
                                Queue<ComCommand> new_queue = new Queue<ComCommand>();
                                while (ExpectedResponses.Count != 0)
                                {
                                    cmd = (ComCommand)ExpectedResponses.Dequeue();
                                    cmd.State = ComCommand.CmdState.PENDING;
                                    new_queue.Enqueue(cmd);
                                }
                                while (m_cmdQueue.Count != 0)
                                {
                                    cmd=m_cmdQueue.Dequeue();

                                    if (cmd != null)
                                    {
                                        new_queue.Enqueue(cmd);
                                    }
                                }
                                m_cmdQueue = new_queue;
                            }
                            // The link is flushed before the requeued command is sent again on the
                            // next pass.
                            m_link.Flush();
                        }
                        else if (disconnect)
                        {
                            m_console.Message("Aborting connection");

                            // The failing command reaches m_callback even when its Notify flag is
                            // clear, unlike a normal completion.
                            cmd.State = ComCommand.CmdState.FAILED;

                            if (m_callback != null)
                            {
                                m_callback(this, cmd);
                            }

                            if (cmd.NotifyEvent != null)
                            {
                                cmd.NotifyEvent(this, cmd);
                            }
                            cmd.SetCompletion();
                            // Anything left in ExpectedResponses is failed as well and released
                            // through SetCompletion.
                            while (ExpectedResponses.Count > 0)
                            {
                                cmd = ExpectedResponses.Dequeue() as ComCommand;
                                if (cmd != null)
                                {
                                    cmd.State = ComCommand.CmdState.FAILED;
                                    if (cmd.NotifyEvent != null)
                                    {
                                        cmd.NotifyEvent(this, cmd);
                                    }
                                    cmd.SetCompletion();
                                }
                            }
                            // Every command still queued is failed and its waiters released; these
                            // raise NotifyEvent but not m_callback.
                            while (m_cmdQueue.Count > 0)
                            {
                                lock (m_queueLock)
                                {
                                    cmd = m_cmdQueue.Dequeue();
                                }
                                if (cmd != null)
                                {
                                    cmd.State = ComCommand.CmdState.FAILED;
                                    if (cmd.NotifyEvent != null)
                                    {
                                        cmd.NotifyEvent(this, cmd);
                                    }
                                    cmd.SetCompletion();
                                }
                            }
                            // The queue was just emptied, so this close command is the next one
                            // the worker takes. Running it sets TERMINATE and ends the loop.
                            EnQueue(new InternalCloseCmd(this));

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the finally block still runs cleanup, so queued
                // commands fail rather than hang.
                m_console.Message("Critical error in command loop");
                m_console.Message(e.Message);
            }
            finally
            {
                CleanupConnectionThread();
            }
        }
        /// <summary>
        /// Moves the connection to CLOSED, closes the link and fails every still-queued command,
        /// then closes the wake event. It calls m_callback with a null command to signal the end,
        /// then removes the connection from the static pool.
        /// </summary>
        private void CleanupConnectionThread()
        {
            try
            {
                m_busy = false;
                m_state = ComState.CLOSED;
                // CLOSED is set before the queue is drained, so EnQueue drops new commands and
                // sendBlocking callers stop waiting.
                m_link.Close();

                // Only SetCompletion is called on these commands, without notifications, so
                // blocked senders wake and see FAILED.
                while (m_cmdQueue.Count > 0)
                {
                    ComCommand cmd;
                    lock (m_queueLock)
                    {
                        cmd = m_cmdQueue.Dequeue();
                    }
                    if (cmd != null)
                    {
                        cmd.State = ComCommand.CmdState.FAILED;
                        cmd.SetCompletion();
                    }
                }
                // The closed handle is replaced by reconnect before a new worker starts.
                m_cmdEnqueued.Close();

                if (m_callback != null)
                {
                    m_callback(this, null);
                }
            }
            catch (Exception e)
            {
                m_console.Message("Critical error in CleanupConnectionThread");
                m_console.Message(e.Message);
            }
            try
            {
                // Tries removal up to five times, 100 ms apart, if it throws; the first success
                // returns.
                for (int i = 5; i > 0; --i)
                {
                    try
                    {
                        lock (m_connectPool)
                        {
                            m_connectPool.Remove(this);
                        }

                        return;
                    }
                    catch 
                    { }
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                m_console.Message("Critical error in CleanupConnectionThread");
                m_console.Message(e.Message);
            }
        }
       
        /// <summary>
        /// Runs the outgoing half of a command. Internal commands run locally and drive the state
        /// machine; any other command sends the bytes from Data() over the link. Any result other
        /// than RESP_OK also logs an error on the console.
        /// </summary>
        private ComLink.ResponseCode pump_cmd(ComCommand cmd)
        {
            // Both callbacks hear of each command before anything is sent, whatever its Notify
            // flag.
            if (m_callback != null)
            {
                m_callback(this, cmd);
            }
            if (cmd.NotifyEvent != null)
            {
                cmd.NotifyEvent(this, cmd);
            }

            ComLink.ResponseCode rspCode;

            // Only a class whose direct base type is InternalCommand counts as internal; a class
            // derived further down is sent like a normal command.
            if(cmd.GetType().BaseType.Equals(typeof(InternalCommand)))
            {
                InternalCommand internalcmd = (InternalCommand)cmd;
                if (internalcmd.Cmd())
                {
                    rspCode = ComLink.ResponseCode.RESP_OK;
                }
                else
                {
                    rspCode = ComLink.ResponseCode.RESP_ERROR;
                }
                // OPEN sets the state to OPEN or CLOSED from the result of Cmd(). CLOSE sets
                // TERMINATE, which makes the worker loop exit after this pass.
                switch (internalcmd.Command)
                {
                    case InternalCommand.cmd_OPEN:
                        {
                            m_status = "Connection open";
                            Thread.Sleep(100);

                            if (rspCode == ComLink.ResponseCode.RESP_OK)
                            {
                                m_state = ComState.OPEN;
                            }
                            else
                            {
                                m_state = ComState.CLOSED;
                            }
                        }
                        break;
                    case InternalCommand.cmd_CLOSE:
                        {
                            // Close always reports OK, whatever Cmd() returned, so closing can
                            // never take the worker's error path.
                            rspCode = ComLink.ResponseCode.RESP_OK;

                            m_status = "Connection closed";
                            m_state = ComState.TERMINATE;
                        }
                        break;
                    case InternalCommand.cmd_SLEEP:
                        {//sleep done in pump instance
                        }
                        break;
                }
            }
            else
            {
                byte[] txdata = cmd.Data();

                if (txdata != null)
                {
                    if (m_console.DebugTraceEnabled)
                    {
                        m_console.Data("TX :", txdata, txdata.Length, LOGGERDATAMODE.TXMSG, false);
                    }

                    rspCode = m_link.Send(txdata, txdata.Length);
                }
                else
                {
                    // A command without data counts as sent at once, so only its reply phase does
                    // any work.
                    rspCode = ComLink.ResponseCode.RESP_OK;
                }
            }

            if (rspCode != ComLink.ResponseCode.RESP_OK)
            {
                m_console.Error();
            }

            return rspCode;
        }

        /// <summary>
        /// Reads bytes until one of the command's candidate responses parses, trying the shortest
        /// candidate first and reading only as many bytes as it needs. It returns OK only with a
        /// response accepted, except for UserCmd, whose failures are logged and then reported as
        /// OK.
        /// </summary>
        private ComLink.ResponseCode pump_response(ComCommand cmd)
        {
            ComLink.ResponseCode rspCode = ComLink.ResponseCode.RESP_OK;

            int curBytes = 0, newBytes;
            int v;

            // The loop stops on the first link failure, once a response has been accepted, or when
            // every candidate has been dropped.
            while (rspCode == ComLink.ResponseCode.RESP_OK && cmd.Responses.Count > 0 && cmd.Response == null)
            {
                ComResponse candidate_r = null;

                // Picks the smallest ResponseLength; on a tie the first candidate in the list
                // wins.
                foreach (ComResponse r in cmd.Responses)
                {
                    if (candidate_r == null || (r.ResponseLength < candidate_r.ResponseLength))
                    {
                        candidate_r = r;
                    }
                }
               
                // Only the missing tail is read. With candidates of lengths 4 and 10 and curBytes
                // 0, the first read asks for 4 bytes. If the 4-byte candidate is dropped, v
                // becomes 6 and those bytes land at offset 4.
                if (candidate_r.ResponseLength > curBytes)
                {
                    v = candidate_r.ResponseLength - curBytes;
                    rspCode = m_link.Receive(m_buffer, v, out newBytes, curBytes);
                    if(newBytes>0)
                        curBytes += newBytes;
                }

                if (rspCode == ComLink.ResponseCode.RESP_OK)
                {
                    try
                    {
                        // FromBytes is given however many bytes have arrived, which can be fewer
                        // than ResponseLength if Receive returned OK with a short count.
                        if (candidate_r.FromBytes(ref m_buffer, curBytes, m_link))
                        {
                            cmd.SetValidResponse(candidate_r);
                        }
                        else
                        {
                            // With DontDropOnParseError the same candidate is kept and curBytes
                            // goes back to 0, so fresh bytes are read for it. Otherwise the
                            // candidate is dropped and the next-shortest one reuses the bytes
                            // already read.
                            if(candidate_r.DontDropOnParseError)
                                curBytes=0;
                            else
                                cmd.DropResponse(candidate_r);
                        }
                    }
                    catch (Exception e)
                    {
                        m_console.Message("An exception occured while parsing data buffer");
                        m_console.Message(e.Message);
                        m_console.Message(e.StackTrace);
                        // A parser exception turns into RESP_INVALID, which the worker answers
                        // with a retry or a disconnect.
                        rspCode = ComLink.ResponseCode.RESP_INVALID;
                    }
                }
            }

            // If every candidate was dropped, the loop ends with OK but no response, and that case
            // becomes RESP_ERROR.
            if (cmd.Response == null || rspCode != ComLink.ResponseCode.RESP_OK)
            {
                if (rspCode == ComLink.ResponseCode.RESP_OK)
                {
                    rspCode = ComLink.ResponseCode.RESP_ERROR;
                }
            }

            // For an exact UserCmd the failure is logged and then turned into OK, so the worker
            // marks it COMPLETE, possibly with a null Response, and never retries or disconnects
            // for it.
            if (cmd.GetType() == typeof(BelmeLor.Coms.Command.UserCmd))
            {
                switch (rspCode)
                {
                    case ComLink.ResponseCode.RESP_ABORT:
                        m_console.Message("Connection aborted");
                        break;
                    case ComLink.ResponseCode.RESP_ERROR:
                        m_console.Message("Connection error");
                        break;
                    case ComLink.ResponseCode.RESP_INVALID:
                        m_console.Message("Response invalid");
                        break;
                    case ComLink.ResponseCode.RESP_TOUT:
                        m_console.Message("Response timeout");
                        break;
                }
                rspCode =  ComLink.ResponseCode.RESP_OK;
            }

            if (rspCode != ComLink.ResponseCode.RESP_OK)
            {

                m_console.Error();
            }
            return rspCode;
        }
    }
}
