/*
 * Builds the 3D scene pieces for one room or one wall from the plan data. GetDoorWinListByWall
 * gathers a wall's live doors, windows, holes and any double-face attachment, gives each a
 * distance along the wall (marginLeft), and sorts them nearest-first. Create3DCeilAndFloor finds
 * or creates a room's ceiling and floor objects by name, remeshes both from the room outline, and
 * adds colliders only when the outline has real area. Create3DWall finds or creates a wall's
 * parent object, rebuilds its A and B faces, end caps, top and bottom, and then calls the trim,
 * opening and YaoXian helpers. The shared lists all3DCeilingParent, all3DFloorParent and
 * all3DWallParent let repeated calls reuse objects instead of creating duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;


public partial class CHouse3D : MonoBehaviour {

    //墙面上所有的门窗，都放在向量内
	public void GetDoorWinListByWall(RoomWallDto _wall, out List<MyDoorWinInWall> doorWinInWall, bool isMarginBP) {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall start  ");
		// The out list is always assigned, even if the wall has no end points, so callers can
		// iterate it without a null check.
		doorWinInWall = new List<MyDoorWinInWall> ();

		RoomPointDto startPoint = null;
		RoomPointDto endPoint = null;
		// The two end points decide where marginLeft is measured from; if either is null, only the
		// double-face attachment can be added and nothing is sorted.
		ShareMethods.GetWallBeginAndEndPoint (_wall, out startPoint, out endPoint);

		/// 暗梁梁也需要被初始化
		var doorwindow = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (_wall.gUID);
		if (doorwindow != null) {
			if (doorwindow.GetLWinBDoubleFaceAttachments () != null) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall 4  ");
				MyDoorWinInWall _dawin = new MyDoorWinInWall ();
				var gaiaWin = doorwindow.GetLWinBDoubleFaceAttachments ();
				_dawin.doubleFaceAttachment = gaiaWin;
				// The attachment's marginLeft is half its specification length, for example a
				// Length of 800 gives 400, rather than a distance measured from an end point.
				_dawin.marginLeft = gaiaWin.LWinBSpecification.Length / 2;
				doorWinInWall.Add (_dawin);
			}
		}

		if (startPoint != null && endPoint != null) {
			Vector2 bPv2 = new Vector2 ((float)startPoint.x, (float)startPoint.y);
			// isMarginBP picks the reference end: true measures from the wall's start point, false
			// from its end point.
			if (!isMarginBP) {
				bPv2 = new Vector2 ((float)endPoint.x, (float)endPoint.y);
			}

			if (_wall.WallDoorList != null&&_wall.WallDoorList.Count>0) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall 1  ");
				foreach (RoomWallDoorDto _myDoor in _wall.WallDoorList) {
					// Elements with DeleteStatus 1 are skipped and never reach the list.
					if (_myDoor != null && _myDoor.DeleteStatus != 1) {
						MyDoorWinInWall _door = new MyDoorWinInWall ();
						_door._myDoor = _myDoor;

						// With ProviderVersion 2, the element can sit on this wall as its main
						// wall or as its back wall, and each case uses its own distance field. If
						// neither GUID matches, marginLeft keeps whatever value the new object
						// starts with.
						if (ShareMethods.currentProgramData.ProviderVersion == 2)
						{
							if (_myDoor.wallGUID == _wall.gUID)
							{

								// The stored distance is turned into a point on this wall, and
								// marginLeft is the straight-line distance from the reference end
								// to that point. For example, reference (0,0) and point (1200,0)
								// give 1200.
								Vector2 dBv2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, _myDoor.distanceFromStart);
								_door.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(bPv2, dBv2);

							}
							else if (_myDoor.backWallGUID == _wall.gUID)
							{
								Vector2 dBv2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, _myDoor.backWallDistanceFromStart);
								_door.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(bPv2, dBv2);
							}
						}
						else
						{
                            // Outside version 2, only the main-wall distance is used, and
                            // ShareMethods.lineWidth is subtracted from the measured distance.
                            Vector2 dBv2 = ShareMethods.GetDisStartPointLocation (_wall.gUID, _myDoor.distanceFromStart);
                            _door.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine (bPv2, dBv2) - ShareMethods.lineWidth;
						}
						

						// Each list entry carries exactly one of _myDoor, _myWin or _myHole, so
						// consumers can tell the kind from which field is set.
						doorWinInWall.Add (_door);
					}
				}
			}

			// Windows follow the same main-wall and back-wall rules as doors, but use their own
			// distance fields.
			if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall 2  ");
				foreach (RoomWallWindowDto _myWin in _wall.WallWindowList) {
					if (_myWin != null && _myWin.DeleteStatus != 1) {
						MyDoorWinInWall _win = new MyDoorWinInWall ();
						_win._myWin = _myWin;

						if (ShareMethods.currentProgramData.ProviderVersion == 2)
						{
							if (_myWin.wallGUID == _wall.gUID)
							{

								Vector2 wBv2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, _myWin.distanceFromStart);
								_win.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(bPv2, wBv2);

							}
							else if (_myWin.backWallGUID == _wall.gUID)
							{
								Vector2 wBv2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, _myWin.backWallDistanceFromStart);
								_win.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(bPv2, wBv2);
							}
						}
						else
						{
                            Vector2 wBv2 = ShareMethods.GetDisStartPointLocation (_wall.gUID, _myWin.distanceFromStart);
                            _win.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine (bPv2, wBv2) - ShareMethods.lineWidth;
						}

						doorWinInWall.Add (_win);
					}
				}
			}

			// Holes use the same marginLeft rules as doors and windows.
			if (_wall.WallHoleList != null&&_wall.WallHoleList.Count>0) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall 3  ");
				foreach (RoomWallHoleDto _myHole in _wall.WallHoleList) {
					if (_myHole != null && _myHole.DeleteStatus != 1) {
						MyDoorWinInWall _hole = new MyDoorWinInWall ();
						_hole._myHole = _myHole;

						if (ShareMethods.currentProgramData.ProviderVersion == 2)
						{
							if (_myHole.wallGUID == _wall.gUID)
							{

								Vector2 hBv2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, _myHole.distanceFromStart);
								_hole.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(bPv2, hBv2);

							}
							else if (_myHole.backWallGUID == _wall.gUID)
							{
								Vector2 hBv2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, _myHole.backWallDistanceFromStart);
								_hole.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(bPv2, hBv2);
							}
						}
						else
						{
                            Vector2 hBv2 = ShareMethods.GetDisStartPointLocation (_wall.gUID, _myHole.distanceFromStart);
                            _hole.marginLeft = (float)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine (bPv2, hBv2) - ShareMethods.lineWidth;
						}
						
						doorWinInWall.Add (_hole);
					}
				}
			}


			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall 5  ");
			//提取接近墙面起始点位置0位置
			for (int i = 0; i < doorWinInWall.Count; i++) {
				// This is an exchange sort on marginLeft. After pass i, slot i holds the smallest
				// remaining value. For example, [900,300,600] becomes [300,900,600] and then
				// [300,600,900]. Equal values are not kept in input order.
				for (int j = i + 1; j < doorWinInWall.Count; j++) {
					//前面比后面大，则两个数据对调
					if (doorWinInWall[i].marginLeft > doorWinInWall[j].marginLeft) {
						MyDoorWinInWall win = doorWinInWall[i];
						doorWinInWall[i] = doorWinInWall[j];
						doorWinInWall[j] = win;
					}
				}
			}
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDoorWinListByWall end  ");
	}

    /// <summary>
    /// 创建天花板和地板
    /// </summary>
    /// <param name="_room">Room.</param>
    /// <param name="isDiBan">是否是地面图片</param>
    /// <param name="_pointDic">_point dic.</param>
    public void Create3DCeilAndFloor(RoomDto _room, bool isDiBan, Dictionary<string, RoomPointDto> _pointDic = null) {
        // Builds or refreshes two objects for the room: a ceiling named gUID+"_3DCeil" and a floor
        // named gUID+"_3DFloor". Both are meshed from the same outline in _points.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor start  ");

        // This empty list is replaced below by the outline that getRoomFloorPointV2s returns.
        List<Vector2> _points = new List<Vector2>(); 
        // Collects the GUIDs of room points that are not deleted and are touched by more than one
        // wall in total, counting both wall lists.
        List<string> ignoreString = new List<string> ();
        for (int j = 0; j < _room.PointGUIDList.Count; j++) {
            // The Contains check lets a GUID that repeats in PointGUIDList be processed only once.
            if (!ignoreString.Contains (_room.PointGUIDList [j])) {
                RoomPointDto point = null;

                // Points come from _pointDic when it holds the GUID; otherwise they are looked up
                // globally. This lets a caller supply point data that is not stored yet.
                if (_pointDic != null && _pointDic.ContainsKey (_room.PointGUIDList [j])) {
                    point = _pointDic [_room.PointGUIDList [j]];
                } else {
                    point = ShareMethods.GetPointDataByGUID (_room.PointGUIDList [j]);
                }
                if (point != null) {
                    if (point.DeleteStatus != 1) {
                        List<RoomWallDto> walls1 = null;
                        List<RoomWallDto> walls2 = null;
                        ShareMethods.GetWallsByPoint (point, out walls1, out walls2);

                        if (walls1 != null && walls2 != null) {
                            // Only when both wall lists are non-null does the sum count. For
                            // example, 1 + 1 = 2 marks the point as a junction, while 1 + 0 does
                            // not.
                            if ((walls2.Count + walls1.Count) > 1 && !ignoreString.Contains (_room.PointGUIDList [j])) {
                                ignoreString.Add (_room.PointGUIDList [j]);
                            }
                        }
                    }
                }
            }
        }

        // Walks the points in reverse and passes each resolved point, with the junction list, to
        // checkPointRelation. This must finish before the outline is read on the next step.
        for (int i = _room.PointGUIDList.Count - 1; i >= 0; i--) {
            RoomPointDto point = null;

            if (_pointDic != null && _pointDic.ContainsKey (_room.PointGUIDList [i])) {
                point = _pointDic [_room.PointGUIDList [i]];
            } else {
                point = ShareMethods.GetPointDataByGUID (_room.PointGUIDList [i]);
            }
            if (point != null) {
                DrawHouseImage.current.checkPointRelation (ignoreString, point);
            }

        }

        // The outline used for both meshes, the polygon area and the degenerate-edge test comes
        // from the room, not from the loops above.
        _points = DrawHouseImage.current.getRoomFloorPointV2s(_room,false,false,true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 1  ");

        //创建上层平面
        bool ceilIsExist = false;
        GameObject _ceil = null;
        // Existing ceilings are matched by name only, so the room's gUID must stay unique and
        // stable for reuse to work.
        foreach (GameObject item in all3DCeilingParent) {
            if (item != null && item.name == _room.gUID + "_3DCeil") {
                ceilIsExist = true;
                _ceil = item;
                break;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 2  ");
        // A new ceiling gets a MeshFilter, a MeshRenderer and a Diffuse material. A reused ceiling
        // keeps the components and material it already has.
        if (!ceilIsExist) {
            _ceil = new GameObject ();
        }
        _ceil.name = _room.gUID + "_3DCeil";
        _ceil.tag = "Celling";

        if (!ceilIsExist) {
            _ceil.AddComponent<MeshFilter> ();
            _ceil.AddComponent<MeshRenderer> ();

            _ceil.GetComponent<Renderer> ().material = new UnityEngine.Material (Shader.Find ("Diffuse"));

        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor RefreshFloor");

        // The mesh is rebuilt from _points on every call, whether the object is new or reused.
        ShareMethods.RefreshFloor (_ceil, _points,true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 3  ");

        // Old colliders are removed so that at most the one added below stays. Object.Destroy
        // takes effect at the end of the frame, so adding a new collider right after is allowed.
        if (_ceil.GetComponent<MeshCollider>() != null)
        {
            var mch = _ceil.GetComponents<MeshCollider>();
            foreach (var item in mch)
            {
                Object.Destroy(item);
            }
        }

        // trueChange turns false if any edge of the closed outline, including last-to-first, is
        // shorter than 0.001. For example, (0,0),(0,0.0005),(3,0) fails on its first edge. With
        // two or fewer points it stays true.
        bool trueChange = true;
        if (_points.Count > 2)
        {
            for (int i = 0; i < _points.Count; i++)
            {
                Vector2 bPoint = _points[i];
                Vector2 ePoint = Vector2.zero;

                if (i == _points.Count - 1)
                {
                    ePoint = _points[0];
                }
                else
                {
                    ePoint = _points[i + 1];
                }

                if (Vector2.Distance(bPoint, ePoint) < 0.001f)
                {
                    trueChange = false;
                    break;
                }
            }
        }
        // The polygon area gates both the colliders and the ceiling placement, and is computed
        // once for both objects.
        float _areaNum = DrawRoomScript.drawRoomScript.shareMathD.PolygonArea(_points.ToArray());
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Create3DCeilAndFloor 4  ");
        // A collider is added only if the outline has no near-zero edge or ProviderVersion is not
        // 1, and both the polygon area and the built mesh's triangle area exceed 0.1.
        if (trueChange || ShareMethods.currentProgramData.ProviderVersion != 1)
        {
            float triArea = DrawHouseImage.current.getFloorTriArea(_ceil,true);
            if (_areaNum > 0.1f && triArea > 0.1f)
            {
                _ceil.AddComponent<MeshCollider>();
            }
        }
        // Only a room with area above 0.1 has its ceiling raised to room height and mirrored on
        // the y axis. Otherwise the ceiling keeps its previous transform.
        if (_areaNum > 0.1f)
        {
            _ceil.transform.localPosition = new Vector3(0, ShareMethods.returnRoomHeight(_room), 0);
            _ceil.transform.localScale = new Vector3(1, -1, 1);
        }

        // Only newly created ceilings are registered, which keeps the list free of duplicates
        // across repeated calls.
        if (!ceilIsExist) {
            all3DCeilingParent.Add (_ceil);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor createfloor");

        //创建地板
        bool floorIsExist = false;
        GameObject _floor = null;
        // The floor is found or created the same way as the ceiling, but with the "_3DFloor"
        // suffix and the "Floor" tag.
        foreach (GameObject item in all3DFloorParent) {
            if (item != null && item.name == _room.gUID + "_3DFloor") {
                floorIsExist = true;
                _floor = item;
                break;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 6  ");
        if (!floorIsExist) {
            _floor = new GameObject ();
        }
        _floor.name = _room.gUID + "_3DFloor";
        _floor.tag = "Floor";
        if (!floorIsExist) {
            _floor.AddComponent<MeshFilter> ();
            _floor.AddComponent<MeshRenderer> ();
            // The floor material is chosen only at creation. A reused floor keeps its material,
            // and its tiling is adjusted in the block below.
            ChangeFloorMaterial.changeFloorMaterial (_floor, _room);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 7  ");
        // The floor is remeshed from the same outline as the ceiling.
        ShareMethods.RefreshFloor (_floor, _points,true);

        //修改地板大小
        if (floorIsExist
            && _floor.GetComponent<Renderer>().material.mainTexture != null
            && !isDiBan
            && int.Parse(_room.floorTextureID) > ShareMethods.newDizhuanID
            ) {
            // The tile size defaults to 600 by 600 unless TexSize has the form "W_H". For example,
            // "800_400" gives width 800 and height 400, while "800" or "8_0_0" keeps the defaults.
            // float.Parse throws on a non-numeric part.
            float width = 600;
            float height = 600;
            // This block runs only for a reused, textured floor that is not a floor image and
            // whose floorTextureID, parsed as an int, exceeds newDizhuanID. Because &&
            // short-circuits, the parse runs only after the earlier checks pass.
            if (_room.FloorTex.TexSize != "" && _room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Split ('_').Length == 2) {
                width = float.Parse (_room.FloorTex.TexSize.Split ('_') [0]);
                height = float.Parse (_room.FloorTex.TexSize.Split ('_') [1]);
            }
            ShareMethods.Refresh3DFloorMesh (_floor, width, height, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 8  ");

        //如果为地面图片，单独处理
        if (isDiBan) {
            // A floor image takes its size from ChangeFloorMaterial and always passes true as the
            // last argument. Any tiling set just above is then replaced.
            float disFloorWidth;
            float disFloorHeight;
            ChangeFloorMaterial.getFloorWidthAndHeight(_room,out disFloorWidth,out disFloorHeight);
            ShareMethods.Refresh3DFloorMesh (_floor, disFloorWidth, disFloorHeight, true);
        }

        // Floor colliders are cleared and re-added under the same conditions as the ceiling's.
        if (_floor.GetComponent<MeshCollider>() != null)
        {
            var mch = _floor.GetComponents<MeshCollider>();
            foreach (var item in mch)
            {
                Object.Destroy(item);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 9  ");

        if (trueChange || ShareMethods.currentProgramData.ProviderVersion != 1)
        {
            float triArea = DrawHouseImage.current.getFloorTriArea(_floor,true);
            if (_areaNum > 0.1f && triArea > 0.1f)
            {
                _floor.AddComponent<MeshCollider>();
            }
        }
        // Unlike the ceiling, the floor is always reset to the origin with unit scale, whatever
        // its area.
        _floor.transform.localPosition = new Vector3 (0, 0, 0);
        _floor.transform.localScale = new Vector3 (1, 1, 1);
        if (!floorIsExist) {
            all3DFloorParent.Add (_floor);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 10  ");

        //贡献顶面和底面顶点数据
        WallMeshInfo wallMeshInfo = _ceil.GetComponent<WallMeshInfo> ();
        // Both objects end with a WallMeshInfo whose points list is empty. An existing component
        // is cleared instead of replaced, which keeps references to it valid.
        if (wallMeshInfo == null) {
            wallMeshInfo = _ceil.AddComponent<WallMeshInfo> ();
        } else {
            wallMeshInfo.points.Clear ();
        }

        WallMeshInfo _floorWallMeshInfo = _floor.GetComponent<WallMeshInfo> ();
        if (_floorWallMeshInfo == null) {
            _floorWallMeshInfo = _floor.AddComponent<WallMeshInfo> ();
        } else {
            _floorWallMeshInfo.points.Clear ();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor end  ");
    }

    /// 创建3D墙壁
    public void Create3DWall(RoomWallDto wall, List<Vector2> v2, List<Vector2> beginUvPoints, List<Vector2> endUvPoints, bool v3Change)
    {
        // Builds one wall. v2 is the wall's outline. Edges matching beginUvPoints and endUvPoints
        // become faces A and B, the remaining edges become end-cap ("panding") meshes, and then
        // the top, the bottom and the helper passes are added.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall start  ");

		// The room supplies the height for every vertex, and it is fetched before the early
		// return.
		RoomDto rRoom = ShareMethods.GetRoomDtoDataByGUID (wall.RoomDtoGuid);
        // Both point lists need at least two entries, because indices 0 and 1 are read below. With
        // fewer, nothing is built or changed.
        if (beginUvPoints.Count <= 1 || endUvPoints.Count <= 1)
        {
            return;
        }

        // Reuses the wall's existing 3D object if there is one. A hidden object is shown again
        // only when the wall is not deleted (DeleteStatus 0).
        GameObject staticObj = ShareMethods.GetWall3DGObj(wall);
        bool isExited = false;
        GameObject WallMesh_A = null;
        GameObject WallMesh_B = null;
        if (staticObj != null)
        {
            if (staticObj.activeSelf == false && wall.DeleteStatus == 0)
            {
                staticObj.SetActive(true);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 1  ");
            isExited = true;
            //必须要将墙体a和b重制一遍
            for (int i = staticObj.transform.childCount - 1; i >= 0; i--)
            {
                // Every child's layer is reset to the default before it is sorted into kept or
                // destroyed.
                GameObject childObj = staticObj.transform.GetChild(i).gameObject;
                Model3DLayer.setModel3DDefaultLayer(childObj);
                // WallMesh_A, WallMesh_B and ConsolidationMesh are kept. Any other child with a
                // name shorter than 20 characters is destroyed, such as "WallMesh__Top" (13) or
                // "WallMesh_A_panding0" (19). Longer names survive.
                if (childObj.name == "WallMesh_A")
                {
                    WallMesh_A = childObj;
                }
                else if (childObj.name == "WallMesh_B")
                {
                    WallMesh_B = childObj;
                }
                else if (childObj.name == "ConsolidationMesh")
                {  //缓存区

                }
                else
                {
                    if (childObj.name.Length < 20)
                    {
                        Object.Destroy(childObj);
                    }
                }
            }
        }

        if (WallMesh_A != null && WallMesh_B != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 2  ");
            Bounds wallABounds = WallMesh_A.GetComponent<MeshFilter>().mesh.bounds;
            Vector3 wallAmax = wallABounds.max;
        }

        // A new wall object is registered in all3DWallParent only when none was found, so the list
        // does not grow on rebuilds.
        if (!isExited)
        {
            staticObj = new GameObject();
            all3DWallParent.Add (staticObj);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 3  ");
        // The object is named after the wall gUID, which is how later calls locate it again.
        staticObj.name = wall.gUID;
        staticObj.tag = "WallParent";
        Model3DLayer.setModel3DDefaultLayer(staticObj);
        staticObj.transform.localPosition = new Vector3(0, 0, 0);

        // v3s holds the top ring at room height and v3s1 the bottom ring at 0. Both use v2 in
        // reverse order, with x and z divided by exceptNum. Both loops below append to them, so
        // each ends up holding the reversed outline twice in a row.
        List<Vector3> v3s = new List<Vector3>();
        List<Vector3> v3s1 = new List<Vector3>();

        List<GameObject> listITem = new List<GameObject>();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 4  ");

        // b_p1 and b_p2 record the edge chosen for face A. The second loop uses them to decide
        // whether an end cap belongs to side A or side B.
        Vector2 b_p1 = Vector2.zero;
        Vector2 b_p2 = Vector2.zero;

        // Each edge runs from v2[i] to the next point, wrapping from last to first. Its quad is
        // ordered top-start, top-end, bottom-end, bottom-start.
        for (int i = 0; i < v2.Count; i++)
        {
            v3s.Add(new Vector3(v2[v2.Count - 1 - i].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[v2.Count - 1 - i].y / exceptNum));
            v3s1.Add(new Vector3(v2[v2.Count - 1 - i].x / exceptNum, 0, v2[v2.Count - 1 - i].y / exceptNum));

            List<Vector3> panduanV3s = new List<Vector3>();
            Vector2 v21 = new Vector2();
            Vector2 v22 = new Vector2();
            if (i == v2.Count - 1)
            {
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[i].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[0].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[0].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[0].x / exceptNum, 0, v2[0].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, 0, v2[i].y / exceptNum));
                v21 = v2[i];
                v22 = v2[0];
            }
            else
            {
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[i].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i + 1].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[i + 1].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i + 1].x / exceptNum, 0, v2[i + 1].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, 0, v2[i].y / exceptNum));
                v21 = v2[i];
                v22 = v2[i + 1];
            }

            // The edge is face A if its two ends lie within 1 unit of beginUvPoints[1] and
            // endUvPoints[0], in either direction.
            if ((Vector2.Distance(v21, beginUvPoints[1]) < 1 && Vector2.Distance(v22, endUvPoints[0]) < 1)
                || (Vector2.Distance(v22, beginUvPoints[1]) < 1 && Vector2.Distance(v21, endUvPoints[0]) < 1))
            {
                // The height starts at room height times exceptNum times furnitureScale and drops
                // to the lowest MarginFloor among live YaoXian items whose WallMeshName contains
                // "a". For example, 2800 with a MarginFloor of 2700 gives 2700.
                float wallMeshHeight = ShareMethods.returnRoomHeight(rRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (var item in wall.YaoXianList)
                    {
                        if (item.DeleteStatus != 1)
                        {
                            if (item.WallMeshName.Contains("a"))
                            {
                                if (wallMeshHeight > item.MarginFloor)
                                    wallMeshHeight = (float)item.MarginFloor;
                            }
                        }
                    }
                }

                // Only the top vertices (y above 0) are moved, to the capped height converted back
                // by dividing by exceptNum and furnitureScale. The bottom stays at 0.
                for (int q = 0; q < panduanV3s.Count; q++)
                {

                    if (panduanV3s[q].y > 0)
                    {
                        panduanV3s[q] = new Vector3(panduanV3s[q].x, wallMeshHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, panduanV3s[q].z);
                    }
                }

                // The face mesh is built only if the wall belongs to the current program's
                // WallList. The existing WallMesh_A is passed in so it can be reused.
                if (ShareMethods.currentProgramData.WallList.Contains(wall))
                {
                    Create3DWallMesh(staticObj, "WallMesh_A", panduanV3s, false, WallMesh_A);
                }
                b_p1 = v21;
                b_p2 = v22;
            }
            else if ((Vector2.Distance(v21, beginUvPoints[0]) < 1 && Vector2.Distance(v22, endUvPoints[1]) < 1)
                || (Vector2.Distance(v22, beginUvPoints[0]) < 1 && Vector2.Distance(v21, endUvPoints[1]) < 1))
            {
                // Face B pairs beginUvPoints[0] with endUvPoints[1] and caps its height with
                // YaoXian items whose name contains "b". b_p1 and b_p2 are left unchanged here.
                float wallMeshHeight = ShareMethods.returnRoomHeight(rRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (var item in wall.YaoXianList)
                    {
                        if (item.DeleteStatus != 1)
                        {
                            if (item.WallMeshName.Contains("b"))
                            {
                                if (wallMeshHeight > item.MarginFloor)
                                    wallMeshHeight = (float)item.MarginFloor;
                            }
                        }
                    }
                }

                for (int q = 0; q < panduanV3s.Count; q++)
                {
                    if (panduanV3s[q].y > 0)
                    {
                        panduanV3s[q] = new Vector3(panduanV3s[q].x, wallMeshHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, panduanV3s[q].z);
                    }

                }

                if (ShareMethods.currentProgramData.WallList.Contains(wall))
                {
                    Create3DWallMesh(staticObj, "WallMesh_B", panduanV3s, false, WallMesh_B);
                }
                
            }
        }


        // Counts the end-cap meshes, so each one gets a distinct suffix: 0, 1, 2 and so on.
        int wallMeshPandingNumber = 0;

        // This second pass builds the same edge quads again, this time to handle the edges that
        // matched neither face.
        for (int i = 0; i < v2.Count; i++)
        {
            v3s.Add(new Vector3(v2[v2.Count - 1 - i].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[v2.Count - 1 - i].y / exceptNum));
            v3s1.Add(new Vector3(v2[v2.Count - 1 - i].x / exceptNum, 0, v2[v2.Count - 1 - i].y / exceptNum));

            List<Vector3> panduanV3s = new List<Vector3>();
            Vector2 v21;
            Vector2 v22;
            if (i == v2.Count - 1)
            {
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[i].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[0].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[0].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[0].x / exceptNum, 0, v2[0].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, 0, v2[i].y / exceptNum));
                v21 = v2[i];
                v22 = v2[0];
            }
            else
            {
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[i].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i + 1].x / exceptNum, ShareMethods.returnRoomHeight(rRoom), v2[i + 1].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i + 1].x / exceptNum, 0, v2[i + 1].y / exceptNum));
                panduanV3s.Add(new Vector3(v2[i].x / exceptNum, 0, v2[i].y / exceptNum));
                v21 = v2[i];
                v22 = v2[i + 1];
            }

            bool meshBool = (Vector2.Distance(v21, beginUvPoints[1]) <1 && Vector2.Distance(v22, endUvPoints[0]) < 1)
                || (Vector2.Distance(v22, beginUvPoints[1]) <1 && Vector2.Distance(v21, endUvPoints[0]) < 1)
                ;
			bool meshBoolB = 
				(Vector2.Distance(v21, beginUvPoints[0]) < 1 && Vector2.Distance(v22, endUvPoints[1]) <1)
				|| (Vector2.Distance(v22, beginUvPoints[0]) < 1 && Vector2.Distance(v21, endUvPoints[1]) < 1)
			;
            // Vector2 == in Unity compares approximately, so an edge counts as touching the wall's
            // own begin or end point only when it shares one of them almost exactly.
            bool meshBoolMarge = v21 == wall.MyBPV2() || v21 == wall.MyEPV2() || v22 == wall.MyBPV2() || v22 == wall.MyEPV2();

            // An unmatched edge that touches a wall end point becomes a single cap. It is named A
            // when it lies within 1 unit of face A's edge, and B otherwise.
            if (meshBool==false&& meshBoolB==false&& meshBoolMarge)
            {
                string MeshString = "WallMesh_panding";
                if (Vector2.Distance(v21, b_p1) < 1 || Vector2.Distance(v21, b_p2) < 1 || Vector2.Distance(v22, b_p1) < 1 || Vector2.Distance(v22, b_p2) < 1)
                {
                    MeshString = "WallMesh_A_panding" + wallMeshPandingNumber;
                }
                else
                {
                    MeshString = "WallMesh_B_panding" + wallMeshPandingNumber;
                }

                GameObject go = Create3DWallMesh(staticObj, MeshString, panduanV3s, false);
                listITem.Add(go);
                wallMeshPandingNumber++;
            }
            else if(meshBool==false&& meshBoolB==false&& meshBoolMarge==false)
            {
                // An unmatched edge touching neither end point is split at its midpoint into two
                // halves. wallMeshHeight is capped by "b" YaoXian items, and wallMeshHeightB by
                // "a" items.
                float wallMeshHeight = ShareMethods.returnRoomHeight(rRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                float wallMeshHeightB = ShareMethods.returnRoomHeight(rRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (var item in wall.YaoXianList)
                    {
                        if (item!=null&&item.DeleteStatus != 1)
                        {
                            if (item.WallMeshName.Contains("b"))
                            {
                                if (wallMeshHeight > item.MarginFloor)
                                    wallMeshHeight = (float)item.MarginFloor;
                            }
                            if (item.WallMeshName.Contains("a"))
                            {
                                if (wallMeshHeightB > item.MarginFloor)
                                    wallMeshHeightB = (float)item.MarginFloor;
                            }
                        }
                    }
                }

                {
                    // cPV3 is the midpoint of the top edge and c2PV3 the midpoint of the bottom
                    // edge. The bottom midpoint keeps its 0 height in every half.
                    Vector3 cPV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(panduanV3s[0],panduanV3s[1]);
                    Vector3 c2PV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(panduanV3s[2], panduanV3s[3]);

                    // The B-named lists cover vertex 0 to the midpoint, and the A-named lists
                    // cover the midpoint to vertex 1. Lists without the 1 use the "a" height;
                    // lists with the 1 use the "b" height.
                    List<Vector3> panduanV3sB = new List<Vector3>();
                    panduanV3sB.Add(new Vector3(panduanV3s[0].x, wallMeshHeightB / ShareMethods.exceptNum / ShareMethods.furnitureScale, panduanV3s[0].z));
                    panduanV3sB.Add(new Vector3(cPV3.x, wallMeshHeightB / ShareMethods.exceptNum/ ShareMethods.furnitureScale, cPV3.z));
                    panduanV3sB.Add(c2PV3);
                    panduanV3sB.Add(panduanV3s[3]);

                    List<Vector3> panduanV3sA = new List<Vector3>();
                    panduanV3sA.Add(new Vector3(cPV3.x, wallMeshHeightB / ShareMethods.exceptNum/ ShareMethods.furnitureScale, cPV3.z));
                    panduanV3sA.Add(new Vector3(panduanV3s[1].x, wallMeshHeightB / ShareMethods.exceptNum/ ShareMethods.furnitureScale, panduanV3s[1].z));
                    panduanV3sA.Add(panduanV3s[2]);
                    panduanV3sA.Add(c2PV3);


                    List<Vector3> panduanV3s1B = new List<Vector3>();
                    panduanV3s1B.Add(new Vector3(panduanV3s[0].x, wallMeshHeight / ShareMethods.exceptNum/ ShareMethods.furnitureScale, panduanV3s[0].z));
                    panduanV3s1B.Add(new Vector3(cPV3.x, wallMeshHeight / ShareMethods.exceptNum/ ShareMethods.furnitureScale, cPV3.z));
                    panduanV3s1B.Add(c2PV3);
                    panduanV3s1B.Add(panduanV3s[3]);

                    List<Vector3> panduanV3s1A = new List<Vector3>();
                    panduanV3s1A.Add(new Vector3(cPV3.x, wallMeshHeight / ShareMethods.exceptNum/ ShareMethods.furnitureScale, cPV3.z));
                    panduanV3s1A.Add(new Vector3(panduanV3s[1].x, wallMeshHeight / ShareMethods.exceptNum/ ShareMethods.furnitureScale, panduanV3s[1].z));
                    panduanV3s1A.Add(panduanV3s[2]);
                    panduanV3s1A.Add(c2PV3);


                    // If the edge starts next to face A, its first half becomes an A cap at the
                    // "a" height and its second half a B cap at the "b" height. For example, with
                    // the counter at 0, the names are A_panding0 and B_panding1.
                    if((Vector2.Distance(v21, b_p1) < 1 || Vector2.Distance(v21, b_p2) < 1 ))
                    {
                        GameObject go = Create3DWallMesh(staticObj, "WallMesh_A_panding" + wallMeshPandingNumber, panduanV3sB, false);
                        listITem.Add(go);
                        wallMeshPandingNumber++;
                        GameObject go1 = Create3DWallMesh(staticObj, "WallMesh_B_panding" + wallMeshPandingNumber, panduanV3s1A, false);
                        listITem.Add(go1);
                        wallMeshPandingNumber++;

                    }
                    else
                    {
                        // Otherwise the halves swap roles. The first half becomes a B cap at the
                        // "b" height and the second half an A cap at the "a" height.
                        GameObject go1 =Create3DWallMesh(staticObj, "WallMesh_B_panding" + wallMeshPandingNumber, panduanV3s1B, false);
                        listITem.Add(go1);
                        wallMeshPandingNumber++;
                        GameObject go = Create3DWallMesh(staticObj, "WallMesh_A_panding" + wallMeshPandingNumber, panduanV3sA, false);
                        listITem.Add(go);
                        wallMeshPandingNumber++;

                    }
                }

                

            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 5  ");

        // The top and bottom meshes are built from the accumulated rings. They are passed true
        // where the side meshes are passed false.
        GameObject go_top = Create3DWallMesh(staticObj, "WallMesh__Top", v3s, true);
        listITem.Add(go_top);

        if (go_top.GetComponent<MeshRenderer>() != null)
        {
            // The top is tinted light grey, 220/255 on each color channel.
            go_top.GetComponent<MeshRenderer>().material.color = new Color(0.8627451f, 0.8627451f, 0.8627451f, 1f);
        }

        GameObject go_bottom = Create3DWallMesh(staticObj, "WallMesh__Bottom", v3s1, true);
        listITem.Add(go_bottom);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 6  ");
        // These helper passes run only after all the wall meshes exist, and each receives the wall
        // itself.
        CreateTiJiaoXianAndDingXianByData(wall, staticObj);

        CreateWinAndDoorWallMesh(wall);


        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall end  ");
    }


}
