/*
 * Talks to a gateway over TCP and uses it as a proxy to reach devices behind it. Commands meant
 * for the gateway itself go through sendDirect, which lengthens their reply timeouts by
 * TimeoutComp and sends them on the base Connection. Commands for a device go through sendBlocking
 * or sendAsync, which wrap the serialized frame in a ProxyForwardCmd; in the blocking case, the
 * returned payload is parsed with the original command's reply object. Connect must run first: it
 * opens the TCP link, stores TimeoutComp and requests the tunnel. Subscribers to
 * OnUpdateTunnelState are told when a session opens and are asked to re-authorise when the gateway
 * reports the tunnel deauthorised; returning true makes the call retry.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;
using System.Net.Sockets;
using System.Net;

namespace BelmeLor
{
    public class TSProxy : Connection
    {
        private System.Net.IWebProxy wsProxy;

        public enum TUNNEL_STATE
        {
            OPEN,
            BUSY,
            DEAUTH
        };

        /// <summary>
        /// The return value tells the caller whether to retry. With several handlers attached, a
        /// multicast delegate yields only the last handler's return value.
        /// </summary>
        public delegate bool UpdateTunnelState(TUNNEL_STATE state);
        /// <summary>
        /// Backing store for OnUpdateTunnelState; its add and remove accessors are synchronized on
        /// this instance.
        /// </summary>
        private UpdateTunnelState tunnelStateHandlers;
        public TSProxy(ILogTrace trace) : base(trace)
        {
        }

        /// <summary>
        /// Extra time added to reply timeouts on this link; zero until Connect sets it.
        /// </summary>
        public Int32 TimeoutComp { get; private set; }

        public Coms.MessageDefs.TSProxy.RESULT Connect(IPAddress address, int port, uint targetID, string owner, string client, int timeoutcomp)
        {
            return Connect(address, port, targetID, owner, client, timeoutcomp, null, null);
        }
        public Coms.MessageDefs.TSProxy.RESULT Connect(IPAddress address, int port, uint targetID, string owner, string client, int timeoutcomp, System.Net.IWebProxy wsProxy)
        {
            return Connect(address, port, targetID, owner, client, timeoutcomp, wsProxy, null);
        }
        /// <summary>
        /// Opens the TCP link to the server at address and port, then asks it for the tunnel. A
        /// non-null token selects the SetupNetTunnel2Cmd form.
        /// </summary>
        public Coms.MessageDefs.TSProxy.RESULT Connect(IPAddress address, int port, uint targetID, string owner, string client, int timeoutcomp, System.Net.IWebProxy wsProxy, byte[] token)
        {
            // The TCP link must be up before SetupTunnel, because the tunnel request is itself
            // sent over it.
            connectTCP(address, port, false);
            TimeoutComp = timeoutcomp;
            return SetupTunnel(targetID, owner, client, timeoutcomp, token);
        }

        public UInt16 GetProtocol()
        {
            GetProxyProtocolCmd cmd = new GetProxyProtocolCmd();

            // Sent with sendDirect because the question is for the gateway, not a device behind
            // it.
            GetProxyProtocolRsp rsp = sendDirect(cmd) as GetProxyProtocolRsp;

            if (rsp != null && rsp.Success)
            {
                return rsp.Protocol;
            }
            // Returns 0 when there is no valid reply.
            return 0;
        }

        public List<KeyValuePair<UInt16, UInt32>> GetNetEndpointList()
        {
            List<KeyValuePair<UInt16, UInt32>> list = new List<KeyValuePair<UInt16, UInt32>>();
            UInt16 offset = 0;

            GetNetEndpointListCmd cmd;
            GetNetEndpointListRsp rsp;

            // Each pass asks for the next block at offset 0, 1, 2 and so on, and a reply shorter
            // than TARGETS_PER_BLOCK ends the loop. So endpoints filling exactly two blocks need a
            // third request, whose shorter reply stops it.
            do
            {
                cmd = new GetNetEndpointListCmd(offset++);
                rsp = sendDirect(cmd) as GetNetEndpointListRsp;

                // Any failed page discards the blocks already collected and returns null, so a
                // caller never gets a partial list.
                if (rsp == null || !rsp.Success)
                {
                    return null;
                }

                list.AddRange(rsp.TargetList);
            } while (rsp.TargetList.Count >= GetNetEndpointListRsp.TARGETS_PER_BLOCK);
            return list;
        }

        public List<UInt16> GetLinkList()
        {
            List<UInt16> list = new List<UInt16>();
            UInt16 offset = 0;

            GetLinkListCmd cmd;
            GetLinkListRsp rsp;
            // Pages the same way as GetNetEndpointList, bounded by LINKS_PER_BLOCK.
            do
            {
                cmd = new GetLinkListCmd(offset++);
                rsp = sendDirect(cmd) as GetLinkListRsp;

                if (rsp == null || !rsp.Success)
                {
                    return null;
                }
                list.AddRange(rsp.LinkList);
            } while (rsp.LinkList.Count >= GetLinkListRsp.LINKS_PER_BLOCK);
            return list;
        }

        private Coms.MessageDefs.TSProxy.RESULT SetupTunnel(uint targetID, string owner, string client, int timeoutcomp)
        {
            return SetupTunnel(targetID, owner, client, timeoutcomp, null);
        }
        private Coms.MessageDefs.TSProxy.RESULT SetupTunnel(uint targetID, string owner, string client, int timeoutcomp, Byte[] token)
        {
            // Without a token the first tunnel command is used; with one, SetupNetTunnel2Cmd
            // carries it.
            if (token == null)
            {
                SetupNetTunnelCmd tunnelCmd = new SetupNetTunnelCmd(targetID, 1024, timeoutcomp, owner, client);

                GenericProxyRsp rsp = sendDirect(tunnelCmd) as GenericProxyRsp;

                if (rsp == null || !rsp.Success)
                {
                    // No reply, or an unsuccessful one, is reported as TIMEOUT; otherwise the
                    // gateway's status byte is cast directly to RESULT.
                    return Coms.MessageDefs.TSProxy.RESULT.TIMEOUT;
                }
                return (Coms.MessageDefs.TSProxy.RESULT)rsp.Status;
            }
            else
            {
                SetupNetTunnel2Cmd tunnelCmd = new SetupNetTunnel2Cmd(targetID, 1024, timeoutcomp, owner, client, token);

                GenericProxyRsp rsp = sendDirect(tunnelCmd) as GenericProxyRsp;
                if (rsp == null || !rsp.Success)
                {
                    return Coms.MessageDefs.TSProxy.RESULT.TIMEOUT;
                }
                return (Coms.MessageDefs.TSProxy.RESULT)rsp.Status;
            }
        }

        public bool GetTunnelState(out UInt32 targetID, out Coms.MessageDefs.TSProxy.SESSION_STATE sessionstate, out Coms.MessageDefs.TSProxy.SESSION_REASON sessionreason, out string sessionowner)
        {
            // Outputs get neutral values first, so they are defined even when false is returned.
            targetID = 0;
            sessionstate = Coms.MessageDefs.TSProxy.SESSION_STATE.NONE;
            sessionreason = Coms.MessageDefs.TSProxy.SESSION_REASON.NONE;
            sessionowner = string.Empty;

            GetTunnelStateCmd cmd = new GetTunnelStateCmd();

            GetTunnelStateRsp rsp = sendDirect(cmd) as GetTunnelStateRsp;
            if (rsp == null || !rsp.Success)
            {
                return false;
            }
            targetID = rsp.TargetID;
            sessionstate = (Coms.MessageDefs.TSProxy.SESSION_STATE)rsp.SessionState;
            sessionreason = (Coms.MessageDefs.TSProxy.SESSION_REASON)rsp.SessionReason;
            sessionowner = rsp.SessionOwner;
            return true;
        }
        //Send a command to the gateway firmware
        public ComResponse sendDirect(ComCommand cmd)
        {
            // The reply timeouts are raised on the command object itself, so sending the same
            // command object twice raises them twice.
            foreach (ComResponse response in cmd.Responses)
            {
                response.Timeout += TimeoutComp;
            }
            // Calls base.sendBlocking explicitly because this class overrides sendBlocking to
            // forward to a device.
            return base.sendBlocking(cmd);
        }
        //Send a serial command to the net endpoint (target)
        public override ComResponse sendBlocking(ComCommand cmd)
        {
            // Uses target 0 when no target is given.
            return sendBlocking(0, cmd);
        }
        public ComResponse sendBlocking(UInt32 targetID, ComCommand cmd)
        {
            byte[] buf = cmd.Data();

            var responseLength = 0;
            var timeout = 0;

            cmd.Close();

            // Only one reply can be unwrapped from a forward result. With no reply, the length and
            // timeout stay 0; with more than one, the method throws.
            if (cmd.Responses.Count == 1)
            {
                responseLength = cmd.Responses[0].ResponseLength;
                // The device reply's own timeout plus TimeoutComp.
                timeout = cmd.Responses[0].Timeout + TimeoutComp;
            }
            else if (cmd.Responses.Count > 1)
            {
                throw new Exception("Proxy sendBlocking call only allows simple response handling");
            }

            if (Console != null)
            {
                Console.Message("Forwarding : " + cmd.Name);

                if (buf != null && Console.DebugTraceEnabled)
                {
                    Console.Data("TX :", buf, buf.Length, LOGGERDATAMODE.DEBUG, false);
                }
            }

            // The wrapper gets the device frame, the expected reply length, that timeout, and a
            // second timeout 5000 larger. For example, a 500 reply timeout with TimeoutComp 100
            // gives 600 and 5600.
            var cmd2 = new ProxyForwardCmd(targetID, buf, 0, (buf == null ? 0 : buf.Length), responseLength, timeout, timeout + 5000);

            // Copied so the wrapper follows the original command's disconnect setting.
            cmd2.DisconnectOnError = cmd.DisconnectOnError;

            ProxyForwardRsp rsp = base.sendBlocking(cmd2) as ProxyForwardRsp;

            if (rsp != null && rsp.Success)
            {
                // The device's reply is parsed only when the gateway reports SUCCESS with a
                // non-empty payload. Parsing is done by the original reply object's FromBytes,
                // with no link passed.
                if (cmd.Responses.Count == 1 && rsp.Result == (Byte)Coms.MessageDefs.TSProxy.RESULT.SUCCESS && rsp.ReturnLength > 0)
                {
                    if (Console != null && rsp.ReturnLength > 0 && Console.DebugTraceEnabled)
                    {
                        Console.Data("RX :", rsp.ReturnPayload, rsp.ReturnLength, LOGGERDATAMODE.DEBUG, false);
                    }

                    // On true the caller gets the original command's reply object, now filled in;
                    // on false the method falls through to null.
                    if (cmd.Responses[0].FromBytes(ref rsp.ReturnPayload, rsp.ReturnLength, null))
                    {
                        return cmd.Responses[0];
                    }
                    else if (Console != null)
                    {
                        Console.Message("Failed to parse response.");
                        Console.Data("RX :", rsp.ReturnPayload, rsp.ReturnLength, LOGGERDATAMODE.DEBUG, false);
                    }
                }
                else if (rsp.Result == (Byte)Coms.MessageDefs.TSProxy.RESULT.NET_TUNNEL_DEAUTHORISED)
                {
                    if (Console != null)
                    {
                        Console.Message("Proxy Result :" + ((Coms.MessageDefs.TSProxy.RESULT)rsp.Result).ToString());
                    }

                    //re-authorise the tunnel
                    if (tunnelStateHandlers != null)
                    {
                        // A handler returning true means the tunnel was re-authorised, and the
                        // whole forward is repeated; this method sets no limit on the number of
                        // repeats.
                        if (tunnelStateHandlers(TUNNEL_STATE.BUSY))
                        {
                            return sendBlocking(targetID, cmd);
                        }
                    }
                }
                else
                {
                    if (Console != null)
                    {
                        Console.Message("Proxy Result :" + ((Coms.MessageDefs.TSProxy.RESULT)rsp.Result).ToString());
                    }
                }
            }
            // Null covers all other outcomes: no gateway reply, a failed one, a payload that would
            // not parse, no reply expected, or a refused re-authorisation.
            return null;
        }
        //Send a serial command to the net endpoint (target)
        public void sendAsync(UInt32 targetID, ComCommand cmd)
        {
            // Wraps the command the same way as sendBlocking, but here the reply timeout is not
            // raised by TimeoutComp and no reply is parsed.
            byte[] buf = cmd.Data();

            var responseLength = 0;
            var timeout = 0;

            cmd.Close();

            if (cmd.Responses.Count == 1)
            {
                responseLength = cmd.Responses[0].ResponseLength;

                timeout = cmd.Responses[0].Timeout;
            }
            else if (cmd.Responses.Count > 1)
            {
                throw new Exception("Proxy send call only allows simple response handling");
            }
            ProxyForwardCmd cmd2 = new ProxyForwardCmd(targetID, buf, 0, (buf == null ? 0 : buf.Length), responseLength, timeout, timeout + 5000);
            cmd2.DisconnectOnError = cmd.DisconnectOnError;
            // Calls base.send directly, since send is overridden below to route through this
            // method.
            base.send(cmd2);
        }
        public override void send(ComCommand cmd)
        {
            sendAsync(0, cmd);
        }
        public bool isConnected
        {
            get
            {
                return (State == ComState.OPEN);
            }
        }

        public bool SetupFilter(int packetLen, byte[] signature, bool checkCRC, bool donotforward, bool prependTargetHandle, bool prependTargetSerial)
        {
            SetProxyFilterCmd cmd = new SetProxyFilterCmd(packetLen, signature, checkCRC, donotforward, prependTargetHandle, prependTargetSerial);

            GenericProxyRsp rsp = sendDirect(cmd) as GenericProxyRsp;
            if (rsp != null && rsp.Success)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the gateway to move the session to the given state and reason, and reports true
        /// only when the gateway's result is SUCCESS or SESSION_INACTIVE.
        /// </summary>
        public bool SetSession(Coms.MessageDefs.TSProxy.SESSION_STATE state, Coms.MessageDefs.TSProxy.SESSION_REASON reason)
        {
            ProxySessionCmd cmd = new ProxySessionCmd(state, reason);
            // Besides this offset, sendDirect also raises the reply timeouts by TimeoutComp.
            cmd.ResponseTimeoutOffset = TimeoutComp;

            ProxySessionRsp rsp = sendDirect(cmd) as ProxySessionRsp;

            Boolean bRtn = false;

            if (rsp != null && rsp.Success)
            {
                switch (rsp.Result)
                {
                    case (Byte)Coms.MessageDefs.TSProxy.RESULT.SUCCESS: //OK
                    // SESSION_INACTIVE also counts as success; handlers are told the tunnel is
                    // OPEN, and their return value is ignored.
                    case (Byte)Coms.MessageDefs.TSProxy.RESULT.SESSION_INACTIVE: //Session was closed from target side
                        {
                            // The delegate is copied to a local, so a handler removed by another
                            // thread between the null check and the call cannot cause a call on
                            // null.
                            UpdateTunnelState temp = tunnelStateHandlers;

                            if (temp != null)
                            {
                                temp(TUNNEL_STATE.OPEN);
                            }
                        } bRtn = true;
                        break;
                    case (Byte)Coms.MessageDefs.TSProxy.RESULT.NET_TUNNEL_DEAUTHORISED: //Not Authorised
                        {
                            UpdateTunnelState temp = tunnelStateHandlers;
                            if (temp != null)
                            {
                                if (temp(TUNNEL_STATE.BUSY))
                                {
                                    // After a successful re-authorisation the same request is sent
                                    // again and its result returned.
                                    return SetSession(state, reason);
                                }
                            }
                        }
                        // A refused re-authorisation, like any result not listed, leaves the
                        // method returning false.
                        break;
                }
            }
            return bRtn;
        }

        public Boolean UpdateChannelState(UInt16 handle, Coms.MessageDefs.TSProxy.SESSION_STATE channelState, Coms.MessageDefs.TSProxy.SESSION_REASON channelReason, Boolean forceCmd)
        {
            UpdateChannelStateCmd cmd = new UpdateChannelStateCmd(handle, channelState, channelReason, forceCmd);

            GenericProxyRsp rsp = sendDirect(cmd) as GenericProxyRsp;

            Boolean bRtn = false;

            if (rsp != null && rsp.Success)
            {
                bRtn = true;
            }
            return bRtn;
        }

        public event UpdateTunnelState OnUpdateTunnelState
        {
            // Synchronized locks on the instance, so a concurrent add and remove cannot lose a
            // handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.tunnelStateHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.tunnelStateHandlers -= value;
            }
        }
    }
}
