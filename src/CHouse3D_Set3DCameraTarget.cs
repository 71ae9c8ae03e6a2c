/*
 * Centres this object on the bounding box of a room's points and sets the orbit camera's distance
 * to fit the room. SetCameraTargetPosition turns on the 3D camera, scales the points and the
 * height by ShareMethods values, and places the transform. It then starts SetCamera, which sets
 * TBOrbit's ideal and max distance from the box's larger side. One frame later it turns the camera
 * off again unless ShareMethods.is3D is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ‰º∏Èó¥ßˆ÷√“™“∆∂Øµƒµ„
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour
{
    private static bool isClose;

    void Awake()
    {


    }
    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetCameraTargetPosition(List<RoomPointDto> pointList, float roomHeight)
    {
        // An empty list returns before the camera is turned on, so nothing changes.
        if (pointList.Count == 0)
        {
            return;
        }
        GlobalObject.camera3D.gameObject.SetActive(true);
        // -11111 marks a bound as unset; the first kept point replaces all four. If every point is
        // deleted, all four stay -11111 and the span is 0.
        float minX = -11111;
        float minY = -11111;
        float maxX = -11111;
        float maxY = -11111;
        for (int i = 0; i < pointList.Count; i++)
        {
            RoomPointDto pointDto = pointList[i];
            if (pointDto.DeleteStatus == 1)
            {
                continue;
            }
            if (minX == -11111 || minX > pointDto.x / ShareMethods.exceptNum)
            {
                minX = (float)pointDto.x / ShareMethods.exceptNum;
            }

            if (minY == -11111 || minY > pointDto.y / ShareMethods.exceptNum)
            {
                minY = (float)pointDto.y / ShareMethods.exceptNum;
            }

            if (maxX == -11111 || maxX < pointDto.x / ShareMethods.exceptNum)
            {
                maxX = (float)pointDto.x / ShareMethods.exceptNum;
            }

            if (maxY == -11111 || maxY < pointDto.y / ShareMethods.exceptNum)
            {
                maxY = (float)pointDto.y / ShareMethods.exceptNum;
            }
        }
        // Box midpoint, e.g. scaled x from 0 to 4 gives roomX 2.
        float roomX = minX + (maxX - minX) / 2f;
        float roomY = minY + (maxY - minY) / 2f;

        // The larger of the two spans, used as the room's size for camera distance.
        float maxheight = (maxX - minX) > (maxY - minY) ? (maxX - minX) : (maxY - minY);
        // A scale near zero is set to 10 in the shared data, which keeps the division below
        // finite.
        if (ShareMethods.currentProgramData.Scale < 0.0001f)
        {
            ShareMethods.currentProgramData.Scale = 10;
        }
        this.transform.localPosition = new Vector3(roomX, roomHeight / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2, roomY);
        StartCoroutine(SetCamera(maxheight));
    }

    IEnumerator SetCamera(float height)
    {
        TBOrbit script = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>();
        script.idealDistance = 2 + height;
        script.enabled = true;
        //“Ú∑øº‰ŸöΩ¸æ‡¿Î
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // In home mode the span is tripled and the max distance is at least 30, so span 8
            // gives 24 and span 5 gives 30.
            height = height * 3;
            if (height > 20)
            {
                CHouse3D.cHouse3D.camera3DmaxScaleSize = height;
                script.maxDistance = height;
            }
            else
            {
                CHouse3D.cHouse3D.camera3DmaxScaleSize = 30;
                script.maxDistance = 30;
            }
        }
        else
        {
            if (height > 20)
            {
                CHouse3D.cHouse3D.camera3DmaxScaleSize = height;
                script.maxDistance = height;
            }
            else
            {
                // Other modes keep a floor of 20 on the untripled span.
                CHouse3D.cHouse3D.camera3DmaxScaleSize = 20;
                script.maxDistance = 20;
            }

        }
        // Waits one frame, so the camera stays active for that frame even outside 3D mode.
        yield return 0;
        if (!ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.SetActive(false);
        }
    }

}
