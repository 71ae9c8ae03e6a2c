using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
#if UNITY_IOS
using LantaviaUnityShare;
#endif

public class DragProductToU3D : MonoBehaviour
{
    #region data

    private ProduceSortList curDragProSort = ProduceSortList.nonProduce;

    //被拖对象
    public GameObject curHitObj
    {
        get;
        private set;
    }

    public Vector3 curHitPoint
    {
        get;
        private set;
    }

    #endregion
    #region totool
        string raytag = string.Empty;

    private Color oldColor = Color.white;
    public List<GameObject> lastoverList = new List<GameObject>();
    public Dictionary<string, Color> oldColorList = new Dictionary<string, Color>();

    private GameObject lastover;
    [HideInInspector]
    public DrawingEnginee drawingEnginee;
    public static DragProductToU3D dragProductToU3D;
    string rayRoom = null;
    Vector2 endPos;

	void Awake () {
		dragProductToU3D = this;
    }

    #region 拖到界面上

    //拖到界面上
    public void beginDrag(ProduceSortList parms)
    {
        lastover = null;
        raytag = string.Empty;
        curDragProSort = parms;
        fingerDownEvent();
	}

    void fingerDownEvent()
    {
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
    }

    //拖动时的UI 
	public void moveDrag(Vector2 pos, bool is3D = false)
	{
        ShareMethods.shareMethods.isPauseUnity = true;
		if (ShareMethods.CheckPlatformIsiOS())
		{
			pos = ShareMethods.to3DPoint(pos);
		}
        if (is3D) {
			moveDragOn3D(pos);
        } else {
			moveDragOn2D(pos);
            
        }
    }

    //拖动结束
    public void endDragZuHe(string zuheGUID, Vector2 vec, bool is3D = false)
    {
        if (is3D)
        {
            if (lastover != null)
            {
                CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
            }
			if (lastoverList.Count > 0)
			{
				for (int i = 0; i < lastoverList.Count; i++)
				{
					GameObject grandChild = lastoverList[i];
					if (grandChild.transform.parent != null && oldColorList.ContainsKey(grandChild.transform.parent.name))
					{
						CHouse3D_Drag.setObjectColorWithChild(grandChild, oldColorList[grandChild.transform.parent.name]);
					}
				}
				oldColorList.Clear();
			}
        }
        else
        {
            if (lastover != null) {
                if (DrawRoomScript.drawRoomScript.facsimileState)
                    ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
                else
                    ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
            }
        }
        lastover = null;

        if (ShareMethods.CheckPlatformIsiOS())
		{
			vec = ShareMethods.to3DPoint(vec);
		}
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragZuHe(zuheGUID, is3D, curHitObj, curHitPoint);
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }

    public void endDragMark(AddMarkData markData, Vector2 vec, bool is3D) {
        if(is3D) {
            if (lastover != null) {
                CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
            }
            if (lastoverList.Count > 0) {
                for (int i = 0; i < lastoverList.Count; i++) {
                    GameObject grandChild = lastoverList[i];
                    if (grandChild != null && grandChild.transform.parent != null && oldColorList.ContainsKey(grandChild.transform.parent.name)) {
                        CHouse3D_Drag.setObjectColorWithChild(grandChild, oldColorList[grandChild.transform.parent.name]);
                    }
                }
                oldColorList.Clear();
            }
        } else {
            if(lastover != null) {
                if (DrawRoomScript.drawRoomScript.facsimileState)
                    ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
                else 
                    ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
            }
        }
        lastover = null;

        if (ShareMethods.CheckPlatformIsiOS())
		{
			vec = ShareMethods.to3DPoint(vec);
		}
        AccurateDrawShareMathods.current.addMarkByData(markData, curHitPoint, curHitObj);
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }

    public void dragEndClearLastover(bool is3D) {
        if (is3D) {
            if (lastover != null) {
                CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
            }
            if (lastoverList.Count > 0) {
                for (int i = 0; i < lastoverList.Count; i++) {
                    GameObject grandChild = lastoverList[i];
                    if (grandChild != null && grandChild.transform.parent != null && oldColorList.ContainsKey(grandChild.transform.parent.name)) {
                        CHouse3D_Drag.setObjectColorWithChild(grandChild, oldColorList[grandChild.transform.parent.name]);
                    }
                }
                oldColorList.Clear();
            }
        } else {
            if (lastover != null) {
                if (DrawRoomScript.drawRoomScript.facsimileState)
                    ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
                else
                    ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
            }
        }
        lastover = null;
    }

    /// <summary>
    /// 拖拽结束(产品)
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="vec"></param>
    /// <param name="is3D"></param>
    public void endDrag(Products proDto, Vector2 vec, bool is3D = false)
    {
        dragEndClearLastover(is3D);

        if (ShareMethods.CheckPlatformIsiOS())
		{
			vec = ShareMethods.to3DPoint(vec);
		}

        bool state = true;
        if (proDto.ModelList.Count <= 0)
        {
            state = false;
            ShareMethods.shareMethods.AddLogStrMessage("proDto.id = " + proDto.ID + " proDto.ModelList.Count <= 0", false);
        }
        else
        {
            ProductModels productModels = proDto.ModelList[0];
            if (productModels.ID == null || productModels.ID == "")
            {
                state = false;
                ShareMethods.shareMethods.AddLogStrMessage("proDto.id = " + proDto.ID + " model.ID == null", false);
            }
        }

        if (state)
        {
            if (ShareMethods.is3D)
            {
                ShareMethods.shareMethods.createProToUsed(proDto.ID);
                ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto, 0);
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(proDto, is3D, curHitObj, curHitPoint);
        }
        else
        {
            CSencesController.Instance.fnDragProDataError();
        }
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }
    #endregion

    #region drag on
    void moveDragOn2D(Vector2 pos)
    {
        if (DrawRoomScript.drawRoomScript.currentRoomChooseNumber == 1)
        {
            DrawRoomScript.drawRoomScript.UnselectedRoom();
        }
        curHitObj = null;

        bool isContains2DDoorWin = false;
        if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole || curDragProSort == ProduceSortList.default3DWallParentID)
        {
            isContains2DDoorWin = true;
        }

         RaycastHit[] hits = Physics.RaycastAll(ShareMethods.EvnorenScreenPointToRay(new Vector3(pos.x, pos.y, 0), GlobalObject.camera2D), 100);
        if (lastover != null) {
            if (DrawRoomScript.drawRoomScript.facsimileState)
                ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
            else 
                ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
             lastover = null;
         }
		foreach (RaycastHit h in hits)
        {

            if (h.collider == null)
                continue;
            if (MobileGuid.IsMobileGuid == true)
            {
                if (h.collider.transform.tag == "Floor")
                {
                    MobileGuid.mobileguid.OK.SetActive(true) ;
                }
                if (hits.Length == 1 && h.collider.name.Contains ("BG"))
                {
                    MobileGuid.mobileguid.OK.SetActive(false);
                }
            }
            if (isContains2DDoorWin && h.collider.transform.tag == "Wall" && (h.collider.transform.name.Contains("BOX")  || h.collider.transform.name.Contains("Sprite_A") || h.collider.transform.name.Contains("Sprite_B")) && h.collider.transform.parent != null)//条件中加了name判断，用于拼接墙时需要转color用0.0.29
            {
                if (lastover != null) {
                    if (lastover.name != h.collider.transform.parent.name) {
                        if (DrawRoomScript.drawRoomScript.facsimileState)
                            ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
                        else
                            ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
                    }
                }
                lastover = h.collider.transform.parent.gameObject;
                if (ShareMethods.currentProgramData.ProviderVersion == 1 && h.collider.transform.parent.GetComponent<Renderer>() != null && h.collider.transform.parent.GetComponent<Renderer>().material != null)
                {
                    h.collider.transform.parent.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
                }
                else
                {
                    bool isSetColor = true;
                    if (ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1)
                    {
                        if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
                        {
                            isSetColor = false;
                        }
                    }
                    if (isSetColor && lastover.GetComponent<UITexture>() != null)
                    {
                        lastover.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
                    }
                }
                curHitObj = h.collider.transform.parent.gameObject;
				curHitPoint = h.point;
                if (ShareMethods.currentProgramData.basicsProviderType != 2 || ShareMethods.currentProgramData.ProviderType != 1)
                {
                    break;
                }

			}
            else if (isContains2DDoorWin && h.collider.transform.tag == "Wall")
            {
                GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();                
                if (lastover != null)
                {
                    if (curRoom != null)
                    {
                        if (AccurateDrawShareMathods.current.isForceSetwalllength || !curRoom.IsClosed
                            || (lastover.GetComponent<UITexture>() != null && lastover.GetComponent<UITexture>().color == Color.white) )
                        {
                            //强制设置墙的长度（0.0.42），强制设置墙的高度(0.0.43)
                            return;
                        }
                    }
                    if (DrawRoomScript.drawRoomScript.facsimileState)
                        ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
                    else
                        ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
                }
                lastover = h.collider.gameObject;
                if (curRoom != null)
                {
                    if (AccurateDrawShareMathods.current.isForceSetwalllength || !curRoom.IsClosed
                        || (lastover.GetComponent<UITexture>() != null && lastover.GetComponent<UITexture>().color == Color.white))
                    {
                        //强制设置墙的长度（0.0.42），强制设置墙的高度(0.0.43)
                        return;
                    }
                }

                bool isSetColor = true;
                if (ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1)
                {
                    if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
                    {
                        isSetColor = false;
                    }
                }
                if (isSetColor && lastover.GetComponent<UITexture>() != null)
                {
                    lastover.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
                }
                curHitObj = h.collider.gameObject;
                curHitPoint = h.point;
                if (ShareMethods.currentProgramData.basicsProviderType != 2 || ShareMethods.currentProgramData.ProviderType != 1)
                {
                    break;
                }

            }
            else if (isContains2DDoorWin && h.collider.transform.tag == "2DDefaultDoorTag")
            {
                curHitObj = h.collider.transform.gameObject;
                curHitPoint = h.point;
                return;
            }
            else if (isContains2DDoorWin && h.collider.transform.tag == "2DDefaultWinTag")
            {
                curHitObj = h.collider.transform.gameObject;
                curHitPoint = h.point;
                return;
            }
            else if (isContains2DDoorWin && h.collider.transform.tag == "2DDefaultYaKouTag")
            {
                curHitObj = h.collider.transform.gameObject;
                curHitPoint = h.point;
                return;
            }
            else if (isContains2DDoorWin && h.collider.transform.tag == "Door")
            {
                curHitObj = h.collider.transform.gameObject;
                curHitPoint = h.point;
                return;
            }
            else if (isContains2DDoorWin && h.collider.transform.tag == "Hole")
            {
                curHitObj = h.collider.transform.gameObject;
                curHitPoint = h.point;
                return;
            }
            else if (isContains2DDoorWin && h.collider.transform.tag == "Window")
            {
                curHitObj = h.collider.transform.gameObject;
                curHitPoint = h.point;
                return;
            }
            else if (isContains2DDoorWin)
            {
                if (lastover != null)
                {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
                        if ((lastover.GetComponent<UITexture>() != null && lastover.GetComponent<UITexture>().color == DrawRoomScript.drawRoomScript.facsimileWallColor) || AccurateDrawShareMathods.current.isForceSetwalllength)
                        {
                            //强制设置墙的长度（0.0.42），强制设置墙的高度(0.0.43)
                            break;
                        }
                        else if (curRoom != null && !curRoom.IsClosed)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (DrawRoomScript.drawRoomScript.facsimileState)
                            ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
                        else
                        {
                            ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);

                            //更新墙的显示状态
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                GaiaWall curGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(lastover.name);
                                if (curGaiaWall != null)
                                {
                                    if (lastover.GetComponent<UITexture>() != null)
                                    {
                                        if (!curGaiaWall.isSetted && curGaiaWall.Room != null && !curGaiaWall.Room.IsClosed)
                                            lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaulttWallColor_Orange;
                                        else
                                            lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                    }
                                }
                            }
                        }

                    }

                    curHitObj = null;
                    lastover = null;
                }
                continue;
            }
            else if (h.collider.transform.tag == "Floor")
            {
                curHitObj = h.collider.gameObject;
                curHitPoint = h.point;
            }

        }
    }

    void moveDragOn3D(Vector2 pos)
    {
  
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
        }
		if (lastoverList.Count > 0)
		{
			foreach (GameObject item in lastoverList)
			{
				if (item != null && item.transform.parent != null && oldColorList.ContainsKey(item.transform.parent.name))
				{
					CHouse3D_Drag.setObjectColorWithChild(item, oldColorList[item.transform.parent.name]);
				}
                
            }
			lastoverList.Clear();
			oldColorList.Clear();
		}
        curHitObj = null;
        Ray ray = ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera3D);

        RaycastHit[] hits = Physics.RaycastAll(ray, 100);
        RaycastHit chit;

        //拖拽到瑶线分区/拔档线分区
        if (Physics.Raycast(ray, out chit, 100) && chit.collider != null && chit.collider.CompareTag("yaoxianfenqu") && TypeManager.checkType(curDragProSort, chit.collider.tag, string.Empty))
        {
            moveDragOn3D_yaoxianfenqu(chit);
            return;
        }
        if (Physics.Raycast(ray, out chit, 100) && chit.collider != null && chit.collider.CompareTag("boDaXianFenQu") && TypeManager.checkType(curDragProSort, chit.collider.tag, string.Empty))
        {
            moveDragOn3D_boDaXianFenQu(chit, hits, ray);
            return;
        }
        //是否是编辑天花板是否被选中
        if (chit.collider != null && chit.collider.CompareTag("Furniture") && EditSculptureFurredCeiling.Instance.GetCurIsEditView() == true)
        {
            moveDragOn3D_FurnitureIsEditView(chit);
            return;
        }
        // 是否是柱子
        if ((chit.collider != null && (chit.collider.CompareTag("Furniture") && chit.collider.transform.parent != null && chit.collider.transform.parent.name == "zhuzi_M")))
        {
            if (curDragProSort == ProduceSortList.defaultWallDengID || curDragProSort == ProduceSortList.defaultZaoXinQiang 
                || curDragProSort == ProduceSortList.default3DWallParentID || curDragProSort == ProduceSortList.defaultTiJiaoXian
                || curDragProSort == ProduceSortList.defaultDingXian
                || curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID  || curDragProSort == ProduceSortList.defaultZhengQiang  || curDragProSort == ProduceSortList.defaultDingQi  || curDragProSort == ProduceSortList.defaultKouBan || curDragProSort == ProduceSortList.defaultYaoXian || curDragProSort == ProduceSortList.defaultGuaHuaID)
            {
                moveDragOn3D_ZhuZiMesh(chit);
                return;
            }

        }
        //区分梁类型
        if (chit.collider != null && chit.collider.CompareTag("Furniture"))
        {
            if (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID || curDragProSort == ProduceSortList.defaultDingQi || curDragProSort == ProduceSortList.defaultKouBan)
            {
                moveDragOn3D_QiangZhiQiangZhuanDingQi(chit, hits, ray);
                return;
            }
        }
        // 如果是默认生成的梁
        if (ShareMethods.currentProgramData.basicsProviderType == 2 && curDragProSort == ProduceSortList.defaultLiang  && ShareMethods.currentProgramData.ProviderType == 1)
        {
            moveDragOn3D_DefLiang(chit);
            return;
        }
        // 如果是默认生成的柱子
        if (ShareMethods.currentProgramData.basicsProviderType == 2 && curDragProSort == ProduceSortList.defaultZhuZi  && ShareMethods.currentProgramData.ProviderType == 1)
        {
            moveDragOn3D_DefZhuZi(chit);
            return;
        }
        //条件删除ProviderType==1,0.0.22，条件添加1替换最原始的门窗洞（0.0.42）
        if (chit.collider != null && ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1)
        {
            if (curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
            {
                moveDragOn3D_ReplaceDoorWinHole(chit, hits);
                return;
            }

        }
        moveDragOn3D_Other(chit, hits, ray);



    }

    #region moveDragOn3D_
    void moveDragOn3D_yaoxianfenqu(RaycastHit chit)
    {
        if (chit.transform.gameObject.layer != 15)
        {
		    GameObject curCollider = chit.transform.gameObject;
			oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
			CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
			lastover = curCollider;
            curHitObj = curCollider;
            curHitPoint = chit.point;

            if (curHitObj.GetComponent<FurnitureInfo3D>() != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))//浮法墙上的腰线 
            {
                if (curDragProSort != ProduceSortList.defaultQiangZhiID && curDragProSort != ProduceSortList.defaultQiangZhuanID)
                {
                    YaoXianDto curYaoxian = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;

                    GameObject wallObj = ShareMethods.GetProduct3DGObj(curYaoxian.WallGUID);
                    if (curYaoxian.WallMeshName.Contains("a"))
                    {
                        curHitObj = ShareMethods.GetSubGameObjectBySubName(wallObj.transform.GetChild(0).gameObject, "Furniture_XNT");
                    }

                }
            }
            else//普通3d墙上的腰线
            {
                if (curDragProSort != ProduceSortList.defaultQiangZhiID && curDragProSort != ProduceSortList.defaultQiangZhuanID)
                {
                    YaoXianDto curYaoxian = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    GameObject wallObj = ShareMethods.getWallObjectByGUID(curYaoxian.WallGUID);
                    if (curYaoxian.WallMeshName.Contains("a"))
                        curHitObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "wallmesh_a");
                    else
                        curHitObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "wallmesh_b");
                }

            }
        }
    }

    void moveDragOn3D_boDaXianFenQu(RaycastHit chit, RaycastHit[] hits, Ray ray)
    {
        //条件再去除“fudiao”字符串的判断，避免波打线选择后3D被罩住的异常0.0.29
        if (chit.transform.gameObject.layer != 15 )
        {
            string curColliderTag = chit.collider.tag.ToLower();

            GameObject curCollider = chit.transform.gameObject;
            if (TypeManager.checkType(curDragProSort, curColliderTag, string.Empty))
            {
                oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
                CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
                lastover = curCollider;
                curHitObj = curCollider;
                curHitPoint = chit.point;

                if (!ShareMethods.is3D && curCollider.GetComponent<FurnitureInfo3D>() != null && curCollider.GetComponent<FurnitureInfo3D>().boDaXianDto != null)
                {
                    string curBoBoDaXianRoom = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(
                        curCollider.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);

                    if (!string.IsNullOrEmpty(curBoBoDaXianRoom))
                    {
                        ShareMethods.currentClickRoomGUID = curBoBoDaXianRoom;
                    }
                }

            }
        }
        else
        {
            moveDragOn3D_Other(chit, hits, ray);
        }

    }

    void moveDragOn3D_FurnitureIsEditView(RaycastHit chit)
    {
        GameObject curCollider = chit.transform.gameObject;
        //添加小类型判断（0.15）
        if (!curCollider.name.ToLower().Contains("_xnt"))
        {
            oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
            CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
            if (!oldColorList.ContainsKey(curCollider.name))
            {
                oldColorList.Add(curCollider.name, oldColor);
            }
            lastover = curCollider;

            curHitObj = curCollider;
            curHitPoint = chit.point;
        }


    }

    void moveDragOn3D_ZhuZiMesh(RaycastHit chit)
    {
        FurnitureInfo3D curFurnitureInfo3D = chit.transform.gameObject.GetComponent<FurnitureInfo3D>();
        if (curFurnitureInfo3D != null && curFurnitureInfo3D.myProSort == ProduceSortList.defaultZhuZi)
        {
            GameObject curGroup = chit.transform.parent.gameObject;

            GameObject itemWall = curGroup.transform.GetChild(0).gameObject;
            oldColor = new Color(itemWall.GetComponent<Renderer>().material.color.r, itemWall.GetComponent<Renderer>().material.color.g, itemWall.GetComponent<Renderer>().material.color.b, itemWall.GetComponent<Renderer>().material.color.a);
            for (int i = 0; i < curGroup.transform.childCount; i++)
            {
                GameObject curChild = curGroup.transform.GetChild(i).gameObject;
                CHouse3D_Drag.setObjectColor(curChild, CHouse3D_Drag.overColor);
                lastoverList.Add(curChild);
                if (!oldColorList.ContainsKey(curGroup.name))
                {
                    oldColorList.Add(curGroup.name, oldColor);
                }
            }
            lastover = itemWall;

            curHitObj = itemWall;
            curHitPoint = chit.point;
        }
    }

    void moveDragOn3D_QiangZhiQiangZhuanDingQi(RaycastHit chit, RaycastHit[] hits, Ray ray)
    {
        FurnitureInfo3D curFurnitureInfo3D = chit.transform.gameObject.GetComponent<FurnitureInfo3D>();
        if (curFurnitureInfo3D != null && curFurnitureInfo3D.myProSort == ProduceSortList.defaultLiang)
        {

            GameObject curGroup = chit.transform.parent.gameObject;
            GameObject itemWall = curGroup.transform.GetChild(0).gameObject;

            string curColliderTag = itemWall.tag.ToLower();

            oldColor = new Color(itemWall.GetComponent<Renderer>().material.color.r, itemWall.GetComponent<Renderer>().material.color.g, itemWall.GetComponent<Renderer>().material.color.b, itemWall.GetComponent<Renderer>().material.color.a);
            for (int i = 0; i < curGroup.transform.childCount; i++)
            {
                GameObject curChild = curGroup.transform.GetChild(i).gameObject;
                CHouse3D_Drag.setObjectColor(curChild, CHouse3D_Drag.overColor);
                lastoverList.Add(curChild);
                if (!oldColorList.ContainsKey(curGroup.name))
                {
                    oldColorList.Add(curGroup.name, oldColor);
                }
            }
            lastover = itemWall;

            curHitObj = itemWall;
            curHitPoint = chit.point;
        }
        else
        {
            if (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID)
            {
                moveDragOn3D_Other(chit, hits, ray);
            }
        }
        
    }

    void moveDragOn3D_DefLiang(RaycastHit chit)
    {
        if (chit.collider != null && chit.collider.CompareTag("3DBeamTag"))
        {
            GameObject curParentGameObject = chit.transform.parent.gameObject;
            GameObject curCollider = chit.transform.gameObject;
            oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
            CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
            if (!oldColorList.ContainsKey(curParentGameObject.name))
            {
                oldColorList.Add(curParentGameObject.name, oldColor);
            }
            lastover = curCollider;
            curHitObj = curCollider;
            curHitPoint = chit.point;
        }
    }

    void moveDragOn3D_DefZhuZi(RaycastHit chit)
    {
        if (chit.collider != null && chit.collider.CompareTag("3DFloorMarkTag"))
        {
            RoomFloorMark curRoomFloorMark = chit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
            if (curRoomFloorMark != null && curRoomFloorMark.RoomFloorMarkType == RoomFloorMarkType.Pillar)
            {
                GameObject curParentGameObject = chit.transform.parent.gameObject;
                GameObject curCollider = chit.transform.gameObject;
                oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
                CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
                if (!oldColorList.ContainsKey(curParentGameObject.name))
                {
                    oldColorList.Add(curParentGameObject.name, oldColor);
                }
                lastover = curCollider;
                curHitObj = curCollider;
                curHitPoint = chit.point;
            }
        }
    }

    void moveDragOn3D_ReplaceDoorWinHole(RaycastHit chit, RaycastHit[] hits)
    {
        if (chit.collider.CompareTag("Wall"))//在窗口对象添加mesh碰撞体时会挡住门窗洞，增加判断（0.43）
        {
            foreach (RaycastHit item in hits)
            {
                if (item.collider.CompareTag("Furniture"))
                {
                    FurnitureInfo3D curFurnitureInfo3D = item.transform.gameObject.GetComponent<FurnitureInfo3D>();
                    if (curFurnitureInfo3D != null)
                    {
                        if (curFurnitureInfo3D.myProSort == ProduceSortList.defaultMenID || curFurnitureInfo3D.myProSort == ProduceSortList.defaultChuangID || curFurnitureInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || curFurnitureInfo3D.myProSort == ProduceSortList.defultYangTai || curFurnitureInfo3D.myProSort == ProduceSortList.defaultWallHole)
                        {
                            chit = item;
                            break;
                        }
                    }
                }
            }
        }

        bool isContains = false;
        FurnitureInfo3D curFurInfo = null;
        if (chit.collider.CompareTag("Furniture"))
        {
            curFurInfo = chit.transform.gameObject.GetComponent<FurnitureInfo3D>();
        }
        if (chit.collider != null && curDragProSort == ProduceSortList.defaultMenID)
        {
            if (chit.collider.CompareTag("3DDefaultDoorTag"))
            {
                isContains = true;
            }
            else if (curFurInfo != null && curFurInfo.myProSort == ProduceSortList.defaultMenID)
            {
                isContains = true;
            }
        }
        else if (chit.collider != null && (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai))
        {
            if (chit.collider.CompareTag("3DDefaultWinTag"))
            {
                isContains = true;
            }
            else if (curFurInfo != null && (curFurInfo.myProSort == ProduceSortList.defaultChuangID || curFurInfo.myProSort == ProduceSortList.defaultLuoDiChuangID || curFurInfo.myProSort == ProduceSortList.defultYangTai))
            {
                isContains = true;
            }
        }
        else if (chit.collider != null && (curDragProSort == ProduceSortList.defaultWallHole))
        {
            if (chit.collider.CompareTag("3DDefaultYaKouTag"))
            {
                isContains = true;
            }
            else if (curFurInfo != null && curFurInfo.myProSort == ProduceSortList.defaultWallHole)
            {
                isContains = true;
            }
        }

        if (isContains == true)
        {
            GameObject curParentGameObject = chit.transform.parent.gameObject;
            GameObject curCollider = chit.transform.gameObject;
            oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
            CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
            if (!oldColorList.ContainsKey(curParentGameObject.name))
            {
                oldColorList.Add(curParentGameObject.name, oldColor);
            }
            lastover = curCollider;
            curHitObj = curCollider;
            curHitPoint = chit.point;
        }
    }

    void moveDragOn3D_Other(RaycastHit chit, RaycastHit[] hits, Ray ray)
    {
		string shuSongTextAlert = MultilingualController.getMultilingualByKey("请拖动到地板上");
		if (hits.Length > 0)
		{
			bool isSetCelling = false;
			if (curDragProSort == ProduceSortList.defaultDiaoDing)
			{
				foreach (RaycastHit item in hits)
				{
					if (item.collider.CompareTag("CeilingPartitionFloor"))
					{
						isSetCelling = true;
						break;
					}
				}

			}

			bool isShanshuixiangxuan = false;

			// 检查是否是山水像悬
			if (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID || curDragProSort == ProduceSortList.defaultGuiZaoNiChanPin || curDragProSort == ProduceSortList.defaultGuiZaoNiSuCai)
			{
				isShanshuixiangxuan = moveDragOn3D_Other_isSGXfloor(chit, hits, ray);
			}

			if (isShanshuixiangxuan == true)
			{
				return;
			}

			List<RaycastHit> rcount = new List<RaycastHit>();
			if (Physics.Raycast(ray, out chit, 100))
			{
				rcount.Add(chit);
			}
			foreach (RaycastHit item in hits)
			{
				rcount.Add(item);
			}

			foreach (RaycastHit item in rcount)
			{
				if (item.transform.gameObject == null)
				{
					continue;
				}
				GameObject curCollider = item.transform.gameObject;
				string curColliderTag = curCollider.tag.ToLower();
				if (curCollider.layer == 15)
				{
					continue;
				}

				//条件gameObject.name改为item.collider.name,代表每一个面（0.0.32）
				if (curColliderTag == "wall" && (curCollider.name.ToLower().Contains("_a") || curCollider.name.ToLower().Contains("_b") == true) && item.collider.GetComponent<Renderer>().enabled == false)
				{
					continue;
				}

                //条件gameObject.name改为curColliderTag（0.0.32）
                //col.getname == wallmesh_a 可以吸附在墙面
                
                bool isFornitureType = false;
                if (curCollider.name == "Furniture_XNT")
				{
					FurnitureInfo3D curF3dInfo = curCollider.GetComponent<FurnitureInfo3D>();
					if (curF3dInfo != null && curF3dInfo.myType > 0)
					{//是一面墙
						isFornitureType = true;
					}
				}

				if (curColliderTag == "celling"
					|| curColliderTag == "floor"
					|| curColliderTag == "ceilingpartitionfloor"
					|| (curColliderTag == "wall" && (curCollider.name == "WallMesh_A" || curCollider.name == "WallMesh_B"))
                    || isFornitureType == true//【如果拖动的项目是气泡+，添加墙上的气泡】                  
                  )
				{
                    if(isFornitureType == true)
					{
						if (TypeManager.checkType(curDragProSort, "wall", string.Empty))
						{
							curColliderTag = "wall";
							curCollider = curCollider.transform.parent.parent.parent.gameObject;
                            //获取墙A墙B
                            RoomWallDto curRoomWall = ShareMethods.GetWallDataByGUID(curCollider.name);
                            RoomDto curClickRegionRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                            RoomPointDto curSPoint, curEPoint;
                            curSPoint = curEPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(curRoomWall, out curSPoint, out curEPoint);
                            string curMeshID = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(curClickRegionRoom, curRoomWall, curSPoint, curEPoint);
                            if (curMeshID == "B")
                            {
                                //墙的挂件也要获得mesh，不然列表会存在两个墙
                                curCollider = ShareMethods.GetSubGameObjectBySubName(curCollider, "WallMesh_B");
                            }
                            else
                            {
                                curCollider = ShareMethods.GetSubGameObjectBySubName(curCollider, "WallMesh_A");
                            }
							lastover = curCollider;
							curHitObj = curCollider;
							oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
                            moveDragOn3D_SetSingleWallBorderColor(curCollider);
                            CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
							curHitPoint = item.point;
                            break;
                        }
					}

					if (TypeManager.checkType(curDragProSort, curColliderTag, string.Empty))
					{
						if (curDragProSort == ProduceSortList.defaultTiJiaoXian || curDragProSort == ProduceSortList.defaultDingXian)
						{
							RoomDto curClickRegionRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
							SetCurrentRoomAllWallsColor(curClickRegionRoom);
							break;
						}

						if (curColliderTag == "wall")
						{
							RoomWallDto RRoomWallDto = ShareMethods.GetWallDataByGUID(curCollider.transform.parent.name);
							if (curCollider.name == "WallMesh_A" && !string.IsNullOrEmpty(RRoomWallDto.WallmeshARoomGuid) && RRoomWallDto.WallmeshARoomGuid == ShareMethods.currentClickRoomGUID.Split('_')[0])
							{
							}
							else if (curCollider.name == "WallMesh_B" && !string.IsNullOrEmpty(RRoomWallDto.WallmeshBRoomGuid) && RRoomWallDto.WallmeshBRoomGuid == ShareMethods.currentClickRoomGUID.Split('_')[0])
							{
							}
							else
							{
								return;
							}
						}
                        //当检测到天花板上接线盒时暂不添加防止影响地面工艺添加
                        if (isSetCelling == true && item.collider.CompareTag("Celling"))
                            continue;
                        shuSongTextAlert = MultilingualController.getMultilingualByKey("松手吧!");
						oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
                        moveDragOn3D_SetSingleWallBorderColor(curCollider);
                        CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
						lastover = curCollider;
						curHitObj = curCollider;
						curHitPoint = item.point;
						break;
					}
					else
					{
						if (curDragProSort == ProduceSortList.defaultGuiZaoNiChanPin
							&& (curColliderTag == "floor"))
						{
							RoomDto curClickRegionRoom = ShareMethods.GetRoomDtoDataByGUID(curCollider.name);
							SetCurrentRoomAllWallsColor(curClickRegionRoom);

							break;
						}

						if (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID)
						{
							if ((curColliderTag == "celling" || curColliderTag == "floor"))
							{
								RoomDto curClickRegionRoom = ShareMethods.GetRoomDtoDataByGUID(curCollider.name);
								SetCurrentRoomAllWallsColor(curClickRegionRoom);

								break;
							}
						}

						if (curDragProSort == ProduceSortList.defaultTiJiaoXian || curDragProSort == ProduceSortList.defaultDingXian)
						{
							if ((curColliderTag == "celling" || curColliderTag == "floor"))
							{
								RoomDto curClickRegionRoom = ShareMethods.GetRoomDtoDataByGUID(curCollider.name);
								SetCurrentRoomAllWallsColor(curClickRegionRoom);
								break;
							}
						}

						if (curDragProSort == ProduceSortList.defaultYaoXian)
						{
							if ((curColliderTag == "celling" || curColliderTag == "floor"))
							{
								RoomDto curClickRegionRoom = ShareMethods.GetRoomDtoDataByGUID(curCollider.name);
								SetCurrentRoomAllWallsColor(curClickRegionRoom);

								break;
							}
						}

						continue;
					}
				}
				else if (curColliderTag == "3ddefaultdoortag"
					|| curColliderTag == "3ddefaultwintag"
					|| curColliderTag == "3ddefaultyakoutag")
				{
					if (curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
					{

						bool isContains = false;
						if (chit.collider != null && chit.collider.CompareTag("3DDefaultDoorTag") && curDragProSort == ProduceSortList.defaultMenID)
						{
							isContains = true;
						}
						else if (chit.collider != null && chit.collider.CompareTag("3DDefaultWinTag"))
						{
							if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai)
							{
								isContains = true;
							}
						}
						else if (chit.collider != null && chit.collider.CompareTag("3DDefaultYaKouTag") && curDragProSort == ProduceSortList.defaultWallHole)
						{
							isContains = true;
						}
						if (isContains == true)
						{
							GameObject curParentGameObject = chit.transform.parent.gameObject;
							curCollider = chit.transform.gameObject;
							oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
							CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
							if (!oldColorList.ContainsKey(curParentGameObject.name))
							{
								oldColorList.Add(curParentGameObject.name, oldColor);
							}
							lastover = curCollider;
							curHitObj = curCollider;
							curHitPoint = chit.point;
							break;
						}
					}
				}

			}
		}
		if (ShareMethods.curIsYeZhuGuide == 1)
		{
			CSencesController.Instance.fnYeZhuGuideChangeDragAlert(shuSongTextAlert);
		}
    }

    void moveDragOn3D_SetSingleWallBorderColor(GameObject obj)
    {
        if (obj.name.ToLower() == "wallmesh_b")
        {
            List<GameObject> list = ShareMethods.GetSubGameObjectsBySubName(obj.transform.parent.gameObject, "WallMesh_B");
            obj = ShareMethods.GetSubGameObjectBySubName(obj, "WallMesh_B");
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    CHouse3D_Drag.setObjectColor(item, CHouse3D_Drag.overColor);
                    lastoverList.Add(item);
                    if (!oldColorList.ContainsKey(item.transform.parent.name))
                    {
                        oldColorList.Add(item.transform.parent.name, oldColor);
                    }
                }
            }
        }
        else if (obj.name.ToLower() == "wallmesh_a")
        {
            List<GameObject> list = ShareMethods.GetSubGameObjectsBySubName(obj.transform.parent.gameObject, "WallMesh_A");
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    CHouse3D_Drag.setObjectColor(item, CHouse3D_Drag.overColor);
                    lastoverList.Add(item);
                    if (!oldColorList.ContainsKey(item.transform.parent.name))
                    {
                        oldColorList.Add(item.transform.parent.name, oldColor);
                    }
                }
            }
        }
    }

    bool moveDragOn3D_Other_isSGXfloor(RaycastHit chit, RaycastHit[] hits, Ray ray)
    {
        bool isSGXfloor = false;
        foreach (RaycastHit item in hits)
        {
            if (item.collider.CompareTag("SGXFloor") == true && TypeManager.checkType(curDragProSort, item.collider.tag, string.Empty) && item.transform.gameObject.layer != 15)
            {
                GameObject curCollider = item.transform.gameObject;
                oldColor = new Color(curCollider.GetComponent<Renderer>().material.color.r, curCollider.GetComponent<Renderer>().material.color.g, curCollider.GetComponent<Renderer>().material.color.b, curCollider.GetComponent<Renderer>().material.color.a);
                CHouse3D_Drag.setObjectColor(curCollider, CHouse3D_Drag.overColor);
                lastover = curCollider;
                curHitObj = curCollider;
                curHitPoint = item.point;
                isSGXfloor = true;
                break;
            }
        }


        return isSGXfloor;
    }

    void SetCurrentRoomAllWallsColor(RoomDto room)
    {
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }
            GameObject wall = ShareMethods.getWallObjectByGUID(item.gUID);
            if (wall == null)
            {
                continue;
            }
            if (room == null || (item.WallmeshARoomGuid != room.gUID && item.WallmeshBRoomGuid != room.gUID))
            {
                continue;
            }
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                GameObject gConA = ShareMethods.GetSubGameObjectBySubName(wall, "WallMesh_A");
                Color curColorA = new Color(gConA.GetComponent<Renderer>().material.color.r, gConA.GetComponent<Renderer>().material.color.g, gConA.GetComponent<Renderer>().material.color.b, gConA.GetComponent<Renderer>().material.color.a);
                CHouse3D_Drag.setObjectColor(gConA, CHouse3D_Drag.overColor);
                lastoverList.Add(gConA);
                if (!oldColorList.ContainsKey(gConA.transform.parent.name))
                {
                    oldColorList.Add(gConA.transform.parent.name, curColorA);
                }
            }
            else
            {
                List<GameObject> curWall_A = ShareMethods.GetSubGameObjectsBySubName(wall, "WallMesh_A");
                List<GameObject> curWall_B = ShareMethods.GetSubGameObjectsBySubName(wall, "WallMesh_B");
                if (!string.IsNullOrEmpty(item.WallmeshARoomGuid) && item.WallmeshARoomGuid == room.gUID)
                {
                    if (curWall_A.Count > 0)
                    {
                        foreach (var child in curWall_A)
                        {
                            if (child != null && child.GetComponent<Renderer>() != null)
                            {
                                Color curColor = new Color(child.GetComponent<Renderer>().material.color.r, child.GetComponent<Renderer>().material.color.g, child.GetComponent<Renderer>().material.color.b, child.GetComponent<Renderer>().material.color.a);
                                CHouse3D_Drag.setObjectColor(child, CHouse3D_Drag.overColor);
                                lastoverList.Add(child);
                                if (child.transform.parent!=null && !oldColorList.ContainsKey(child.transform.parent.name))
                                {
                                    oldColorList.Add(child.transform.parent.name, curColor);
                                }
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(item.WallmeshBRoomGuid) && item.WallmeshBRoomGuid == room.gUID)
                {
                    if (curWall_B.Count > 0)
                    {
                        foreach (var child in curWall_B)
                        {
                            if (child != null && child.GetComponent<Renderer>() != null)
                            {
                                Color curColor = new Color(child.GetComponent<Renderer>().material.color.r, child.GetComponent<Renderer>().material.color.g, child.GetComponent<Renderer>().material.color.b, child.GetComponent<Renderer>().material.color.a);
                                CHouse3D_Drag.setObjectColor(child, CHouse3D_Drag.overColor);
                                lastoverList.Add(child);
                                if (child.transform.parent!=null && !oldColorList.ContainsKey(child.transform.parent.name))
                                {
                                    oldColorList.Add(child.transform.parent.name, curColor);
                                }
                            }
                        }
                    }
                }

            }
        }
    }

    #endregion

    #region 快速复制二维界面
    public void QuickCopyShowroomDragUpDate(Vector2 pos)//快速复制选取房间更新
    {
        ShareMethods.shareMethods.isPauseUnity = true;
        RaycastHit chit;
        bool opreated = false;
        if (ShareMethods.is3D)
        {
            opreated = Physics.Raycast(ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera3D), out chit, 100);
          
        }
        else
        {
            opreated = Physics.Raycast(ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera2D), out chit, 10);
        }
        if (chit.collider == null)
        {
            return;
        }
        if (rayRoom != null)
        {
            //遍历墙重新设置颜色
            if (ShareMethods.is3D)
            {
                GameObject floor = null;
                GameObject ceil = null;
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(rayRoom, out floor, out ceil);
                if (ceil != null)
                    ceil.GetComponent<Renderer>().material.color = Color.white;
            }
            else
            {
                RoomDto cwalllist = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
                if (cwalllist != null)
                {
                    foreach (var nextwall in cwalllist.WallGUIDList)
                    {
                        RoomWallDto thiswall = ShareMethods.GetWallDataByGUID(nextwall);
                        if (thiswall != null)
                        {
                            GameObject gObj = ShareMethods.GetWallGObj(thiswall);
                            if (gObj != null)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                    gObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                else 
                                    gObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                if (DrawRoomScript.drawRoomScript.facsimileState)
                                {
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                        gObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                    else
                                        gObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                              
                            }
                        }
                    }
                }
            }
        }
        if (opreated){

            if (chit.collider.CompareTag("Floor"))
            {
                if (ShareMethods.is3D)
                {
                    chit.collider.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
                }
                else
                {
                    RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(chit.collider.name);
                    if (curRoom != null)
                    {
                        ShareMethods.currentClickRoomGUID = curRoom.gUID;
                        GameObject gFloor = ShareMethods.GetFloorGObj(curRoom.gUID);
                        DrawRoomScript.drawRoomScript.currentChooseRoom = gFloor;
                        //遍历墙重新设置颜色
                        foreach (var nextwall in curRoom.WallGUIDList)
                        {
                            RoomWallDto thiswall = ShareMethods.GetWallDataByGUID(nextwall);
                            if (thiswall != null)
                            {
                                GameObject gObj = ShareMethods.GetWallGObj(thiswall);
                                if (gObj != null)
                                {
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                        gObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
                                    else
                                        gObj.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
                                }
                            }
                        }
                    }
                }
                
                rayRoom = chit.collider.name;
            }


        }
  
    }

    public void QuickCopyShowroomDragEnd(Vector2 pos)
    {

        RaycastHit chit;
        bool opreated = false;
        if (ShareMethods.is3D)
        {
            opreated = Physics.Raycast(ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera3D), out chit, 100);
            Vector3 t = chit.point * ShareMethods.exceptNum;
            endPos = new Vector2(t.x,t.z);
        }
        else
        {
            opreated = Physics.Raycast(ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera2D), out chit, 10);

            endPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(chit.point);
        }

        if (opreated)
            {
                if (chit.collider.CompareTag("Floor"))
                {
                    CUserInterface.fnSetLoading("1");
                    ShareMethods.shareMethods.isPauseUnity = false;
                    rayRoom = chit.collider.name;
                    FastLoadShowRoom.current.setRoomAndPos(rayRoom, endPos);
                    CSencesController.Instance.fnCheckQuickCopyIsInRoom("false");
                    //遍历墙重新设置颜色
                    if (ShareMethods.is3D)
                    {
                        GameObject floor = null;
                        GameObject ceil = null;
                        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(rayRoom, out floor, out ceil);
                        if (ceil != null)
                            ceil.GetComponent<Renderer>().material.color = Color.white;
                    }
                    else
                    {
                        RoomDto cwalllist = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
                        if (cwalllist != null)
                        {
                            ShareMethods.currentClickRoomGUID = cwalllist.gUID;
                            //解决问题：选取房间时添加了地面边线
                            GameObject gFloor = ShareMethods.GetFloorGObj(cwalllist.gUID);
                            DrawRoomScript.drawRoomScript.currentChooseRoom = gFloor;
                            foreach (var nextwall in cwalllist.WallGUIDList)
                            {
                                RoomWallDto thiswall = ShareMethods.GetWallDataByGUID(nextwall);
                                if (thiswall != null)
                                {
                                    GameObject gObj = ShareMethods.GetWallGObj(thiswall);
                                    if (gObj != null)
                                    {
                                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                            gObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                        else
                                            gObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                        if (DrawRoomScript.drawRoomScript.facsimileState)
                                        {
                                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                                gObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                            else
                                                gObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                        }

                                    }
                                }
                            }
                        }
                    }
                    rayRoom = null;
                }
                else
                {
                    CSencesController.Instance.fnCheckQuickCopyIsInRoom("true");
                }
            }
        else
        {
            CSencesController.Instance.fnCheckQuickCopyIsInRoom("true");
        }

  
    }

    #endregion

    #endregion
    #endregion
}
