/*
 * Lets a user set their agent region after choosing an identity. On opening, it immediately tries
 * to fill the address field from a location lookup based on the machine's public IP. The confirm
 * button sends the stored identity type first and sends the typed address only if that succeeds.
 * The lookup runs its blocking web calls on a worker thread, while a coroutine polls that thread
 * and writes the result, or a failure prompt, back into the input on the main thread. The field's
 * placeholder text serves as the status line.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.IO;
using System.Text;
public class UltimateIdentityAddressPanel : UIView
{
    /// <summary>
    /// Placeholder Text of addressInput. It is null until Init has found the input, which is why
    /// HoldTxtInfo checks it before writing.
    /// </summary>
    private Text HoleTxt
    {
        get
        {
            if (addressInput == null) return null;
            return addressInput.placeholder.GetComponent<Text>();
        }
    }
    private Button closeBtn;
    private Button sureBtn;
    private Button locationBtn;
    private InputField addressInput;
    const string preFix = "BG/";
    /// <summary>
    /// Set by Open and cast to int for the identity-type request, so Open must run before the
    /// confirm button is used.
    /// </summary>
    CustomerIdentity identity;
    public override void Init()
    {
        base.Init();
        closeBtn = transform.Find("BG/closeBtn").GetComponent<Button>();
        sureBtn = transform.Find("BG/sureBtn").GetComponent<Button>();
        locationBtn = transform.Find("BG/localBtn").GetComponent<Button>();
        addressInput = transform.Find("BG/addressInput").GetComponent<InputField>();
        closeBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
        });
        sureBtn.onClick.AddListener(delegate ()
        {
            if (string.IsNullOrEmpty(addressInput.text))
            {
                ZFTools.AlertTips("代理区域不能为空", 1.5f);
                return;
            }
            // Stops any running lookup so a late result cannot overwrite the address the user is
            // confirming.
            StopAllCoroutines();
            // The two requests are chained: the address is sent only after the identity-type call
            // reports success. Any failure shows the server's ErrorMessage and leaves the panel
            // open.
            PCController.pcController.personIdentityType((int)identity, new PCController.PersonIdentityType(
                    delegate (bool n, defaultAddData data)
                    {
                        if (n && data.IsOperationSuccess)
                        {
                            PCController.pcController.personIdentityAddress(addressInput.text, new PCController.PersonIdentityTypeAddress(
                                delegate (bool state, defaultAddData TempData)
                                {
                                    if (state && TempData.IsOperationSuccess)
                                    {
                                        UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                                        Close();
                                    }
                                    else
                                    {
                                        ZFTools.AlertTips(TempData.ErrorMessage, 1.5f);
                                    }

                                }));
                        }
                        else
                        {
                            ZFTools.AlertTips(data.ErrorMessage, 1.5f);
                        }
                    }));
        });
        locationBtn.onClick.AddListener(delegate ()
        {
            if (ZFTools.IsConnectInternet())
            {
                HoldTxtInfo = "奋力获取中...";
                GetIpAddress();
            }
            else
            {
                ZFTools.AlertTips("请检查网络", 1.0f);
            }
        });
    }
    /// <summary>
    /// Write-only. It changes the placeholder, which the user sees only while the field is empty.
    /// </summary>
    private string HoldTxtInfo
    {
        set
        {
            if (HoleTxt != null) HoleTxt.text = value;
        }
    }
    public void Open(CustomerIdentity tity)
    {
        base.Open();
        identity = tity;
        HoldTxtInfo = "奋力获取中...";
        GetIpAddress();
    }
    public void GetIpAddress()
    {
        StartCoroutine(LocateRoutine());
    }
    /// <summary>
    /// Runs FetchAddress on a background thread, polls once per frame until it ends, then sets the
    /// UI here on the main thread. A null result means some step failed. IsBackground keeps the
    /// worker from holding the process open on quit.
    /// </summary>
    private System.Collections.IEnumerator LocateRoutine()
    {
        string located = null;
        System.Threading.Thread worker = new System.Threading.Thread(delegate () { located = FetchAddress(); });
        worker.IsBackground = true;
        worker.Start();
        while (worker.IsAlive) yield return null;
        if (located == null) FailLocate();
        else addressInput.text = located;
    }
    /// <summary>
    /// Makes two requests: GetURL finds the public IP, then the lookup service is asked for its
    /// location. Returns null on an empty IP or on any exception.
    /// </summary>
    private string FetchAddress()
    {
        string IpAddres = GetURL();
        if (string.IsNullOrEmpty(IpAddres))
        {
            return null;
        }
        string url = "https://freeapi.ipip.net/" + IpAddres;
        WebRequest wReq = null;
        WebResponse wResp = null;
        try
        {
            wReq = WebRequest.Create(url);
            wReq.Credentials = CredentialCache.DefaultCredentials;
            wResp = wReq.GetResponse();
            Stream s = wResp.GetResponseStream();
            StreamReader sr = new StreamReader(s, Encoding.UTF8);
            string all = sr.ReadToEnd(); //读取网站的数据
            // Takes the second and third comma-separated fields with quotes removed and joins
            // them. For example, a body ["a","b","c"] splits into ["a", "b", "c"] and yields "bc".
            string[] loc = all.Split(',');
            return string.Format("{0}{1}", (loc[1].Replace("\"", "")), loc[2].Replace("\"", ""));
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
            return null;
        }
        finally
        {
            // Runs on success and failure alike, so the response is closed even when parsing
            // throws.
            if (wResp != null)
                wResp.Close();
            if (wReq != null)
                wReq.Abort();
        }
    }
    /// <summary>
    /// Returns the first dotted IPv4-like text in the downloaded page. If nothing matches it
    /// returns an empty string, which FetchAddress treats as failure; if the download throws it
    /// returns null.
    /// </summary>
    private string GetURL()
    {
        using (WebClient client = new WebClient())
        {
            try
            {
                client.Credentials = CredentialCache.DefaultCredentials;
                byte[] buffer = client.DownloadData("http://pv.sohu.com/cityjson?ie=utf-8");
                string ipStr = Encoding.UTF8.GetString(buffer);
                client.Dispose();
                return Regex.Match(ipStr, @"\d{2,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
    /// <summary>
    /// Tells the user to type the region manually and restores the placeholder prompt.
    /// </summary>
    private void FailLocate()
    {
        ZFTools.AlertTips("定位失败，请手动输入", 1.5f);
        HoldTxtInfo = "请输入或点击右侧按钮...";
    }
}
