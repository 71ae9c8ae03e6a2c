/*
 * Runs a persistent connectivity watcher: every tenth FixedUpdate it calls
 * ZFTools.IsConnectInternet and shows the BG overlay only while that check fails. A single
 * instance is kept through CheckInit, which both Awake and OnEnable call. pintReturn counts ping
 * results and raises a congestion alert through PCController. Two static helpers test connectivity
 * directly, one through the Windows WinINet API and one by sending a ping.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class IntenetTipPanel : MonoBehaviour
{
    public Text internetTipMsg;
    public GameObject BG;
    public static IntenetTipPanel Instance;
    int curCheckNum = 0;//当前周期
    int maxNum = 10;
    int pingErrorNum = 0;
    int pingNum = 0;
    int alertPingErrorNum = 5;
    bool beginPing = false;
    public Text text;
    private void OnEnable()
    {
        CheckInit();
    }

    void Awake()
    {
        CheckInit();
    }

    /// <summary>
    /// The first instance becomes Instance and any later copy destroys its own GameObject, so
    /// repeated OnEnable calls on the kept instance do nothing.
    /// </summary>
    void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    void Init()
    {
        CheckState();
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    private void FixedUpdate()
    {
        // The counter runs from 0 up to maxNum, so CheckState runs once per 10 fixed steps instead
        // of every step.
        curCheckNum++;
        if (curCheckNum >= maxNum)
        {
            curCheckNum = 0;
            CheckState();
        }
    }
    private void pintReturn(int ms)
    {
        pingNum++;
        beginPing = false;
        // A negative or over-1000 ms result counts as a failed ping.
        if (ms < 0 || ms > 1000)
        {
            pingErrorNum++;
        }
        // Five failures within one window trigger the alert and reset both counters. Otherwise the
        // window ends after 11 replies, so 4 failures in 11 replies reset without any alert.
        if (pingErrorNum >= alertPingErrorNum)
        {
            pingNum = 0;
            pingErrorNum = 0;
            PCController.pcController.showAlertMessage("前方拥挤 •﹏•，等会儿再来试试 [B5001]", 3f);
        }
        else if (pingNum > 10)
        {
            pingNum = 0;
            pingErrorNum = 0;
        }
    }
    private void CheckState()
    {
        if (ZFTools.IsConnectInternet())
        {
            BG.SetActive(false);
        }
        else
        {
            BG.SetActive(true);
        }
    }

    [DllImport("winInet.dll")]
    private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
    public static int GetNetConnectedState(string strNetAdderss)
	{
		int rVal = 0;
		int dwFlag = 0;
		// Returns 1 when WinINet reports no connection and 0 otherwise; the flags written to
		// dwFlag are discarded.
		if (!InternetGetConnectedState(ref dwFlag, 0))
		{
			rVal = 1;
		}
		return rVal;
	}

    private const int INTERNET_CONNECTION_MODEM = 1;
    private const int INTERNET_CONNECTION_LAN = 2;

	/// <summary>
	/// Sends one ping with a 3000 ms timeout and returns true only for Success; a timeout, any
	/// other status or an exception gives false.
	/// </summary>
	private static bool PingNetAddress(string strNetAdd)
	{
		bool isUseable = false;
		var sender = new System.Net.NetworkInformation.Ping();
        try
        {
            var reply = sender.Send(strNetAdd, 3000);
            if (reply.Status == System.Net.NetworkInformation.IPStatus.TimedOut)
			{
				isUseable = false;
			}
			if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
			{
				isUseable = true;
			}
			else
			{
				isUseable = false;
			}
        }
        catch
        {
            isUseable = false;
        }
		return isUseable;
	}

    public void SetTipMsg(string msg)
    {
        internetTipMsg.text = msg;
    }
}
