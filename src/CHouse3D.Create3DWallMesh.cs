/*
 * Builds and refreshes the 3D geometry that belongs to one wall of CHouse3D. Create3DWallMesh
 * turns a vertex list into a mesh object under a wall parent and gives it UVs, triangles and a
 * collider. For the WallMesh_A and WallMesh_B faces it also clamps the height of the matching
 * "_panding" children and records which room owns the face. ConsolidationMesh merges several mesh
 * objects into one "ConsolidationMesh" child and destroys the sources.
 * CreateTiJiaoXianAndDingXianByData destroys and rebuilds the TiJiaoXian and DingXian objects of
 * both faces from the product IDs on a RoomWallDto, reading and possibly setting the shared
 * ShareMethods.currentClickRoomGUID. setWallDefMat and SetWallShadowSclie reset a wall material
 * and place shadowsclieItem instances at the two ends of a face.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class CHouse3D : MonoBehaviour
{

    /// <summary>
    /// Merges the meshes of meshObjs into a single child of wallParent named "ConsolidationMesh"
    /// and then destroys every source object. It also keeps each source's vertices in
    /// ConsolidationMeshScript.borderV3, one inner list per source object, in input order.
    /// </summary>
    private void ConsolidationMesh(List<GameObject> meshObjs, GameObject wallParent)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConsolidationMesh start  ");
        GameObject newMeshGObj = null;
        // An existing "ConsolidationMesh" child is reused, so repeated calls rewrite one object
        // instead of adding another. Only a freshly created object gets MeshRenderer and
        // MeshFilter here. A reused one must already have both, because they are read later
        // without a null check.
        GameObject mergeMeshGObj = ShareMethods.GetSubGameObjectBySubName(wallParent, "ConsolidationMesh");
        if (mergeMeshGObj != null)
        {
            newMeshGObj = mergeMeshGObj;
        }
        else
        {
            newMeshGObj = new GameObject();
            newMeshGObj.AddComponent<MeshRenderer>();
            newMeshGObj.AddComponent<MeshFilter>();
        }
        ConsolidationMeshScript temp = newMeshGObj.GetComponent<ConsolidationMeshScript>();
        if (temp == null)
        {
            temp = newMeshGObj.AddComponent<ConsolidationMeshScript>();
        }

        // Both the inner lists and the outer list are emptied, so borderV3 ends up holding only
        // this call's vertices. When borderV3 is null or already empty, a new outer list is
        // allocated instead.
        if (temp.borderV3 != null && temp.borderV3.Count > 0)
        {
            foreach (List<Vector3> v3s in temp.borderV3)
            {
                v3s.Clear();
            }
            temp.borderV3.Clear();
        }
        else {
            temp.borderV3 = new List<List<Vector3>>();
        }


        List<Vector3> hengHengv3s = new List<Vector3>();
        List<int> hengHengtriangles = new List<int>();//三角面索引
        int pointCount = 0;
        // Vertex positions are copied exactly as stored in each source mesh. The source object's
        // transform is not applied to them.
        foreach (GameObject meshObj in meshObjs)
        {

            List<Vector3> temIV3s = new List<Vector3>();
            Mesh meshTem = meshObj.GetComponent<MeshFilter>().mesh;
            foreach (Vector3 temV3 in meshTem.vertices)
            {
                hengHengv3s.Add(temV3);
                temIV3s.Add(temV3);
            }

            foreach (int temV3i in meshTem.triangles)
            {
                // Indices are shifted by the number of vertices already appended. For example, if
                // the first mesh has 4 vertices, the second mesh's index 0 becomes 4 and its index
                // 2 becomes 6.
                hengHengtriangles.Add(temV3i + pointCount);
            }

            // The offset is advanced only after both loops. That way every index of the current
            // mesh is shifted by the same base.
            pointCount += meshTem.vertices.Length;
            temp.borderV3.Add(temIV3s);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConsolidationMesh 1  ");
        Vector3[] v3WallA = new Vector3[hengHengv3s.Count];
        // The UV array is never filled, so every vertex of the merged mesh gets Vector2.zero as
        // its UV.
        Vector2[] v2WallA = new Vector2[hengHengv3s.Count];
        MeshFilter m_tempWallAMF = newMeshGObj.GetComponent<MeshFilter>();
        for (int i = 0; i < hengHengv3s.Count; i++)
        {
            v3WallA[i] = hengHengv3s[i];
        }
        m_tempWallAMF.mesh = ShareMethods.DrawMesh(v3WallA, v2WallA, hengHengtriangles.ToArray());
        newMeshGObj.name = "ConsolidationMesh";
        // The object is parented after its mesh is assigned. Setting transform.parent keeps the
        // object's world position.
        newMeshGObj.transform.parent = wallParent.transform;

        // The sources are destroyed only after their vertices and triangles have been copied
        // above. Unity defers Destroy until the end of the frame.
        foreach (GameObject meshObj in meshObjs)
        {
            GameObject.Destroy(meshObj);
        }
        // The material is loaded from Resources on every call, for reused objects as well as new
        // ones.
        newMeshGObj.GetComponent<Renderer>().material = (Resources.Load("UnityCore/WallOtherMat") as Material);
        Model3DLayer.setModel3DDefaultLayer(newMeshGObj, false, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConsolidationMesh end  ");
    }

    /// <summary>
    /// Rebuilds the TiJiaoXian and DingXian objects on both faces of a wall. It first destroys the
    /// twelve objects that GetWallTiJiaoXianAndDingXian can return for faces "a" and "b". It then
    /// decides which faces belong to the relevant room. Finally it creates new objects on
    /// WallMesh_A or WallMesh_B and on each of their panding children, starting one texture
    /// download coroutine per created object.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianByData(RoomWallDto wall, GameObject wallParent)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData start  ");
        // A null wall returns right after the start log line.
        if (wall == null)
        {
            return;
        }
        if (wallParent == null)
        {
            // If no parent is passed in, it is looked up from the wall. The next check returns
            // when that lookup also finds nothing.
            wallParent = ShareMethods.GetWallGObj(wall);
        }
        if (wallParent == null)
        {
            return;
        }

        // These look-ups may return null or empty lists. The main-face objects are passed on to
        // the create calls as they are, while null panding entries are skipped.
        GameObject WallMeshA = ShareMethods.GetSubGameObjectBySubName(wallParent, "WallMesh_A");
        List<GameObject> WallMeshAPandings = ShareMethods.GetSubGameObjectsBySubName(wallParent, "WallMesh_A_panding");//盘顶//盘底
        GameObject WallMeshB = ShareMethods.GetSubGameObjectBySubName(wallParent, "WallMesh_B");
        List<GameObject> WallMeshBPandings = ShareMethods.GetSubGameObjectsBySubName(wallParent, "WallMesh_B_panding");//盘顶//盘底
        GameObject tiJiaoXAGObj = null;
        GameObject dingXAGObj = null;
        GameObject TopTiJiaoXAGObj = null;
        GameObject TopDingXAGObj = null;
        GameObject BottomTiJiaoXAGObj = null;
        GameObject BottomDingXAGObj = null;

        GameObject tiJiaoXBGObj = null;
        GameObject dingXBGObj = null;
        GameObject TopTiJiaoXBGObj = null;
        GameObject TopDingXBGObj = null;
        GameObject BottomTiJiaoXBGObj = null;
        GameObject BottomDingXBGObj = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a",
            out tiJiaoXAGObj,
            out dingXAGObj,
            out TopTiJiaoXAGObj,
            out TopDingXAGObj,
            out BottomTiJiaoXAGObj,
            out BottomDingXAGObj);
        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b",
        out tiJiaoXBGObj,
        out dingXBGObj,
        out TopTiJiaoXBGObj,
        out TopDingXBGObj,
        out BottomTiJiaoXBGObj,
        out BottomDingXBGObj);
        // All old objects are destroyed before the new ones are created. Destroy is deferred, so
        // the old and new objects coexist until the end of the frame.
        if (tiJiaoXAGObj != null)
        {
            GameObject.Destroy(tiJiaoXAGObj);
        }
        if (dingXAGObj != null)
        {
            GameObject.Destroy(dingXAGObj);
        }
        if (TopTiJiaoXAGObj != null)
        {
            GameObject.Destroy(TopTiJiaoXAGObj);
        }
        if (TopDingXAGObj != null)
        {
            GameObject.Destroy(TopDingXAGObj);
        }
        if (BottomTiJiaoXAGObj != null)
        {
            GameObject.Destroy(BottomTiJiaoXAGObj);
        }
        if (BottomDingXAGObj != null)
        {
            GameObject.Destroy(BottomDingXAGObj);
        }

        if (tiJiaoXBGObj != null)
        {
            GameObject.Destroy(tiJiaoXBGObj);
        }
        if (dingXBGObj != null)
        {
            GameObject.Destroy(dingXBGObj);
        }
        if (TopTiJiaoXBGObj != null)
        {
            GameObject.Destroy(TopTiJiaoXBGObj);
        }
        if (TopDingXBGObj != null)
        {
            GameObject.Destroy(TopDingXBGObj);
        }
        if (BottomTiJiaoXBGObj != null)
        {
            GameObject.Destroy(BottomTiJiaoXBGObj);
        }
        if (BottomDingXBGObj != null)
        {
            GameObject.Destroy(BottomDingXBGObj);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData 1  ");
        // isHuXingA1 gates creation on face A and isHuXingA2 gates face B. If neither branch below
        // sets them, nothing is created.
        bool isHuXingA1 = false;
        bool isHuXingA2 = false;
        // When no room is selected, 3D is on and the app is in HomeMode, the method picks a room
        // itself. It takes the first all3DFloorParent object whose name prefix resolves to a
        // RoomDto, for example "abc" from "abc_floor". It stores that GUID in the shared
        // currentClickRoomGUID, and the value stays there after this method returns.
        if (string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID) && ShareMethods.is3D && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            foreach (GameObject all3DFloorPm in all3DFloorParent)
            {
                if (all3DFloorPm != null)
                {
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(all3DFloorPm.name.Split(new char[] { '_' })[0]);
                    if (roomDto != null)
                    {
                        ShareMethods.currentClickRoomGUID = roomDto.gUID;

                        break;
                    }
                }
            }
        }

        // With a room GUID set, a face qualifies only if Get2DWallMeshInRoom reports that same
        // room on that side of the wall.
        if (!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
        {
            RoomDto roomA = null;
            RoomDto roomB = null;
            ShareMethods.Get2DWallMeshInRoom(wall, out roomA, out roomB);
            if (roomA != null && roomA.gUID == ShareMethods.currentClickRoomGUID)
            {
                isHuXingA1 = true;
            }
            if (roomB != null && roomB.gUID == ShareMethods.currentClickRoomGUID)
            {
                isHuXingA2 = true;
            }
        }
        else if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // This branch runs in HomeMode when no room GUID could be found. Here any face that
            // has some room on its side qualifies. Outside HomeMode with no GUID, both flags stay
            // false.
            RoomDto roomA = null;
            RoomDto roomB = null;
            ShareMethods.Get2DWallMeshInRoom(wall, out roomA, out roomB);
            if (roomA != null)
            {
                isHuXingA1 = true;
            }
            if (roomB != null)
            {
                isHuXingA2 = true;
            }
        }


        // The checks run left to right, so a null or empty ID stops before int.Parse is reached. A
        // non-numeric ID makes int.Parse throw a FormatException, and zero or negative IDs are
        // skipped.
        if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(wall.WallMeshATiJiaoXianID) > 0 && isHuXingA1 ) 
        {
            Products products = CSencesController.Instance.fnGetProducts(wall.WallMeshATiJiaoXianID);
            // The new object is returned through tiJiaoXAGObj, the same variable that held the
            // object destroyed above. It is named with the "_a" suffix.
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_a", WallMeshA, products, wall.WallMeshATiJiaoXianHeight, out tiJiaoXAGObj, false);




            // The coroutine runs on this MonoBehaviour across frames, so the texture is applied
            // after this method has returned.
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, tiJiaoXAGObj));
            // Every non-null panding child of face A gets its own copy with the same product and
            // height. These copies are referenced only by their download coroutines.
            foreach (GameObject WallMeshAPanding in WallMeshAPandings)//盘顶盘底
            {
                if (WallMeshAPanding != null)
                {
                    GameObject tiJiaoXAGObjPanding = null;
                    CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_a", WallMeshAPanding, products, wall.WallMeshATiJiaoXianHeight, out tiJiaoXAGObjPanding, false);//盘顶盘底
                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, tiJiaoXAGObjPanding));//盘顶盘底
                }
            }
        }

        // The DingXian of face A follows the same gating and panding handling as its TiJiaoXian,
        // but uses the DingXian ID and height.
        if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID.Length > 0 && int.Parse(wall.WallMeshADingXianID) > 0 && isHuXingA1 ) 
        {
            Products products = CSencesController.Instance.fnGetProducts(wall.WallMeshADingXianID);
            CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_a", WallMeshA, products, wall.WallMeshADingXianHeight, out dingXAGObj, false);



            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, dingXAGObj));
            foreach (GameObject WallMeshAPanding in WallMeshAPandings)//盘顶盘底
            {
                if (WallMeshAPanding != null)
                {
                    GameObject dingXAGObjPanding = null;
                    CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_a", WallMeshAPanding, products, wall.WallMeshADingXianHeight, out dingXAGObjPanding, false);//盘顶盘底
                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, dingXAGObjPanding));//盘顶盘底
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData 2  ");
        // Face B repeats the face A steps with isHuXingA2, the "_b" suffix, WallMesh_B and its
        // panding children.
        if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(wall.WallMeshBTiJiaoXianID) > 0 && isHuXingA2 )
        {
            Products products = CSencesController.Instance.fnGetProducts(wall.WallMeshBTiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_b", WallMeshB, products, wall.WallMeshBTiJiaoXianHeight, out tiJiaoXBGObj, false);


            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, tiJiaoXBGObj));
            foreach (GameObject WallMeshBPanding in WallMeshBPandings)//盘顶盘底
            {
                if (WallMeshBPanding != null)
                {
                    GameObject tiJiaoXBGObjPanding = null;
                    CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_b", WallMeshBPanding, products, wall.WallMeshBTiJiaoXianHeight, out tiJiaoXBGObjPanding, false);//盘顶盘底
                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, tiJiaoXBGObjPanding));//盘顶盘底
                }
            }
        }

        // The DingXian of face B is gated by isHuXingA2, like the TiJiaoXian of face B above.
        if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID.Length > 0 && int.Parse(wall.WallMeshBDingXianID) > 0 && isHuXingA2 ) 
        {
            Products products = CSencesController.Instance.fnGetProducts(wall.WallMeshBDingXianID);
            CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_b", WallMeshB, products, wall.WallMeshBDingXianHeight, out dingXBGObj, false);


            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, dingXBGObj));
            foreach (GameObject WallMeshBPanding in WallMeshBPandings)//盘顶盘底
            {
                if (WallMeshBPanding != null)
                {
                    GameObject dingXBGObjPanding = null;
                    CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_b", WallMeshBPanding, products, wall.WallMeshBDingXianHeight, out dingXBGObjPanding, false);//盘顶盘底
                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(products, dingXBGObjPanding));//盘顶盘底
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData end  ");

    }

    /// <summary>
    /// Replaces the material of wallMesh with GlobalObject.defWallColorMat, with no texture and a
    /// near-white color. meshColorStr can override the color. The old material's _Stencil value and
    /// render queue are carried over to the new one. Nothing happens when wallMesh is null or has
    /// no Renderer.
    /// </summary>
    public void setWallDefMat(GameObject wallMesh, string meshColorStr = null)
    {
        if (wallMesh != null && wallMesh.GetComponent<Renderer>() != null)
        {
            // The render queue and stencil are read before the assignment below replaces the
            // material. If the old material has no _Stencil property, 1 is used.
            int renderQueue = wallMesh.GetComponent<Renderer>().material.renderQueue;
            int stencil = 1;
            if (wallMesh.GetComponent<Renderer>().material.HasProperty("_Stencil"))
            {
                stencil = wallMesh.GetComponent<Renderer>().material.GetInt("_Stencil");
            }

            // Reading Renderer.material after this assignment gives this renderer its own material
            // instance. The edits that follow therefore do not change the shared defWallColorMat.
            wallMesh.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
            wallMesh.GetComponent<Renderer>().material.mainTexture = null;
            // 250/255 is about 0.98 for each channel.
            wallMesh.GetComponent<Renderer>().material.color = new Color(250f / 255f, 250f / 255f, 250f / 255f);

            if (!string.IsNullOrEmpty(meshColorStr))
            {
                string[] colors = meshColorStr.Split(new char[] { '_' });
                float convertFloat0 = 0f;
                float convertFloat1 = 0f;
                float convertFloat2 = 0f;

                // The override applies only when there are exactly three parts and all three
                // parse. For example, "1_0.5_0" gives Color(1, 0.5, 0), with the values used
                // directly as 0–1 channels. Any other string keeps the near-white color.
                if (colors.Length == 3 && float.TryParse(colors[0], out convertFloat0) && float.TryParse(colors[1], out convertFloat1) && float.TryParse(colors[2], out convertFloat2))
                {
                    wallMesh.GetComponent<Renderer>().material.color = new Color(convertFloat0, convertFloat1, convertFloat2);
                }
            }

            // The stencil is written back only if the new material also has the property. The
            // render queue is always restored.
            if (wallMesh.GetComponent<Renderer>().material.HasProperty("_Stencil"))
            {
                wallMesh.GetComponent<Renderer>().material.SetInt("_Stencil", stencil);
            }
            wallMesh.GetComponent<Renderer>().material.renderQueue = renderQueue;

            // Any object whose lower-cased name contains "_panding" ends up with 240/255 gray,
            // even if meshColorStr set a color.
            if (wallMesh.name.ToLower().Contains("_panding") && wallMesh.GetComponent<MeshRenderer>() != null)
            {
                wallMesh.GetComponent<MeshRenderer>().material.color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 1);
            }
        }



        return;
    }

    /// <summary>
    /// Creates or rebuilds the mesh object named meshName under wallParent from the positions in
    /// v2, and returns it. If meshGObj is given it is reused; otherwise a new object is created
    /// with a MeshFilter, a MeshRenderer and the default wall material.
    /// </summary>
    private GameObject Create3DWallMesh(GameObject wallParent, string meshName, List<Vector3> v2, bool isTopbottom, GameObject meshGObj = null)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh start  ");


        // This compares every pair of points. If any two points are less than 0.01 apart,
        // canAddMeshCollider becomes false and both loops stop early. For example, two points at
        // (0,0,0) and (0.005,0,0) prevent the collider from being added.
        bool canAddMeshCollider = true;
        for (int i = v2.Count - 1; i >= 0; i--)
        {
            Vector3 vi = v2[i];
            if (i - 1 >= 0)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    Vector3 vj = v2[j];
                    if (Vector3.Distance(vi, vj) < 0.01f)
                    {
                        canAddMeshCollider = false;
                    }
                    if (!canAddMeshCollider)
                    {
                        break;
                    }
                }
            }
            if (!canAddMeshCollider)
            {
                break;
            }
        }

        GameObject newMeshGObj = null;
        // A reused meshGObj must already have a MeshFilter, because it is fetched with
        // GetComponent and not added.
        if (meshGObj != null)
        {
            newMeshGObj = meshGObj;
        }
        else
        {
            newMeshGObj = new GameObject();
        }

        newMeshGObj.name = meshName;
        newMeshGObj.tag = "Wall";
        newMeshGObj.transform.parent = wallParent.transform;

        // The local position is reset so that the vertices are read in wallParent's space. The tag
        // and parent are also set on reused objects.
        newMeshGObj.transform.localPosition = Vector3.zero;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 1  ");
        MeshFilter m_tempWallAMF = null;
        if (meshGObj != null)
        {
            m_tempWallAMF = newMeshGObj.GetComponent<MeshFilter>();
        }
        else
        {
            m_tempWallAMF = newMeshGObj.AddComponent<MeshFilter>();
            newMeshGObj.AddComponent<MeshRenderer>();
            // Only new objects get the default material. A reused object keeps its material and
            // texture, and the texture is checked further down.
            setWallDefMat(newMeshGObj);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 2  ");
        Vector3[] v3WallA = new Vector3[v2.Count];
        Vector2[] v2WallA = new Vector2[v2.Count];
        Vector2[] v2WallAXZ = new Vector2[v2.Count];//UV贴图映射
        // The default indices form two triangles of a quad, 0-1-2 and 0-2-3. They are used as they
        // are unless isTopbottom replaces them, so non-top/bottom meshes need at least four
        // vertices.
        int[] iWallA = { 0, 1, 2, 0, 2, 3 };
        for (int i = 0; i < v3WallA.Length; i++)
        {
            v3WallA[i].x = v2[i].x;
            v3WallA[i].y = v2[i].y;
            v3WallA[i].z = v2[i].z;
            // Any NaN coordinate also prevents the collider from being added.
            if (float.IsNaN(v2[i].x) || float.IsNaN(v2[i].y) || float.IsNaN(v2[i].z))
            {
                canAddMeshCollider = false;
            }
            //2D平面UV贴图映射
            v2WallAXZ[i] = new Vector2(v2[i].x, v2[i].z);
        }

        // The wall is looked up by wallParent's name, so that name must be the wall GUID. roomWall
        // is used below without a null check.
        RoomWallDto roomWall = ShareMethods.GetWallDataByGUID(wallParent.name);
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomWall.RoomDtoGuid);

        // Only the two wall faces get UVs: vertex 0 (0,1), 1 (1,1), 2 (1,0), 3 (0,0). This needs
        // at least four vertices. All other meshes keep zero UVs.
        if (meshName == "WallMesh_A" || meshName == "WallMesh_B")
        {
            v2WallA[3] = new Vector2(0, 0);
            v2WallA[2] = new Vector2(1, 0);
            v2WallA[1] = new Vector2(1, 1);
            v2WallA[0] = new Vector2(0, 1);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 3  ");
        // Top and bottom meshes are triangulated from the XZ projection of their points, which is
        // the only use of v2WallAXZ.
        if (isTopbottom)
        {
            iWallA = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(v2WallAXZ);
        }
        // Swapping the second and third index of each triangle reverses its winding, so the bottom
        // faces the opposite way. For example, (0,1,2) becomes (0,2,1).
        if (meshName == "WallMesh__Bottom")//底面
        {
            for (int i = 0; i < iWallA.Length / 3; i++)
            {
                int tem1 = iWallA[i * 3 + 1];
                iWallA[i * 3 + 1] = iWallA[i * 3 + 2];
                iWallA[i * 3 + 2] = tem1;
            }
        }

        m_tempWallAMF.mesh = ShareMethods.DrawMesh(v3WallA, v2WallA, iWallA);

        // Every MeshCollider already on the object is removed first. A new one is then added only
        // when the checks above passed.
        if (newMeshGObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] meshs = newMeshGObj.GetComponents<MeshCollider>();
            foreach (MeshCollider meshsEle in meshs)
            {
                GameObject.Destroy(meshsEle);
            }
        }

        if (canAddMeshCollider)
        {
            // The collider is added after the new mesh is assigned, so it is built from that mesh.
            newMeshGObj.AddComponent<MeshCollider>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 4  ");//墙的顶边与底边有三角网格存储墙体的点位信息
        // This is a case-insensitive substring test. It also matches "WallMesh__Bottom" through
        // "__bottom", as well as the panding names.
        if (newMeshGObj.name.ToLower().Contains("_a") || newMeshGObj.name.ToLower().Contains("_b"))
        {
            WallMeshInfo wallMeshInfo = newMeshGObj.GetComponent<WallMeshInfo>();
            if (wallMeshInfo == null)
            {
                wallMeshInfo = newMeshGObj.AddComponent<WallMeshInfo>();
            }
            else
            {
                wallMeshInfo.points.Clear();
            }
            // WallMeshInfo.points ends up holding exactly the positions in v2, replacing any
            // previous list.
            wallMeshInfo.points.AddRange(v2);
        }
        if (meshName == "WallMesh_A" || meshName == "WallMesh_B")
        {
            // The height limit starts at the room height. Active YaoXian entries on this face can
            // lower it to their converted MarginFloor, for example from 2.8 down to 0.9, but never
            // raise it.
            float tempMaxHeight = ShareMethods.returnRoomHeight(roomDto);

            //遍历阳台的最低点限制墙高度
            foreach (YaoXianDto yx in roomWall.YaoXianList)
            {
                // The face key is the text after the first '_' of meshName, which is "A" or "B".
                // It is compared case-insensitively with WallMeshName.
                if (yx != null && yx.DeleteStatus != 1 && meshName.Split(new char[] { '_' })[1].ToLower() == yx.WallMeshName.ToLower())
                {
                    if (yx.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < tempMaxHeight)
                    {
                        tempMaxHeight = (float)yx.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }
                }
            }

            // Refresh3DWallMesh is called only when the material has a texture.
            if (newMeshGObj.GetComponent<Renderer>().material.mainTexture != null)
            {
                ShareMethods.Refresh3DWallMesh(newMeshGObj, newMeshGObj.GetComponent<Renderer>().material.mainTexture, tempMaxHeight);
            }

            List<GameObject> WallMeshPandings = null;
            if (meshName == "WallMesh_A")
            {
                WallMeshPandings = ShareMethods.GetSubGameObjectsBySubName(newMeshGObj.transform.parent.gameObject, "wallmesh_a_panding");//盘顶//盘底
            }
            else if (meshName == "WallMesh_B")
            {
                WallMeshPandings = ShareMethods.GetSubGameObjectsBySubName(newMeshGObj.transform.parent.gameObject, "wallmesh_b_panding");//盘顶//盘底
            }


            if (WallMeshPandings != null && WallMeshPandings.Count > 0)
            {
                foreach (GameObject WallMePanding in WallMeshPandings)
                {
                    if (WallMePanding != null)
                    {
                        MeshFilter WallMePanding_MF = WallMePanding.GetComponent<MeshFilter>();
                        // Each panding child is rebuilt as a quad from its current mesh. Vertices
                        // 0 and 1 keep their x and z but move to tempMaxHeight, vertices 2 and 3
                        // stay as they are, and the UVs match the main face. The existing mesh
                        // must have at least four vertices.
                        Vector3[] v3WallAPanding = new Vector3[WallMePanding_MF.mesh.vertices.Length];//WallMeshAPanding取第一二个点的长宽，和WallMeshA的前两个点的长宽一致
                        Vector2[] v2WallAPanding = new Vector2[WallMePanding_MF.mesh.uv.Length];
                        int[] iWallAPanding = { 0, 1, 2, 0, 2, 3 };
                        v3WallAPanding[0] = new Vector3(WallMePanding_MF.mesh.vertices[0].x, tempMaxHeight, WallMePanding_MF.mesh.vertices[0].z);
                        v3WallAPanding[1] = new Vector3(WallMePanding_MF.mesh.vertices[1].x, tempMaxHeight, WallMePanding_MF.mesh.vertices[1].z);
                        v3WallAPanding[2] = WallMePanding_MF.mesh.vertices[2];
                        v3WallAPanding[3] = WallMePanding_MF.mesh.vertices[3];
                        v2WallAPanding[3] = new Vector2(0, 0);
                        v2WallAPanding[2] = new Vector2(1, 0);
                        v2WallAPanding[1] = new Vector2(1, 1);
                        v2WallAPanding[0] = new Vector2(0, 1);
                        WallMePanding_MF.mesh = ShareMethods.DrawMesh(v3WallAPanding, v2WallAPanding, iWallAPanding);
                        if (WallMePanding.GetComponent<Renderer>().material.mainTexture != null)
                        {
                            ShareMethods.Refresh3DWallMesh(WallMePanding, WallMePanding.GetComponent<Renderer>().material.mainTexture, tempMaxHeight);
                        }
                    }
                }
            }

            // When basicsProviderType is 2, the first non-deleted room whose WallGUIDList contains
            // this wall is stored in WallmeshARoomGuid, for either face. Otherwise the room found
            // for the mesh object is stored under the field of the matching face, and nothing is
            // stored when no room is found.
            if (ShareMethods.currentProgramData.basicsProviderType == 2)//装融版
            {
                foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                {
                    if (room != null && room.DeleteStatus != 1 && room.WallGUIDList != null && room.WallGUIDList.Contains(roomWall.gUID))
                    {
                        roomWall.WallmeshARoomGuid = room.gUID;
                        break;
                    }
                }
            }
            else
            {
                RoomDto roomWithObj = ShareMethods.GetWallMeshRoomWithObj(newMeshGObj);
                if (roomWithObj != null)
                {
                    if (meshName == "WallMesh_A")
                    {
                        roomWall.WallmeshARoomGuid = roomWithObj.gUID;
                    }
                    else if (meshName == "WallMesh_B")
                    {
                        roomWall.WallmeshBRoomGuid = roomWithObj.gUID;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh end  ");
        return newMeshGObj;
    }

    /// <summary>
    /// For WallMesh_A or WallMesh_B, places two shadowsclieItem children of wallParent, a left one
    /// at vers[0] and a right one at vers[1]. Each is centred at half the current room height and
    /// scaled in Y to that height. Instances that already exist are found by name and moved instead
    /// of duplicated. Any other meshName only logs. vers needs at least two entries.
    /// </summary>
    public void SetWallShadowSclie(string meshName, GameObject wallParent, Vector3[] vers)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie start  ");
        // The room comes from the shared currentClickRoomGUID and is passed to returnRoomHeight as
        // is.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (meshName == "WallMesh_A")
        {
            //左侧
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie 1  ");
            if (!IsHaveShadowSclie("LeftShadow_WallMeshA", wallParent))
            {
                
                GameObject newShadowSclie = GameObject.Instantiate(GlobalObject.shadowsclieItem);
                newShadowSclie.transform.parent = wallParent.transform;
                newShadowSclie.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[0].z);
                newShadowSclie.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                // The angle comes from the XZ projection of the line from vers[0] to vers[1]. The
                // yaw is 360 minus that angle, so an angle of 30 gives a yaw of 330.
                float tempAngleLeftA = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                newShadowSclie.transform.localEulerAngles = new Vector3(0f, 360 - tempAngleLeftA, 0f);
                newShadowSclie.name = "LeftShadow_WallMeshA";
            }
            else
            {
                // The object returned here is used without a null check, because IsHaveShadowSclie
                // has just reported that it exists.
                GameObject ShadowSclieLeftA = GetShadowSclie("LeftShadow_WallMeshA", wallParent);
                ShadowSclieLeftA.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[0].z);
                ShadowSclieLeftA.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleLeftA = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                ShadowSclieLeftA.transform.localEulerAngles = new Vector3(0f, 360 - tempAngleLeftA, 0f);
            }

            //右侧
            if (!IsHaveShadowSclie("RightShadow_WallMeshA", wallParent))
            {
            
                GameObject newShadowSclieA1 = GameObject.Instantiate(GlobalObject.shadowsclieItem);
                newShadowSclieA1.transform.parent = wallParent.transform;
                newShadowSclieA1.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[1].z);
                newShadowSclieA1.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleA = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                // The right piece of face A has the same yaw plus a 180 roll about Z. An angle of
                // 30 gives (0, 330, 180).
                newShadowSclieA1.transform.localEulerAngles = new Vector3(0f, 360 - tempAngleA, 180);
                newShadowSclieA1.name = "RightShadow_WallMeshA";
            }
            else
            {
                GameObject newShadowSclieA1 = GetShadowSclie("RightShadow_WallMeshA", wallParent);
                newShadowSclieA1.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[1].z);
                newShadowSclieA1.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleA = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                newShadowSclieA1.transform.localEulerAngles = new Vector3(0f, 360 - tempAngleA, 180);
            }
        }
        else if (meshName == "WallMesh_B")
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie 2  ");
            //左侧
            if (!IsHaveShadowSclie("LeftShadow_WallMeshB", wallParent))
            {
        
                GameObject newShadowSclieB = GameObject.Instantiate(GlobalObject.shadowsclieItem);
                newShadowSclieB.transform.parent = wallParent.transform;
                newShadowSclieB.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[0].z);
                newShadowSclieB.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleLeftB = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                // A yaw of -angle is the same heading as 360 - angle. For example, -30 and 330
                // give face B's left piece the same yaw as face A's.
                newShadowSclieB.transform.localEulerAngles = new Vector3(0f, -tempAngleLeftB, 0f);
                newShadowSclieB.name = "LeftShadow_WallMeshB";
            }
            else
            {
                GameObject ShadowSclieLeftB = GetShadowSclie("LeftShadow_WallMeshB", wallParent);
                ShadowSclieLeftB.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[0].z);
                ShadowSclieLeftB.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleLeftB = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                ShadowSclieLeftB.transform.localEulerAngles = new Vector3(0f, -tempAngleLeftB, 0f);
            }

            //右侧
            if (!IsHaveShadowSclie("RightShadow_WallMeshB", wallParent))
            {

                GameObject newShadowSclieB = GameObject.Instantiate(GlobalObject.shadowsclieItem);
                newShadowSclieB.transform.parent = wallParent.transform;
                newShadowSclieB.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[1].z);
                newShadowSclieB.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleB = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                // The right piece of face B uses an X rotation of 180 and a yaw of 180 - angle. An
                // angle of 30 gives (180, 150, 0).
                newShadowSclieB.transform.localEulerAngles = new Vector3(180, 180 - tempAngleB, 0f);
                newShadowSclieB.name = "RightShadow_WallMeshB";
            }
            else
            {
                GameObject newShadowSclieB = GetShadowSclie("RightShadow_WallMeshB", wallParent);
                newShadowSclieB.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentRoom) / 2f, vers[1].z);
                newShadowSclieB.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentRoom), 1);
                float tempAngleB = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                newShadowSclieB.transform.localEulerAngles = new Vector3(180, 180 - tempAngleB, 0f);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie end  ");
    }

}
