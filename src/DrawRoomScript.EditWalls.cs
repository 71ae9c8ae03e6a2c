/*
 * Edits the 2D floor plan's walls, points and rooms, and keeps the shared program data, the Athena
 * wall model and the drawn GameObjects in step. Deleting a wall marks its DTOs with DeleteStatus
 * or State 1 and hides the related scene objects instead of destroying them. Splitting a wall and
 * deleting a point both take a snapshot of DrawHouseV2SenseController.AthenaJsonStr before the
 * Athena model changes. They then rebuild room DTOs from the model, redraw only the affected walls
 * and push that snapshot onto the undo stack. Other entry points nudge the selected wall or point,
 * place a door or window on the chosen wall, set the last drawn wall's length, thickness and
 * angle, and apply room type, style, name and height changes to floors and ceiling-mounted
 * products.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ZXing;
using ZXing.QrCode.Internal;
using Newtonsoft.Json;
using Ionic.Zip;
using DilitechUnityShare;

public partial class DrawRoomScript : MonoBehaviour {
    #region 删除墙上的物体

    //删除墙上存在的物体
    private void deleteOnTheWallObj(RoomWallDto _wall) {
        //删除墙上的物体
        foreach (var p in ShareMethods.currentProgramData.RoomProductDtoList) {
            // Products are matched by substring through Contains, so any product whose wallGUID
            // string includes this wall's GUID counts. Matched products are only flagged with
            // DeleteStatus 1. Their 3D object, looked up by the product GUID plus the "_3D"
            // suffix, is hidden, so it stays in the scene.
            if (p.wallGUID != null && p.wallGUID.Contains(_wall.gUID)) {
                p.DeleteStatus = 1;
                GameObject _proObj = ShareMethods.GetProduct3DGObj($"{p.gUID}_3D");
                if (_proObj != null) {
                    _proObj.SetActive(false);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 4");
        //删除照片墙的物体
        foreach (var i in ShareMethods.currentProgramData.HouseUsedCustomImage) {
            // Images already in State 1 are skipped, and the rest on this wall are set to State 1.
            // Only images shown as JuZhong have a scene object, found by name, that gets hidden
            // here; other show types only get the state change.
            if (i.State != 1 && i.WallGUID == _wall.gUID) {
                i.State = 1;
                if (i.ShowType == CustomImageType.JuZhong && GameObject.Find(i.gUID) != null) {
                    GameObject _proObj = GameObject.Find(i.gUID);
                    if (_proObj != null) {
                        _proObj.SetActive(false);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 照片墙");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 5");

        //删除墙体上的踢脚线 顶线
        GameObject lineObj, lineAreaObj, lineShadowObj, Line3DObj, LineShadow3DObj, LineArea3DObj;

        // Skirting and top lines are fetched per wall side, first "a" and then "b". Each call
        // fills six out values: the 2D line, area and shadow and their 3D counterparts. Any of
        // them can be null and is then skipped.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out lineObj, out lineAreaObj, out lineShadowObj,
            out Line3DObj, out LineShadow3DObj, out LineArea3DObj);
        if (lineObj != null) {
            lineObj.SetActive(false);
        }

        if (lineAreaObj != null) {
            lineAreaObj.SetActive(false);
        }

        if (lineShadowObj != null) {
            lineShadowObj.SetActive(false);
        }

        if (Line3DObj != null) {
            Line3DObj.SetActive(false);
        }

        if (LineShadow3DObj != null) {
            LineShadow3DObj.SetActive(false);
        }

        if (LineArea3DObj != null) {
            LineArea3DObj.SetActive(false);
        }

        // The same six out variables are reused for side "b", so each one is checked for null
        // again.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out lineObj, out lineAreaObj, out lineShadowObj,
            out Line3DObj, out LineShadow3DObj, out LineArea3DObj);
        if (lineObj != null) {
            lineObj.SetActive(false);
        }

        if (lineAreaObj != null) {
            lineAreaObj.SetActive(false);
        }

        if (lineShadowObj != null) {
            lineShadowObj.SetActive(false);
        }

        if (Line3DObj != null) {
            Line3DObj.SetActive(false);
        }

        if (LineShadow3DObj != null) {
            LineShadow3DObj.SetActive(false);
        }

        if (LineArea3DObj != null) {
            LineArea3DObj.SetActive(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 踢脚线顶线");

        //删除墙体上的腰线
        if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0) {
            // Each waist line is flagged with DeleteStatus 1, and both its own object and the
            // object of its wall texture are hidden. WallTex must be non-null for every entry,
            // because its GUID is read directly.
            foreach (var yaoXian in _wall.YaoXianList) {
                yaoXian.DeleteStatus = 1;
                RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(yaoXian.WallGUID);

                GameObject _YaoXianObj = ShareMethods.GetProduct3DGObj(yaoXian.GUID);
                GameObject _YaoXianTexObj = ShareMethods.GetProduct3DGObj(yaoXian.WallTex.GUID);

                if (_YaoXianObj != null) {
                    _YaoXianObj.SetActive(false);
                }

                if (_YaoXianTexObj != null) {
                    _YaoXianTexObj.SetActive(false);
                }
            }
        }
    }

    #endregion

    #region 微操墙和点

    /// <summary>
    /// Routes a fine-tuning button press: when isFineTuningWallAndPoint is true the current wall is
    /// moved, otherwise the current point. changetype is passed unchanged to the matching
    /// DragPoingOrWall move method.
    /// </summary>
    public void OnClickFineTuning(string changetype) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning start");
        if (isFineTuningWallAndPoint) {
            FineTuningWall(currentChooseWall, changetype);
        } else {
            FineTuningPoint(currentChoosePoint, changetype);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning end");
    }

    public void FineTuningWall(GameObject fineTuningWall, string fineTuningType) {
        if (fineTuningWall != null) {
            string editStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            // The undo entry stores the plan JSON taken before the move, so undoing restores the
            // layout from before the nudge. OnDragBeing with a zero delta and the flag true
            // prepares the drag state on the wall, which MoveFineTuningWall then shifts according
            // to fineTuningType.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MoveWall, null, null, editStr, null);
            DragPoingOrWall.current.OnDragBeing(fineTuningWall, Vector2.zero, true);
            DragPoingOrWall.current.MoveFineTuningWall(fineTuningType);
        }
    }

    public void FineTuningPoint(GameObject fineTuningPoint, string fineTuningType) {
        if (fineTuningPoint != null) {
            // A point nudge runs a full begin, move and end drag sequence with a zero delta. No
            // undo entry is inserted here, unlike FineTuningWall.
            DragPoingOrWall.current.OnDragBeing(fineTuningPoint, Vector2.zero, true);
            DragPoingOrWall.current.MoveFineTuningPoint(fineTuningType);
            DragPoingOrWall.current.OnDragEnd(Vector2.zero, true);
        }
    }

    #endregion

    #region 拆墙

    public void SplitDeleteWall(RoomWallDto _wall) {
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall begin ");
        // Removes a wall outright. Its 2D object is hidden, each waist line is handed to
        // deleteYaoXian, and the wall DTO is flagged with DeleteStatus 1 before attached products
        // and lines are handled. YaoXianList is iterated directly, so it must not be null.
        GameObject _wallObj = ShareMethods.GetWallGObj(_wall);
        if (_wallObj != null) {
            _wallObj.SetActive(false);
        }

        foreach (var x in _wall.YaoXianList) {
            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(x, true);
        }

        _wall.DeleteStatus = 1;
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian ");

        //删除墙上的物体
        foreach (var p in ShareMethods.currentProgramData.RoomProductDtoList) {
            // Products are matched by wallGUID substring as in deleteOnTheWallObj, but here the 3D
            // object is looked up by the bare product GUID, without the "_3D" suffix.
            if (p.wallGUID != null && p.wallGUID.Contains(_wall.gUID) && p != null) {
                p.DeleteStatus = 1;
                GameObject _proObj = ShareMethods.GetProduct3DGObj(p.gUID);
                if (_proObj != null) {
                    _proObj.SetActive(false);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian end");

        //删除墙体上的踢脚线 顶线
        GameObject lineObj, lineAreaObj, lineShadowObj, Line3DObj, LineShadow3DObj, LineArea3DObj;

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian");
        // Hides the skirting and top line objects for side "a" and then side "b", skipping any
        // that the lookup left null.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out lineObj, out lineAreaObj, out lineShadowObj,
            out Line3DObj, out LineShadow3DObj, out LineArea3DObj);
        if (lineObj != null) {
            lineObj.SetActive(false);
        }

        if (lineAreaObj != null) {
            lineAreaObj.SetActive(false);
        }

        if (lineShadowObj != null) {
            lineShadowObj.SetActive(false);
        }

        if (Line3DObj != null) {
            Line3DObj.SetActive(false);
        }

        if (LineShadow3DObj != null) {
            LineShadow3DObj.SetActive(false);
        }

        if (LineArea3DObj != null) {
            LineArea3DObj.SetActive(false);
        }

        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out lineObj, out lineAreaObj, out lineShadowObj,
            out Line3DObj, out LineShadow3DObj, out LineArea3DObj);
        if (lineObj != null) {
            lineObj.SetActive(false);
        }

        if (lineAreaObj != null) {
            lineAreaObj.SetActive(false);
        }

        if (lineShadowObj != null) {
            lineShadowObj.SetActive(false);
        }

        if (Line3DObj != null) {
            Line3DObj.SetActive(false);
        }

        if (LineShadow3DObj != null) {
            LineShadow3DObj.SetActive(false);
        }

        if (LineArea3DObj != null) {
            LineArea3DObj.SetActive(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian end");
    }

    public void SplitWall(GameObject splitWall, double thickness) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall start");
        if (splitWall == null) {
            return;
        }

        // Related-wall highlights are cleared before the model changes. The wall GameObject's name
        // is its GUID, and it is used to find both the Athena wall and the wall DTO.
        WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(splitWall, 0);

        AthenaWall athenaWall = AthenaWall.GetAthenaWallByGUID(splitWall.name);
        RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(splitWall.name);

        if (athenaWall != null) {
            // The JSON is captured before athenaWall.SplitWall changes the model, and it is the
            // state that the undo entry inserted below restores.
            string HouseParseAthenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            List<string> newWalls;
            AthenaPoint point;
            // SplitWall returns whether it succeeded, along with the GUIDs of the resulting walls
            // and the new split point. On false, only the closing log line runs.
            if (athenaWall.SplitWall(out newWalls, out point)) {
                // Items on the original wall are cleared first. Room DTOs are then rebuilt from
                // the Athena model and stale objects removed, before the new wall GUIDs are
                // resolved.
                deleteOnTheWallObj(ShareMethods.GetWallDataByGUID(athenaWall.GUID));
                DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                DrawHouseV2SenseController.Instance.DeleteObj();
                List<RoomWallDto> drawRoomWall = new List<RoomWallDto>();
                foreach (var newWallGUID in newWalls) {
                    // This lookup also returns deleted walls. The original wall's thickness is
                    // copied onto each part, so a 24-thick wall splits into two 24-thick walls.
                    // GUIDs that have no DTO are dropped.
                    RoomWallDto newRoomWall = ShareMethods.GetWallDataByGUIDContainDelete(newWallGUID);
                    if (newRoomWall != null) {
                        if (_wallDto != null) {
                            newRoomWall.thickness = _wallDto.thickness;
                        }

                        drawRoomWall.Add(newRoomWall);
                    }
                }

                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.SplitWall, null, null,
                    HouseParseAthenaJsonStr, null);
                // Only the new walls are passed to ReloadAllWall. The split point is then selected
                // at the end of the frame through selectSplitePoint, with no wall given.
                DrawHouseImage.current.ReloadAllWall(true, true, drawRoomWall);
                clearWallSelectedStatusGObj();
                StartCoroutine(selectSplitePoint(point, null));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall end");
    }

    #endregion

    #region 门窗

    public void WallAddWinOrDoor(bool addDoor = true) {
        Products newPro;
        // Fixed 2D product IDs: the first is used for a door (addDoor true, the default) and the
        // second for a window.
        string proGUID2D = "141934"; //141934 141161
        if (addDoor == false) {
            proGUID2D = "141161";
        }

        // The local product store is tried first. A null result or an empty ID means the product
        // must be fetched from the service.
        newPro = CSencesController.Instance.fnGetProducts(proGUID2D, null, null);

        if (newPro == null || string.IsNullOrEmpty(newPro.ID)) {
            List<string> guids = new List<string>();
            guids.Add(proGUID2D);
            // On the fetch path, the response is deserialized, inserted into the local database
            // and looked up again before the hole is created. The chosen wall and
            // UICamera.lastHit.point are read when the callback runs, not when this method was
            // called. A failed response and the error callback show the same retry toast. A
            // successful response whose product still cannot be found does nothing.
            UnityToService.unityToService.GetProductDetailsService(guids, ZFTools.GetCustomerID(),
                (str, userInfoStr) => {
                    GetProductDetailsResponseData responseData =
                        JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                    if (responseData != null && responseData.IsOperationSuccess &&
                        responseData.Result.Products != null && responseData.Result.Products.Count > 0) {
                        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(responseData.Result.Products);
                        newPro = CSencesController.Instance.fnGetProducts(proGUID2D, null, null);
                        if (newPro != null) {
                            DoorWinHoleEnum doorWinHoleType =
                                addDoor ? DoorWinHoleEnum.addDoor : DoorWinHoleEnum.addWindow;

                            DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(newPro, false,
                                drawRoomScript.currentChooseWall, UICamera.lastHit.point, proGUID2D,
                                doorWinHoleType);
                        }
                    } else {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("下载模型失败，请重试", 0);
                    }
                }, (y, z) => {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("下载模型失败，请重试", 0);
                });
        } else {
            // When the product is already known, the door or window hole is created at once on the
            // chosen wall at the last UI raycast hit.
            DoorWinHoleEnum doorWinHoleType = addDoor ? DoorWinHoleEnum.addDoor : DoorWinHoleEnum.addWindow;
            DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(newPro, false,
                drawRoomScript.currentChooseWall, UICamera.lastHit.point, proGUID2D,
                doorWinHoleType);
        }
    }

    #endregion


    /// <summary>
    /// Waits until the end of the current frame before looking up the point's GameObject and
    /// tapping it. athenaWall is passed on as given and may be null.
    /// </summary>
    public IEnumerator selectSplitePoint(AthenaPoint point, AthenaWall athenaWall) {
        yield return new WaitForEndOfFrame();
        GameObject _splitpointObj = ShareMethods.GetPointGObj(point);
        WallCenterLineDrawScript.current.OnTapPoint(_splitpointObj, athenaWall);
    }

    public void SetWallLengthseThinknessAngle(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle start");
        //  ///墙的属性 长度，厚度 角度
        ChangeType _jsonObj = new ChangeType();
        // The preceding new ChangeType is replaced right away by the parsed request. Only the wall
        // ending at _lastPoint is edited. When _lastPoint is null, no geometry changes and
        // ReloadAllWall receives an empty list.
        _jsonObj = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
        List<RoomWallDto> addOrUpdateWallList = new List<RoomWallDto>();

        if (_lastPoint != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 1");
            RoomPointDto _StartPointDto = null;
            // Finds the start of the wall that ends at _lastPoint, then the wall joining the two
            // points. Both are used below without null checks.
            ShareMethods.GetWallBeginPointByEndPoint(_lastPoint, out _StartPointDto);

            RoomWallDto _lastWall = null;
            ShareMethods.GetWallBeginAndEndPointByWall(out _lastWall, _StartPointDto, _lastPoint);

            addOrUpdateWallList.Add(_lastWall);
            // The incoming thickness is divided by 10, so 240 becomes 24.
            _lastWall.thickness = _jsonObj.paramsAry.Thickness / 10d;
            float Px = 0, Py = 0;
            // Both angles are reduced to whole degrees in 0..359 by casting to int, taking the
            // absolute value and applying mod 360. This drops the sign, so -30 and 30 compare as
            // equal.
            int _currenrAngle = Mathf.Abs((int) shareMathD.anglefromLine(
                new Vector2((float) _StartPointDto.x, (float) _StartPointDto.y),
                new Vector2((float) _lastPoint.x, (float) _lastPoint.y))) % 360;
            int _paramAngleAngle = Mathf.Abs((int) _jsonObj.paramsAry.angle) % 360;

            // Within 3 degrees, the wall keeps its current direction and only its length changes.
            // This includes the 0/360 seam: 359 vs 1 gives a difference of 358, which is over 357.
            // The new end is placed along the start-to-end line at length divided by the plan
            // Scale.
            if (Mathf.Abs(_currenrAngle - _paramAngleAngle) < 3 ||
                Mathf.Abs(_currenrAngle - _paramAngleAngle) > 357) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 2");
                Vector2 _Point = shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    new Vector2((float) _StartPointDto.x, (float) _StartPointDto.y),
                    new Vector2((float) _lastPoint.x, (float) _lastPoint.y),
                    (float) _jsonObj.paramsAry.length / (float) ShareMethods.currentProgramData.Scale);
                Px = _Point.x;
                Py = _Point.y;
            } else {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 3");
                // Otherwise the end is rebuilt from the requested angle, with length divided by
                // Scale and Y decreasing for a positive sine. For angle 90, length 3000 and Scale
                // 10 with the end right of the start, the new end is (start.x, start.y - 300).
                // When the current end lies left of the start, both offsets flip sign.
                var angleRad = (float) _jsonObj.paramsAry.angle * Mathf.PI / 180;
                var planScale = (float) ShareMethods.currentProgramData.Scale;

                if (angleRad > 0) {
                    if (_lastPoint.x > _StartPointDto.x) {
                        Px = (float) _StartPointDto.x + Mathf.Cos(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                        Py = (float) _StartPointDto.y - Mathf.Sin(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                    } else {
                        Px = (float) _StartPointDto.x - Mathf.Cos(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                        Py = (float) _StartPointDto.y + Mathf.Sin(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                    }
                } else {
                    if (_lastPoint.x > _StartPointDto.x) {
                        Px = (float) _StartPointDto.x + Mathf.Cos(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                        Py = (float) _StartPointDto.y - Mathf.Sin(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                    } else {
                        Px = (float) _StartPointDto.x - Mathf.Cos(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                        Py = (float) _StartPointDto.y + Mathf.Sin(angleRad) * (float) _jsonObj.paramsAry.length / planScale;
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 4");

                // The new end is rejected if it lies on any other live wall whose two endpoints
                // are live. A point counts as on the wall when its distances to the two endpoints
                // add up to the wall length within 5 units. For a wall from (0,0) to (100,0), the
                // point (50,2) gives a sum of 100.08, a gap of 0.08, so the method returns without
                // moving the point or redrawing.
                foreach (RoomWallDto p in ShareMethods.currentProgramData.WallList) {
                    if (p.DeleteStatus != 1 && _lastWall.gUID != p.gUID) {
                        RoomPointDto pStartPointDto = null, pEndPointDto = null;
                        //墙的起始 结束点
                        ShareMethods.GetWallBeginAndEndPoint(p, out pStartPointDto, out pEndPointDto);
                        if (pStartPointDto != null && pStartPointDto.DeleteStatus != 1 && pEndPointDto != null &&
                            pEndPointDto.DeleteStatus != 1) {
                            Vector2 wallStartPoint = new Vector2((float) pStartPointDto.x, (float) pStartPointDto.y);
                            Vector2 wallEndPoint = new Vector2((float) pEndPointDto.x, (float) pEndPointDto.y);
                            Vector2 newPoint = new Vector2(Px, Py);

                            if (Mathf.Abs(Vector2.Distance(wallStartPoint, wallEndPoint) -
                                          Vector2.Distance(wallStartPoint, newPoint) -
                                          Vector2.Distance(newPoint, wallEndPoint)) < 5.0f) {
                                return;
                            }
                        }
                    }
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 5");

                // The change is also rejected if any other live point, apart from this wall's two
                // ends, lies on the new segment from the start to the new end, using the same
                // 5-unit distance-sum test.
                foreach (var p in ShareMethods.currentProgramData.PointList) {
                    if (p.DeleteStatus != 1 && _lastPoint.gUID != p.gUID && _StartPointDto.gUID != p.gUID) {
                        Vector2 Point = new Vector2((float) p.x, (float) p.y);
                        Vector2 wallLastPoint = new Vector2((float) _lastPoint.x, (float) _lastPoint.y);
                        Vector2 wallBeginPoint = new Vector2((float) _StartPointDto.x, (float) _StartPointDto.y);
                        Vector2 newPoint = new Vector2(Px, Py);

                        if (Mathf.Abs(Vector2.Distance(wallBeginPoint, newPoint) -
                                      Vector2.Distance(Point, newPoint) -
                                      Vector2.Distance(wallBeginPoint, Point)) < 5.0f) {
                            return;
                        }
                    }
                }

                // Only after both checks pass is the DTO updated and its 2D object moved, at a
                // fixed z of -15. The suggested closing path is refreshed only while drawing a
                // room.
                _lastPoint.x = Px;
                _lastPoint.y = Py;

                ShareMethods.GetPointGObj(_lastPoint).transform.localPosition =
                    new Vector3(Px, Py, -15F);
                if (isDrawRoom) {
                    DrawHouseImage.current.RefreshSuggestionClosingPath(_lastPoint);
                }
            }

            // Redraws only the edited wall, or nothing if _lastPoint was null.
            DrawHouseImage.current.ReloadAllWall(true, true, addOrUpdateWallList);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle end");
        }

        public void clearPointSelectedStatusGObj() {
            // Hides the selection visuals by moving the markers far out of view instead of
            // deactivating them. Every UITexture under the wall selection marker is also shrunk to
            // width 1.
            magnifierObj.SetActive(false);
            GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);

            GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000f, 100000f, 0);

            foreach (var v in GlobalObject.wallChooseState.GetComponentsInChildren<UITexture>()) {
                v.width = 1;
            }
        }

        public void clearWallSelectedStatusGObj() {
            // Moves the wall selection marker far out of view; the marker stays active.
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000f, 100000f, 0);
        }

        /// <summary>
        ///删除选择点
        /// </summary>
        /// <param name="_2dObj"></param>
        public void DeleteSinglePoint(GameObject _2dObj, bool isInsertUndoAndRedo = true) {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint begin");
            if (_2dObj == null) {
                return;
            }

            // The point GameObject's name is its GUID. The plan JSON is captured before
            // deleteCenterPoint changes the model, so the undo entry restores the point.
            AthenaPoint athenaPoint = AthenaPoint.getAthenaPointByGUID(_2dObj.name);
            if (athenaPoint != null) {
                string HouseParseAthenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
                List<string> newWalls;
                // On success, the rebuild follows the same order as SplitWall: room DTOs from the
                // model, removal of stale objects, lookup of the returned wall GUIDs including
                // deleted ones, the undo entry, then a redraw of only those walls. On failure
                // nothing changes.
                if (athenaPoint.deleteCenterPoint(out newWalls)) {
                    DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                    DrawHouseV2SenseController.Instance.DeleteObj();

                    List<RoomWallDto> drawRoomWall = new List<RoomWallDto>();
                    foreach (var newWallGUID in newWalls) {
                        RoomWallDto newRoomWall = ShareMethods.GetWallDataByGUIDContainDelete(newWallGUID);
                        if (newRoomWall != null) {
                            drawRoomWall.Add(newRoomWall);
                        }
                    }

                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DeletePoint, null, null,
                        HouseParseAthenaJsonStr, null);
                    DrawHouseImage.current.ReloadAllWall(true, true, drawRoomWall);
                    clearPointSelectedStatusGObj();

                    // On iOS and Android, when the top panel is open in DrawWall mode and the tip
                    // panel exists, the tip panel's anchor button is reset after the deletion.
                    if (ShareMethods.curDeviceType == MyDeviceType.iOS ||
                        ShareMethods.curDeviceType == MyDeviceType.Android) {
                        if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager
                                .GetWindow<MobileTopBtnPanel>()
                                .getOpenType() == OpenType.DrawWall &&
                            MobileUIManager.GetWindow<MobileTipPanel>() != null) {
                            MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                        }
                    }
                }
            }


            _2dObj = null;
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint end");
        }

        /// <summary>
        /// 修改房间名称
        /// </summary>
        /// <param name="paramsArr"></param>
        public void ModificationRoomName(Params paramsArr) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationRoomName start");
            // Needs a selected room whose GameObject name matches a room DTO; otherwise it returns
            // without changes.
            if (currentChooseRoom == null) {
                return;
            }

            RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(currentChooseRoom.name);

            if (_room == null) {
                return;
            }

            // Flags a 2D change when the style, type code or height differ, or when the new and
            // current names are both non-empty and differ. Height is compared after dividing the
            // incoming value by exceptNum and furnitureScale, the same conversion that
            // SetAllRoomHeight applies.
            if (_room.roomStyleID != paramsArr.roomStyleID ||
                _room.romeTypeCode != paramsArr.romeTypeCode.ToString() || (!string.IsNullOrEmpty(paramsArr.RoomName) &&
                                                    !string.IsNullOrEmpty(_room.name) &&
                                                    _room.name != paramsArr.RoomName) ||
                ShareMethods.currentProgramData.houseHeight !=
                paramsArr.height / ShareMethods.exceptNum / ShareMethods.furnitureScale) {
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
            }

            // Style and type are always overwritten. An empty RoomName leaves both the stored name
            // and the NameLabel child's text unchanged.
            _room.roomStyleID = paramsArr.roomStyleID;
            _room.romeTypeCode = paramsArr.romeTypeCode.ToString();

            if (!string.IsNullOrEmpty(paramsArr.RoomName)) {
                _room.name = paramsArr.RoomName;
                currentChooseRoom.transform.Find("NameLabel").GetComponent<UILabel>().text = paramsArr.RoomName;
            }

            //楼层模式才重新设置高度
            if (ShareMethods.currentProgramData.basicsProviderType == 1) {
                // Heights are applied only when basicsProviderType is 1. For other values the
                // current heights stay, even if paramsArr.height differs.
                SetAllRoomHeight((float) paramsArr.height);
            }

            if (IsAreaShow == true) {
                ShowAreaRulers();
            }

            #region 刷新图片  楼层

            // Reapplies the floor material to the 2D room object, recomputes the floor width and
            // height from the room DTO and rebuilds the 2D mesh. The 3D floor gets the same
            // treatment only if one is found.
            ChangeFloorMaterial.changeFloorMaterial(currentChooseRoom, _room);
            ChangeFloorMaterial.getFloorWidthAndHeight(_room, out var wid, out var hei);
            ShareMethods.Refresh2DFloorMesh(currentChooseRoom, wid, hei);
            GameObject _floor3DObj;
            ShareMethods.GetRoom3DFloorByRoomGUID(_room.gUID, out _floor3DObj);
            if (_floor3DObj != null) {
                ChangeFloorMaterial.changeFloorMaterial(_floor3DObj, _room);
                ShareMethods.Refresh3DFloorMesh(_floor3DObj, wid, hei);
            }

            if (_room.BoDaXianList != null) {
                foreach (var i in _room.BoDaXianList) {
                    // Each live BoDaXian entry is found by its GUID under both the 3D and 2D
                    // parents, and both are refreshed with that entry's own width and height.
                    if (i != null && i.DeleteStatus != 1) {
                        GameObject _boDaXian =
                            ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, i.GUID);
                        ChangeFloorMaterial.changeFloorMaterial(_boDaXian, i);
                        GameObject _boDaXian2D =
                            ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, i.GUID);
                        ChangeFloorMaterial.changeFloorMaterial(_boDaXian2D, i);
                        ChangeFloorMaterial.getFloorWidthAndHeight(i, out var wid1, out var hei1);
                        ShareMethods.Refresh3DFloorMesh(_boDaXian, wid1, hei1);
                        ShareMethods.Refresh2DFloorMesh(_boDaXian2D, wid1, hei1);
                    }
                }
            }

            #endregion

            // Reports the resulting type code, style ID and AI room ID as JSON to the host app.
            string json = JsonConvert.SerializeObject(new OntapRoomJson() {
                RoomType = _room.romeTypeCode,
                StyleID = _room.roomStyleID.ToString(),
                AIRoomID = _room.AIRoomID
            });

            CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(json);

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationRoomName end");
        }

        /// <summary>
        /// 设置所有房间高度
        /// </summary>
        /// <param name="height"></param>
        public void SetAllRoomHeight(float height) {
            ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin");
            // Both branches divide the input by exceptNum and furnitureScale and take the offset
            // from the old height, and that offset is later added to ceiling items. When
            // ProviderVersion is 1, the single house height is replaced. Otherwise only the room
            // at currentClickRoomGUID changes, and its stored height is truncated to an int.
            float _offsetHeight = 0f;

            if (ShareMethods.currentProgramData.ProviderVersion == 1) {
                _offsetHeight = (height / ShareMethods.exceptNum / ShareMethods.furnitureScale) -
                                (float) ShareMethods.currentProgramData.houseHeight;
                ShareMethods.currentProgramData.houseHeight =
                    height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            } else {
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                _offsetHeight = (height / ShareMethods.exceptNum / ShareMethods.furnitureScale) -
                                ShareMethods.returnRoomHeight(_room);

                _room.RoomHeight = (int) (height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin 22");
            // For each live product that has a 3D object, ceiling, ceiling lamp and beam sorts are
            // raised by the offset. Their floor margin is then set from the new local y times
            // exceptNum. For example, an old height of 2.8 and a new one of 3.0 give an offset of
            // 0.2, moving an item at y 2.75 to 2.95. The object returned by getXNT must carry a
            // FurnitureInfo3D.
            foreach (var product in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (product != null && product.DeleteStatus != 1) {
                    GameObject proObj = ShareMethods.GetProduct3DGObj(product.gUID);
                    if (proObj != null) {
                        FurnitureInfo3D _info3D =
                            CHouse3D_Drag.getXNT(proObj).GetComponent<FurnitureInfo3D>();
                        if (_info3D.dtoParms.proSort == ProduceSortList.defaultDiaoDing ||
                            _info3D.dtoParms.proSort == ProduceSortList.defaultDiaoDengID ||
                            _info3D.dtoParms.proSort == ProduceSortList.defaultLiang) {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x,
                                proObj.transform.localPosition.y + _offsetHeight, proObj.transform.localPosition.z);
                            product.setProMarginFloor(proObj.transform.localPosition.y *
                                                      ShareMethods.exceptNum);
                        }
                    } else {
                        // Products without a 3D object are matched by four fixed category IDs
                        // instead. Their floor margin is set straight to height divided by
                        // furnitureScale, without the exceptNum division used above.
                        if (Convert.ToInt32(product.categoryID) == 10110 ||
                            Convert.ToInt32(product.categoryID) == 3305 ||
                            Convert.ToInt32(product.categoryID) == 7333 ||
                            Convert.ToInt32(product.categoryID) == 7396) {
                            product.setProMarginFloor(
                                height / ShareMethods.furnitureScale);
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight end");
        }
    }
