/*
 * Builds the flat surface mesh for wall-mounted products of one category, and holds several scene
 * helpers that share ShareMethods state such as currentProgramData, is3D and
 * GlobalObject.furniturePanel. createGuiZaoNiShangPinMesh reads the four scaled corners of the
 * product's FurnitureDefault child in furniturePanel space. It then emits either a single quad or,
 * when the wall holds live doors, windows or holes and checkGuiZaoNiShangPinPuMan is true, strips
 * stitched around each opening. CreateDoorWinEndChangeGuiZaoNi calls it for the matching products
 * on a wall in 3D mode, or destroys their objects in 2D. The remaining methods map room-type IDs
 * to names and back, find a room's neighbouring walls, and package sub-texture data for
 * CSencesController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public partial class ShareMethods : MonoBehaviour
{
    //创建柜造柜台面模型
    public void createGuiZaoNiShangPinMesh(RoomWallDto wallDto, RoomProductDto guiZaoNiShangPin, GameObject _3dObj,bool isCreateDoorWinEnd = false)
    {
        // Builds or reuses the Furniture01 child and gives it a mesh sized to the product. It
        // builds vertices in furniturePanel space while _3dObj's local pose is zeroed, reparents
        // the mesh under _3dObj's first child, then restores the pose. It expects that child to
        // contain Furniture_XNT and FurnitureDefault, and the default mesh to have at least four
        // vertices. With isCreateDoorWinEnd set, it also resets the product's sub-texture sizes
        // afterwards.
        shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh start");
        // Any null argument skips all work; only the start and end log lines are written.
        if (wallDto != null && guiZaoNiShangPin != null && _3dObj != null)
        {
            //屏蔽不是柜造柜商品
            if (guiZaoNiShangPin.categoryID != 22260)
            {
                // Products whose categoryID differs from this one constant are left untouched.
                return;
            }
            // Saved so the final lines can restore them; with the object unmoved and unrotated
            // while vertices are computed, the reparented mesh moves with the object once its pose
            // is put back.
            Vector3 orignalEulerAngle = new Vector3(_3dObj.transform.localRotation.eulerAngles.x, _3dObj.transform.localRotation.eulerAngles.y, _3dObj.transform.localRotation.eulerAngles.z);
            Vector3 orignalPos = new Vector3(_3dObj.transform.localPosition.x, _3dObj.transform.localPosition.y, _3dObj.transform.localPosition.z);
            _3dObj.transform.localPosition = new Vector3(0, 0, 0);
            _3dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            //是否墙铺满
            bool isWallPuMan = checkGuiZaoNiShangPinPuMan(wallDto, guiZaoNiShangPin);
            // realSize is an underscore-separated triple; index 0 becomes the width and index 2
            // the height, each divided by 1000, so "2400_600_900" gives 2.4 and 0.9.
            string[] realSize = guiZaoNiShangPin.realSize.Split('_');
            string[] originalSize = guiZaoNiShangPin.originalSize.Split('_');

            float zAxisFloat = float.Parse(realSize[0]) / 1000f;
            float highAxisFloat = float.Parse(realSize[2]) / 1000f;


            //设置比例
            float lookScaleZbool = 1f;
            // X takes the width and Z the height while Y stays 1, for both the Furniture_XNT and
            // FurnitureDefault children.
            GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture_XNT").transform.localScale = new Vector3(zAxisFloat, lookScaleZbool, highAxisFloat);

            GameObject defaultFurnitureModel = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "FurnitureDefault");
            defaultFurnitureModel.transform.localScale = new Vector3(zAxisFloat, lookScaleZbool, highAxisFloat);
            // The vertices are read after scaling, so TransformPoint below yields the scaled
            // corners.
            Mesh defaultMesh = defaultFurnitureModel.GetComponent<MeshFilter>().mesh;
            List<Vector3> defaultVector3List = new List<Vector3>();
            // Converts the first four mesh vertices to world space and then into furniturePanel
            // space; inserting the third at index 1 gives the order v0, v2, v1, v3.
            for (int i=0;i< 4;i++)
            {
                Vector3 curP3 = defaultMesh.vertices[i];
                CloudRenderPointDto defaultP3 = new CloudRenderPointDto();

                Vector3 shareP3 = defaultFurnitureModel.transform.TransformPoint(curP3);
                // furniturePanel is the shared frame; these points are valid as Furniture01
                // vertices only while Furniture01 sits at furniturePanel's origin with identity
                // rotation and scale, as set below.
                Vector3 localP3_1 = GlobalObject.furniturePanel.transform.InverseTransformPoint(shareP3);

                if (i== 2)
                {
                    defaultVector3List.Insert(1, localP3_1);
                }
                else
                {
                    defaultVector3List.Add(localP3_1);
                }
            }
            // Reversing gives v3, v1, v2, v0. From here on, 0–1 is treated as the top edge and 3–2
            // as the bottom edge, with 0 and 3 where margins start, so FurnitureDefault's vertex
            // order must not change.
            List<Vector3> defaultVector3List2 = new List<Vector3>();
            for (int i = defaultVector3List.Count - 1; i>=0; i--)
            {
                defaultVector3List2.Add(defaultVector3List[i]);
            }
            defaultVector3List = defaultVector3List2;
            shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh 1");
            // Reusing an existing Furniture01 makes repeated calls replace its mesh instead of
            // adding children. A new one gets the Furniture tag, the default layer setup and an
            // instance of the default model's material.
            GameObject furnitureMesh = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture01");
            MeshFilter furnitureMeshFilter = null;
            if (furnitureMesh == null)
            {
                furnitureMesh = new GameObject();
                furnitureMesh.tag = "Furniture";
                Model3DLayer.setModel3DDefaultLayer(furnitureMesh, true, false);
                furnitureMesh.name = "Furniture01";
                furnitureMeshFilter = furnitureMesh.AddComponent<MeshFilter>();
                furnitureMesh.AddComponent<MeshRenderer>();
                furnitureMesh.GetComponent<Renderer>().material = defaultFurnitureModel.GetComponent<Renderer>().material;
            }
            else
            {
                furnitureMeshFilter = furnitureMesh.GetComponent<MeshFilter>();
            }
           
            //设置furnitureMesh位置
            furnitureMesh.transform.parent = GlobalObject.furniturePanel.transform;
            // Together with the parent set just above, this identity pose makes the
            // furniturePanel-space vertices land exactly on the default model's corners.
            furnitureMesh.transform.localPosition = new Vector3(0, 0, 0);
            furnitureMesh.transform.localScale = new Vector3(1, 1, 1);
            furnitureMesh.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            //是否有门洞、窗洞、防水台 
            bool haveDoorOrWinOrHoleOrWaterTai = false;
            // Only entries with DeleteStatus other than 1 count; once one is found, the flag skips
            // the later lists.
            if (!haveDoorOrWinOrHoleOrWaterTai&&wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
            {
                shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh WallDoorList");
                foreach (var item in wallDto.WallDoorList)
                {
                    if (item != null && item.DeleteStatus != 1)
                    {
                        haveDoorOrWinOrHoleOrWaterTai = true;
                        break;
                    }
                }
            }
            if (!haveDoorOrWinOrHoleOrWaterTai&&wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh WallWindowList");
                foreach (var item in wallDto.WallWindowList)
                {
                    if (item != null && item.DeleteStatus != 1)
                    {
                        haveDoorOrWinOrHoleOrWaterTai = true;
                        break;
                    }
                }
            }
            if (!haveDoorOrWinOrHoleOrWaterTai&&wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
            {
                shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh WallHoleList");
                foreach (var item in wallDto.WallHoleList)
                {
                    if (item != null && item.DeleteStatus != 1)
                    {
                        haveDoorOrWinOrHoleOrWaterTai = true;
                        break;
                    }
                }
            }
            shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh 2");
            // The cut-out path needs both a live opening and a covered wall; every other case
            // falls through to the single quad.
            if (haveDoorOrWinOrHoleOrWaterTai && isWallPuMan)
            {
                // houseHeight is used as is, while the opening sizes and margins below are divided
                // by exceptNum; the lintel test compares the two directly.
                float wallHeight = (float)currentProgramData.houseHeight;
                List<MyDoorWinInWall> myDoorWinInWallList = new List<MyDoorWinInWall>();
                RoomDto roomA = null;
                RoomDto roomB = null;
                GameObject wallGo = GetWall3DGObj(wallDto);
                GameObject curWallGo = null;
                // The product's RoomDtoGuid picks side A or B, which sets both the flag passed to
                // GetDoorWinListByWall and the WallMesh_A or WallMesh_B child. If neither room
                // matches, the list stays empty and no triangles are produced.
                Get2DWallMeshInRoom(wallDto, out roomA, out roomB, 0f);
                if (roomA != null && roomA.gUID == guiZaoNiShangPin.RoomDtoGuid)
                {
                    // true requests side A's openings; the side-B branch passes false.
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto, out myDoorWinInWallList, true);
                    curWallGo = GetSubGameObjectBySubName(wallGo, "WallMesh_A");
                }
                else if (roomB != null && roomB.gUID == guiZaoNiShangPin.RoomDtoGuid)
                {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto, out myDoorWinInWallList, false);
                    curWallGo = GetSubGameObjectBySubName(wallGo, "WallMesh_B");
                }
                // beginI and endI are the top and bottom indices of the pending left edge of the
                // next strip; they start at corners 0 and 3 and move to each opening's right edge.
                List<int> triangles = new List<int>();
                int beginI = 0;
                int endI = 3;


                shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh 2444");
                // Strips are stitched in list order, each joining the previous right edge to the
                // next opening's left edge. The openings therefore have to come in increasing
                // marginLeft for the strips not to overlap.
                for (int i = 0; i < myDoorWinInWallList.Count; i++)
                {
                    MyDoorWinInWall doorWinInWallItem = myDoorWinInWallList[i];
                    float pWidth = 0;
                    float pHeight = 0;
                    float pMarginFloor = 0;

                    // Width is realSize index 0 and height index 2, both divided by furnitureScale
                    // and exceptNum, while marginFloor is divided by exceptNum only. An entry with
                    // no door, window or hole set keeps zero sizes.
                    if (doorWinInWallItem._myDoor != null)
                    {
                        string[] doorWinRealSize = doorWinInWallItem._myDoor.realSize.Split('_');
                        pWidth = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinRealSize[0]) / furnitureScale / exceptNum;
                        pHeight = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinRealSize[2]) / furnitureScale / exceptNum;
                        pMarginFloor = (float)doorWinInWallItem._myDoor.marginFloor / exceptNum;

                    }
                    else if (doorWinInWallItem._myWin != null)
                    {
                        string[] doorWinRealSize = doorWinInWallItem._myWin.realSize.Split('_');
                        pWidth = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinRealSize[0]) / furnitureScale / exceptNum;
                        pHeight = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinRealSize[2]) / furnitureScale / exceptNum;
                        pMarginFloor = (float)doorWinInWallItem._myWin.marginFloor / exceptNum;
                    }
                    else if (doorWinInWallItem._myHole != null)
                    {
                        string[] doorWinRealSize = doorWinInWallItem._myHole.realSize.Split('_');
                        pWidth = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinRealSize[0]) / furnitureScale / exceptNum;
                        pHeight = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinRealSize[2]) / furnitureScale / exceptNum;
                        pMarginFloor = (float)doorWinInWallItem._myHole.marginFloor / exceptNum;
                    }
                    float pMarginLeft1 = 0f;
                    float pMarginLeft2 = 0;
                    float subLength = 0f;
                    //获取墙面的开始和结束点
                    RoomPointDto roomBeginPoint = null;
                    RoomPointDto roomEndPoint = null;
                    // If either wall endpoint is missing, this opening adds no vertices; when it
                    // is the last one, the closing triangles are skipped too.
                    GetWallBeginAndEndPoint(wallDto, out roomBeginPoint, out roomEndPoint);
                    if (roomBeginPoint != null && roomEndPoint != null)
                    {
                        Vector2 roomBeginP2 = new Vector2((float)roomBeginPoint.x / exceptNum, (float)roomBeginPoint.y / exceptNum);
                        Vector2 roomEndP2 = new Vector2((float)roomEndPoint.x / exceptNum, (float)roomEndPoint.y / exceptNum);
                        bool isAOnExtensionCord = false;

                        // curWallGo comes from the side selection above and is used only for its
                        // first mesh vertex.
                        MeshFilter wallMeshObjMeshFilter = curWallGo.GetComponent<MeshFilter>();
                        Vector2 curWallMeshObjBeginP2 = new Vector2(wallMeshObjMeshFilter.mesh.vertices[0].x, wallMeshObjMeshFilter.mesh.vertices[0].z);

                        // Projects that vertex onto the wall's centre line. When the call reports
                        // it as not on the extension, twice its distance from the begin point
                        // (side A) or end point (side B) becomes subLength, an offset added to
                        // both margins.
                        Vector2 intersectionPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(roomBeginP2, roomEndP2, curWallMeshObjBeginP2, out isAOnExtensionCord);
                        if (!isAOnExtensionCord)
                        {
                            if (roomA != null && roomA.gUID == guiZaoNiShangPin.RoomDtoGuid)
                            {
                                // For example, a foot 0.12 from the begin point gives subLength
                                // 0.24, shifting every opening on side A by that amount.
                                subLength = Vector2.Distance(intersectionPoint, roomBeginP2) * 2;
                            }
                            else if (roomB != null && roomB.gUID == guiZaoNiShangPin.RoomDtoGuid)
                            {
                                subLength = Vector2.Distance(intersectionPoint, roomEndP2) * 2;
                            }
                        }
                        // These are the opening's left and right edges along the run; marginLeft
                        // 1.5, width 0.9 and subLength 0 give 1.05 and 1.95.
                        pMarginLeft1 = (float)doorWinInWallItem.marginLeft / exceptNum - pWidth / 2f + subLength;
                        pMarginLeft2 = (float)doorWinInWallItem.marginLeft / exceptNum + pWidth / 2f + subLength;
                        // pA lies on the top edge and pA2 on the bottom edge, both at the left
                        // margin. The two triangles fill the quad from the pending edge (beginI,
                        // endI) to this opening's left side.
                        Vector3 pA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[0], defaultVector3List[1], pMarginLeft1);
                        Vector3 pA2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[3], defaultVector3List[2], pMarginLeft1);
                        defaultVector3List.Add(pA);
                        defaultVector3List.Add(pA2);
                        triangles.Add(beginI);
                        triangles.Add(defaultVector3List.Count - 2);
                        triangles.Add(defaultVector3List.Count - 1);
                        triangles.Add(beginI);
                        triangles.Add(defaultVector3List.Count - 1);
                        triangles.Add(endI);
                        // Kept because the lintel and sill triangles still need pA and pA2 after
                        // more vertices are appended.
                        int defaultVector3ListCountSubA2Index = defaultVector3List.Count - 2;
                        int defaultVector3ListCountSubA1Index = defaultVector3List.Count - 1;
                        //创建顶部上沿
                        if (wallHeight - (pHeight + pMarginFloor) > 0.01)
                        {
                            // The lintel strip is drawn only when more than 0.01 of wall remains
                            // above the opening. For example, top y 2.8, wallHeight 2.8, height
                            // 2.0 and floor margin 0.1 leave 0.7, so the strip's lower edge sits
                            // at y 2.1.
                            float slotCeilingHeight = defaultVector3List[0].y - ((float)wallHeight - (pHeight + pMarginFloor));
                            Vector3 pTopA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[0], defaultVector3List[1], pMarginLeft2);
                            Vector3 pTopA2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[3], defaultVector3List[2], pMarginLeft2);
                            pTopA2.y = slotCeilingHeight;
                            Vector3 pTopA1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[0], defaultVector3List[1], pMarginLeft1);
                            pTopA1.y = slotCeilingHeight;
                            // pTopA is the top-edge point at the right margin; pTopA2 and pTopA1
                            // are the lintel's lower corners at the right and left margins.
                            // pTopA's index becomes beginI for the next strip.
                            defaultVector3List.Add(pTopA);
                            defaultVector3List.Add(pTopA2);
                            defaultVector3List.Add(pTopA1);
                            triangles.Add(defaultVector3ListCountSubA2Index);
                            triangles.Add(defaultVector3List.Count - 3);
                            triangles.Add(defaultVector3List.Count - 2);
                            triangles.Add(defaultVector3ListCountSubA2Index);
                            triangles.Add(defaultVector3List.Count - 2);
                            triangles.Add(defaultVector3List.Count - 1);
                            beginI = defaultVector3List.Count - 3;
                        }
                        else
                        {
                            // With no wall above, only the top-right point is added and becomes
                            // beginI, so nothing is drawn over the opening.
                            Vector3 pTopA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[0], defaultVector3List[1], pMarginLeft2);
                            defaultVector3List.Add(pTopA);
                            beginI = defaultVector3List.Count - 1;
                        }

                        //创建底部上沿
                        if (pMarginFloor > 0.01)
                        {
                            // The sill strip is drawn only when the opening sits more than 0.01
                            // above the bottom edge. Its top is at the bottom edge's y plus
                            // marginFloor, so bottom y 0 and marginFloor 0.9 give 0.9.
                            float slotHeight = defaultVector3List[2].y + pMarginFloor;
                            Vector3 pBottomA1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[3], defaultVector3List[2], pMarginLeft1);
                            pBottomA1.y = slotHeight;
                            Vector3 pBottomA2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[3], defaultVector3List[2], pMarginLeft2);
                            pBottomA2.y = slotHeight;
                            Vector3 pBottomA2_1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[3], defaultVector3List[2], pMarginLeft2);

                            defaultVector3List.Add(pBottomA1);
                            defaultVector3List.Add(pBottomA2);
                            defaultVector3List.Add(pBottomA2_1);
                            // The two triangles span pBottomA1, pBottomA2, pBottomA2_1 and pA2,
                            // filling the area under the opening; pBottomA2_1 on the bottom edge
                            // becomes endI.
                            triangles.Add(defaultVector3List.Count - 3);
                            triangles.Add(defaultVector3List.Count - 2);
                            triangles.Add(defaultVector3List.Count - 1);
                            triangles.Add(defaultVector3List.Count - 3);
                            triangles.Add(defaultVector3List.Count - 1);
                            triangles.Add(defaultVector3ListCountSubA1Index);
                            endI = defaultVector3List.Count - 1;
                        }
                        else
                        {
                            // Without a sill, only the bottom-right point is added, as endI, and
                            // the opening reaches the bottom edge.
                            Vector3 pBottomA2_1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(defaultVector3List[3], defaultVector3List[2], pMarginLeft2);
                            defaultVector3List.Add(pBottomA2_1);
                            endI = defaultVector3List.Count - 1;
                        }
                        // After the last opening, the remaining strip from its right edge to
                        // corners 1 and 2 at the far end is closed.
                        if (i + 1 == myDoorWinInWallList.Count)
                        {
                            triangles.Add(beginI);
                            triangles.Add(1);
                            triangles.Add(2);
                            triangles.Add(beginI);
                            triangles.Add(2);
                            triangles.Add(endI);
                        }
                    }
                }


                shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh 3555");
                // UVs take each vertex's x and y directly, so the texture is projected onto
                // furniturePanel's xy plane rather than stretched per strip.
                Vector3[] vertices = new Vector3[defaultVector3List.Count];
                Vector2[] uvs = new Vector2[defaultVector3List.Count];
                int[] triangles2 = new int[triangles.Count];
                for (int i = 0; i < vertices.Length; i++)
                {
                    vertices[i].x = defaultVector3List[i].x;
                    vertices[i].y = defaultVector3List[i].y;
                    vertices[i].z = defaultVector3List[i].z;
                    uvs[i] = new Vector2(defaultVector3List[i].x, defaultVector3List[i].y);
                }
                for (int i = 0; i < triangles.Count; i++)
                {
                    triangles2[i] = triangles[i];
                }
                // Assigning MeshFilter.mesh replaces whatever mesh Furniture01 held before.
                furnitureMeshFilter.mesh = DrawMesh(vertices, uvs, triangles2);
                //根据需求设置furnitureMesh的材质属性
                if (isWallPuMan)
                {
                    // Covered walls tile the main and normal maps at the fixed puManGuiZaoNiScale
                    // in both directions.
                    furnitureMesh.GetComponent<Renderer>().material.mainTextureScale = new Vector2(puManGuiZaoNiScale, puManGuiZaoNiScale);
                    furnitureMesh.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(puManGuiZaoNiScale, puManGuiZaoNiScale));
                }
                else
                {
                    furnitureMesh.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zAxisFloat, highAxisFloat);
                    furnitureMesh.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(zAxisFloat, highAxisFloat));
                }
            }
            else
            {
                // The plain case uses the four corners as one quad made of two triangles, with UVs
                // running 0 to 1 across it. Setting the texture scale to the product size then
                // repeats the texture, for example 2.4 times across and 0.9 up for a 2400 by 900
                // product.
                shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh 4666");
                //设置furnitureMesh顶点网格
                Vector3[] vertices = new Vector3[defaultVector3List.Count];
                Vector2[] uv = new Vector2[defaultVector3List.Count];
                Vector2[] uv2 = new Vector2[defaultVector3List.Count];
                int[] triangles2 = new int[] { 0, 1, 2, 0, 2, 3 };
                for (int i = 0; i < vertices.Length; i++)
                {
                    vertices[i].x = defaultVector3List[i].x;
                    vertices[i].y = defaultVector3List[i].y;
                    vertices[i].z = defaultVector3List[i].z;
                    uv2[i] = new Vector2(defaultVector3List[i].x, defaultVector3List[i].z);
                }
                // Because of the reordering, list index 0 holds the mesh's original vertex 3;
                // these corner UVs follow the list order.
                uv[3] = new Vector2(0, 0);//右上
                uv[2] = new Vector2(1, 0);//右下
                uv[1] = new Vector2(1, 1);//左下
                uv[0] = new Vector2(0, 1);//左上
                furnitureMeshFilter.mesh = DrawMesh(vertices, uv, triangles2);
                furnitureMesh.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zAxisFloat, highAxisFloat);//设置furnitureMesh的材质属性
                furnitureMesh.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(zAxisFloat, highAxisFloat));
            }

            // Assigning transform.parent keeps the world pose, so the mesh stays in place now and
            // follows _3dObj when its saved pose is restored.
            furnitureMesh.transform.parent = _3dObj.transform.GetChild(0).transform;
            _3dObj.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            // Only the renderer is turned off; FurnitureDefault stays as the source of corner
            // positions for later rebuilds.
            defaultFurnitureModel.GetComponent<MeshRenderer>().enabled = false;

            // Restoring the pose last moves the object, and the mesh now under it, back to its
            // saved place.
            _3dObj.transform.localPosition = orignalPos;
            _3dObj.transform.localRotation = Quaternion.Euler(orignalEulerAngle);
            // After openings are created, each live sub-texture of this product whose subName
            // lacks "_xnt" gets its originalSize reset to "1000_1000_0".
            if (isCreateDoorWinEnd)
            {
                foreach (var item in currentProgramData.roomProSubTexs)
                {
                    if (item != null && item.DeleteStatus != 1)
                    {
                        if (!item.subName.ToLower().Contains("_xnt") && guiZaoNiShangPin.gUID == item.roomProductGUID)
                        {
                            item.originalSize = "1000_1000_0";
                        }
                    }
                }
            }
        }
        shareMethods.AddLogStrMessage("createGuiZaoNiShangPinMesh end");
    }

    //门洞创建完毕后，改变墙面柜造柜台面为初始值
    public void CreateDoorWinEndChangeGuiZaoNi(RoomWallDto wallDto)
    {
        // A null wall does nothing. Otherwise each live product on this wall whose FurnitureInfo3D
        // sort is defaultGuiZaoNiChanPin is rebuilt in 3D, or has its object destroyed in 2D.
        if (wallDto == null)
            return;
        shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinEndChangeGuiZaoNi");
        //查找墙面上的柜造柜台面
        foreach (var item in currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1 && item.wallGUID == wallDto.gUID)
            {
                // Products without a 3D object or a FurnitureInfo3D component are skipped.
                GameObject _3DObj = GetProduct3DGObj(item.gUID);
                if (_3DObj != null)
                {
                    FurnitureInfo3D furnitureInfo3D = _3DObj.GetComponentInChildren<FurnitureInfo3D>();
                    if (furnitureInfo3D != null)
                    {
                        if (furnitureInfo3D.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            //只处理柜造柜台面
                            if (is3D)
                            {
                                 // Passing true makes the rebuild also reset the product's
                                 // sub-texture originalSize values.
                                 createGuiZaoNiShangPinMesh(wallDto, item, _3DObj, true);
                            }
                            else
                            {
                                // Unity's Destroy is deferred to the end of the frame, so the
                                // object still exists for the rest of this loop.
                                Destroy(_3DObj);
                            }    
                        }
                    }
                    
                }
            }
        }
    }

    public void Returnroomproperties(int roomType, out string name)
    {
        // Sets name for a room-type ID. On G7 devices CSencesController is asked first; if it
        // gives null or empty, or on other devices, a fixed table supplies a key for
        // MultilingualController.
        shareMethods.AddDiagnosisLogStrMessage("Returnroomproperties");
        string shareName = null;
        if (curDeviceType == MyDeviceType.G7Device)
        {
            shareName = CSencesController.Instance.getRoomTypeNameByRoomTypeID(roomType);
        }
        if (string.IsNullOrEmpty(shareName))
        {
            // The "其它" key is the default, so an unlisted ID such as 999 yields that translation;
            // 9999 maps to the same key explicitly.
            name = MultilingualController.getMultilingualByKey("其它");

            // The keys in this table are the same literal strings ReturnRoomTypeID matches, so a
            // new room type needs an entry in both methods.
            if (roomType == 100)
            {
                name = MultilingualController.getMultilingualByKey("主卧");
            }
            else if (roomType == 101)
            {
                name = MultilingualController.getMultilingualByKey("客厅");
            }
            else if (roomType == 102)
            {
                name = MultilingualController.getMultilingualByKey("餐厅");
            }
            else if (roomType == 103)
            {
                name = MultilingualController.getMultilingualByKey("厨房");
            }
            else if (roomType == 104)
            {
                name = MultilingualController.getMultilingualByKey("书房");
            }
            else if (roomType == 105)
            {
                name = MultilingualController.getMultilingualByKey("储藏室");
            }
            else if (roomType == 106)
            {
                name = MultilingualController.getMultilingualByKey("次卧");
            }
            else if (roomType == 110)
            {
                name = MultilingualController.getMultilingualByKey("客餐厅");
            }
            else if (roomType == 115)
            {
                name = MultilingualController.getMultilingualByKey("儿童房");
            }
            else if (roomType == 120)
            {
                name = MultilingualController.getMultilingualByKey("卫浴");
            }
            else if (roomType == 200)
            {
                name = MultilingualController.getMultilingualByKey("主卫");
            }
            else if (roomType == 210)
            {
                name = MultilingualController.getMultilingualByKey("次卫");
            }
            else if (roomType == 220)
            {
                name = MultilingualController.getMultilingualByKey("过道");
            }
            else if (roomType == 230)
            {
                name = MultilingualController.getMultilingualByKey("休闲阳台");
            }
            else if (roomType == 240)
            {
                name = MultilingualController.getMultilingualByKey("生活阳台");
            }
            else if (roomType == 250)
            {
                name = MultilingualController.getMultilingualByKey("厨房＋餐厅");
            }
            else if (roomType == 700)
            {
                name = MultilingualController.getMultilingualByKey("老板间");
            }
            else if (roomType == 701)
            {
                name = MultilingualController.getMultilingualByKey("前台");
            }
            else if (roomType == 702)
            {
                name = MultilingualController.getMultilingualByKey("办公区");
            }
            else if (roomType == 703)
            {
                name = MultilingualController.getMultilingualByKey("职员室");
            }
            else if (roomType == 704)
            {
                name = MultilingualController.getMultilingualByKey("会议室");
            }
            else if (roomType == 705)
            {
                name = MultilingualController.getMultilingualByKey("接待室");
            }
            else if (roomType == 706)
            {
                name = MultilingualController.getMultilingualByKey("休息间");
            }
            else if (roomType == 800)
            {
                name = MultilingualController.getMultilingualByKey("实验室");
            }
            else if (roomType == 810)
            {
                name = MultilingualController.getMultilingualByKey("教室");
                     
            }
            else if (roomType == 820)
            {
                name = MultilingualController.getMultilingualByKey("礼堂");
            }
            else if (roomType == 830)
            {
                name = MultilingualController.getMultilingualByKey("图书馆");
            }
            else if (roomType == 840)
            {
                name = MultilingualController.getMultilingualByKey("审判庭");
            }
            else if (roomType == 850)
            {
                name = MultilingualController.getMultilingualByKey("多媒体室");
            }
            else if (roomType == 140)
            {
                name = MultilingualController.getMultilingualByKey("一居");
            }
            else if (roomType == 150)
            {
                name = MultilingualController.getMultilingualByKey("二居");
            }
            else if (roomType == 160)
            {
                name = MultilingualController.getMultilingualByKey("三居");
            }
            else if (roomType == 170)
            {
                name = MultilingualController.getMultilingualByKey("四居");
            }
            else if (roomType == 180)
            {
                name = MultilingualController.getMultilingualByKey("五居");
            }
            else if (roomType == 190)
            {
                name = MultilingualController.getMultilingualByKey("六居");
            }
            else if (roomType == 7777)
            {
                name = MultilingualController.getMultilingualByKey("民用");
            }
            else if (roomType == 8888)
            {
                name = MultilingualController.getMultilingualByKey("办公");
            }
            else if (roomType == 9999)
            {
                name = MultilingualController.getMultilingualByKey("其它");
            }
        }
        else
        {
            // Names supplied by the device controller bypass the table and are returned unchanged.
            name = shareName;
        }
        
        


    }
    public void ReturnRoomTypeID(string name, out int RoomTypeId)
    {
        // Inverts the fallback table of Returnroomproperties using exact ordinal string equality
        // against the untranslated keys. Null, a translated name or any other text leaves 0.
        // "厨房＋餐厅" uses a full-width plus sign, so an ASCII "+" does not match.
        shareMethods.AddDiagnosisLogStrMessage("ReturnRoomTypeID");
        RoomTypeId = 0;
        if (name == "主卧")
        {
            RoomTypeId = 100;
        }
        else if (name == "客厅")
        {
            RoomTypeId = 101;
        }
        else if (name == "餐厅")
        {
            RoomTypeId = 102;
        }
        else if (name == "厨房")
        {
            RoomTypeId = 103;
        }
        else if (name == "书房")
        {
            RoomTypeId = 104;
        }
        else if (name == "储藏室")
        {
            RoomTypeId = 105;
        }
        else if (name == "次卧")
        {
            RoomTypeId = 106;
        }
        else if (name == "客餐厅")
        {
            RoomTypeId = 110;
        }
        else if (name == "儿童房")
        {
            RoomTypeId = 115;
        }
        else if (name == "卫浴")
        {
            RoomTypeId = 120;
        }
        else if (name == "主卫")
        {
            RoomTypeId = 200;
        }
        else if (name == "次卫")
        {
            RoomTypeId = 210;
        }
        else if (name == "过道")
        {
            RoomTypeId = 220;
        }
        else if (name == "休闲阳台")
        {
            RoomTypeId = 230;
        }
        else if (name == "生活阳台")
        {
            RoomTypeId = 240;
        }
        else if (name == "厨房＋餐厅")
        {
            RoomTypeId = 250;
        }
        else if (name == "老板间")
        {
            RoomTypeId = 700;
        }
        else if (name == "前台")
        {
            RoomTypeId = 701;
        }
        else if (name == "办公区")
        {
            RoomTypeId = 702;
        }
        else if (name == "职员室")
        {
            RoomTypeId = 703;
        }
        else if (name == "会议室")
        {
            RoomTypeId = 704;
        }
        else if (name == "接待室")
        {
            RoomTypeId = 705;
        }
        else if (name == "休息间")
        {
            RoomTypeId = 706;
        }
        else if (name == "实验室")
        {
            RoomTypeId = 800;
        }
        else if (name == "教室")
        {
            RoomTypeId = 810;
        }
        else if (name == "礼堂")
        {
            RoomTypeId = 820;
        }
        else if (name == "图书馆")
        {
            RoomTypeId = 830;
        }
        else if (name == "审判庭")
        {
            RoomTypeId = 840;
        }
        else if (name == "多媒体室")
        {
            RoomTypeId = 850;
        }
        else if (name == "一居")
        {
            RoomTypeId = 140;
        }
        else if (name == "二居")
        {
            RoomTypeId = 150;
        }
        else if (name == "三居")
        {
            RoomTypeId = 160;
        }
        else if (name == "四居")
        {
            RoomTypeId = 170;
        }
        else if (name == "五居")
        {
            RoomTypeId = 180;
        }
        else if (name == "六居")
        {
            RoomTypeId = 190;
        }
        else if (name == "民用")
        {
            RoomTypeId = 7777;
        }
        else if (name == "办公")
        {
            RoomTypeId = 8888;
        }
        else if (name == "其它")
        {
            // "其它" maps to 9999, so only an unmatched name yields 0.
            RoomTypeId = 9999;
        }

    }
    public RoomWallDto GetLastWall(RoomDto curRoom, RoomWallDto curWall)
    {
        // Returns the first wall, other than curWall, that meets curWall's begin point and is
        // listed in curRoom.WallGUIDList, or null if there is none. Both arguments must be
        // non-null; when several room walls share the point, list order decides.
        RoomWallDto lastWall = null;
        List<RoomWallDto> listWalls1 = GetPointAllRelationWalls(GetPointDataByGUID(curWall.BeginPointGUID));
        if (listWalls1 != null && listWalls1.Count > 0)
        {
            foreach (var item in listWalls1)
            {
                if (item.gUID != curWall.gUID&& curRoom.WallGUIDList.Contains(item.gUID))
                {
                    lastWall = item;
                    break;
                }
            }
        }
        return lastWall;
    }
    public RoomWallDto GetNextWall(RoomDto curRoom, RoomWallDto curWall)
    {
        // Same search at curWall's end point; alternating it with GetLastWall steps one wall at a
        // time around a room's walls.
        RoomWallDto nextWall = null;
        List<RoomWallDto> listWalls1 = GetPointAllRelationWalls(GetPointDataByGUID(curWall.EndPointGUID));
        if (listWalls1 != null && listWalls1.Count > 0)
        {
            foreach (var item in listWalls1)
            {
                if (item.gUID != curWall.gUID && curRoom.WallGUIDList.Contains(item.gUID))
                {
                    nextWall = item;
                    break;
                }
            }
        }
        return nextWall;
    }
    public ReturnTextureChangeColorsData GetCurTextureChangeColorsData()
    {
        // Groups recolourable sub-textures by room under the current solution's GUID.
        ReturnTextureChangeColorsData TextureChangeColorsData = new ReturnTextureChangeColorsData();
        TextureChangeColorsData.solutionGUID = currentProgramData.gUID;
        TextureChangeColorsData.rooms = new List<ReturnTextureChangeColorsRoomData>();
        foreach (var item in currentProgramData.roomProSubTexs)
        {
            // A sub-texture qualifies when it is live, its subName lacks "_xnt" in any case, its
            // ChangeColorGUID is longer than four characters and its image URL is non-empty.
            if (item != null && item.DeleteStatus != 1 && !item.subName.ToLower().Contains("_xnt") && item.ChangeColorGUID != null && item.ChangeColorGUID.Length > 4 && !string.IsNullOrEmpty(item.GuiZaoNiTuAnImageURL))
            {
                string curRoomGUID = item.roomGUID;
                // Sub-textures without a room go to the first live room in RoomList; if there is
                // none, they are grouped under a null room GUID.
                if (curRoomGUID == null)
                {
                    foreach (var room in currentProgramData.RoomList)
                    {
                        if (room != null && room.DeleteStatus != 1)
                        {
                            curRoomGUID = room.gUID;
                            break;
                        }
                    }
                }
                bool isNCreateRoomTextureItem = true;
                // A linear search finds an existing room entry; a match appends the image and
                // stops, so each room GUID appears once in rooms.
                foreach (var roomData in TextureChangeColorsData.rooms)
                {
                    if (roomData.roomGUID == curRoomGUID)
                    {
                        isNCreateRoomTextureItem = false;
                        ReturnTextureChangeColorsImageData returnTextureChangeColorsImageItem = new ReturnTextureChangeColorsImageData();
                        returnTextureChangeColorsImageItem.guid = item.gUID;
                        // MakeupID must parse as an int; a null or non-numeric value throws and
                        // aborts the whole build.
                        returnTextureChangeColorsImageItem.textureID = int.Parse(item.MakeupID);
                        returnTextureChangeColorsImageItem.targetGUID = item.roomProductGUID;
                        returnTextureChangeColorsImageItem.imageurl = item.GuiZaoNiTuAnImageURL;
                        returnTextureChangeColorsImageItem.imageguid = item.ChangeColorGUID;
                        roomData.images.Add(returnTextureChangeColorsImageItem);
                        break;
                    }
                }
                if (isNCreateRoomTextureItem)
                {
                    ReturnTextureChangeColorsRoomData RoomTextureItem = new ReturnTextureChangeColorsRoomData();
                    RoomTextureItem.roomGUID = curRoomGUID;
                    // Creates the images list if the new entry has none before the first image is
                    // added.
                    if (RoomTextureItem.images == null)
                    {
                        RoomTextureItem.images = new List<ReturnTextureChangeColorsImageData>();
                    }
                    ReturnTextureChangeColorsImageData returnTextureChangeColorsImageItem = new ReturnTextureChangeColorsImageData();
                    returnTextureChangeColorsImageItem.guid = item.gUID;
                    returnTextureChangeColorsImageItem.textureID = int.Parse(item.MakeupID);
                    returnTextureChangeColorsImageItem.targetGUID = item.roomProductGUID;
                    returnTextureChangeColorsImageItem.imageurl = item.GuiZaoNiTuAnImageURL;
                    returnTextureChangeColorsImageItem.imageguid = item.ChangeColorGUID;
                    RoomTextureItem.images.Add(returnTextureChangeColorsImageItem);
                    // New room entries are appended in the order their first qualifying image is
                    // met.
                    TextureChangeColorsData.rooms.Add(RoomTextureItem);
                }
            }
        }
        // Rooms without qualifying sub-textures are absent; if nothing qualifies, rooms is empty
        // but not null.
        return TextureChangeColorsData;
    }

    public void getproductPriceID()
    {
        // Wraps the result of GetChangeTextures in ProductTitleData's textures field, serializes
        // it to JSON with Newtonsoft and hands the string to CSencesController.
        ProductTitleData productTitleDataShare = new ProductTitleData();
        productTitleDataShare.textures = GetChangeTextures();
        string changetexture = JsonConvert.SerializeObject(productTitleDataShare);

        CSencesController.Instance.fnReturnBatchChangeReturnTextures(changetexture);
    }

    //设置批量换底材按钮显示或者隐藏
    public void SetBatchChangeTexturesBtnStatus()
    {
        // Shows the batch-change button only in 3D mode and only when GetChangeTextures returns at
        // least one entry; 2D mode always hides it. GetChangeTextures must not return null here.
        shareMethods.AddDiagnosisLogStrMessage("SetBatchChangeTexturesBtnStatus ");
        if (is3D)
        {
            List<Textures> backgroundList = GetChangeTextures();
            shareMethods.AddDiagnosisLogStrMessage("SetBatchChangeTexturesBtnStatus ShareMethods.currentClickRoomGUID = " + currentClickRoomGUID);
            // currentClickRoomGUID is only logged above and does not affect the choice made here.
            if (backgroundList.Count > 0)
            {
                CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus("display");
            }
            else
            {
                CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus("hide");
            }
        }
        else
        {
            CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus("hide");
        }
    }
}
