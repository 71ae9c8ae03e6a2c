/*
 * A Unity component that runs a TCP server on a background thread. Each connection carries one
 * JSON request; the component validates it, hands it to DrawRoomScript for scanning, and sends a
 * JSON result back. InitSocket loads settings, starts the listener and then the accept thread, in
 * that order, because _Start uses objListener at once. Requests are framed by a trailing end
 * marker instead of a length. Progress is shown by writing status strings onto the shared
 * DrawRoomScript instance, and every reply goes to myClient.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LantaVia.Utility;
using Newtonsoft.Json;
using UnityEngine;

public class TCPScriptV2 : MonoBehaviour
{

    private TcpListener objListener;

    private System.Timers.Timer objTimer;

    Thread connectThread;

    private Socket clientSocket;

    private string myIP4 = "";

    private TcpClient myClient;

    /// <summary>
    /// Every request must end with this marker; the receive loop stops once the bytes so far end
    /// with it.
    /// </summary>
    string TCPDATAENDFLAG = "__END__";

    public void InitSocket()
    {
        // Takes the host's first IPv4 address; it is used only to tag failure messages.
        foreach (IPAddress hostAddress in Dns.GetHostAddresses(Dns.GetHostName()))
        {
            if (hostAddress.AddressFamily == AddressFamily.InterNetwork)
            {
                myIP4 = hostAddress.ToString();
                break;
            }
        }

        DrawRoomScript.drawRoomScript.tcpStatusStr = "Waiting input json";
        DrawRoomScript.drawRoomScript.tcpInputStr = "Waiting input json";
        DrawRoomScript.drawRoomScript.tcpRetrunStr = "";

        // Must come before _InitLicensers, which reads AppSettings.Port.
        AppSettings.Init();
        this._InitLicensers();
        // AcceptTcpClient blocks, so the accept loop runs off the Unity main thread.
        connectThread = new Thread(_Start);
        connectThread.Start();
    }

    public void _tcpSendMessage(bool IsSuccess, string ErrorMessage)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_tcpSendMessage IsSuccess = " + IsSuccess.ToString() + " ErrorMessage = " + ErrorMessage;
        DrawRoomScript.drawRoomScript.beginReadScanning = false;

        var returnStruct = new ScanImageResult();
        returnStruct.IsSuccess = IsSuccess;

        if (!IsSuccess)
        {
            // Only failures get the host address appended, so the caller can tell which machine
            // answered.
            ErrorMessage = ErrorMessage + " IP : " + myIP4;
        }
        returnStruct.ErrorMessage = ErrorMessage;
        returnStruct.ErrorTrace = "";

        string responseString = JsonConvert.SerializeObject(returnStruct);
        this.SocketSend(responseString);
    }


    public void SocketSend(string sendStr)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "SocketSend = " + sendStr;
        DrawRoomScript.drawRoomScript.tcpRetrunStr = sendStr;
        // Replies go to myClient, the most recently accepted connection, whichever request
        // triggered them.
        this.myClient.SendTcpData(sendStr);
    }

    private void _Start()
    {
        // Clients are served one at a time: _StartClient runs on this thread, so the next accept
        // waits until it returns. An exception skips to the next accept.
        while (true)
        {
            TcpClient tcpClient = this.objListener.AcceptTcpClient();
            try
            {

                // The listener binds IPAddress.Any, so endpoints arrive as IPv4 "address:port"
                // text and are split at the colon.
                string clientIp = GetSocket(tcpClient).RemoteEndPoint.ToString().Split(':')[0];
                int clientPort = Convert.ToInt32(GetSocket(tcpClient).RemoteEndPoint.ToString().Split(':')[1]);

                DrawRoomScript.drawRoomScript.tcpInputStr = "Connect with " + clientIp + ":" + clientPort;
                this.myClient = tcpClient;

                this._StartClient(tcpClient);
            }
            catch (Exception)
            {
                continue;
            }

        }
    }

    private Socket GetSocket(TcpClient cln)
    {
        return cln.Client;
    }

    private void _InitLicensers()
    {
        // Repeated InitSocket calls reuse the existing listener.
        if (this.objListener != null)
        {
            return;
        }
        IPAddress address = IPAddress.Any;
        this.objListener = new TcpListener(address, AppSettings.Port);
        // Allows up to 20 pending connections in the backlog.
        this.objListener.Start(20);

    }

    private void _StartClient(TcpClient client)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 ";

        // 100 × 1024 × 1024 bytes are allocated for each request, which caps its size.
        var buffer = new Byte[104857600];
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 a ";
        Int32 RecvDataLen = 0;
        while (true)
        {
            Int32 readLen = client.Client.Receive(buffer, RecvDataLen, buffer.Length - RecvDataLen, SocketFlags.None);
            // Zero means the peer closed its sending side, so processing goes ahead with what has
            // arrived.
            if (readLen <= 0)
            {
                break;
            }
            RecvDataLen += readLen;
            // Only the tail is checked, so a marker split across receives is still found. For
            // example, "{…}__EN" followed by "D__" ends with "__END__" after the second read.
            if (RecvDataLen >= TCPDATAENDFLAG.Length && Encoding.UTF8.GetString(buffer, RecvDataLen - TCPDATAENDFLAG.Length, TCPDATAENDFLAG.Length) == TCPDATAENDFLAG)
            {
                break;
            }
        }

        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 b ";

        var recvStr = Encoding.UTF8.GetString(buffer, 0, RecvDataLen);
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 2 recvStr =" + recvStr;
        DrawRoomScript.drawRoomScript.tcpInputStr = recvStr + " \r\n\r\ninputTimer : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        DrawRoomScript.drawRoomScript.tcpRetrunStr = "";

        try
        {
            // While a scan is in progress the request is read but dropped, and no reply is sent;
            // _tcpSendMessage clears this flag.
            if (!DrawRoomScript.drawRoomScript.beginReadScanning)
            {

                try
                {
                    // A connection that closed without the marker is parsed as-is.
                    if (recvStr.EndsWith(TCPDATAENDFLAG))
                    {
                        recvStr = recvStr.Substring(0, recvStr.Length - TCPDATAENDFLAG.Length);
                    }

                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 3 recvStr =" + recvStr;

                    // If parsing throws or yields null, reading a property throws, and the catch
                    // sends the message back as a failure.
                    var returnStruct = JsonConvert.DeserializeObject<ExportUnityDataDto>(recvStr);

                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4";

                    var errorMsg = "";

                    var hasError = false;

                    if (string.IsNullOrEmpty(returnStruct.InputJsonFileFullName))
                    {

                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 a";

                        errorMsg = "InputJsonFileFullName == null";

                        hasError = true;
                    }
                    else
                    {
                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 b";

                        if (!File.Exists(returnStruct.InputJsonFileFullName))
                        {
                            DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 c";

                            errorMsg = "Not Find File : " + returnStruct.InputJsonFileFullName;

                            hasError = true;
                        }
                    }

                    if (hasError)
                    {

                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 d";

                        this._tcpSendMessage(false, errorMsg);
                    }
                    else
                    {
                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 5";

                        // No reply on this path; the client hears back only when _tcpSendMessage
                        // is called later.
                        DrawRoomScript.drawRoomScript.readScanningData(returnStruct);
                    }
                }
                catch (Exception e)
                {
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 6";

                    var errorMsg = e.Message;

                    this._tcpSendMessage(false, errorMsg);
                }

            }
        }
        catch (Exception e)
        {
            var errorMsg = e.Message;

            this._tcpSendMessage(false, errorMsg);
        }
    }

    /// <summary>
    /// 關閉Socket
    /// </summary>
    private void SocketQuit()
    {
        if (connectThread != null)
        {
            connectThread.Interrupt();
            connectThread.Abort();

        }


        if (objListener != null)
        {
            objListener.Stop();
            // Cleared so a later _InitLicensers builds a fresh listener.
            objListener = null;
        }
    }


    /// <summary>
    /// Unity calls this on quit, stopping the accept thread and releasing the port.
    /// </summary>
    private void OnApplicationQuit()
    {
        this.SocketQuit();
    }

}
