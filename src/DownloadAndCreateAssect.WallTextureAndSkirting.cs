/*
 * Applies wall and ceiling textures and colours, builds TiJiaoXian and DingXian line objects on
 * wall sides and pillars, and creates dropped products with their undo entries. Most entry points
 * first report through fnDragProDontAdd whether a drop is accepted. They then write heights and
 * IDs into the wall, room or product DTOs before building the scene objects from them. Line
 * objects get textures through a shared pipeline: DownloadTiJiaoXianAndDingXianTex registers each
 * object in downLoadWallTextureGObjs under its texture URL, and DownLoadWallTextureCallBacks later
 * textures every object listed for that URL and clears the entry. Registration must come before
 * the callback, because the callback textures only listed objects; when a URL is already pending
 * and its texture sits in textureAssetDic, it is applied at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using UnityEngine.Networking;
using System.Collections;
using Matrix4x4 = UnityEngine.Matrix4x4;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Mathf = UnityEngine.Mathf;
using LitJson;


//设置纹理渲染方式
public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// Applies one wall texture to the "MaskBorder" child of each live door, window and hole on the
    /// wall, sizing all of them with the same texture dimensions and height limit so every opening
    /// on that side matches. Nothing happens unless the texture is set and the wall has at least
    /// one door entry, even if it has windows or holes.
    /// </summary>
    public void changeWallDoorWinHoleBorderWallTex(RoomWallDto roomwall, Texture2D texture, float houseHeight, bool isOld, Products proLocal)
    {
        if (roomwall != null && texture != null && roomwall.WallDoorList != null && roomwall.WallDoorList.Count > 0)
        {
            // Side and size stay at "a" and 600 by 600 when neither side's texture belongs to the
            // currently clicked room; side A is checked first, so when both match, A wins.
            string wallMeshName = "a";

            float xNum = 600;
            float yNum = 600;

            if (roomwall.WallMeshATex != null && roomwall.WallmeshARoomGuid == ShareMethods.currentClickRoomGUID)
            {

                if (!string.IsNullOrEmpty(roomwall.WallMeshATex.TexSize) && roomwall.WallMeshATex.TexSize.Split('_').Length >= 2)
                {
                    // TexSize holds width and height as "w_h", e.g. "800_400" gives 800 and 400,
                    // and extra parts are ignored. float.TryParse writes 0 on a failed part, so
                    // "x_400" leaves xNum at 0 rather than 600.
                    float.TryParse((roomwall.WallMeshATex.TexSize).Split('_')[0], out xNum);
                    float.TryParse((roomwall.WallMeshATex.TexSize).Split('_')[1], out yNum);
                }

                wallMeshName = "a";

            }
            else if (roomwall.WallMeshBTex != null && roomwall.WallmeshBRoomGuid == ShareMethods.currentClickRoomGUID)
            {
                if (!string.IsNullOrEmpty(roomwall.WallMeshBTex.TexSize) && roomwall.WallMeshBTex.TexSize.Split('_').Length >= 2)
                {
                    float.TryParse((roomwall.WallMeshBTex.TexSize).Split('_')[0], out xNum);
                    float.TryParse((roomwall.WallMeshBTex.TexSize).Split('_')[1], out yNum);
                }

                wallMeshName = "b";
            }

            // Starts from the clicked room's height and is lowered to the smallest MarginFloor,
            // divided by exceptNum and furnitureScale, among live YaoXian entries on this side; it
            // is never raised.
            float yaoXianHeight = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));
            if (roomwall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoXianData in roomwall.YaoXianList)
                {
                    if (yaoXianData.DeleteStatus == (int)DeleteState.Delete)
                    {
                        continue;
                    }

                    // WallMeshName is matched by substring, so any name containing the side letter
                    // counts for that side.
                    if (yaoXianData.WallMeshName.Contains(wallMeshName) && yaoXianHeight > (float)yaoXianData.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale)
                    {
                        yaoXianHeight = (float)yaoXianData.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }

                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 bbb 222"  , false);
            foreach (RoomWallDoorDto doorData in roomwall.WallDoorList)
            {
                if (doorData == null || doorData.DeleteStatus == (int)DeleteState.Delete)
                {
                    continue;
                }

                GameObject doorGObj = ShareMethods.GetWinAndDoor3DGObj(doorData.gUID, roomwall.gUID);
                if (doorGObj != null)
                {
                    GameObject borderObj = ShareMethods.GetSubGameObjectBySubName(doorGObj, "MaskBorder");
                    if (borderObj != null)
                    {
                        // The texture is assigned before Refresh3DWallMesh and the size refresh
                        // run, and both receive the same texture, house height and product.
                        borderObj.GetComponent<Renderer>().material.mainTexture = texture;
                        ShareMethods.Refresh3DWallMesh(borderObj, texture, houseHeight, isOld, proLocal);
                        ShareMethods.AccordingLengWidthRefreshMesh(borderObj, xNum, yNum, yaoXianHeight, 0, 0);
                    }
                }
            }

            // Windows and holes repeat the door steps; entries that are null, deleted, or have no
            // scene object or MaskBorder child are skipped.
            foreach (RoomWallWindowDto windowData in roomwall.WallWindowList)
            {
                if (windowData == null || windowData.DeleteStatus == (int)DeleteState.Delete)
                {
                    continue;
                }

                GameObject windowGobj = ShareMethods.GetWinAndDoor3DGObj(windowData.gUID, roomwall.gUID);
                if (windowGobj != null)
                {
                    GameObject borderObj = ShareMethods.GetSubGameObjectBySubName(windowGobj, "MaskBorder");
                    if (borderObj != null)
                    {
                        borderObj.GetComponent<Renderer>().material.mainTexture = texture;
                        ShareMethods.Refresh3DWallMesh(borderObj, texture, houseHeight, isOld, proLocal);
                        ShareMethods.AccordingLengWidthRefreshMesh(borderObj, xNum, yNum, yaoXianHeight,0 , 0);
                    }
                }
            }

            foreach (RoomWallHoleDto holeData in roomwall.WallHoleList)
            {
                if (holeData == null || holeData.DeleteStatus == (int)DeleteState.Delete)
                {
                    continue;
                }
                GameObject holeGObj = ShareMethods.GetWinAndDoor3DGObj(holeData.gUID, roomwall.gUID);
                if (holeGObj != null)
                {
                    GameObject borderObj = ShareMethods.GetSubGameObjectBySubName(holeGObj, "MaskBorder");
                    if (borderObj != null)
                    {
                        borderObj.GetComponent<Renderer>().material.mainTexture = texture;
                        ShareMethods.Refresh3DWallMesh(borderObj, texture, houseHeight, isOld, proLocal);
                        ShareMethods.AccordingLengWidthRefreshMesh(borderObj, xNum, yNum, yaoXianHeight, 0, 0);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Works out how many times a texture repeats on a wall: across, the wall length over the
    /// texture width; up, wallHeight over the texture height. Both outputs start at 1, and the
    /// length falls back to 1 when the wall has no begin point.
    /// </summary>
    public void ReturnCurrentWallScale(string wallName, int wallHeight, Texture2D cTex, string proID, out float xNum, out float yNum)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnCurrentWallScale  start", false);
        xNum = 1;
        yNum = 1;

        RoomWallDto tempWallData = ShareMethods.GetWallDataByGUID(wallName);
        RoomPointDto beginP = null;
        RoomPointDto endP = null;
        ShareMethods.GetWallBeginAndEndPoint(tempWallData, out beginP, out endP);
        float tempWidth = 1;
        if (beginP != null)
        {
            tempWidth = Vector2.Distance(new Vector2((float)beginP.x, (float)beginP.y), new Vector2((float)endP.x, (float)endP.y));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnCurrentWallScale  1", false);
        double curMatWidth = 0.0;
        double curMatHeight = 0.0;
        CSencesController.Instance.fnGetTextureWidthHeight(proID, out curMatWidth, out curMatHeight);
        int textureWidthSize = 1;
        int textureHeighSize = 1;
        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(cTex, (int)curMatWidth, (int)curMatHeight, wallHeight, out textureWidthSize, out textureHeighSize);
        // A zero size from the conversion becomes 700, so the divisions below never divide by
        // zero.
        if (textureWidthSize == 0)
        {
            textureWidthSize = 700;
        }
        if (textureHeighSize == 0)
        {
            textureHeighSize = 700;
        }

        // Only the length is multiplied by furnitureScale; wallHeight is divided as passed.
        // Example: wallHeight 2800 over a texture height of 700 gives yNum 4.
        xNum = tempWidth * ShareMethods.furnitureScale / textureWidthSize;
        yNum = (float)wallHeight / textureHeighSize;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnCurrentWallScale  end", false);
    }


    //给墙面添加颜色属性
    public void ChangeWallTextureColor(GameObject obj, Products proLocal)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeWallTextureColor  start", false);
        if (obj == null)
        {
            return;
        }


        // A null product leaves the wall untouched; otherwise the product Name is handed to
        // setWallDefMat.
        if (proLocal != null)
        {
            CHouse3D.cHouse3D.setWallDefMat(obj, proLocal.Name);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeWallTextureColor  end", false);
    }

    //吊顶纹理
    public void ModificationTianHuaBanData(Products proDto, GameObject curHitObj, bool checkAdd = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationTianHuaBanData  start", false);
        // With checkAdd, the drop is rejected through fnDragProDontAdd(true) unless the hit
        // object's name contains "Ceil". Callers passing false skip this check and must supply a
        // ceiling object themselves.
        if (checkAdd)
        {
            if (curHitObj == null || !curHitObj.name.Contains("Ceil"))
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationTianHuaBanData begin", false);

        // The room key is the first underscore part of the hit name plus "_Ceil"; e.g. a hit named
        // "R7_Ceil_2" looks up "R7_Ceil".
        RoomDto tempDto = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name.Split('_')[0] + "_Ceil");

        // The undo entry is inserted before any field of the room is changed below.
        CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.AddTianHuaBan, null, tempDto, null, null, null, null, null, null);

        // Product ID "0" is handled as a plain colour. The ceiling is recoloured, and the room's
        // ceiling texture record is created if absent, then given a new GUID, the product ID and
        // the colour string from Name. Other IDs change no ceiling data here.
        if (proDto.ID == "0")
        {
            ChangeCeilingTextureColor(curHitObj, proDto);
            tempDto.ceilingTextureID = proDto.ID;
            tempDto.ceilingTextureColor = proDto.Name;
            if (tempDto.CeilingTex == null)
            {
                tempDto.CeilingTex = new MyTextureDto();
            }
            tempDto.CeilingTex.GUID = Guid.NewGuid().ToString() ?? "";
            tempDto.CeilingTex.ProductID = proDto.ID;
            tempDto.CeilingTex.TexColor = proDto.Name;
        }

        List<HouseUsedCustomImage> ilist = ShareMethods.currentProgramData.HouseUsedCustomImage;
        // Custom images tied to the ceiling texture GUID are marked deleted, except centred
        // (JuZhong) ones. A ceiling without a texture record has none to mark.
        foreach (var data in ilist)
        {
            if (data != null && data.State != (int)DeleteState.Delete && data.ShowType != CustomImageType.JuZhong)
            {
                if (tempDto.CeilingTex != null && data.WallGUID == tempDto.CeilingTex.GUID)
                {
                    data.State = (int)DeleteState.Delete;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationTianHuaBanData  end", false);
    }

    /// <summary>
    /// Replaces the renderer's material with a fresh Diffuse material and colours it from the
    /// product Name, read as "r_g_b" floats, e.g. "0.9_0.85_0.8" gives Color(0.9, 0.85, 0.8). The
    /// main texture is cleared so only the colour shows. Name needs at least three numeric parts,
    /// since float.Parse throws on anything else.
    /// </summary>
    public void ChangeCeilingTextureColor(GameObject obj, Products proLocal)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingTextureColor", false);
        if (obj == null)
        {
            return;
        }
        if (proLocal != null)
        {
            obj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            string[] colorsList = proLocal.Name.Split('_');
            obj.GetComponent<Renderer>().material.mainTexture = null;

            obj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorsList[0]), float.Parse(colorsList[1]), float.Parse(colorsList[2]));
        }
    }

    /// <summary>
    /// Routes a TiJiaoXian or DingXian drop. A hit under a "zhuzi_M" parent goes to the pillar
    /// path; otherwise each object in lastoverList gets its own line, or only the hit object does
    /// when that list is empty.
    /// </summary>
    private void CreateTiJiaoXianAndDingXianAllOrSingle(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateTiJiaoXianAndDingXianAllOrSingle count = " + DragProductToU3D.dragProductToU3D.lastoverList.Count.ToString(), false);

        if (curHitObj != null && curHitObj.transform.parent != null && curHitObj.transform.parent.name.Contains("zhuzi_M"))
        {
            CreateTiJiaoXianAndDingXianDataToZhuZi(proDto, is3D, curHitObj, curHitPoint);
            return;
        }

        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            List<string> nameList = new List<string>();
            foreach (var obj in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                if (obj == null || obj.transform.parent == null)
                {
                    continue;
                }
                // Keys join object and parent names, so objects sharing a name under different
                // parents stay distinct, while the same object listed twice gets only one call.
                string name = obj.name + obj.transform.parent.name;

                if (!nameList.Contains(name))
                {
                    nameList.Add(name);
                    CreateTiJiaoXianAndDingXianData(proDto, is3D, obj, curHitPoint, true);
                }
            }
        }
        else
        {
            CreateTiJiaoXianAndDingXianData(proDto, is3D, curHitObj, curHitPoint, true);
        }
    }

    /// <summary>
    /// Attaches a TiJiaoXian or DingXian to the pillar product named by the hit object's
    /// grandparent. A positive stored height is reused, otherwise 10 is used, and the ID and height
    /// are written back before the object is built under the hit's parent. Products of other sorts
    /// pass the checks but build nothing.
    /// </summary>
    private void CreateTiJiaoXianAndDingXianDataToZhuZi(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianDataToZhuZi", false);
        if (curHitObj == null || curHitObj.transform.parent == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }

        RoomProductDto tempSelectProSize = ShareMethods.GetProductDataByGUID(curHitObj.transform.parent.parent.name);
        if (tempSelectProSize == null || proDto == null)
        {
            return;
        }

        int baseX = 10;

        string parentName = tempSelectProSize.gUID;
        if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
        {
            if (tempSelectProSize.zhuZiTiJiaoXianHeight > 0)
            {
                baseX = tempSelectProSize.zhuZiTiJiaoXianHeight;
            }
            tempSelectProSize.zhuZiTiJiaoXianID = proDto.ID;
            tempSelectProSize.zhuZiTiJiaoXianHeight = baseX;
            // The object is named from the pillar GUID plus "_TiJiaoXian"; the DingXian branch
            // below uses "_DingXian".
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(tempSelectProSize, parentName + "_TiJiaoXian", curHitObj.transform.parent.gameObject, proDto, baseX, true);

        }
        else if (proDto.proSort == ProduceSortList.defaultDingXian)
        {
            if (tempSelectProSize.zhuZiDingXianHeight > 0)
            {
                baseX = tempSelectProSize.zhuZiDingXianHeight;
            }
            tempSelectProSize.zhuZiDingXianID = proDto.ID;
            tempSelectProSize.zhuZiDingXianHeight = baseX;
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(tempSelectProSize, parentName + "_DingXian", curHitObj.transform.parent.gameObject, proDto, baseX, true);
        }

    }

    /// <summary>
    /// Builds one TiJiaoXian or DingXian line for one side of a wall. The wall comes from the hit
    /// object's parent name and the room from GetWallMeshInRoom. Any earlier object with the same
    /// name is removed first, the height is taken from the room, and the side's ID and height are
    /// stored on the wall. Returns the new object, or null when a lookup fails or the product is
    /// neither sort; the texture download starts only when isDownloadTex is true.
    /// </summary>
    public GameObject CreateTiJiaoXianAndDingXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool isDownloadTex = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianData start", false);
        if (curHitObj == null || curHitObj.transform.parent == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return null;
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }

        RoomWallDto tempWallData = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
        if (tempWallData == null || proDto == null)
        {
            return null;
        }

        RoomDto tempRoomData = ShareMethods.GetWallMeshInRoom(tempWallData, curHitObj);
        if (tempRoomData == null)
        {
            return null;
        }

        GameObject createGObj = null;
        string parentWallName = null;
        // The side is read from "_a" or "_b" in the lowercased hit name, with "_a" checked first.
        // When neither appears, parentWallName stays null and the names below consist of the
        // suffix alone.
        if (curHitObj.name.ToLower().Contains("_a"))
        {
            parentWallName = tempWallData.gUID + "_a";

        }
        else if (curHitObj.name.ToLower().Contains("_b"))
        {
            parentWallName = tempWallData.gUID + "_b";
        }

        if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
        {
            string name = parentWallName + "_TiJiaoXian";
            // Hits on "panding" objects get a separate line per segment: a hit named
            // "W_a_panding_3" yields "<wall GUID>_a_TiJiaoXian_3", so lines on different pieces do
            // not replace each other.
            if (curHitObj.name.ToLower().Contains("panding"))
            {
                string[] tempStr = curHitObj.name.Split('_');
                name = parentWallName + "_TiJiaoXian_" + tempStr[tempStr.Length - 1];
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianData 1", false);
            for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
            {
                if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                {
                    continue;
                }
                GameObject tempObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                if (tempObj != null)
                {
                    // Names compare case-insensitively, and only the first match is removed.
                    // DestroyImmediate removes it now rather than at frame end, so it is gone
                    // before the replacement of the same name is created below.
                    if (tempObj.name.ToLower() == name.ToLower())
                    {
                        DestroyImmediate(tempObj);
                        break;
                    }
                }
            }
        }
        else if (proDto.proSort == ProduceSortList.defaultDingXian)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianData 2", false);
            string name = parentWallName + "_DingXian";
            if (curHitObj.name.ToLower().Contains("panding"))
            {
                string[] tempStr = curHitObj.name.Split('_');
                name = parentWallName + "_DingXian_" + tempStr[tempStr.Length - 1];
            }

            for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
            {
                if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                {
                    continue;
                }

                GameObject tempObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                if (tempObj != null)
                {
                    if (tempObj.name.ToLower() == name.ToLower())
                    {
                        DestroyImmediate(tempObj);
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianData 3", false);
        // The height is shared per room: a positive room value is reused, and a room without one
        // is given 10, so later sides in that room start from it.
        if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
        {
            int baseX = 10;
            if (tempRoomData.tiJiaoXianHeight > 0)
            {
                baseX = tempRoomData.tiJiaoXianHeight;
            }
            else
            {
                tempRoomData.tiJiaoXianHeight = baseX;
            }

            // Only the hit side's ID and height change; the other side keeps its own line.
            if (curHitObj.name.ToLower().Contains("_a"))
            {
                tempWallData.WallMeshATiJiaoXianID = proDto.ID;
                tempWallData.WallMeshATiJiaoXianHeight = baseX;
            }
            else if (curHitObj.name.ToLower().Contains("_b"))
            {
                tempWallData.WallMeshBTiJiaoXianID = proDto.ID;
                tempWallData.WallMeshBTiJiaoXianHeight = baseX;
            }

            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(tempWallData, parentWallName, curHitObj, proDto, baseX, out createGObj,
                true);
        }
        else if (proDto.proSort == ProduceSortList.defaultDingXian)
        {
            int baseX = 10;
            if (tempRoomData.dingXianheight > 0)
            {
                baseX = tempRoomData.dingXianheight;
            }
            else
            {
                tempRoomData.dingXianheight = baseX;
            }

            if (curHitObj.name.ToLower().Contains("_a"))
            {
                tempWallData.WallMeshADingXianID = proDto.ID;
                tempWallData.WallMeshADingXianHeight = baseX;
            }
            else if (curHitObj.name.ToLower().Contains("_b"))
            {
                tempWallData.WallMeshBDingXianID = proDto.ID;
                tempWallData.WallMeshBDingXianHeight = baseX;
            }
            CHouse3D_DragObject.current.CreateDingXianGObj(tempWallData, parentWallName, curHitObj, proDto, baseX, out createGObj,
                true);
        }

        // createGObj may be null here; the download step registers whatever it is given.
        if (isDownloadTex)
        {
            StartCoroutine(DownloadTiJiaoXianAndDingXianTex(proDto, createGObj));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianData end", false);
        return createGObj;
    }

    //墙角线下载完纹理的回调
    public void GetModelsEndDownloadTiJiaoXianOrDingXianTexture(Products proDto, GameObject _createGObj)
    {
        // The enumerator comes from the downloadAndCreateAssect instance but runs on this
        // component, so it follows this component's lifetime.
        StartCoroutine(downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _createGObj));
    }

    /// <summary>
    /// Hands the created object to the shared texture pipeline, keyed by FloorTexturedownloadURL.
    /// Everything before the yield runs at once inside StartCoroutine; the single yield only ends
    /// the coroutine a frame later. An empty URL leaves the object untextured.
    /// </summary>
    public IEnumerator DownloadTiJiaoXianAndDingXianTex(Products proDto, GameObject _createGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownloadTiJiaoXianAndDingXianTex start", false);
        if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL))
        {

            // Both branches register the object first, since the callback textures only objects
            // listed under the URL. When the URL is pending and its texture is cached, the
            // callback runs now and serves the whole list; otherwise a download is requested with
            // this object and product as context.
            if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, _createGObj);
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], _createGObj, proDto, proDto.FloorTexturedownloadURL);
                }
                else
                {
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, _createGObj, proDto);
                }
            }
            else
            {
                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, _createGObj);
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, _createGObj, proDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownloadTiJiaoXianAndDingXianTex end", false);
        yield return 0;
    }

    /// <summary>
    /// Adds an object to the list waiting on a URL, creating the list on first use. Duplicates are
    /// kept. Null or empty URLs are ignored, so their objects are never textured through this path.
    /// </summary>
    public void addDownloadWallTextureGobj(string downloadURL, GameObject gObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addDownloadWallTextureGobj start", false);

        if (!string.IsNullOrEmpty(downloadURL))
        {
            if (downLoadWallTextureGObjs.ContainsKey(downloadURL))
            {
                downLoadWallTextureGObjs[downloadURL].Add(gObj);
            }
            else
            {
                List<GameObject> tempList = new List<GameObject>();
                tempList.Add(gObj);
                downLoadWallTextureGObjs.Add(downloadURL, tempList);
            }
        }
    }

    /// <summary>
    /// Applies a finished texture to every object waiting on downloadURL, then drops each from the
    /// pending list. obj itself is only checked for null; the objects actually textured are the
    /// ones registered under the URL.
    /// </summary>
    public void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks start", false);
        // On failure, meaning a missing object or texture, every waitingLoadDic entry whose value
        // is this product's ID is finished through downloadAssetEnd with a null texture. Iterating
        // a copy keeps the loop valid if waitingLoadDic changes during those calls.
        if (obj == null || texture == null)
        {
            if (proLocal != null)
            {
                Dictionary<string, string> tempDTO = new Dictionary<string, string>(waitingLoadDic);
                foreach (string key in tempDTO.Keys)
                {
                    if (tempDTO[key] == proLocal.ID)
                    {
                        downloadAssetEnd(proLocal, null, true, key);
                    }
                }
                tempDTO = null;
                proLocal = null;
            }
            return;
        }


        if (downloadURL != null && downLoadWallTextureGObjs.ContainsKey(downloadURL))
        {
            List<GameObject> gObjs = downLoadWallTextureGObjs[downloadURL];
            if (gObjs != null)
            {
                // The loop walks a copy because each handled object is removed from gObjs inside
                // it. Null entries are skipped and stay in the list.
                foreach (var ogb in new List<GameObject>(gObjs))
                {
                    if (ogb != null)
                    {
                        if (texture != null)
                        {
                            if (ogb.GetComponent<Renderer>() != null && ogb.GetComponent<Renderer>().material != null)
                            {
                                ogb.GetComponent<Renderer>().material.mainTexture = texture;
                            }
                            // In 3D the product is marked DownloadComplete once per textured
                            // object.
                            if (ShareMethods.is3D)
                            {
                                if (proLocal != null)
                                {
                                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                                }
                            }
                        }

                        #region 腰线

                        if (proLocal != null)
                        {
                            if (proLocal.proSort == ProduceSortList.defaultYaoXian)
                            {
                                if (texture != null)
                                {
                                    int textureWidth = texture.width;
                                    int textureHeigth = texture.height;

                                    double curMatWidth = -10;
                                    double curMatHeight = -10;
                                    CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out curMatWidth, out curMatHeight);
                                    // xRate is the texture's aspect ratio divided by the
                                    // material's. For example, a 1024 by 512 texture (2.0) on a
                                    // 600 by 600 material (1.0) repeats twice across, while the
                                    // vertical scale stays 1.
                                    float xRate = ((float)textureWidth / (float)textureHeigth / ((float)curMatWidth / (float)curMatHeight));
                                    if (ogb.GetComponent<Renderer>() != null && ogb.GetComponent<Renderer>().material != null)
                                    {
                                        ogb.GetComponent<Renderer>().material.mainTextureScale = new Vector2(xRate, 1);
                                    }

                                }
                            }
                        }
                        #endregion
                        gObjs.Remove(ogb);
                    }
                }
            }
            // The URL entry is dropped once nothing waits on it, so the next request for that URL
            // starts a fresh list.
            if (gObjs == null || gObjs.Count == 0)
            {
                downLoadWallTextureGObjs.Remove(downloadURL);
            }

            // For a pending URL, BoDaXian products are marked complete once after the loop,
            // whether or not any object was handled.
            if (proLocal != null && proLocal.proSort == ProduceSortList.defaultBoDaXian && ShareMethods.is3D)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks end", false);
    }

    /// <summary>
    /// Rounds each component to two decimals using Math.Round's default to-even rule on midpoints,
    /// e.g. (1.234, 0.125, 2.0) becomes (1.23, 0.12, 2.0). Each float is widened to double first,
    /// so 1.005f, stored slightly below 1.005, rounds to 1.0.
    /// </summary>
    public static Vector3 AccurateDecimalSecond(Vector3 _vec)
    {
        return new Vector3((float)System.Math.Round(_vec.x, 2), (float)System.Math.Round(_vec.y, 2), (float)System.Math.Round(_vec.z, 2));
    }

    /// <summary>
    /// Same two-decimal rounding for the two components of a Vector2.
    /// </summary>
    public static Vector2 AccurateDecimalSecond(Vector2 _vec)
    {
        return new Vector2((float)System.Math.Round(_vec.x, 2), (float)System.Math.Round(_vec.y, 2));
    }

    /// <summary>
    /// Same rounding for a single float, e.g. 3.14159 becomes 3.14.
    /// </summary>
    public static float AccurateDecimalSecond(float _vec)
    {
        return (float)System.Math.Round(_vec, 2);
    }

    /// <summary>
    /// Handles a drop of an ordinary product: checks the hit, builds the RoomProductDto for the
    /// clicked room, starts the 3D or 2D loading box and records an undo step.
    /// fnDragProDontAdd(true) marks a rejected drop, and false is sent once the checks pass.
    /// </summary>
    private void CreateProductData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductData start", false);
        //防止用BUG方式添加产品
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        // Liang and ZhuZi products may land only on an object tagged 3DFloorMarkTag when
        // ProviderVersion and basicsProviderType are both 2; with other settings they are accepted
        // on any hit.
        if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
        {
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                if (ShareMethods.currentProgramData.basicsProviderType == 2)
                {
                    if (!curHitObj.CompareTag("3DFloorMarkTag"))
                    {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                }
            }
        }
        CSencesController.Instance.fnDragProDontAdd(false);

        RoomDto tempRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        ShareMethods.shareMethods.AddLogStrMessage("CreateProductData begin", false);
        #region 创建数据结构
        // The data record is created before any scene object, so the loading box and undo entry
        // below both refer to it.
        RoomProductDto proData = DragEndCreateData.createRoomProductData(proDto, is3D, curHitObj, curHitPoint, tempRoomDto);
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductData end", false);

        #region 创建物体

        if (is3D)
        {
            // A Liang dropped on a 3DBeamTag object, or a ZhuZi dropped on a 3DFloorMarkTag
            // object, destroys the hit's parent. Destroy takes effect at the end of the frame,
            // after the loading box coroutine has started.
            if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
            {
                Destroy(curHitObj.transform.parent.gameObject);
            }
            else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
            {
                Destroy(curHitObj.transform.parent.gameObject);
            }

            StartCoroutine(CreateProLoadingBox(proData, proDto));
        }
        else
        {
            CreateProLoadingBoxIn2D(proData, proDto);
        }
        #endregion

        // 3D and 2D keep separate undo histories with different call shapes; the 3D entry also
        // carries the room, while the 2D entry carries only proData.
        if (is3D)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFurniture, tempRoomDto, null, proData, "");
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, proData, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductData end ", false);
    }
    /// <summary>
    /// Lets other code start the loading box coroutine on this component for product data it has
    /// already built.
    /// </summary>
    public void GroupCreateProLoadingBox(RoomProductDto _proData, Products proDto)
    {
        StartCoroutine(CreateProLoadingBox(_proData, proDto));
    }
}
