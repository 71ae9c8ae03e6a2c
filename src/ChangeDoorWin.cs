/*
 * Edits doors, windows and wall holes already placed on walls: it copies one beside itself,
 * mirrors it, soft-deletes it, or applies a new size and floor margin. Each public method searches
 * the door, window and hole data for the same gUID and acts on the first kind found in that order,
 * so the three branches in each method follow the same steps. The data record is changed first,
 * then the 2D plan object and 3D model are updated, then the host wall mesh or the wall size
 * labels are refreshed. Undo entries go into the 3D or 2D history depending on ShareMethods.is3D.
 * Copy and size change always record one, while mirror and delete record one only when their flags
 * ask for it. The two copy fields keep their values across calls, so repeated copies of one item
 * step along its wall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 修改门，窗 和 窗洞。
/// </summary>
public class ChangeDoorWin : MonoBehaviour {
    /// <summary>
    /// Scene CHouse3D component looked up in Start. Delete and size change use it to rebuild wall
    /// meshes, so they rely on Start having run first.
    /// </summary>
    CHouse3D cHouse3D;
    /// <summary>
    /// 门，窗 修改组件的单例。
    /// </summary>
    public static ChangeDoorWin changeDoorWin;

    // 记录同一次 门/窗 复制操作的 复制次数.
    public int SameCopyCount = 0;

    /// <summary>
    /// gUID of the item copied last. Copying a different item resets SameCopyCount to 1, and
    /// copying the same source again increments it. A copy gets a new gUID, so copying a copy
    /// counts as a different item. Doors, windows and holes share this one counter.
    /// </summary>
    public string LastCopyGuid = "";

    /// <summary>
    /// Publishes this instance in the static field during Awake, so other scripts can reach it from
    /// their own Start. A second instance would overwrite the field.
    /// </summary>
    private void Awake() {
        changeDoorWin = this;
    }
    void Start () {
        // Looks the scene object up by its exact name "CHouse3D".
        cHouse3D = GameObject.Find("CHouse3D").GetComponent<CHouse3D>();
	}
	
	/// <summary>
	/// 复制 门 或者 窗 或者窗洞.
	/// </summary>
	/// <param name="cName">门窗的 gUID</param>
    public void copy_DoorAndWindow(string cName) {
        // All three searches run, but the if-chain below only handles the first that returns a
        // record, checking door, then window, then hole.
        RoomWallDoorDto WallinfoModel3D = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto WIllinfoModel3D = ShareMethods.searchWindowFromData(cName);
        RoomWallHoleDto winfoModel3D = ShareMethods.searchHoleFromData(cName);
        bool isMainWall = false;// 这个用于判断复制门、窗、窗洞是在主墙还是背面墙上. true 为主墙。 false  为背墙.
        RoomWallDto wallData = null;
        RoomPointDto roomPoint1 = null;
        RoomPointDto roomPoint2 = null;
        string curWallGUID = "";
        if (WallinfoModel3D != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  2", false);
            // A non-null wallGUID wins over backWallGUID, and only that case sets isMainWall. That
            // flag decides whether the offset below changes distanceFromStart or
            // backWallDistanceFromStart.
            if (WallinfoModel3D.wallGUID != null) {
                curWallGUID = WallinfoModel3D.wallGUID;
                isMainWall = true;
            } else if (WallinfoModel3D.backWallGUID != null) {
                curWallGUID = WallinfoModel3D.backWallGUID;
            }
            // With neither GUID set, nothing is copied and no undo entry is made.
            if (!string.IsNullOrEmpty(curWallGUID)) {
                //第一个基础信息
                var wallDoorData = new RoomWallDoorDto();
                // After Clone, the copy gets a fresh gUID and a new list filled with cloned
                // material-change entries, so it does not share the source's list object.
                wallDoorData = WallinfoModel3D.Clone();
                //第二个模型切换材质信息
                wallDoorData.gUID = Guid.NewGuid().ToString();
                wallDoorData.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                foreach (var item in WallinfoModel3D.miniModelChangeMat) {
                    wallDoorData.miniModelChangeMat.Add(item.Clone());
                }
                // If the host wall can't be found, the copy is dropped without being added, drawn
                // or recorded.
                wallData = ShareMethods.GetWallDataByGUID(curWallGUID);
                if (wallData != null) {
                    // realSize is an underscore-separated size string whose first part is the step
                    // width. With fewer than two parts, no offset is computed and the counter is
                    // left alone, so the copy lands on the source's position.
                    string[] _doorDataSize = WallinfoModel3D.realSize.Split('_');
                    if (_doorDataSize.Length > 1) {
                        // The counter is only updated after the size check, so it counts copies
                        // that actually compute an offset.
                        if (LastCopyGuid != WallinfoModel3D.gUID) {
                            LastCopyGuid = WallinfoModel3D.gUID;
                            SameCopyCount = 1;
                        } else {
                            SameCopyCount += 1;
                        }
                        float doorWidth = 0;
                        float.TryParse(_doorDataSize[0], out doorWidth);
                        // The parsed width is divided by ten before being compared with the wall
                        // length and distances. For example, a realSize beginning "900_" gives a
                        // step of 90.
                        doorWidth /= 10;
                        ShareMethods.GetWallBeginAndEndPoint(wallData, out roomPoint1, out roomPoint2);
                        var originalPos = new Vector2((float)roomPoint1.x, (float)roomPoint1.y);
                        var carryPos = new Vector2((float)roomPoint2.x, (float)roomPoint2.y);
                        // Wall length is the straight distance between the wall's begin and end
                        // points in the x-y plane.
                        var wallLength = Vector2.Distance(originalPos, carryPos);
                        int oneSideNum = 0;
                        int twoSideNum = 0;
                        // oneSideNum counts width steps toward the wall end and twoSideNum counts
                        // steps back toward the start. Successive copies cycle through the forward
                        // positions, then the backward ones, then return to the source spot.
                        // Example: length 400, distanceFromStart 100 and step 90 give oneSideNum
                        // ceil(210/90)=3 and twoSideNum ceil(100/90)=2. Copies 1 to 3 move +90,
                        // +180 and +270, copy 4 moves -90 to 10, and copy 5 has step 5 % 5 = 0 and
                        // stays at 100.
                        if (isMainWall) {
                            if (wallLength > (WallinfoModel3D.distanceFromStart + doorWidth)) {
                                oneSideNum = Mathf.CeilToInt((float)(wallLength - (WallinfoModel3D.distanceFromStart + doorWidth)) / doorWidth);
                            }
                            if (WallinfoModel3D.distanceFromStart > doorWidth) {
                                twoSideNum = Mathf.CeilToInt((float)WallinfoModel3D.distanceFromStart / doorWidth);
                            }
                            // When neither count is above zero, the copy keeps the source
                            // distance.
                            if (oneSideNum != 0 || twoSideNum != 0) {
                                int curAddStep = SameCopyCount % (oneSideNum + twoSideNum);
                                if (curAddStep <= oneSideNum) {
                                    wallDoorData.distanceFromStart += doorWidth * curAddStep;
                                } else {
                                    wallDoorData.distanceFromStart -= doorWidth * (curAddStep - oneSideNum);
                                }
                            }
                        } else {
                            // The same cycling is used here, measured with the back-wall distance.
                            if (wallLength > (WallinfoModel3D.backWallDistanceFromStart + doorWidth)) {
                                oneSideNum = Mathf.CeilToInt((float)(wallLength - (WallinfoModel3D.backWallDistanceFromStart + doorWidth)) / doorWidth);
                            }
                            if (WallinfoModel3D.backWallDistanceFromStart > doorWidth) {
                                twoSideNum = Mathf.CeilToInt((float)WallinfoModel3D.backWallDistanceFromStart / doorWidth);
                            }
                            if (oneSideNum != 0 || twoSideNum != 0) {
                                int curAddStep = SameCopyCount % (oneSideNum + twoSideNum);
                                if (curAddStep <= oneSideNum) {
                                    wallDoorData.backWallDistanceFromStart += doorWidth * curAddStep;
                                } else {
                                    wallDoorData.backWallDistanceFromStart -= doorWidth * (curAddStep - oneSideNum); ;
                                }
                            }
                        }
                    }
                    // The copy is added to the wall's door list before its loading box is created
                    // and the undo entry recorded. In 3D the model is built by a coroutine on this
                    // component, and in 2D by a direct call.
                    wallData.WallDoorList.Add(wallDoorData);
                    if (ShareMethods.is3D) {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorLoadingBox(wallDoorData));
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, wallData, wallDoorData);
                    } else {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(wallDoorData, null, null);
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, wallDoorData, null, null, null, null, null, null, null);
                    }
                }
            }
        } else if (WIllinfoModel3D != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  33", false);
            // The window copy repeats the door steps. It offsets the same distance fields, adds to
            // WallWindowList and passes the window in the window slot of the loader and undo
            // calls.
            if (WIllinfoModel3D.wallGUID != null) {
                curWallGUID = WIllinfoModel3D.wallGUID;
                isMainWall = true;
            } else if (WIllinfoModel3D.backWallGUID != null) {
                curWallGUID = WIllinfoModel3D.backWallGUID;
            }
            if (!string.IsNullOrEmpty(curWallGUID)) {
                //第一个基础信息
                var wallDoorData = new RoomWallWindowDto();
                wallDoorData = WIllinfoModel3D.Clone();
                //第二个模型切换材质信息
                wallDoorData.gUID = Guid.NewGuid().ToString();
                wallDoorData.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                foreach (var item in WIllinfoModel3D.miniModelChangeMat) {
                    wallDoorData.miniModelChangeMat.Add(item.Clone());
                }
                wallData = ShareMethods.GetWallDataByGUID(curWallGUID);
                if (wallData != null) {
                    string[] _doorDataSize = WIllinfoModel3D.realSize.Split('_');
                    if (_doorDataSize.Length > 1) {
                        if (LastCopyGuid != WIllinfoModel3D.gUID) {
                            LastCopyGuid = WIllinfoModel3D.gUID;
                            SameCopyCount = 1;
                        } else {
                            SameCopyCount += 1;
                        }
                        float doorWidth = 0;
                        float.TryParse(_doorDataSize[0], out doorWidth);
                        doorWidth /= 10;
                        ShareMethods.GetWallBeginAndEndPoint(wallData, out roomPoint1, out roomPoint2);
                        var originalPos = new Vector2((float)roomPoint1.x, (float)roomPoint1.y);
                        var carryPos = new Vector2((float)roomPoint2.x, (float)roomPoint2.y);
                        var wallLength = Vector2.Distance(originalPos, carryPos);
                        int oneSideNum = 0;
                        int twoSideNum = 0;
                        if (isMainWall) {
                            if (wallLength > (WIllinfoModel3D.distanceFromStart + doorWidth)) {
                                oneSideNum = Mathf.CeilToInt((float)(wallLength - (WIllinfoModel3D.distanceFromStart + doorWidth)) / doorWidth);
                            }
                            if (WIllinfoModel3D.distanceFromStart > doorWidth) {
                                twoSideNum = Mathf.CeilToInt((float)WIllinfoModel3D.distanceFromStart / doorWidth);
                            }
                            if (oneSideNum != 0 || twoSideNum != 0) {
                                int curAddStep = SameCopyCount % (oneSideNum + twoSideNum);
                                if (curAddStep <= oneSideNum) {
                                    wallDoorData.distanceFromStart += doorWidth * curAddStep;
                                } else {
                                    wallDoorData.distanceFromStart -= doorWidth * (curAddStep - oneSideNum);
                                }
                            }
                        } else {
                            if (wallLength > (WIllinfoModel3D.backWallDistanceFromStart + doorWidth)) {
                                oneSideNum = Mathf.CeilToInt((float)(wallLength - (WIllinfoModel3D.backWallDistanceFromStart + doorWidth)) / doorWidth);
                            }
                            if (WIllinfoModel3D.backWallDistanceFromStart > doorWidth) {
                                twoSideNum = Mathf.CeilToInt((float)WIllinfoModel3D.backWallDistanceFromStart / doorWidth);
                            }
                            if (oneSideNum != 0 || twoSideNum != 0) {
                                int curAddStep = SameCopyCount % (oneSideNum + twoSideNum);
                                if (curAddStep <= oneSideNum) {
                                    wallDoorData.backWallDistanceFromStart += doorWidth * curAddStep;
                                } else {
                                    wallDoorData.backWallDistanceFromStart -= doorWidth * (curAddStep - oneSideNum);
                                }
                            }
                        }
                    }
                    // Windows go into WallWindowList, not the door list.
                    wallData.WallWindowList.Add(wallDoorData);
                    if (ShareMethods.is3D) {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWinLoadingBox(wallDoorData));
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, wallData, null, wallDoorData);
                    } else {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, wallDoorData, null, null);
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, wallDoorData, null, null, null, null, null, null, null);
                    }
                }
            }
        } else if (winfoModel3D != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  4", false);
            // The hole copy repeats the door steps and ends in WallHoleList, using the
            // hole-specific loader and the hole slot of the undo calls.
            if (winfoModel3D.wallGUID != null) {
                curWallGUID = winfoModel3D.wallGUID;
                isMainWall = true;
            } else if (winfoModel3D.backWallGUID != null) {
                curWallGUID = winfoModel3D.backWallGUID;
            }
            if (!string.IsNullOrEmpty(curWallGUID)) {
                //第一个基础信息
                var wallDoorData = new RoomWallHoleDto();
                wallDoorData = winfoModel3D.Clone();
                //第二个模型切换材质信息
                wallDoorData.gUID = Guid.NewGuid().ToString();
                wallDoorData.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                foreach (var item in winfoModel3D.miniModelChangeMat) {
                    wallDoorData.miniModelChangeMat.Add(item.Clone());
                }
                wallData = ShareMethods.GetWallDataByGUID(curWallGUID);
                if (wallData != null) {
                    string[] _doorDataSize = winfoModel3D.realSize.Split('_');
                    if (_doorDataSize.Length > 1) {
                        if (LastCopyGuid != winfoModel3D.gUID) {
                            LastCopyGuid = winfoModel3D.gUID;
                            SameCopyCount = 1;
                        } else {
                            SameCopyCount += 1;
                        }
                        float doorWidth = 0;
                        float.TryParse(_doorDataSize[0], out doorWidth);
                        doorWidth /= 10;
                        ShareMethods.GetWallBeginAndEndPoint(wallData, out roomPoint1, out roomPoint2);
                        var originalPos = new Vector2((float)roomPoint1.x, (float)roomPoint1.y);
                        var carryPos = new Vector2((float)roomPoint2.x, (float)roomPoint2.y);
                        var wallLength = Vector2.Distance(originalPos, carryPos);
                        int oneSideNum = 0;
                        int twoSideNum = 0;
                        if (isMainWall) {
                            if (wallLength > (winfoModel3D.distanceFromStart + doorWidth)) {
                                oneSideNum = Mathf.CeilToInt((float)(wallLength - (winfoModel3D.distanceFromStart + doorWidth)) / doorWidth);
                            }
                            if (winfoModel3D.distanceFromStart > doorWidth) {
                                twoSideNum = Mathf.CeilToInt((float)winfoModel3D.distanceFromStart / doorWidth);
                            }
                            if (oneSideNum != 0 || twoSideNum != 0) {
                                int curAddStep = SameCopyCount % (oneSideNum + twoSideNum);
                                if (curAddStep <= oneSideNum) {
                                    wallDoorData.distanceFromStart += doorWidth * curAddStep;
                                } else {
                                    wallDoorData.distanceFromStart -= doorWidth * (curAddStep - oneSideNum);
                                }
                            }
                        } else {
                            if (wallLength > (winfoModel3D.backWallDistanceFromStart + doorWidth)) {
                                oneSideNum = Mathf.CeilToInt((float)(wallLength - (winfoModel3D.backWallDistanceFromStart + doorWidth)) / doorWidth);
                            }
                            if (winfoModel3D.backWallDistanceFromStart > doorWidth) {
                                twoSideNum = Mathf.CeilToInt((float)winfoModel3D.backWallDistanceFromStart / doorWidth);
                            }
                            if (oneSideNum != 0 || twoSideNum != 0) {
                                int curAddStep = SameCopyCount % (oneSideNum + twoSideNum);
                                if (curAddStep <= oneSideNum) {
                                    wallDoorData.backWallDistanceFromStart += doorWidth * curAddStep;
                                } else {
                                    wallDoorData.backWallDistanceFromStart -= doorWidth * (curAddStep - oneSideNum);
                                }
                            }
                        }
                    }
                    // Holes go into WallHoleList.
                    wallData.WallHoleList.Add(wallDoorData);
                    if (ShareMethods.is3D) {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBox(wallDoorData));
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, wallData, null, null, wallDoorData);
                    } else {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, wallDoorData, null);
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, null, wallDoorData, null, null, null, null, null, null, null);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 门窗镜像翻转功能
    /// </summary>
    /// <param name="MirrorType">翻转状态 (00/01/10/11)</param>
    /// <param name="cName">门窗gameobject的gUID</param>
    /// <param name="isUndoOrRedo">是否是undo或redo操作</param>
    public void mirror_DoorAndWindow(string MirrorType, string cName, bool isUndoOrRedo = true, bool isParam = false) {
        ShareMethods.shareMethods.AddLogStrMessage("mirror_DoorAndWindow begin", false);
        // MirrorType is a two-character string. GetFlipStatus turns it into the axis signs applied
        // below.
        RoomWallDoorDto WallinfoModel3D = ShareMethods.searchDoorFromData(cName);//门
        RoomWallWindowDto WIllinfoModel3D = ShareMethods.searchWindowFromData(cName);//窗
        RoomWallHoleDto winfoModel3D = ShareMethods.searchHoleFromData(cName);//窗洞
        GameObject win_and_door2DGObj = ShareMethods.GetWinAndDoor2DGObj(cName);//门窗
        GameObject win_and_door3DGObj = ShareMethods.GetWinAndDoor3DGObj(cName);//门窗
        // The 3D lookup result is replaced by its first child, which is the model that actually
        // gets scaled. The 2D object is flipped as found.
        if (win_and_door3DGObj != null && win_and_door3DGObj.transform.GetChild(0) != null) {
            win_and_door3DGObj = win_and_door3DGObj.transform.GetChild(0).gameObject;
        }
        // When this call is not itself an undo or redo, the door and window records are pushed
        // into history before FlipStatus is changed below.
        if (!isUndoOrRedo) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  11", false);
            if (ShareMethods.is3D) {
                CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.MirrorDoorOrWin, null, null, null, WallinfoModel3D, WIllinfoModel3D, null, null);
            } else {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorDoorOrWin, null, null, null, null, WallinfoModel3D, WIllinfoModel3D, null, null, null, null, null, null, null);
            }
        }
        string curWallGUID = "";
        // The host wall GUID is resolved here, preferring wallGUID over backWallGUID, for the room
        // lookup that follows when isParam is false.
        if (WallinfoModel3D != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  2", false);
            if (WallinfoModel3D.wallGUID != null) {
                curWallGUID = WallinfoModel3D.wallGUID;
            } else if (WallinfoModel3D.backWallGUID != null) {
                curWallGUID = WallinfoModel3D.backWallGUID;
            }
        } else if (WIllinfoModel3D != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  33", false);
            if (WIllinfoModel3D.wallGUID != null) {
                curWallGUID = WIllinfoModel3D.wallGUID;
            } else if (WIllinfoModel3D.backWallGUID != null) {
                curWallGUID = WIllinfoModel3D.backWallGUID;
            }
        } else if (winfoModel3D != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  4", false);
            if (winfoModel3D.wallGUID != null) {
                curWallGUID = winfoModel3D.wallGUID;
            } else if (winfoModel3D.backWallGUID != null) {
                curWallGUID = winfoModel3D.backWallGUID;
            }
        }
        if (!isParam) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  5", false);
            RoomWallDto wdto = ShareMethods.GetWallDataByGUID(curWallGUID);
            RoomDto mainR = null; ;
            RoomDto backR = null;
            ShareMethods.Get2DWallMeshInRoom(wdto, out mainR, out backR);
            if (ShareMethods.is3D && ShareMethods.currentClickRoomGUID != null && mainR != null) {
                ShareMethods.currentClickRoomGUID.Contains(mainR.gUID);
            }
        }
        // For a door, FlipStatus is saved only when its 2D object exists, but the 3D model is
        // flipped under its own check. For windows and holes, both the record update and the 3D
        // flip require the 2D object.
        if (WallinfoModel3D != null) {//门
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  6", false);
            if (win_and_door2DGObj != null) {
                WallinfoModel3D.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, win_and_door2DGObj);
            }
            if (win_and_door3DGObj != null) {
                MirrorOverturnDoorOrWin(MirrorType, win_and_door3DGObj, true);
            }
        } else if (WIllinfoModel3D != null) {//窗
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  7", false);
            if (win_and_door2DGObj != null) {
                WIllinfoModel3D.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, win_and_door2DGObj);
                if (win_and_door3DGObj != null) {
                    MirrorOverturnDoorOrWin(MirrorType, win_and_door3DGObj, true);
                }
            }
        } else if (winfoModel3D != null) {//窗洞
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  8", false);
            if (win_and_door2DGObj != null) {
                winfoModel3D.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, win_and_door2DGObj);
                if (win_and_door3DGObj != null) {
                    MirrorOverturnDoorOrWin(MirrorType, win_and_door3DGObj, true);
                }
            }
        }
        // Wall size labels are refreshed on every call, even when no record matched.
        DrawLineTo2D.current.refreshDoorWallSize();
        ShareMethods.shareMethods.AddLogStrMessage("mirror_DoorAndWindow end", false);
    }
    /// <summary>
    /// 镜像门窗 或者 窗洞
    /// 3d门窗 0上下 1左右
    /// 2d门窗 0左右 1上下
    /// </summary>
    public void MirrorOverturnDoorOrWin(string MirrorValue, GameObject _Obj, bool is3D = false) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturnDoorOrWin  start", false);
        // Absolute values are taken before the signs are applied, so the result depends only on
        // MirrorValue and repeating a call leaves the scale unchanged. In 2D the second sign goes
        // to y, and in 3D it goes to z with y kept positive. Example: a 2D scale of (-2,3,1) with
        // "01" becomes (2,-3,1).
        int pmx = 1;
        int pmz = 1;
        GetFlipStatus(MirrorValue, out pmx, out pmz);
        if (!is3D) {
            _Obj.transform.localScale = new Vector3(Mathf.Abs(_Obj.transform.localScale.x) * pmx, Mathf.Abs(_Obj.transform.localScale.y) * pmz, Mathf.Abs(_Obj.transform.localScale.z));
        } else {
            _Obj.transform.localScale = new Vector3(Mathf.Abs(_Obj.transform.localScale.x) * pmx, Mathf.Abs(_Obj.transform.localScale.y), Mathf.Abs(_Obj.transform.localScale.z) * pmz);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturnDoorOrWin  end", false);
    }
    /// <summary>
    /// 根据门窗翻转类型返回mesh比率
    /// </summary>
    public void GetFlipStatus(string curFlipStatus, out int pmx, out int pmz) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus  start curFlipStatus=" + curFlipStatus, false);
        // The first character sets the x sign and the second the z sign, with '1' meaning -1. For
        // example, "10" gives pmx -1 and pmz 1. Any other string, including null, leaves both at
        // 1.
        pmx = 1;
        pmz = 1;
        if (curFlipStatus == "01") {
            pmx = 1;
            pmz = -1;
        } else if (curFlipStatus == "00") {
            pmx = 1;
            pmz = 1;
        } else if (curFlipStatus == "11") {
            pmx = -1;
            pmz = -1;
        } else if (curFlipStatus == "10") {
            pmx = -1;
            pmz = 1;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus  end", false);
    }
    /// <summary>
    /// 删除 门 或者  窗。
    /// </summary>
    public void delete_DoorAndWindow(string cName, bool IsRecordDelete = false) {
        ShareMethods.shareMethods.AddLogStrMessage("delete_DoorAndWindow begin", false);
        RoomWallDoorDto WallinfoModel3D = ShareMethods.searchDoorFromData(cName);//门
        RoomWallWindowDto curGlassInfo = ShareMethods.searchWindowFromData(cName);//窗
        RoomWallHoleDto curHoleInfo = ShareMethods.searchHoleFromData(cName);//窗洞
        // Undo is recorded only when IsRecordDelete is true, and before DeleteStatus is set. In 3D
        // the outer walls are refreshed first.
        if (IsRecordDelete) {
            if (ShareMethods.is3D) {
                cHouse3D.refreshOuterWall();
                CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.DeleteDoorOrWin, null, null, null, WallinfoModel3D, curGlassInfo, curHoleInfo, null, null);
                DrawWallSizeInfo.current.OnTapChooseEnd();//因为删除物体的时候不会触发 ontaphooseend所以这里手动添加
            } else {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteDoorOrWin, null, null, null, null, WallinfoModel3D, curGlassInfo, curHoleInfo, null, null, null, null, null, null);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  1", false);
        GameObject win_and_door2DGObj = ShareMethods.GetWinAndDoor2DGObj(cName);//门窗
        GameObject win_and_door3DGObj = ShareMethods.GetWinAndDoor3DGObj(cName);//门窗
        RoomWallDto wdto = null;//删除门窗后 需要刷新的墙体数据
        // The door branch requires a wallGUID longer than 5 characters or a backWallGUID. A door
        // with neither falls through to the window and hole checks and may end up with no wall refresh.
        if (WallinfoModel3D != null && ((WallinfoModel3D.wallGUID != null && WallinfoModel3D.wallGUID.Length > 5) || !string.IsNullOrEmpty(WallinfoModel3D.backWallGUID))) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  2", false);
            // This is a soft delete. The record stays in the wall's list with DeleteStatus 1, and
            // its product is released through removeProToUsed.
            WallinfoModel3D.DeleteStatus = 1;
            // The same length test as the condition picks which GUID is used for the wall lookup.
            wdto = ShareMethods.GetWallDataByGUID((WallinfoModel3D.wallGUID != null && WallinfoModel3D.wallGUID.Length > 5) ? WallinfoModel3D.wallGUID : WallinfoModel3D.backWallGUID);
            ShareMethods.shareMethods.removeProToUsed(WallinfoModel3D.doorProductID);
        } else if (curGlassInfo != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  3", false);
            // Only windows also remove the default light tied to their gUID.
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(curGlassInfo.gUID);
            curGlassInfo.DeleteStatus = 1;
            wdto = ShareMethods.GetWallDataByGUID(curGlassInfo.wallGUID ?? curGlassInfo.backWallGUID);
            ShareMethods.shareMethods.removeProToUsed(curGlassInfo.doorProductID);
        } else if (curHoleInfo != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  4", false);
            curHoleInfo.DeleteStatus = 1;
            wdto = ShareMethods.GetWallDataByGUID(curHoleInfo.wallGUID ?? curHoleInfo.backWallGUID);
            ShareMethods.shareMethods.removeProToUsed(curHoleInfo.doorProductID);
        }
        // The 2D object is only hidden, while the 3D model is destroyed.
        if (win_and_door2DGObj != null) {
            win_and_door2DGObj.SetActive(false);
        }
        if (win_and_door3DGObj != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  5", false);
            //移除与家具产生的相互排斥的渲染
            var curFur = CHouse3D_Drag.getXNT(win_and_door3DGObj);
            if (curFur != null) {
                var fni3D = curFur.GetComponent<FurnitureInfo3D>();
                if (fni3D != null && fni3D.currentOverlapFurs != null) {
                    foreach (var item in fni3D.currentOverlapFurs) {
                        if (item != null) {
                            CHouse3D_Drag.setObjectColorWithChild(item, CHouse3D_Drag.outColor);
                        }
                    }
                }
            }
            // DestroyImmediate removes the model at once, not at frame end, so it is gone before
            // the wall mesh is rebuilt below.
            DestroyImmediate(win_and_door3DGObj);
        }
        // The host wall mesh is regenerated from wdto. If no branch matched, wdto stays null and
        // no wall is rebuilt.
        if (wdto != null) {
            cHouse3D.CreateWinAndDoorWallMesh(wdto);
        }
        // The 2D drag-end refresh runs on every call, whether or not anything was deleted.
        DrawLineTo2D.current.OnDragMoveEnd();
        ShareMethods.shareMethods.AddLogStrMessage("delete_DoorAndWindow end", false);
    }
    /// <summary>
    /// 确认修改 门或  窗 尺寸
    /// </summary>
    public void sure_doorAndWindow(Params paramsData, string cName) {
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow begin", false);
        RoomWallDoorDto WallinfoModel3D = ShareMethods.searchDoorFromData(cName);//门
        RoomWallWindowDto curGlassInfo = ShareMethods.searchWindowFromData(cName);//窗
        RoomWallHoleDto curHoleInfo = ShareMethods.searchHoleFromData(cName);//窗洞
        GameObject win_and_door2DGObj = ShareMethods.GetWinAndDoor2DGObj(cName);//门窗
        GameObject win_and_door3DGObj = ShareMethods.GetWinAndDoor3DGObj(cName);//门窗
        RoomWallDto wallDto = null;
        List<string> curSizeArr = new List<string>();
        double preMargin = 0;

        int pmx = 1;
        int pmz = 1;
        // The history entry is pushed before any record field below is changed.
        if (ShareMethods.is3D) {
            CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeDoorOrWin, null, null, null, WallinfoModel3D, curGlassInfo, curHoleInfo, null, null);
        } else {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeDoorOrWin, null, null, null, null, WallinfoModel3D, curGlassInfo, curHoleInfo, null, null, null, null, null, null);
        }
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  1", false);
        // These defaults remain when no record matches. The empty curRealSize then splits into one
        // part, which skips the resize block.
        string curproID = "";
        string curRealSize = "";
        string curDisplayName = "门";
        if (WallinfoModel3D != null) {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  2", false);
            // originalSize keeps the source size. realSize is rewritten as width_length_height
            // from paramsData only when originalSize has three parts; otherwise the old realSize
            // is used below. For example, width 1200, length 100 and height 2400 give
            // "1200_100_2400". The margin is divided by ten before it is stored.
            curSizeArr = new List<string>(WallinfoModel3D.originalSize.Split('_'));
            // Flip signs are reread from the stored FlipStatus so the rescale keeps any mirror.
            GetFlipStatus(WallinfoModel3D.FlipStatus, out pmx, out pmz);
            if (curSizeArr.Count == 3) {
                WallinfoModel3D.realSize = paramsData.width.ToString() + "_" + paramsData.length.ToString() + "_" + paramsData.height.ToString();
            }
            WallinfoModel3D.marginFloor = paramsData.margin / 10d;
            preMargin = WallinfoModel3D.marginFloor;
            wallDto = ShareMethods.GetWallDataByGUID(WallinfoModel3D.wallGUID ?? WallinfoModel3D.backWallGUID);
            curproID = WallinfoModel3D.doorProductID;
            curRealSize = WallinfoModel3D.realSize;
            curDisplayName = WallinfoModel3D.name;
        } else if (curGlassInfo != null) {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  3", false);
            curSizeArr = new List<string>(curGlassInfo.originalSize.Split('_'));
            GetFlipStatus(curGlassInfo.FlipStatus, out pmx, out pmz);
            if (curSizeArr.Count == 3) {
                curGlassInfo.realSize = paramsData.width.ToString() + "_" + paramsData.length.ToString() + "_" + paramsData.height.ToString();
            }
            curGlassInfo.marginFloor = paramsData.margin / 10d;
            preMargin = curGlassInfo.marginFloor;
            wallDto = ShareMethods.GetWallDataByGUID(curGlassInfo.wallGUID ?? curGlassInfo.backWallGUID);
            curproID = curGlassInfo.doorProductID;
            curRealSize = curGlassInfo.realSize;
            curDisplayName = curGlassInfo.name;
        } else if (curHoleInfo != null) {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  4", false);
            curSizeArr = new List<string>(curHoleInfo.originalSize.Split('_'));
            GetFlipStatus(curHoleInfo.FlipStatus, out pmx, out pmz);
            if (curSizeArr.Count == 3) {
                curHoleInfo.realSize = paramsData.width.ToString() + "_" + paramsData.length.ToString() + "_" + paramsData.height.ToString();
            }
            curHoleInfo.marginFloor = paramsData.margin / 10d;
            preMargin = curHoleInfo.marginFloor;
            wallDto = ShareMethods.GetWallDataByGUID(curHoleInfo.wallGUID ?? curHoleInfo.backWallGUID);
            curproID = curHoleInfo.doorProductID;
            curRealSize = curHoleInfo.realSize;
            curDisplayName = curHoleInfo.name;
        }
        if (curRealSize != null) {//修改门窗模型尺寸
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5", false);
            string[] curSize = curRealSize.Split('_');
            // From realSize, the first part feeds lengthValue (paramsData.width when just
            // rewritten), the second widthValue and the third heightValue. originalHeight is the
            // second part of originalSize. Parts that are not numbers parse to 0.
            if (curSize.Length == 3) {
                int lengthValue = 0;
                int.TryParse(curSize[0], out lengthValue);
                int widthValue = 0;
                int.TryParse(curSize[1], out widthValue);
                int heightValue = 0;
                int.TryParse(curSize[2], out heightValue);
                int originalHeight;
                int.TryParse(curSizeArr[1], out originalHeight);
                //2D
                ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5 11", false);
                if (win_and_door2DGObj != null) {
                    // The scale is captured before the plan image is regenerated, then reapplied
                    // afterwards with the flip signs: absolute x for x and absolute z for y.
                    var tran = win_and_door2DGObj.transform.localScale;
                    // Objects with a default tag get a category ID from their display name. "门",
                    // "入户门" and any unmatched name give 7305, "推拉门" gives 10000 and "窗" gives
                    // 7325. Other objects take the product's CategoryID, or 0 when the product is
                    // not found. Wall thickness falls back to 5 when there is no wall.
                    if (win_and_door2DGObj.CompareTag("2DDefaultDoorTag") || win_and_door2DGObj.CompareTag("2DDefaultWinTag") || win_and_door2DGObj.CompareTag("2DDefaultYaKouTag")) {
                        int doorCategoryId = 7305;//平开门
                        if (curDisplayName == "门" || curDisplayName == "入户门") {
                            doorCategoryId = 7305;
                        } else if (curDisplayName == "推拉门") {
                            doorCategoryId = 10000;
                        } else if (curDisplayName == "窗") {
                            doorCategoryId = 7325;
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win_and_door2DGObj, doorCategoryId,
                            lengthValue, originalHeight, wallDto != null ? wallDto.thickness : 5);
                    } else {
                        Products product = CSencesController.Instance.fnGetProducts(curproID);
                        int doorCategoryId = 0;
                        if (product != null) {
                            doorCategoryId = product.CategoryID;
                        }
                        double doorThickness = 5;
                        if (wallDto != null) {
                            doorThickness = wallDto.thickness;
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref win_and_door2DGObj, doorCategoryId,
                            lengthValue, originalHeight, doorThickness);
                    }
                    win_and_door2DGObj.transform.localScale = new Vector3(Mathf.Abs(tran.x) * pmx, Mathf.Abs(tran.z) * pmz, 1);
                }
                //3D
                ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5 22", false);
                // Only the first child is rescaled. GetMeshPar and MaskBorder are moved under it
                // first; SetParent keeps world transforms by default, so scaling the child carries
                // them along, and moving them back keeps the new size. Example: originalSize
                // "900_100_2100" with realSize "1200_100_2400" gives x 1200/900≈1.33, y
                // 2400/2100≈1.14 and z 100/100=1, each times its flip sign.
                if (win_and_door3DGObj != null && win_and_door3DGObj.transform.GetChild(0) != null) {
                    if (curSizeArr.Count == 3) {
                        var getMeshPar = win_and_door3DGObj.transform.Find("GetMeshPar");
                        var MaskBorder = win_and_door3DGObj.transform.Find("MaskBorder");
                        if (getMeshPar != null) {
                            getMeshPar.SetParent(win_and_door3DGObj.transform.GetChild(0));
                        }
                        if (MaskBorder != null) {
                            MaskBorder.SetParent(win_and_door3DGObj.transform.GetChild(0));
                        }
                        win_and_door3DGObj.transform.GetChild(0).localScale = new Vector3(lengthValue / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curSizeArr[0]) * pmx, heightValue / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curSizeArr[2]),
                                widthValue / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(curSizeArr[1]) * pmz);
                        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5 33", false);
                        if (getMeshPar != null) {
                            getMeshPar.SetParent(win_and_door3DGObj.transform);
                        }
                        if (MaskBorder != null) {
                            // MaskBorder's scale is then set 0.01 above the model's unsigned x and
                            // y scale, so it ignores the flip.
                            MaskBorder.SetParent(win_and_door3DGObj.transform);
                            MaskBorder.transform.localScale = new Vector3(Mathf.Abs(win_and_door3DGObj.transform.GetChild(0).localScale.x) + 0.01f,
                                Mathf.Abs(win_and_door3DGObj.transform.GetChild(0).localScale.y) + 0.01f, 1);
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5 44", false);
                    // Height above the floor comes from the new margin divided by
                    // ShareMethods.exceptNum, and x and z are kept.
                    win_and_door3DGObj.transform.localPosition = new Vector3(win_and_door3DGObj.transform.localPosition.x, (float)preMargin / ShareMethods.exceptNum,
                        win_and_door3DGObj.transform.localPosition.z);
                }
                ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5 55", false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  6", false);
            // The wall mesh is rebuilt whenever a host wall was found, even if the size string did
            // not have three parts.
            if (wallDto != null) {
                cHouse3D.CreateWinAndDoorWallMesh(wallDto);
                //门窗上的遮罩板匹配
                var MaskBorder = ShareMethods.GetSubGameObjectBySubName(win_and_door3DGObj, "MaskBorder");
                // The mask border is refit for the room held in currentClickRoomGUID. Its height
                // starts at that room's height and the texture size defaults to 600 by 600.
                RoomDto curR = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  6 11", false);
                if (MaskBorder != null && curR != null) {
                    float maxHeight = ShareMethods.returnRoomHeight(curR);
                    string curWallType = "a";
                    float preW = 600;
                    float preH = 600;
                    ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  6 22", false);
                    // Whichever wall side, a or b, belongs to that room supplies the texture size,
                    // read from TexSize as width_height. If neither side belongs, the type stays
                    // "a" and the defaults are kept.
                    if (wallDto.WallmeshARoomGuid == curR.gUID) {
                        curWallType = "a";
                        if (!string.IsNullOrEmpty(wallDto.WallMeshATex.TexSize)) {
                            string[] wATexSizeArr = wallDto.WallMeshATex.TexSize.Split('_');
                            float.TryParse(wATexSizeArr[0], out preW);
                            float.TryParse(wATexSizeArr[1], out preH);
                        }
                    } else if (wallDto.WallmeshBRoomGuid == curR.gUID) {
                        curWallType = "b";
                        if (!string.IsNullOrEmpty(wallDto.WallMeshBTex.TexSize)) {
                            string[] wBTexSizeArr = wallDto.WallMeshBTex.TexSize.Split('_');
                            float.TryParse(wBTexSizeArr[0], out preW);
                            float.TryParse(wBTexSizeArr[1], out preH);
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  6 33", false);
                    // maxHeight drops to the smallest converted MarginFloor among YaoXianList
                    // items on the chosen side that are not deleted, matched by WallMeshName
                    // containing the side letter. For example, a room height of 2.8 and one item
                    // converting to 2.4 give 2.4.
                    if (wallDto.YaoXianList.Count > 0) {
                        foreach (var item in wallDto.YaoXianList) {
                            if (item != null && item.DeleteStatus != 1 && item.WallMeshName.Contains(curWallType)) {
                                if (maxHeight > ((float)item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale)) {
                                    maxHeight = (float)item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                                }
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  6 44", false);
                    // The mask border mesh is rebuilt from the texture size and the capped height.
                    ShareMethods.AccordingLengWidthRefreshMesh(MaskBorder, preW, preH, maxHeight, 0, 0);
                    ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  6 55", false);
                }
            }
        }
        // Wall size labels are refreshed on every call, including when no record matched.
        DrawLineTo2D.current.refreshDoorWallSize();
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow end", false);
    }
}
