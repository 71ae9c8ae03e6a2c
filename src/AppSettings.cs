/*
 * Reads the TCP listen port and a log flag from an XML file in Unity's StreamingAssets folder;
 * Init must run before Port is used.
 */
using System;
using System.IO;
using System.Xml.Linq;

public class AppSettings
{
    public static int Port { get; set; }
    public static bool IsWriteLog { get; set; }

    public static void Init()
    {
        XDocument xDocument = XDocument.Parse(File.ReadAllText(Path.Combine(UnityEngine.Application.streamingAssetsPath, "TCPScanningConfig.xml")));
        Port = int.Parse(xDocument.Root.Element("TcpListenPort").Value);
        // Only the exact lowercase text "true" counts; "True" yields false.
        IsWriteLog = xDocument.Root.Element("IsWriteLog").Value.Equals("true");
    }

    public AppSettings()
    {
    }

}
