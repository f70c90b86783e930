// Part of the stand-in for SerialPorts (the Win32/CE serial-port wrapper): a device that Mono's
// System.IO.Ports.SerialPort cannot open. Mono 6.8 sets the DTR line while it opens a port, and
// takes the kernel's refusal for a device without modem lines (a pseudo-terminal, which answers
// ENOTTY since Linux 5.13) as a failure. Such a device is read and written here as a plain file;
// its line settings are those its other end set (socat's raw, for example).
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SerialPorts
{
    internal class PlainDevice
    {
        // One stream for each way: a FileStream is not safe for a read and a write at once.
        private readonly FileStream m_in;
        private readonly FileStream m_out;
        private readonly Queue<byte> m_received = new Queue<byte>();
        private bool m_ended;

        /// <summary>
        /// Opens the device and starts taking in what arrives on it.
        /// </summary>
        internal PlainDevice(string path)
        {
            m_in = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            m_out = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);

            Thread reader = new Thread(Receive);
            reader.IsBackground = true;
            reader.Start();
        }

        private void Receive()
        {
            byte[] chunk = new byte[256];
            int n;

            try
            {
                while ((n = m_in.Read(chunk, 0, chunk.Length)) > 0)
                {
                    lock (m_received)
                    {
                        for (int i = 0; i < n; i++)
                            m_received.Enqueue(chunk[i]);
                        Monitor.PulseAll(m_received);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (System.ObjectDisposedException)
            {
            }
            lock (m_received)
            {
                m_ended = true;
                Monitor.PulseAll(m_received);
            }
        }

        /// <summary>
        /// Takes up to count of the bytes received, waiting at most timeout ms (Timeout.Infinite:
        /// no limit) for the first. 0 when none came in time; an IOException once the device has
        /// gone.
        /// </summary>
        internal int Read(byte[] buffer, int offset, int count, int timeout)
        {
            lock (m_received)
            {
                while (m_received.Count == 0)
                {
                    if (m_ended)
                        throw new IOException("The device has gone");
                    if (!Monitor.Wait(m_received, timeout))
                        return 0;
                }

                int n = 0;

                while (n < count && m_received.Count > 0)
                    buffer[offset + n++] = m_received.Dequeue();
                return n;
            }
        }

        internal void Write(byte[] buffer, int count)
        {
            m_out.Write(buffer, 0, count);
            m_out.Flush();
        }

        /// <summary>
        /// Drops the bytes received and not taken yet.
        /// </summary>
        internal void Discard()
        {
            lock (m_received)
            {
                m_received.Clear();
            }
        }

        internal void Close()
        {
            m_out.Close();
            m_in.Close();
        }
    }
}
