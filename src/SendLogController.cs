using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Records timestamps for five named operations, each in its own SendLogToServerRequest. A
/// CallerStartTime call creates the request, later calls stamp checkpoints on it, and CallerEndTime
/// sends it through UnityToService or drops it. The success and failure callbacks free the slot by
/// matching the returned key string, so the next CallerStartTime starts a new request.
/// </summary>
public class SendLogController
{
    /// <summary>
    /// A slot stays null until a CallerStartTime call for that operation, and goes back to null
    /// after its CallerEndTime is handled.
    /// </summary>
    private SendLogToServerRequest openSolutionTimeLogToServerRequest;
    private SendLogToServerRequest U3DOpenHouseJsonLogToServerRequest;
    private SendLogToServerRequest U3DSaveProgramDataToJsonLogToServerRequest;
    private SendLogToServerRequest U3DSingleRoomGo3DTimeLogToServerRequest;
    private SendLogToServerRequest U3DBirdEyeViewTimeLogToServerRequest;

    /// <summary>
    /// Each key is passed to CreateRequest. It is matched later in clearDataByUserInfo against the
    /// request's MethodName.
    /// </summary>
    private string openSolutionTimeKeyStr = "OpenSolutionTime";
    private string U3DOpenHouseJsonKeyStr = "U3DOpenHouseJson";
    private string U3DSaveProgramDataToJsonKeyStr = "U3DSaveProgramDataToJson";
    private string U3DSingleRoomGo3DTimeKeyStr = "U3DGoSingleRoom";
    private string U3DBirdEyeViewTimeKeyStr = "U3DBirdEyeView";


    public void createOpenSolutionTimeLog(sendLogCheckNum type, string Parameters = null)
    {
        if (type == sendLogCheckNum.CallerStartTime)
        {
            // The timer is restarted on every start call, even when a request already exists. The
            // open-house and save-data logs do not call it.
            DownloadManage.downloadManage.beginSaveTimer();
        }
        // A repeated start call reuses the pending request and only overwrites its
        // CallerStartTime.
        if (openSolutionTimeLogToServerRequest == null && type == sendLogCheckNum.CallerStartTime)
        {
            openSolutionTimeLogToServerRequest = SendLogToServerRequest.CreateRequest(openSolutionTimeKeyStr);
        }
        setLogDate(openSolutionTimeLogToServerRequest, type, Parameters);

    }
    public void createU3DOpenHouseJsonLog(sendLogCheckNum type, string Parameters = null)
    {
        if (U3DOpenHouseJsonLogToServerRequest == null && type == sendLogCheckNum.CallerStartTime)
        {
            U3DOpenHouseJsonLogToServerRequest = SendLogToServerRequest.CreateRequest(U3DOpenHouseJsonKeyStr);
        }
        setLogDate(U3DOpenHouseJsonLogToServerRequest, type, Parameters);
    }
    public void createU3DSaveProgramDataToJsonLog(sendLogCheckNum type, string Parameters = null)
    {
        if (U3DSaveProgramDataToJsonLogToServerRequest == null && type == sendLogCheckNum.CallerStartTime)
        {
            U3DSaveProgramDataToJsonLogToServerRequest = SendLogToServerRequest.CreateRequest(U3DSaveProgramDataToJsonKeyStr);
        }
        setLogDate(U3DSaveProgramDataToJsonLogToServerRequest, type, Parameters);
    }
    public void createU3DSingleRoomGo3DTimeLog(sendLogCheckNum type, string Parameters = null)
    {
        if (type == sendLogCheckNum.CallerStartTime)
        {
            DownloadManage.downloadManage.beginSaveTimer();
        }
        if (U3DSingleRoomGo3DTimeLogToServerRequest == null && type == sendLogCheckNum.CallerStartTime)
        {
            U3DSingleRoomGo3DTimeLogToServerRequest = SendLogToServerRequest.CreateRequest(U3DSingleRoomGo3DTimeKeyStr);
        }
        setLogDate(U3DSingleRoomGo3DTimeLogToServerRequest, type, Parameters);
    }
    public void createU3DBirdEyeViewTimeLog(sendLogCheckNum type, string Parameters = null)
    {
        if (type == sendLogCheckNum.CallerStartTime)
        {
            DownloadManage.downloadManage.beginSaveTimer();
        }
        if (U3DBirdEyeViewTimeLogToServerRequest == null && type == sendLogCheckNum.CallerStartTime)
        {
            U3DBirdEyeViewTimeLogToServerRequest = SendLogToServerRequest.CreateRequest(U3DBirdEyeViewTimeKeyStr);
        }
        setLogDate(U3DBirdEyeViewTimeLogToServerRequest, type, Parameters);
    }

    /// <summary>
    /// Calls made before CallerStartTime do nothing, because the request is still null.
    /// </summary>
    public void setLogDate(SendLogToServerRequest request, sendLogCheckNum type, string Parameters)
    {
        if (request == null)
        {
            return;
        }
        switch (type)
        {
            case sendLogCheckNum.CallerStartTime:
                request.CallerStartTime = DateTime.Now;
                break;
            case sendLogCheckNum.StartTime:
                request.StartTime = DateTime.Now;
                break;
            case sendLogCheckNum.CheckOne:
                request.CheckOne = DateTime.Now;
                break;
            case sendLogCheckNum.CheckTwo:
                request.CheckTwo = DateTime.Now;
                break;
            case sendLogCheckNum.CheckThree:
                request.CheckThree = DateTime.Now;
                break;
            case sendLogCheckNum.EndTime:
                request.EndTime = DateTime.Now;
                break;
            case sendLogCheckNum.CallerEndTime:
                request.CallerEndTime = DateTime.Now;
                break;
        }
        // Each non-empty value is added after a space. Starting from null, adding "a" and then "b"
        // gives " a b".
        if (!string.IsNullOrEmpty(Parameters))
        {
            request.Parameters = request.Parameters + (" " + Parameters);
        }
        // Only CallerEndTime sends the request. The other checkpoints just record the current
        // local time.
        if (type == sendLogCheckNum.CallerEndTime)
        {
            // The request's MethodName goes back to the callbacks as userInfoStr, which lets them
            // find the slot to clear.
            if (UnityToService.unityToService != null && UnityToService.callAPISendLog)
            {
                //原生
                UnityToService.unityToService.SendLogToServer(request, new UnityToService.RequestSuccessCallback(SendLogToServerSuccessCallback), new UnityToService.RequestFailCallback(SendLogToServerFailCallback), request.MethodName);
            }
            else
            {
                // When sending is unavailable the collected timings are dropped and the slot is
                // freed.
                clearDataByUserInfo(request.MethodName);
            }
        }
    }


    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
        if (!string.IsNullOrEmpty(userInfoStr))
        {
            clearDataByUserInfo(userInfoStr);
        }
    }

    /// <summary>
    /// Failure clears the slot just like success, so a failed log is not resent.
    /// </summary>
    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
        if (!string.IsNullOrEmpty(userInfoStr))
        {
            clearDataByUserInfo(userInfoStr);
        }
    }

    /// <summary>
    /// Clears at most one slot. An unmatched string leaves all five untouched.
    /// </summary>
    private void clearDataByUserInfo(string userInfoStr)
    {
        if(userInfoStr == openSolutionTimeKeyStr)
        {
            openSolutionTimeLogToServerRequest = null;
            return;
        }
        if (userInfoStr == U3DOpenHouseJsonKeyStr)
        {
            U3DOpenHouseJsonLogToServerRequest = null;
            return;
        }
        if (userInfoStr == U3DSaveProgramDataToJsonKeyStr)
        {
            U3DSaveProgramDataToJsonLogToServerRequest = null;
            return;
        }
        if (userInfoStr == U3DSingleRoomGo3DTimeKeyStr)
        {
            U3DSingleRoomGo3DTimeLogToServerRequest = null;
            return;
        }
        if (userInfoStr == U3DBirdEyeViewTimeKeyStr)
        {
            U3DBirdEyeViewTimeLogToServerRequest = null;
            return;
        }
        
    }

}
