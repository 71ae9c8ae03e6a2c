/*
 * Loads textures for wall meshes and for furniture built from several box faces, and keeps
 * placeholder loading boxes and waiting entries in step with the downloads. Before a texture
 * arrives, a loading box is created and its GUID is registered in _3DLoadingBoxDic, loadingBoxs
 * and waitingLoadDic, which maps a GUID to the product ID it waits for. A download is started, or
 * an existing one or cached texture in textureAssetDic is reused, with a callback that receives
 * the texture. The callbacks act only on keys whose waiting product ID still matches the delivered
 * product. They apply the texture and its UVs, then remove the box and the dictionary entries, so
 * registration must happen before any callback can run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;

public partial class DownloadAndCreateAssect:MonoBehaviour
{
    /// <summary>
    /// 生成地板产品的3D基础类型为墙的3D对象
    /// </summary>
    /// <param name="curHitObj"></param>
    /// <param name="proDto"></param>
    //柱子和梁的加载3D对象
    public IEnumerator CreateFurWallLoadingBox(GameObject curHitObj,Products proDto,RoomProductDto _furWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFurWallLoadingBox  start");
        // Yielding 0 inside a Unity coroutine waits one frame before the box is built, so the
        // caller's current frame finishes first.
        yield return 0;
        GameObject gaTest=null;
        Vector3 pos=new Vector3(0,0,0);
        // Without a product or a texture URL the coroutine only logs its start and end and creates
        // nothing.
        if(proDto!=null && proDto.FloorTexturedownloadURL!=null)
        {
            //盒子的位置
            pos = curHitObj.transform.position;
            //盒子的局部缩放
            float sx =1; float sz = 1; float sy = 0.05f;
            // The box keeps full size on x and z but is flattened to 0.05 on y; the rotation below
            // turns that thin axis.
            Vector3 scalling=new Vector3(sx,sy,sz);
            gaTest = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, pos, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation) as GameObject;
            gaTest.transform.localScale = scalling;
            Vector3 rotation=CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            // BoxCollider.size is in the object's local space, so the same vector is scaled again
            // by the transform.
            BoxCollider bCollider = gaTest.AddComponent<BoxCollider>();
            bCollider.size=scalling;
            //获取它的数据

            YaoXianDto yDto=ShareMethods.shareMethods.getYaoXianOnZhuZiDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID,_furWall);
            // The entry is tagged "yaoxian" only once per GUID, so a repeated call for the same
            // hit object keeps a single entry.
            if(!loadingBoxs.ContainsKey(yDto.GUID))
            {
                loadingBoxs.Add(yDto.GUID,"yaoxian");
            }
            // Only the x angle is forced to -90; the y and z angles copied from the prefab
            // rotation stay as they are.
            gaTest.transform.localEulerAngles=new Vector3(-90,gaTest.transform.localEulerAngles.y,gaTest.transform.localEulerAngles.z);
            // The box is named by the data GUID, and that name becomes the key in every
            // bookkeeping dictionary below.
            gaTest.name =yDto.GUID;
            //设置父节点
            if(curHitObj!=null)
            {
                // Assigning transform.parent keeps the world position, so the box stays at the hit
                // point while its local values are recalculated under the new parent.
                gaTest.transform.parent=curHitObj.transform;
            }
            //如果不存在的话就添加到字典
            if(!_3DLoadingBoxDic.ContainsKey(gaTest.name))
            {
                // The newest box always replaces an older one under the same key, so later cleanup
                // destroys the box that is currently visible.
                _3DLoadingBoxDic.Add(gaTest.name,gaTest);
            }else
            {
                _3DLoadingBoxDic.Remove(gaTest.name);
                _3DLoadingBoxDic.Add(gaTest.name,gaTest);
            }
            // Unlike the box dictionary, an existing waiting entry is not replaced, so the product
            // ID first registered for this GUID stays the one the callback must match.
            if(!waitingLoadDic.ContainsKey(gaTest.name))
            {
                waitingLoadDic.Add(gaTest.name,proDto.ID);
            }
            // A URL already in downLoadWallTextureGObjs has been requested before. The hit object
            // is only added to its list, and the texture is applied at once when it is already in
            // the shared cache.
            if(downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL,curHitObj);
                if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    //下载好了３Ｄ资源的时候　调用这里
                    setYaoXianFenQuTextureOnZhuZi(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL],curHitObj,proDto,proDto.FloorTexturedownloadURL);
                }
            }else
            {
                // First request for this URL: the object is registered before the download starts,
                // and setYaoXianFenQuTextureOnZhuZi receives the texture, curHitObj and proDto
                // when it completes.
                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL,curHitObj);
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL,0,null,0,null,0,new DownloadManage.DownLoadTextureCallBack(setYaoXianFenQuTextureOnZhuZi),curHitObj,proDto,0);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFurWallLoadingBox  end");
    }
    /// <summary>
    /// 石膏线分区的纹理
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="fenquObj"></param>
    /// <param name="proLocal"></param>
    /// <param name="downloadURL"></param>
    //石膏线加载ＵＲＬ
    public void setShiGaoXianFenQuTexture(Texture2D texture,GameObject fenquObj ,Products proLocal,string downloadURL)
    {
        // A null object or texture counts as a failed load. Every waiting entry for this product
        // is finished through downloadAssetEnd instead of applying a texture.
        if(fenquObj==null||texture==null)
        {
            if(proLocal!=null)
            {
                // The loop runs over a copy of waitingLoadDic, so entries removed while it runs do
                // not break enumeration.
                Dictionary<string,string> sDic=new Dictionary<string,string>(waitingLoadDic);
                foreach(var sKey in sDic.Keys)
                {
                    if(sDic[sKey]==proLocal.ID)
                    {
                        // Each GUID still waiting for this product ID is ended with a null object
                        // and the true flag, so no placeholder for a failed download remains
                        // pending.
                        downloadAssetEnd(proLocal,null,true,sKey);
                    }
                }
                sDic=null;
                proLocal=null;
            }
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setShiGaoXianFenQuTexture  start");
        if(texture!=null)
        {
            // The grandparent of the target object must be named by the product GUID, because that
            // name is the lookup key for its room data.
            RoomProductDto roomDto=ShareMethods.GetProductDataByGUID(fenquObj.transform.parent.parent.name);
            Dictionary<string,string> sDic=new Dictionary<string,string>(waitingLoadDic);
            foreach(var wKey in sDic.Keys)
            {
                // Only the entry whose key equals this product's GUID and that waits for the
                // delivered product ID is cleared. Entries for other objects sharing the same
                // texture stay pending.
                if(sDic[wKey]==proLocal.ID&&roomDto.gUID==wKey)
                {
                    _3DLoadingBoxDic.Destroy(wKey);
                    waitingLoadDic.Destroy(wKey);
                    loadingBoxs.Destroy(wKey);
                }
            }
            // A white, fully opaque color leaves the texture's own colors unchanged, since the
            // material color multiplies the texture.
            fenquObj.GetComponent<Renderer>().material.color=new Color(1,1,1,1);
            fenquObj.GetComponent<Renderer>().material.mainTexture=texture;
            // The mesh is refreshed with both the delivered product and tempProDto before the
            // stored UV settings are applied on top.
            ShareMethods.Refresh3DWallMeshSGX(fenquObj,texture,proLocal,this.tempProDto);
            //这里就给设置它的ＵＶ
            if(!string.IsNullOrEmpty(roomDto.ProductFloor.TexSize))
            {
                // Size and offset are applied only when stored strings exist, each passed with its
                // own prefix ("1_" for size, "0_" for offset). The angle below is always applied
                // with "2_".
                ShareMethods.SetUVMeshChange_Size(fenquObj,"1_"+roomDto.ProductFloor.TexSize);
            }
            if(!string.IsNullOrEmpty(roomDto.ProductFloor.TexOffset))
            {
                ShareMethods.SetUVMeshChange_Offset(fenquObj,"0_"+roomDto.ProductFloor.TexOffset);
            }
            ShareMethods.SetUVMeshChange_Angle(fenquObj,"2_"+roomDto.ProductFloor.TexAngle.ToString());
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setShiGaoXianFenQuTexture  end");
    }
    /// <summary>
    /// 柱子与梁的ＵＶ设置
    /// </summary>
    /// <param name="cRoomDto"></param>
    /// <param name="furObj"></param>
    public void setLiangOrZhuZiTexUV(RoomProductDto cRoomDto,GameObject furObj)
    {
        // The null check guards only the log line; the body below still reads cRoomDto, and any
        // exception there is caught and logged.
        if(cRoomDto!=null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setLiangOrZhuZiTexUV  start cRoomDt ="+cRoomDto.productID);
        }
        try
        {


            RoomDto roomTempDto=ShareMethods.GetRoomDtoDataByGUID(cRoomDto.RoomDtoGuid);
            // realSize is split on '_' into three parts, for example "2000_300_2800" gives pWidth
            // 2000, pHeight 300 and pLongtitude 2800.
            string[] pSizes=cRoomDto.realSize.Split('_');//临时的不准确的数据
            float pWidth=0;
            float pHeight=0;
            float pLongtitude=0;
            float sizeU=1;
            float sizeV=1;
            // The parent's y and z scale stretch the V repeat of beam faces, so a scaled beam
            // keeps the same texture density.
            float yScaling=furObj.transform.parent.localScale.y;
            float zScaling=furObj.transform.parent.localScale.z;
            // UVs are set only when the parent has a child named "Furniture_XNT" with a
            // FurnitureInfo3D. Its myProSort chooses between the beam and the pillar rules.
            GameObject gaxnt=ShareMethods.GetSubGameObjectBySubName(furObj.transform.parent.gameObject,"Furniture_XNT");
            if(gaxnt!=null)
            {
                FurnitureInfo3D fif=gaxnt.GetComponent<FurnitureInfo3D>();
                if(fif!=null)
                {
                    // The first two parts are parsed only when there are exactly three parts. The
                    // third part is parsed only after both succeed, and any value left unparsed
                    // stays 0.
                    if(pSizes.Length==3 && float.TryParse(pSizes[0],out pWidth) && float.TryParse(pSizes[1],out pHeight))
                    {
                        float.TryParse(pSizes[2],out pLongtitude);
                    }
                    // The current main texture is passed to the millimetre helper, so it must
                    // already be set on this face before this method runs.
                    Texture2D mTex=(Texture2D)furObj.GetComponent<Renderer>().material.mainTexture;
                    Products liangzhuTexPro=CSencesController.Instance.fnGetProducts(cRoomDto.liangZhuTexProID);
                    int texWidth=0;
                    int texHeight=0;
                    if(liangzhuTexPro==null)
                    {
                        // With no texture product, 0 and 0 go in as the stored size, and the room
                        // height times exceptNum and furnitureScale is passed as the height
                        // reference.
                        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(mTex,0,0,(int)(ShareMethods.returnRoomHeight(roomTempDto)*ShareMethods.exceptNum*ShareMethods.furnitureScale),out texWidth,out texHeight);
                    }else
                    {
                        double texWidth_d=0;
                        double texHeight_d=0;
                        CSencesController.Instance.fnGetTextureWidthHeight(liangzhuTexPro.ID,out texWidth_d,out texHeight_d);
                        // With a texture product, its stored width and height are truncated to int
                        // before conversion to millimetres.
                        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(mTex,((int)texWidth_d),((int)texHeight_d),(int)(ShareMethods.returnRoomHeight(roomTempDto)*ShareMethods.exceptNum*ShareMethods.furnitureScale),out texWidth,out texHeight);
                        // Products of sort defaultQiangZhuanID always use a fixed 600 by 300 size,
                        // whatever the conversion returned.
                        if(liangzhuTexPro.proSort==ProduceSortList.defaultQiangZhuanID)
                        {
                            texWidth=600;
                            texHeight=300;
                        }
                    }
                    // The computed size is stored on the room product data, so later readers of
                    // cRoomDto see the same tile size used here.
                    cRoomDto.liangZhuTexProTexWidth=texWidth;
                    cRoomDto.liangZhuTexProTexHeight=texHeight;
                    // Beam faces are tiled through the material's texture scale. Faces 01/02 and
                    // 03/04 repeat pWidth/texWidth times across, for example 2000/600 ≈ 3.33,
                    // while faces 05/06 get a scale of 0.
                    if(fif.myProSort==ProduceSortList.defaultLiang)
                    {
                        if(furObj.name.ToLower()=="furniture01"||furObj.name.ToLower()=="furniture02")
                        {
                            sizeU=pWidth/texWidth;
                            // V does not depend on the texture size; it is 0.2 times the parent's
                            // y scale here and 0.2 times the z scale for faces 03/04. Faces with
                            // other names keep the default scale of 1 by 1.
                            sizeV= 0.2f*yScaling;
                        }else if(furObj.name.ToLower()=="furniture03"||furObj.name.ToLower()=="furniture04")
                        {
                            sizeU=pWidth/texWidth;
                            sizeV= 0.2f*zScaling;
                        }else if(furObj.name.ToLower()=="furniture05"||furObj.name.ToLower()=="furniture06")
                        {
                            sizeU=0;
                            sizeV=0;
                        }
                        // Reading Renderer.material gives this renderer its own material instance,
                        // so the scale affects only this face.
                        furObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(sizeU,sizeV));
                    }else if(fif.myProSort==ProduceSortList.defaultZhuZi)
                    {
                        // Pillar faces are tiled by rewriting mesh UVs instead of the texture
                        // scale. The four entries follow the order (0,0),(0,1),(1,1),(1,0), so the
                        // face mesh is expected to have four vertices in that order.
                        Vector2[] uvs=new Vector2[4];
                        uvs[0]=new Vector2(0,0);
						uvs[1]=new Vector2(0,1);
						uvs[2]=new Vector2(1,1);
						uvs[3]=new Vector2(1,0);
                        // V spans pLongtitude/texHeight and U spans pWidth/texWidth or
                        // pHeight/texWidth. For example 2800/300 ≈ 9.33 along V and 400/600 ≈ 0.67
                        // along U.
                        float furScaleUV=pLongtitude/texHeight;
                        float sU=pWidth/texWidth;
                        float cU=pHeight/texWidth;
                        // UVs are rewritten only for texture products of sort defaultQiangZhiID or
                        // defaultQiangZhuanID, and both branches use the same mapping. Other sorts
                        // leave the mesh UVs as they were.
                        if(liangzhuTexPro.proSort==ProduceSortList.defaultQiangZhiID)
                        {
                            //这里需要改变已经映射的ＵＶ的值
                            if(furObj.name.ToLower()=="furniture01"||furObj.name.ToLower()=="furniture02")
                            {
                                uvs[0]=new Vector2(0,0);
                                uvs[1]=new Vector2(0,furScaleUV);
                                uvs[2]=new Vector2(sU,furScaleUV);
                                uvs[3]=new Vector2(sU,0);
                                // Reading MeshFilter.mesh gives this face its own mesh copy, so
                                // the new UVs do not change other objects that share the mesh
                                // asset.
                                furObj.GetComponent<MeshFilter>().mesh.uv=uvs;
                            }else if(furObj.name.ToLower()=="furniture03"||furObj.name.ToLower()=="furniture04")
                            {
                                uvs[0]=new Vector2(0,0);
                                uvs[1]=new Vector2(0,furScaleUV);
                                // Faces 03/04 use pHeight instead of pWidth across U, so each pair
                                // of opposite sides is tiled by its own edge length.
                                uvs[2]=new Vector2(cU,furScaleUV);
                                uvs[3]=new Vector2(cU,0);
                                furObj.GetComponent<MeshFilter>().mesh.uv=uvs;
                            }else if(furObj.name.ToLower()=="furniture05"||furObj.name.ToLower()=="furniture06")
                            {
                                sizeU=0;
                                sizeV=0;
                            }
                        }else if(liangzhuTexPro.proSort==ProduceSortList.defaultQiangZhuanID)
                        {
                            if(furObj.name.ToLower()=="furniture01"||furObj.name.ToLower()=="furniture02")
                            {
                                uvs[0]=new Vector2(0,0);
                                uvs[1]=new Vector2(0,furScaleUV);
                                uvs[2]=new Vector2(sU,furScaleUV);
                                uvs[3]=new Vector2(sU,0);
                                furObj.GetComponent<MeshFilter>().mesh.uv=uvs;
                            }else if(furObj.name.ToLower()=="furniture03"||furObj.name.ToLower()=="furniture04")
                            {
                                uvs[0]=new Vector2(0,0);
                                uvs[1]=new Vector2(0,furScaleUV);
                                uvs[2]=new Vector2(cU,furScaleUV);
                                uvs[3]=new Vector2(cU,0);
                                furObj.GetComponent<MeshFilter>().mesh.uv=uvs;
                            }else if(furObj.name.ToLower()=="furniture05"||furObj.name.ToLower()=="furniture06")
                            {
                                sizeU=0;
                                sizeV=0;
                            }
                        }
                    }
                }
            }
        }catch(Exception ex)
        {
            // Any exception in the UV work is only logged. The face keeps the texture already
            // assigned, and the end message below is still written.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setLiangOrZhuZiTexUV  ex.Message = "+ex.Message);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setLiangOrZhuZiTexUV  end");
    }
    //墙纸下载完了　下面的操作
    //刷墙纸的操作
    private void ModificationWallPaper(Products proLocal,RoomProductDto cRoomDto,string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  start");
        // With no product there is nothing to match against waiting entries, so nothing is cleaned
        // up.
        if(proLocal==null)
        {
            return ;
        }
        //获取房间的数据
        RoomDto roomDto=ShareMethods.GetRoomDtoDataByGUID(cRoomDto.RoomDtoGuid);
        // Keys containing "_LiangZhuTexture" belong to furniture textures; all other keys are
        // handled as wall meshes in the second branch.
        if(waitingGUID.Contains("_LiangZhuTexture"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  1");
            Texture2D texture=null;
            if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(proLocal.FloorTexturedownloadURL))
            {
                texture=ShareMethods.shareMethods.textureAssetDic[proLocal.FloorTexturedownloadURL];
            }
            // The copy of waitingLoadDic is checked so that only a key still waiting for this
            // exact product ID is updated. A download for a product no longer awaited leaves the
            // object untouched.
            Dictionary<string,string> sDic=new Dictionary<string,string>(waitingLoadDic);
            // If the texture is not in the shared cache, nothing is applied or removed in this
            // branch and the entries stay pending.
            if(texture!=null)
            {
                //将纹理拿出来设置上去
                string wKey=waitingGUID;
                if(sDic.ContainsKey(wKey)&&sDic[wKey]==proLocal.ID)
                {
                    //设置纹理
                    if(_3DLoadingBoxDic.ContainsKey(wKey))
                    {
                        GameObject parentGO=_3DLoadingBoxDic[wKey];
                        parentGO.AfterDownloaded();
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper _LiangZhuTexture = "+wKey);
                        //销毁掉盒子
                        if(parentGO!=null)
                        {
                            //这里就是设置梁
                            //先获得它的正方体，然后在映射纹理
                            GameObject gRoot=ShareMethods.GetProduct3DGObj(waitingGUID.Split('_')[0]);
                            if(gRoot!=null)//如果梁柱的对象不见了那么这里将不会执行的了
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  111 ");
                                GameObject g=gRoot.transform.GetChild(0).gameObject;
                                for(int i=0;i<g.transform.childCount;i++)
                                {
                                    GameObject curCube=g.transform.GetChild(i).gameObject;
                                    // Children whose name contains "_xnt" are skipped. Every other
                                    // face gets a light grey tint of 240/255, the texture, and its
                                    // UV layout from setLiangOrZhuZiTexUV.
                                    if(!curCube.name.ToLower().Contains("_xnt"))
                                    {
                                        curCube.GetComponent<Renderer>().material.color=new Color(240/255f,240/255f,240/255f);
                                        curCube.GetComponent<Renderer>().material.mainTexture=texture;
                                        setLiangOrZhuZiTexUV(cRoomDto,curCube);
                                    }
                                }
                            }
                            _3DLoadingBoxDic.Destroy(wKey);
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  222 ");
                        }
                        loadingBoxs.Destroy(wKey);
                    }

                    // Both the full key and its GUID prefix are removed from waitingLoadDic, so no
                    // waiting entry for this product object is left behind.
                    waitingLoadDic.Destroy(wKey);
                    waitingLoadDic.Destroy(wKey.Split('_')[0]);
                }
                // In 3D mode the product is reported as DownloadComplete once the texture is
                // found, even when no waiting key matched.
                if(ShareMethods.is3D&&proLocal!=null)
                {
                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID,SourcesLoadStatus.DownloadComplete);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  1 end");
        }else if(cRoomDto!=null)//这时一定是墙纸
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2");
            // cRoomDto.gUID has the form wallGUID_side: the first part finds the wall object and
            // the second part names its mesh.
            string wallGUID=cRoomDto.gUID.Split('_')[0];
            string hostMeshName="WallMesh_"+cRoomDto.gUID.Split(new char[]{'_'})[1];
            GameObject hostWallObj=ShareMethods.getWallObjectByGUID(wallGUID);
            //将纹理拿出来设置上去
            Texture2D texture=null;
            if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(proLocal.FloorTexturedownloadURL))
            {
                texture=ShareMethods.shareMethods.textureAssetDic[proLocal.FloorTexturedownloadURL];
            }
            Dictionary<string,string> sDic=new Dictionary<string,string>(waitingLoadDic);
            // The texture is applied only when it is cached and the wall object exists. Otherwise
            // the else branch below only clears the bookkeeping.
            if(texture!=null&&hostWallObj!=null)
            {
                string wKey=waitingGUID;
                //将纹理拿出来设置上去
                if(sDic.ContainsKey(wKey)&&sDic[wKey]==proLocal.ID)
                {
                    //设置纹理
                    if(_3DLoadingBoxDic.ContainsKey(wKey))
                    {
                        GameObject parentGO=_3DLoadingBoxDic[wKey];
                        parentGO.AfterDownloaded();
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper = "+wKey);
                        //销毁掉盒子
                        if(parentGO!=null)
                        {
                            if(parentGO.transform.parent!=null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 222");
                                // The loading box is a child of the wall mesh, so its parent is
                                // the mesh that receives the texture.
                                GameObject gWall=parentGO.transform.parent.gameObject;
                                Vector2 curVector=gWall.GetComponent<Renderer>().material.mainTextureScale;
                                // Unless isNewAndProgram is set, each custom image on this wall
                                // and mesh that is not already State 1 and not of type JuZhong is
                                // set to State 1 once the new texture is applied.
                                if(!isNewAndProgram)
                                {
                                    foreach (HouseUsedCustomImage hi in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                                        if (hi != null && hi.State != 1 && hi.ShowType != CustomImageType.JuZhong && hi.WallGUID == gWall.transform.parent.name && hi.WallMeshName == gWall.name) {
                                            hi.State = 1;
                                        }
                                    }
                                }
                                gWall.GetComponent<Renderer>().material.mainTexture=texture;
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 333");
                                //墙壁  墙体
                                RoomWallDto wallDto=ShareMethods.GetWallDataByGUID(gWall.transform.parent.name);
                                // wallUVY starts at the room height and can only decrease in the
                                // loop below.
                                float wallUVY=ShareMethods.returnRoomHeight(roomDto);
                                // Meshes whose name contains "_panding" skip the side status, the
                                // shared texture and the height limits.
                                if(wallDto!=null && !gWall.name.ToLower().Contains("_panding"))
                                {
                                    // The test runs on the lowercased name, so "WallMesh_A"
                                    // matches "_a". Marking the side created lets the opposite
                                    // side know whether it still needs its texture.
                                    if(gWall.name.ToLower().Contains("_a"))
                                    {
                                        wallDto.CreateStatus_MeshA=1;
                                        //看看对面的纹理是不是一致的（针对３３４的地图需要解决的问题）
                                        if(wallDto.CreateStatus_MeshB==0&&wallDto.WallmeshBTextureID==wallDto.WallmeshATextureID)
                                        {
                                            GameObject compositeWallB=ShareMethods.GetSubGameObjectBySubName(gWall.transform.parent.gameObject,"WallMesh_B");
                                            if(compositeWallB!=null&&compositeWallB.GetComponent<Renderer>()!=null)
                                            {
                                                compositeWallB.GetComponent<Renderer>().material.mainTexture=texture;//对面是一样
                                            }
                                            wallDto.CreateStatus_MeshB=1;
                                        }
                                    }else
                                    {
                                        wallDto.CreateStatus_MeshB=1;
                                        //看看对面的纹理是不是一致的（针对３３４的地图需要解决的问题）
                                        if(wallDto.CreateStatus_MeshA==0&&wallDto.WallmeshBTextureID==wallDto.WallmeshATextureID)
                                        {
                                            GameObject compositeWallA=ShareMethods.GetSubGameObjectBySubName(gWall.transform.parent.gameObject,"WallMesh_A");
                                            if(compositeWallA!=null&&compositeWallA.GetComponent<Renderer>()!=null)
                                            {
                                                compositeWallA.GetComponent<Renderer>().material.mainTexture=texture;
                                            }
                                            wallDto.CreateStatus_MeshA=1;
                                        }
                                    }
                                    // Every entry in YaoXianList not marked deleted, and on this
                                    // mesh (the second '_' part of the mesh name compared
                                    // case-insensitively), limits wallUVY. For example, a room
                                    // height of 2.8 and a converted MarginFloor of 2.4 give
                                    // wallUVY 2.4.
                                    foreach (YaoXianDto yDto in wallDto.YaoXianList)
                                    {
                                        if(yDto.DeleteStatus!=1)
                                        {
                                            if (gWall.name.Split('_')[1].ToLower()==yDto.WallMeshName.ToLower() && yDto.MarginFloor/ShareMethods.exceptNum/ShareMethods.furnitureScale<wallUVY)
                                            {
                                                wallUVY=(float)yDto.MarginFloor/ShareMethods.exceptNum/ShareMethods.furnitureScale;
                                            }
                                        }
                                    }
                                }
                                //门边条贴图设置
                                changeWallDoorWinHoleBorderWallTex(wallDto,texture,wallUVY,isNewAndProgram,proLocal);
                                // The door and window border textures and the wall mesh are
                                // refreshed with the limited height before the stored UV settings
                                // are applied.
                                ShareMethods.Refresh3DWallMesh(gWall,texture,wallUVY,isNewAndProgram,proLocal);
                                //根据数据重新赋值ＵＶ
                                //判断是否为ｂ墙
                                if (wallDto != null && !gWall.name.ToLower().Contains("_panding")) {
                                    //记录原先renderQuene的值
                                    int oldRQ=1;
                                    if(gWall!=null&&gWall.GetComponent<Renderer>()!=null&&gWall.GetComponent<Renderer>().material!=null)
                                    {
                                        // The render queue is saved before the UV calls and
                                        // written back after them. The wall keeps its draw order
                                        // whatever those calls do to the material.
                                        oldRQ=gWall.GetComponent<Renderer>().material.renderQueue;
                                    }
                                    //设置ＵＶ
                                    if(gWall.name.ToLower().Contains("_a"))
                                    {
                                        // Each side uses its own stored texture settings
                                        // (WallMeshATex or WallMeshBTex). Size and offset need
                                        // stored strings, while the angle is always applied.
                                        if(wallDto.WallMeshATex!=null)
                                        {
                                            if(!string.IsNullOrEmpty(wallDto.WallMeshATex.TexSize))
                                            {
                                                ShareMethods.SetUVMeshChange_Size(gWall,"1_"+wallDto.WallMeshATex.TexSize);
                                            }
                                            if(!string.IsNullOrEmpty(wallDto.WallMeshATex.TexOffset))
                                            {
                                                ShareMethods.SetUVMeshChange_Offset(gWall,"0_"+wallDto.WallMeshATex.TexOffset);
                                            }
                                            ShareMethods.SetUVMeshChange_Angle(gWall,"2_"+wallDto.WallMeshATex.TexAngle.ToString());
                                        }
                                    }else
                                    {
                                        if(wallDto.WallMeshBTex!=null)
                                        {
                                            if(!string.IsNullOrEmpty(wallDto.WallMeshBTex.TexSize))
                                            {
                                                ShareMethods.SetUVMeshChange_Size(gWall,"1_"+wallDto.WallMeshBTex.TexSize);
                                            }
                                            if(!string.IsNullOrEmpty(wallDto.WallMeshBTex.TexOffset))
                                            {
                                                ShareMethods.SetUVMeshChange_Offset(gWall,"0_"+wallDto.WallMeshBTex.TexOffset);
                                            }
                                            ShareMethods.SetUVMeshChange_Angle(gWall,"2_"+wallDto.WallMeshBTex.TexAngle.ToString());
                                        }
                                    }
                                    if(gWall!=null&&gWall.GetComponent<Renderer>()!=null&&gWall.GetComponent<Renderer>().material!=null)
                                    {
                                        gWall.GetComponent<Renderer>().material.renderQueue=oldRQ;
                                    }
                                }
                            }
                            // The box entry is destroyed only when the box object still exists.
                            // The loadingBoxs entry below is destroyed whenever the key had a box.
                            _3DLoadingBoxDic.Destroy(wKey);
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 444");
                        loadingBoxs.Destroy(wKey);
                    }
                    waitingLoadDic.Destroy(wKey);
                    waitingLoadDic.Destroy(wKey.Split('_')[0]);
                }
                if(ShareMethods.is3D&&proLocal!=null)
                {
                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID,SourcesLoadStatus.DownloadComplete);
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 end");
            }else
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  3");
                string wKey=waitingGUID;
                // When the texture or the wall is missing, nothing is drawn. The entries are
                // cleared only if the key still waits for this product.
                if(sDic.ContainsKey(wKey)&&sDic[wKey]==proLocal.ID)
                {
                    _3DLoadingBoxDic.Destroy(wKey);
                    loadingBoxs.Destroy(wKey);
                    waitingLoadDic.Destroy(wKey);
                    waitingLoadDic.Destroy(wKey.Split('_')[0]);
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  3 end");
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper  4");

            // This runs after both outcomes. The child named exactly like the waiting key is
            // removed from the matching side's mesh, and the "_A" check is case-sensitive.
            if(waitingGUID.Contains("_A"))
            {
                GameObject deleteWallMesh=ShareMethods.GetSubGameObjectBySubName(hostWallObj,"WallMesh_A");
                if(waitingGUID.Contains("panding"))
                {
                    //先获得这个name的最后一个字符串
                    string[] cHos=waitingGUID.Split('_');
                    // For "panding" keys the last '_' segment selects the mesh. It is used only
                    // when no plain "WallMesh_A" child exists, so a key ending "_2" looks for
                    // "WallMesh_A_panding2".
                    string cKey=cHos[cHos.Length-1];
                    if(deleteWallMesh==null)
                    {
                        deleteWallMesh=ShareMethods.GetSubGameObjectBySubName(hostWallObj,"WallMesh_A_panding"+cKey);
                    }
                }
                if(deleteWallMesh!=null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  4 11");
                    for(int i=0;i<deleteWallMesh.transform.childCount;i++)
                    {
                        GameObject curWallPaper=deleteWallMesh.transform.GetChild(i).gameObject;//WallPaper下载好了的就销毁它
                        if(curWallPaper!=null && curWallPaper.name==waitingGUID)
                        {
                            // Unity's Destroy runs at the end of the frame, so childCount does not
                            // shrink while this loop is still counting.
                            Destroy(curWallPaper);//就销毁它
                        }
                    }
                }
            }

            // The B side repeats the A side lookup. A key containing both "_A" and "_B" is checked
            // on both meshes.
            if(waitingGUID.Contains("_B"))
            {
                GameObject deleteWallMesh=ShareMethods.GetSubGameObjectBySubName(hostWallObj,"WallMesh_B");
                if(waitingGUID.Contains("panding"))
                {
                    //先获得这个name的最后一个字符串
                    string[] cHos=waitingGUID.Split('_');
                    string cKey=cHos[cHos.Length-1];
                    if(deleteWallMesh==null)
                    {
                        deleteWallMesh=ShareMethods.GetSubGameObjectBySubName(hostWallObj,"WallMesh_B_panding"+cKey);
                    }
                }
                if(deleteWallMesh!=null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  4 22");
                    for(int i=0;i<deleteWallMesh.transform.childCount;i++)
                    {
                        GameObject curWallPaper=deleteWallMesh.transform.GetChild(i).gameObject;//WallPaper下载好了的就销毁它
                        if(curWallPaper!=null && curWallPaper.name==waitingGUID)
                        {
                            Destroy(curWallPaper);//就销毁它
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  4 end");
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper  end");
    }
}
