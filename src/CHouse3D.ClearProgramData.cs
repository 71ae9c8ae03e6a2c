/*
 * Resets the editor to an empty 2D drawing state, either to start afresh in the scene or before
 * leaving it. The single coroutine, ClearCurrentProgramData, first waits briefly for any running
 * auto-save. It then tears down arrows, loading placeholders, wall, ceiling and floor parents,
 * group nodes, cached materials and undo/redo history held by shared singletons such as
 * ShareMethods, DrawRoomScript and DownloadAndCreateAssect. It switches scripts, cameras and
 * gesture recognizers back to 2D, reloads an empty program through DrawRoomScript, resets the
 * house anchor's transform and frees memory. The isQuitUnity flag picks the ending: leaving resets
 * the program data and switches to scene 0, while staying turns auto-save timing back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Windows.Forms;
using ZXing;
using UnityEngine.UI;
public partial class CHouse3D : MonoBehaviour
{

    /// <summary>
    /// Coroutine, so callers must run it through StartCoroutine or yield on it. It spans several
    /// frames because it waits on auto-save, on nested clear and load coroutines, on the end of a
    /// frame and on short delays. isQuitUnity chooses between staying in the editor with diagnostic
    /// logging on and leaving for scene 0. clearEndStrMessage is only handed to
    /// fnClearCurrentProgramDataEmd at the very end.
    /// </summary>
    public IEnumerator ClearCurrentProgramData(bool isQuitUnity, string clearEndStrMessage)
    {

        // The 2D arrow call runs only while the view is not in 3D mode; the 3D drag arrow is
        // cleared a few lines below whatever the mode.
        if (!ShareMethods.is3D)
        {
            DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
        }
        DrawRoomScript.drawRoomScript.stopReadJsonCoroutine();  //暂停画户型的协程
        ShareMethods.shareMethods.clear3DDragArrow();  //清除3d移动家具时箭头

        // The toast appears only when an auto-save is actually running; the loop below does the
        // waiting.
        if (AutoSave.autoSaving)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在进行自动保存,请稍等.", 0);
        }

        // Bounded wait: each pass yields 0.1 s. On the 11th pass waitNum becomes 11, which exceeds
        // 10, so autoSaving is forced to false and the loop exits. Clearing therefore waits at
        // most about 10 × 0.1 s = 1 s, even if the save never reports completion.
        int waitNum = 0;
        while (AutoSave.autoSaving)
        {
            waitNum++;
            if (waitNum > 10)
            {
                AutoSave.autoSaving = false;
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        DrawRoomScript.drawRoomScript.load2DOrGo3DScene = false;
        ShareMethods.shareMethods.beginBatchChangeTexture = false;
        ShareMethods.shareMethods.isBeginLoadSuDa = false;
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        DrawHouseImage.current.oldWalls.Clear();
        CUserInterface.fnGetMemoryToIOS();
        DrawHouseV2SenseController.Instance.clearAllData();
        // The numbered diagnostic messages from here to the end mark each stage of the clear, from
        // start to end.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  start", false);
        // Diagnostic logging is switched off when leaving the scene and switched on when staying
        // in the editor.
        if (isQuitUnity)
        {
            ShareMethods.shareMethods.isU3DBeginWriteLog = false;
        }
        else
        {
            ShareMethods.shareMethods.isU3DBeginWriteLog = true;
        }
        // biaoChi is activated and then emptied. Its children are removed from the last index down
        // because DestroyImmediate detaches each child at once and shifts later indices, so a
        // forward loop would skip every other child. Every child-destroying loop below uses the
        // same reverse pattern.
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(true);
        if (DrawRoomScript.drawRoomScript.biaoChi.transform.childCount > 0)
        {
            Transform tranBiaoChi = null;
            for (int i = DrawRoomScript.drawRoomScript.biaoChi.transform.childCount - 1; i >= 0; i--)
            {
                tranBiaoChi = DrawRoomScript.drawRoomScript.biaoChi.transform.GetChild(i);
                if (tranBiaoChi != null && tranBiaoChi.gameObject != null)
                {
                    UnityEngine.Object.DestroyImmediate(tranBiaoChi.gameObject);
                    tranBiaoChi = null;
                }
            }
        }

        FurnitureSize2D.Instance.ClearSizeLabels();
        CSencesController.Instance.fnCancelDisplayBiaoChiTOU3D();
        DrawRoomScript.drawRoomScript.lockWallAndPoint = false;
        AccurateDrawShareMathods.current.showEditDoorWinHole3D = false;
        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
        ShareMethods.shareMethods._2DModifyPro.Clear();
        ShareMethods.downloadedURL.Clear();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  1", false);
        // The active scripts and cameras go back to the 2D editor. The 2D camera renders to the
        // screen again once targetTexture is null, the roaming camera is hidden and is3D is reset,
        // so the later steps run in 2D mode.
        ShareMethods.close3DScript();
        CHouse2D_API.open2DScript();
        GlobalObject.camera2D.targetTexture = null;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
        GlobalObject.cameraRoam.SetActive(false);
        ShareMethods.is3D = false;
        WallWithinController.current.clearAllWallWithin();

        ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        ShareMethods.shareMethods.willDownloadedWallShiPin.Clear();
        // Only the GameObjects are destroyed while the keys are enumerated. The dictionary itself
        // is not modified until Clear runs after the loop, which keeps the enumeration valid; the
        // 2D dictionary below follows the same pattern.
        foreach (var item in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
        {
            GameObject _3DLoadingBox = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[item];
            if (_3DLoadingBox != null)
            {
                GameObject.DestroyImmediate(_3DLoadingBox);
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();

        foreach (var item in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
        {
            GameObject _2DLoadingBox = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[item];
            if (_2DLoadingBox != null)
            {
                GameObject.DestroyImmediate(_2DLoadingBox);
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear();
        // Each key maps to a list of wall texture objects, and null lists and null entries are
        // skipped. The individual lists are not emptied because the whole dictionary is cleared
        // right after.
        foreach (var item in DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.Keys)
        {
            List<GameObject> allWallTexuGobjList = DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs[item];
            if (allWallTexuGobjList != null)
            {
                for (int j = allWallTexuGobjList.Count - 1; j >= 0; j--)
                {
                    GameObject wallTextureGObj = allWallTexuGobjList[j];
                    if (wallTextureGObj != null)
                    {
                        GameObject.DestroyImmediate(wallTextureGObj);
                    }
                }
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.Clear();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  2", false);

        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }
        CancelDragEnabled_True();
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
        // Orbit control of the 3D camera is disabled and its rotate flag cleared before the camera
        // object itself is deactivated further down.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  3", false);

        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        // Input is handed back: all drag, tap, long-press and pinch recognizers on the house
        // anchor are enabled. The tap, drag, long-press and finger-down components on the object
        // named CHouse3D are disabled.
        foreach (DragRecognizer dragRecognizer in GlobalObject.houseAnchor.GetComponents<DragRecognizer>())
        {
            dragRecognizer.enabled = true;
        }
        foreach (TapRecognizer tapRecognizer in GlobalObject.houseAnchor.GetComponents<TapRecognizer>())
        {
            tapRecognizer.enabled = true;
        }
        foreach (LongPressRecognizer longPressRecognizer in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>())
        {
            longPressRecognizer.enabled = true;
        }
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
        // GameObject.Find only returns an active object named exactly CHouse3D.
        GameObject gObj = GameObject.Find("CHouse3D");
        foreach (TapRecognizer tapRecognizer in gObj.GetComponents<TapRecognizer>())
        {
            tapRecognizer.enabled = false;
        }
        foreach (DragRecognizer dragRecognizer in gObj.GetComponents<DragRecognizer>())
        {
            dragRecognizer.enabled = false;
        }
        foreach (LongPressRecognizer longPressRecognizer in gObj.GetComponents<LongPressRecognizer>())
        {
            longPressRecognizer.enabled = false;
        }
        foreach (FingerDownDetector fdd in gObj.GetComponents<FingerDownDetector>())
        {
            fdd.enabled = false;
        }

        GlobalObject.camera3D.gameObject.SetActive(false);
        Transform tempTijiaoxian = null;
        for (int i = GlobalObject.tijiaoxianParent.transform.childCount - 1; i >= 0; i--)
        {
            tempTijiaoxian = GlobalObject.tijiaoxianParent.transform.GetChild(i);
            if (tempTijiaoxian != null && tempTijiaoxian.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempTijiaoxian.gameObject);
                tempTijiaoxian = null;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  4", false);

        // Yielding the nested coroutine makes this method wait until AccurateDrawCreateGObj has
        // cleared all its 2D and 3D objects, and only then are its settings reset.
        yield return AccurateDrawCreateGObj.current.Clear2DAnd3DAllGObj();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  5", false);

        AccurateDrawCreateGObj.current.ResetAccurateSettings();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  6", false);


        // Each of these lists is touched only when it exists and has items. The 2D and 3D group
        // parent nodes are destroyed in reverse and their lists cleared under the same guard, so a
        // null list stays null.
        if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
        {
            ShareMethods.shareMethods.currentGroupObjs.Clear();
        }

        if (ShareMethods.shareMethods.allGroupParentNodesIn2D != null && ShareMethods.shareMethods.allGroupParentNodesIn2D.Count > 0)
        {
            for (int i = ShareMethods.shareMethods.allGroupParentNodesIn2D.Count - 1; i >= 0; i--)
            {
                if (ShareMethods.shareMethods.allGroupParentNodesIn2D[i] != null)
                {
                    UnityEngine.Object.DestroyImmediate(ShareMethods.shareMethods.allGroupParentNodesIn2D[i]);
                }
            }
            ShareMethods.shareMethods.allGroupParentNodesIn2D.Clear();
        }

        if (ShareMethods.shareMethods.allGroupParentNodesIn3D != null && ShareMethods.shareMethods.allGroupParentNodesIn3D.Count > 0)
        {
            for (int i = ShareMethods.shareMethods.allGroupParentNodesIn3D.Count - 1; i >= 0; i--)
            {
                if (ShareMethods.shareMethods.allGroupParentNodesIn3D[i] != null)
                {
                    UnityEngine.Object.DestroyImmediate(ShareMethods.shareMethods.allGroupParentNodesIn3D[i]);
                }
            }
            ShareMethods.shareMethods.allGroupParentNodesIn3D.Clear();
        }

        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  8", false);
        Transform tempTran = null;
        for (int i = GlobalObject.dingxianParent.transform.childCount - 1; i >= 0; i--)
        {
            tempTran = GlobalObject.dingxianParent.transform.GetChild(i);
            if (tempTran != null && tempTran.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempTran.gameObject);
                tempTran = null;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  9", false);

        GameObject tempAll3DParentNode = null;
        // The wall, ceiling and floor parent lists are static members of CHouse3D. Each entry is
        // destroyed and each list emptied, so the next build starts with no parents.
        for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
        {
            tempAll3DParentNode = CHouse3D.all3DWallParent[i];
            if (tempAll3DParentNode != null)
            {
                GameObject.DestroyImmediate(tempAll3DParentNode);
                tempAll3DParentNode = null;
            }
        }
        CHouse3D.all3DWallParent.Clear();


        for (int i = CHouse3D.all3DCeilingParent.Count - 1; i >= 0; i--)
        {
            tempAll3DParentNode = CHouse3D.all3DCeilingParent[i];
            if (tempAll3DParentNode != null)
            {
                GameObject.DestroyImmediate(tempAll3DParentNode);
                tempAll3DParentNode = null;
            }
        }
        CHouse3D.all3DCeilingParent.Clear();


        for (int i = CHouse3D.all3DFloorParent.Count - 1; i >= 0; i--)
        {
            tempAll3DParentNode = CHouse3D.all3DFloorParent[i];
            if (tempAll3DParentNode != null)
            {
                GameObject.DestroyImmediate(tempAll3DParentNode);
                tempAll3DParentNode = null;
            }
        }
        CHouse3D.all3DFloorParent.Clear();

        Transform tempAnchorChild = null;
        // Only children whose names are longer than 20 characters are removed from the house
        // anchor, lines, points and floors. A child with a 12-character name, for example,
        // survives the reset.
        for (int i = GlobalObject.houseAnchor.transform.childCount - 1; i >= 0; i--)
        {
            tempAnchorChild = GlobalObject.houseAnchor.transform.GetChild(i);
            if (tempAnchorChild != null && tempAnchorChild.gameObject && tempAnchorChild.name.Length > 20)
            {
                GameObject.DestroyImmediate(tempAnchorChild.gameObject);
                tempAnchorChild = null;
            }
        }


        for (int i = GlobalObject.lines.transform.childCount - 1; i >= 0; i--)
        {
            tempAnchorChild = GlobalObject.lines.transform.GetChild(i);
            if (tempAnchorChild != null && tempAnchorChild.gameObject != null && tempAnchorChild.name.Length > 20)
            {
                GameObject.DestroyImmediate(tempAnchorChild.gameObject);
                tempAnchorChild = null;
            }
        }

        for (int i = GlobalObject.points.transform.childCount - 1; i >= 0; i--)
        {
            tempAnchorChild = GlobalObject.points.transform.GetChild(i);
            // DefGObj_horizontalLine is 22 characters long and would pass the length test; the
            // extra name check keeps that one object under points.
            if (tempAnchorChild != null && tempAnchorChild.gameObject != null && tempAnchorChild.name.Length > 20 && tempAnchorChild.name != "DefGObj_horizontalLine")
            {
                GameObject.DestroyImmediate(tempAnchorChild.gameObject);
                tempAnchorChild = null;
            }
        }

        for (int i = GlobalObject.flools.transform.childCount - 1; i >= 0; i--)
        {
            tempAnchorChild = GlobalObject.flools.transform.GetChild(i);
            if (tempAnchorChild != null && tempAnchorChild.gameObject != null && tempAnchorChild.name.Length > 20)
            {
                GameObject.DestroyImmediate(tempAnchorChild.gameObject);
                tempAnchorChild = null;
            }
        }


        // The furniture panel and ceiling partition children are removed with no name filter, so
        // everything under them goes.
        for (int i = GlobalObject.furniturePanel.transform.childCount - 1; i >= 0; i--)
        {
            tempAnchorChild = GlobalObject.furniturePanel.transform.GetChild(i);
            if (tempAnchorChild != null && tempAnchorChild.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempAnchorChild.gameObject);
                tempAnchorChild = null;
            }
        }

        for (int i = GlobalObject.CeilingPartitionParent.transform.childCount - 1; i >= 0; i--)
        {
            tempAnchorChild = GlobalObject.CeilingPartitionParent.transform.GetChild(i);
            if (tempAnchorChild != null && tempAnchorChild.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempAnchorChild.gameObject);
                tempAnchorChild = null;
            }
        }

        CHouse2D.cHouse2D.fnStopDownloadSheel();

        // Temporary boxes from 3D dragging and 2D loading are destroyed, but these two lists are
        // not cleared here. The destroyed entries then compare equal to null in Unity, so the null
        // checks skip them on a later pass.
        for (int i = CHouse3D_DragObject.current.gaBoxTempList.Count - 1; i >= 0; i--)
        {
            GameObject gaBox = CHouse3D_DragObject.current.gaBoxTempList[i];
            if (gaBox != null)
            {
                UnityEngine.Object.DestroyImmediate(gaBox);
                gaBox = null;
            }
        }

        for (int i = CHouse2D.cHouse2D.gaLoadBox2DList.Count - 1; i >= 0; i--)
        {
            GameObject temp = CHouse2D.cHouse2D.gaLoadBox2DList[i];
            if (temp != null)
            {
                UnityEngine.Object.DestroyImmediate(temp);
                temp = null;
            }
        }

        ShareMethods.overlapProductList.Clear();
        ShareMethods.shareMethods.loaderObjectDic.Clear();

        ShareMethods.shareMethods.textureAssetDic.Clear();

        // Passing true to DestroyImmediate allows asset-backed materials to be destroyed as well,
        // so cached materials are released and not just dropped from the dictionary.
        foreach (string key in ShareMethods.loadedMaterial.Keys)
        {
            Material tempMaterial = ShareMethods.loadedMaterial[key];
            if (tempMaterial != null)
            {
                UnityEngine.Object.DestroyImmediate(tempMaterial, true);
                tempMaterial = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();

        // The yaoXian data list is emptied, and the children of the yaoXian parent and of both the
        // 3D and 2D boDaXian parents are destroyed.
        DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Clear();
        for (int i = GlobalObject.yaoXianParent.transform.childCount - 1; i >= 0; i--)
        {
            tempTran = GlobalObject.yaoXianParent.transform.GetChild(i);
            if (tempTran != null && tempTran.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempTran.gameObject);
                tempTran = null;
            }
        }

        for (int i = GlobalObject.boDaXianParent.transform.childCount - 1; i >= 0; i--)
        {
            tempTran = GlobalObject.boDaXianParent.transform.GetChild(i);
            if (tempTran != null && tempTran.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempTran.gameObject);
                tempTran = null;
            }
        }

        for (int i = GlobalObject.BoDaXianParent_2D.transform.childCount - 1; i >= 0; i--)
        {
            tempTran = GlobalObject.BoDaXianParent_2D.transform.GetChild(i);
            if (tempTran != null && tempTran.gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(tempTran.gameObject);
                tempTran = null;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  11", false);

        // FurnitureInfoList, clockwisePoints and roomPoints, cleared after the frame ends, are
        // fields of this partial class; the three wall lists below are static members of
        // ShareMethods.
        yield return new WaitForEndOfFrame();
        FurnitureInfoList.Clear();
        clockwisePoints.Clear();
        roomPoints.Clear();

        ShareMethods._aloneWallList.Clear();
        ShareMethods._outerWall.Clear();
        ShareMethods._interWall.Clear();

        // The 2D display scale is set to 0.75 before the empty program is loaded, so the reload
        // runs at that scale.
        DrawRoomScript.drawRoomScript.setCur2DDisplayScale(0.75f);
        // An empty program is loaded to rebuild the default scene. Version 2 providers get a stub
        // PlayU3DData whose layout data is an empty string and whose ID is 0; other versions get
        // null. Both calls pass true and false and are awaited before the method continues.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            PlayU3DData tempPlayTypeModel = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");
            yield return DrawRoomScript.drawRoomScript.CurrentProgramDataJsonToObject(tempPlayTypeModel, true, false);
        }
        else
        {
            yield return DrawRoomScript.drawRoomScript.CurrentProgramDataJsonToObject(null, true, false);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  12", false);
        CSencesController.Instance.IsLock2Dand3D = false;

        // Undo/redo history is cleared again after the reload, together with both record flags and
        // the 3D undo list, so any entries created while loading the empty program are discarded.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        CHous3D_UndoAndRedo.isRecordHave3D = false;
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();

        // The size and bounds overlays are turned off in both DrawWallSizeInfo and DrawLineTo2D.
        // Their lines and bounds are cleared, and their joint objects are replaced with fresh
        // OnWallLineJoint instances.
        DrawWallSizeInfo.showWallSize = false;
        DrawWallSizeInfo.showObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        DrawWallSizeInfo.wallLineJoint = new OnWallLineJoint();
        DrawWallSizeInfo.furnitureBounds.Clear();

        DrawLineTo2D.showObjectBounds = false;
        DrawLineTo2D.current.showWallSize = false;
        DrawLineTo2D.current.wallSizeLines.Clear();
        DrawLineTo2D.wallLineJoint = new OnWallLineJoint();
        DrawLineTo2D.furnitureBounds.Clear();

        // The facsimile image and its ruler go back to their defaults: no rotation, ruler at the
        // origin with drag handles at −80 and +80 on local x, and all three hidden.
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, 0);
        GlobalObject.bilichiObj.transform.localPosition = new Vector3(0, 0, 0);
        GlobalObject.leftDragPointObj.transform.localPosition = new Vector3(-80f, 0, 0);
        GlobalObject.rightDragPointObj.transform.localPosition = new Vector3(80f, 0, 0);
        GlobalObject.bilichiObj.SetActive(false);
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);
        // The wall and point selection markers are moved to a distant fixed position (10000, 1000,
        // 1000) instead of being deactivated.
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000f, 1000f, 1000f);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000f, 1000f, 1000f);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  13", false);
        // The texture is removed only when both the renderer and its material exist; the facsimile
        // object is hidden either way.
        if (GlobalObject.facsimileTexture.GetComponent<Renderer>() != null && GlobalObject.facsimileTexture.GetComponent<Renderer>().material != null)
        {
            GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture = null;
        }
        GlobalObject.facsimileTexture.SetActive(false);
        DrawRoomScript.drawRoomScript.facsimileState = false;
        // The RoomOcclusionCulling child is removed with Destroy, which takes effect at the end of
        // the frame, unlike the immediate destructions elsewhere.
        GameObject ocObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (ocObj != null)
        {
            GameObject.Destroy(ocObj);
        }
        FastLoadShowRoom.current.isFastLoad = false;
        DrawRoomScript.drawRoomScript.facsimileStart = false;
        //重置画户型的数据        
        DrawRoomScript.drawRoomScript.EndDrawRoom();
        DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        // Room and product counters on DrawRoomScript, and this class's own recordProductNumber,
        // restart from 0.
        DrawRoomScript.drawRoomScript.recordRoomNumber = 0;
        DrawRoomScript.drawRoomScript.recordProductNumber = 0;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  14", false);
        AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
        AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);

        recordProductNumber = 0;
        AccurateDrawShareMathods.current.isForceSetwalllength = false;
        // For version 2 providers the all-walls setting is sent to the scene controller as "0".
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            CSencesController.Instance.curIsSettingRoomAllWalls("0");
        }
        // Suggested closing points are cleared only when DrawHouseImage still holds a path
        // collection.
        if (DrawHouseImage.current.ClosePaths != null)
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  15", false);

        // The house anchor's scale and position go back to identity, and houseAnParent copies
        // those values so the two stay aligned.
        DrawRoomScript.drawRoomScript.curScaleSize = 1;
        GlobalObject.houseAnchor.transform.localScale = new Vector3(1f, 1f, 1f);
        GlobalObject.houseAnchor.transform.localPosition = new Vector3(0f, 0f, 0f);
        DrawRoomScript.drawRoomScript.houseAnParent.transform.localScale = GlobalObject.houseAnchor.transform.localScale;
        DrawRoomScript.drawRoomScript.houseAnParent.transform.localPosition = GlobalObject.houseAnchor.transform.localPosition;
        ShareMethods.currentClickRoomGUID = "";


        // The forced garbage collection runs only after the clearMyMemory coroutine has finished.
        yield return ShareMethods.shareMethods.clearMyMemory();
        // Only when leaving: on iPad, the double-tap recognizer's iPadFixMaxDuration is set to
        // 0.05 when the recognizer exists, and the current program is replaced by a new empty
        // HouseLayoutSolutionDto.
        if (isQuitUnity)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                if (cHouse3D.myDoubleTapRecognizer != null)
                {
                    cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration = 0.05f;
                }
            }
            ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
        }
        System.GC.Collect();
        AccurateDrawShareMathods.current.addMarkByDataNum = 0;

        DrawRoomScript.drawRoomScript.isFirstPreservation = 0;
        // This repeats the call made near the start, now after the collection, and then pauses 0.1
        // s before the final steps.
        CUserInterface.fnGetMemoryToIOS();
        yield return new WaitForSeconds(0.1f);
        if (isQuitUnity && DrawRoomScript.drawRoomScript.singleProductModelGObj != null)
        {
            DrawRoomScript.drawRoomScript.singleProductModelGObj.SetActive(false);
        }
        ShareMethods.shareMethods.downto45 = 0;
        ShareMethods.shareMethods.downto30 = 0;
        // The caller's end message is passed on only after all clearing and the reload have
        // finished.
        CSencesController.Instance.fnClearCurrentProgramDataEmd(clearEndStrMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  end", false);
        // Leaving resets Loom.initialized and switches to scene index 0, passing
        // isOpenSolutionLibrary; staying turns the auto-save timer back on. isOpenSolutionLibrary
        // is reset only after the switch call has read it.
        if (isQuitUnity)
        {
            Loom.initialized = false;
            SceneSwitchEventHandler.CallSwitchScenes(0, ShareMethods.isOpenSolutionLibrary);
        }
        else
        {
            AutoSave.beginAutoSaveTime = true;
        }
        ShareMethods.isOpenSolutionLibrary = false;
    }
}
