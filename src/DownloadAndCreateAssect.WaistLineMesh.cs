/*
 * Builds and textures the meshes for YaoXian and FenQu objects, either on face A or B of a room
 * wall or, in the OnZhuZi variants, from points supplied for a ZhuZi product.
 * CreateYaoXianOrFenQuMesh lays one quad in front of the chosen wall face, and
 * CreateYaoXianOrFenQuMeshOnZhuZi turns sixteen points into four quads. Both replace the
 * MeshFilter mesh through ShareMethods.DrawMesh, rebuild MeshColliders, then set UVs and material.
 * The two texture methods take a loaded Texture2D, assign it, clear the matching entries in
 * waitingLoadDic, _3DLoadingBoxDic and loadingBoxs, and in 3D mode mark the product
 * DownloadComplete through CSencesController. DTO margins and widths are scaled to scene values by
 * dividing by ShareMethods.exceptNum and furnitureScale, and scaled back by multiplying by both.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Builds four quads from points, which must hold at least sixteen vertices in groups of four;
    /// the UV array is sized from points and written up to index 15, so fewer points throw. A null
    /// DTO of either kind returns before cYaoxianObj is touched.
    /// </summary>
    void CreateYaoXianOrFenQuMeshOnZhuZi(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomProductDto _zhuZiProDto, bool isFenQu, float fenQuHeight, List<Vector3> points)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMeshOnZhuZi  start");

        if (_zhuZiProDto == null || cYaoXianDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMeshOnZhuZi begin");


        List<int> newTriangles = new List<int>();

        // A missing MeshFilter is taken to mean the renderer is missing too, so both are added
        // together; an object that already has a MeshFilter gets no renderer added here.
        if (cYaoxianObj.GetComponent<MeshFilter>() == null)
        {
            cYaoxianObj.AddComponent<MeshFilter>();
            cYaoxianObj.AddComponent<MeshRenderer>();
        }

        Mesh _mesh = cYaoxianObj.GetComponent<MeshFilter>().mesh;


        List<Vector3> hitWallMeshPoints = new List<Vector3>(points);

        // Every quad uses the same local pattern shifted by its base index 0, 4, 8 or 12:
        // triangles (0,1,3) and (0,3,2) share the diagonal 0-3, so corners 1 and 2 of each group
        // are opposite.
        newTriangles.Add(0);
		newTriangles.Add(1);
		newTriangles.Add(3);
		newTriangles.Add(0);
		newTriangles.Add(3);
		newTriangles.Add(2);

		newTriangles.Add(4 + 0);
		newTriangles.Add(4 + 1);
		newTriangles.Add(4 + 3);
		newTriangles.Add(4 + 0);
		newTriangles.Add(4 + 3);
		newTriangles.Add(4 + 2);

		newTriangles.Add(8 + 0);
		newTriangles.Add(8 + 1);
		newTriangles.Add(8 + 3);
		newTriangles.Add(8 + 0);
		newTriangles.Add(8 + 3);
		newTriangles.Add(8 + 2);

		newTriangles.Add(12 + 0);
		newTriangles.Add(12 + 1);
		newTriangles.Add(12 + 3);
		newTriangles.Add(12 + 0);
		newTriangles.Add(12 + 3);
		newTriangles.Add(12 + 2);

		Vector3[] newVertices = new Vector3[hitWallMeshPoints.Count];
		Vector2[] newUV = new Vector2[hitWallMeshPoints.Count];
		int[] newBC = new int[newTriangles.Count];

		// yMin and yMax track the vertical span of all vertices; that span decides below whether a
		// collider is added.
		float yMin = 0;
		float yMax = 0;

		for (int i = 0; i < newVertices.Length; i++)
		{
			newVertices[i].x = hitWallMeshPoints[i].x;
			newVertices[i].y = hitWallMeshPoints[i].y;
			newVertices[i].z = hitWallMeshPoints[i].z;


			if (i == 0)
			{
				yMin = newVertices[i].y;
				yMax = newVertices[i].y;
			}
			else
			{
				if (yMin > newVertices[i].y)
				{
					yMin = newVertices[i].y;
				}

				if (yMax < newVertices[i].y)
				{
					yMax = newVertices[i].y;
				}
			}
		}

		// Without FenQu, each quad maps the texture once, with corners 1 and 3 at v = 1 and
		// corners 2 and 3 at u = 1; AccordingLengWidthRefreshMesh is run on this object further
		// down.
		if (!isFenQu)
		{
			newUV[0] = new Vector2(0, 0);
			newUV[1] = new Vector2(0, 1);
			newUV[2] = new Vector2(1, 0);
			newUV[3] = new Vector2(1, 1);

			newUV[4 + 0] = new Vector2(0, 0);
			newUV[4 + 1] = new Vector2(0, 1);
			newUV[4 + 2] = new Vector2(1, 0);
			newUV[4 + 3] = new Vector2(1, 1);

			newUV[8 + 0] = new Vector2(0, 0);
			newUV[8 + 1] = new Vector2(0, 1);
			newUV[8 + 2] = new Vector2(1, 0);
			newUV[8 + 3] = new Vector2(1, 1);

			newUV[12 + 0] = new Vector2(0, 0);
			newUV[12 + 1] = new Vector2(0, 1);
			newUV[12 + 2] = new Vector2(1, 0);
			newUV[12 + 3] = new Vector2(1, 1);
		}
		else
		{
			// For FenQu, TexSize is split into x and y divisors and realSize into two dimensions,
			// the first driving quads 1 and 3 and the second quads 0 and 2. Example: fenQuHeight
			// 2.4 with yScale 600 gives v1 = 2400 / 600 = 4; realSize "400_600" with xScale 800
			// gives u1 = 0.5 and u2 = 0.75. Both strings need two underscore-separated numbers or
			// Split and Parse throw.
			string[] texSize = cYaoXianDto.WallTex.TexSize.Split('_');
			float xScale = float.Parse(texSize[0]);
			float yScale = float.Parse(texSize[1]);
			float texHeight= float.Parse(_zhuZiProDto.realSize.Split('_')[0]);
			float texLengh = float.Parse(_zhuZiProDto.realSize.Split('_')[1]);
			float v1 = (fenQuHeight  * 1000) / yScale;
			float u1 = texHeight / xScale;
			float u2 = texLengh / xScale;

			newUV[0] = new Vector2(0, 0);
			newUV[1] = new Vector2(0, v1);
			newUV[2] = new Vector2(u2, 0);
			newUV[3] = new Vector2(u2, v1);

			newUV[4 + 0] = new Vector2(0, 0);
			newUV[4 + 1] = new Vector2(0, v1);
			newUV[4 + 2] = new Vector2(u1, 0);
			newUV[4 + 3] = new Vector2(u1, v1);

			newUV[8 + 0] = new Vector2(0, 0);
			newUV[8 + 1] = new Vector2(0, v1);
			newUV[8 + 2] = new Vector2(u2, 0);
			newUV[8 + 3] =new Vector2(u2, v1);

			newUV[12 + 0] = new Vector2(0, 0);
			newUV[12 + 1] = new Vector2(0, v1);
			newUV[12 + 2] = new Vector2(u1, 0);
			newUV[12 + 3] =new Vector2(u1, v1);
		}


		for (int i = 0; i < newTriangles.Count; i++)
		{
			newBC[i] = newTriangles[i];
		}


		cYaoxianObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(newVertices, newUV, newBC);

		// All existing MeshColliders are destroyed before one may be added, so rebuilding does not
		// stack colliders; Destroy takes effect at the end of the frame, not immediately.
		if (cYaoxianObj.GetComponent<MeshCollider>() != null)
		{
			MeshCollider[] meshColls = cYaoxianObj.GetComponents<MeshCollider>();
			foreach (MeshCollider meshColl in meshColls)
			{
				Destroy(meshColl);
			}
		}



		// A collider is added only when the vertices span more than 0.05 vertically. Example: yMin
		// 0.90 and yMax 0.93 give 0.03, so nearly flat geometry gets none.
		if ((yMax - yMin) > 0.05)
		{
			cYaoxianObj.AddComponent<MeshCollider>();
		}

		// Non-FenQu objects get the default YaoXian UV values sized by the DTO width, passed both
		// raw and scaled; FenQu objects only receive the default wall material here.
		if (!isFenQu)
		{
			ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, ShareMethods.yaoXianDefUVW, (float)cYaoXianDto.Width,
				(float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale, 0, 0);
		}
		else
		{

			CHouse3D.cHouse3D.setWallDefMat(cYaoxianObj);
		}

		ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMeshOnZhuZi end");

	}


	/// <summary>
	/// Applies texture to a FenQu object on a wall face and fits it to the height available above
	/// its floor margin. When fenquObj or texture is null nothing is applied; with a non-null
	/// proLocal, downloadAssetEnd is called for each waitingLoadDic entry whose value is
	/// proLocal.ID, passing the key as guid.
	/// </summary>
	public void setYaoXianFenQuTexture(Texture2D texture, GameObject fenquObj, Products proLocal,string downloadURL)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  start");

		if (fenquObj == null || texture==null)
		{
			if (proLocal != null)
			{
                // Iterating a copy keeps the enumeration valid even if waitingLoadDic changes
                // during the downloadAssetEnd calls.
                Dictionary<string, string> tempDic = new Dictionary<string, string>(waitingLoadDic);
				foreach (string guid in tempDic.Keys)
				{
					if (tempDic[guid] == proLocal.ID)
					{
						downloadAssetEnd(proLocal, null, true, guid);
					}
				}

				tempDic = null;

				proLocal = null;
			}
             
			return;
		}

        // All four components are required; a missing one ends the call silently, before the
        // render queue is saved.
        if (fenquObj == null || fenquObj.GetComponent<Renderer>() == null || fenquObj.GetComponent<FurnitureInfo3D>() == null || fenquObj.GetComponent<MeshFilter>()==null)
        {
            return;
        }

        // The room comes from ShareMethods.currentClickRoomGUID, and its height from
        // returnRoomHeight bounds each height computed below.
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        MeshFilter mf = null;
        mf = fenquObj.GetComponent<MeshFilter>();

        // Renderer.material gives this renderer its own material instance, so the white tint and
        // texture set here do not reach other objects sharing the original material.
        fenquObj.GetComponent<Renderer>().material.color = Color.white;

	    // The DTO is looked up again by the GUID stored in FurnitureInfo3D, so the values read
	    // below are the ones ShareMethods holds; a GUID with no match ends the call.
	    YaoXianDto currentWallYaoXian = ShareMethods.shareMethods.getYaoXianDtoByGUID(fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
		if (currentWallYaoXian == null)
		{
			return;
		}
	    Vector3 p1 = mf.mesh.bounds.max;
	    Vector3 p2 = mf.mesh.bounds.min;
	    p1 = new Vector3(p1.x, 0, p1.z);
	    p2 = new Vector3(p2.x, 0, p2.z);
	    float _wallLength = Vector3.Distance(p1, p2);
	    float _wallLengthReal = _wallLength * ShareMethods.exceptNum;
	    float _wallHeightReal = ShareMethods.returnRoomHeight(_room)* ShareMethods.exceptNum;

	    float _wallHeightRealScale2 =
				(ShareMethods.returnRoomHeight(_room)- (float) currentWallYaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale) / ShareMethods.returnRoomHeight(_room);



        // The render queue is captured here and written back after the texture work, so the
        // material leaves with the queue it had on entry whatever the calls in between set.
        int renderQueen = fenquObj.GetComponent<Renderer>().material.renderQueue;
        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  1111");

		if (texture != null)
        {
            // When isNewAndProgram is false, custom images on this wall texture whose ShowType is
            // not JuZhong are marked State 1; the loop at the end recreates only images whose
            // State is not 1.
            if (!isNewAndProgram)
            {
                foreach (var imageInfo in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (imageInfo!=null && imageInfo.State != 1 &&imageInfo.ShowType!=CustomImageType.JuZhong &&imageInfo.WallGUID == currentWallYaoXian.WallTex.GUID)
                    {
                        imageInfo.State = 1;
                    }
                }
            }
           
			
            int _textureWidth = 0;
            int _textureHeigh = 0;

            // Starting zone height is the room height minus this object's scaled floor margin.
            // Example: room height 2.8 and a scaled margin of 0.1 give 2.7.
            float meshScaleHeight = (float) (ShareMethods.returnRoomHeight(_room) - currentWallYaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);

            RoomWallDto wallInfoDto = ShareMethods.GetWallDataByGUID(currentWallYaoXian.WallGUID);

            if (wallInfoDto != null)
            {
                // Example: with this margin at 100 and other strips on the same side at 900 and
                // 1500, the scaled gaps of 800 and 1400 are tested, and the scaled 800 becomes
                // meshScaleHeight if it is below the starting height.
                foreach (YaoXianDto yaoxian in wallInfoDto.YaoXianList)
                {
                    // Another undeleted strip on the same wall side with a higher margin caps the
                    // zone at the gap between the two strips. When several match, the nearest one
                    // wins.
                    if (yaoxian.DeleteStatus!=1 && currentWallYaoXian.WallMeshName.ToLower() == yaoxian.WallMeshName.ToLower() && yaoxian.GUID!= currentWallYaoXian.GUID && yaoxian.MarginFloor> currentWallYaoXian.MarginFloor
                        && (float)(yaoxian.MarginFloor - currentWallYaoXian.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale < meshScaleHeight)
                    {
                        meshScaleHeight = (float)(yaoxian.MarginFloor - currentWallYaoXian.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }

                   
                }

				double setTexture_Width = 0;
				double setTexture_Height = 0;

				// The stored texture size for proLocal.ID and the zone height scaled back by
				// exceptNum and furnitureScale go to getTextureWidthAndHeightToMillimeter, which
				// fills _textureWidth and _textureHeigh. proLocal is read here without a null
				// check, so this path needs a product.
				CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out setTexture_Width, out setTexture_Height);

				ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(texture, (int) setTexture_Width,
					(int) setTexture_Height,
					(int) (meshScaleHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out _textureWidth,
					out _textureHeigh);

                // The stored size is read a second time, and any returned value other than -10
                // replaces the size computed above.
                double setTexture_Width2 = -10;
				double setTexture_Height2 = -10;

				CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out setTexture_Width2, out setTexture_Height2);

				if (setTexture_Width2 != -10)
				{
					_textureWidth = (int)setTexture_Width2;
				}
				if (setTexture_Height2 != -10)
				{
					_textureHeigh = (int)setTexture_Height2;
				}

				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setYaoXianFenQuTexture  1");
				fenquObj.GetComponent<Renderer>().material.mainTexture = texture;


                // Only the waitingLoadDic key equal to this object's YaoXian GUID, with
                // proLocal.ID as its value, is cleared, and it is cleared from all three
                // dictionaries together. The copy keeps the enumeration valid while entries are
                // destroyed.
                Dictionary<string, string> tempWaitingDic = new Dictionary<string, string>(waitingLoadDic);
                foreach (string key in tempWaitingDic.Keys)
                {
                    if (tempWaitingDic[key] == proLocal.ID)
                    {
                        if (key == currentWallYaoXian.GUID)
                        {
                            DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, key);
                            DownloadBoxExtensions.Destroy(waitingLoadDic, key);
                            DownloadBoxExtensions.Destroy(loadingBoxs, key);
                        }
                    }
                }

                // This height goes to Refresh3DWallMesh. The nearest other strip on the same side
                // whose margin lies above this strip's margin replaces it with the gap between the two margins.
                float meshHight = ShareMethods.returnRoomHeight(_room) - (float) currentWallYaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                
                foreach (YaoXianDto yaoxian in wallInfoDto.YaoXianList)
				{
					if (yaoxian.DeleteStatus != 1 && currentWallYaoXian.WallMeshName.ToLower() == yaoxian.WallMeshName.ToLower() && yaoxian.GUID != currentWallYaoXian.GUID && yaoxian.MarginFloor > currentWallYaoXian.MarginFloor
						&& (float)yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale- (float)currentWallYaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < meshHight)
					{
						meshHight = (float)yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale- (float)currentWallYaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
					}
				}

                if (fenquObj.GetComponent<Renderer>().material.mainTexture != null)
                {
					ShareMethods.Refresh3DWallMesh(fenquObj, fenquObj.GetComponent<Renderer>().material.mainTexture,
	                    meshHight, isNewAndProgram,proLocal);
				}


                // ReturnCurrentWallScale receives the zone height scaled back to DTO units, as the
                // size lookup above does, and fills offsetX and offsetY.
                float offsetX = 1;
                float offsetY = 1;
                int _textureHeigh2 = (int) (meshScaleHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale);
                ReturnCurrentWallScale(fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto.WallGUID, _textureHeigh2,
                    texture, proLocal.ID, out offsetX, out offsetY);


				// TexSize and TexOffset are not applied together: a non-empty TexSize applies size
				// only, and TexOffset is applied only when TexSize is empty. The angle is applied
				// in every case, even when TexAngle is empty.
				bool isSizeEmpty = true;
				if (!string.IsNullOrEmpty(currentWallYaoXian.WallTex.TexSize))
				{
					isSizeEmpty = false;
					ShareMethods.SetUVMeshChange_Size(fenquObj, "1_" + currentWallYaoXian.WallTex.TexSize, true);
				}

				if (!string.IsNullOrEmpty(currentWallYaoXian.WallTex.TexOffset) && isSizeEmpty)
				{
					ShareMethods.SetUVMeshChange_Offset(fenquObj, "0_" + currentWallYaoXian.WallTex.TexOffset, false);
				}
				
				ShareMethods.SetUVMeshChange_Angle(fenquObj, "2_" + currentWallYaoXian.WallTex.TexAngle);

				// In 3D mode the product is marked DownloadComplete once its texture is on the
				// object.
				if (ShareMethods.is3D && proLocal != null)
				{
					CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID,SourcesLoadStatus.DownloadComplete);
				}
                
            }


        }



        fenquObj.GetComponent<Renderer>().material.renderQueue = renderQueen;

        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  2222");


        // The wall face's mainTextureScale is copied onto the object so its tiling matches the
        // face. WallMeshName is tested for "a" before "b" with case-sensitive Contains, so a name
        // with both picks WallMesh_A and a name with neither copies nothing.
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(currentWallYaoXian.WallGUID);

        if (wall != null)
        {
            GameObject wallModel = ShareMethods.GetWall3DGObj(wall);

            if (wallModel != null)
            {
                if (currentWallYaoXian.WallMeshName.Contains("a"))
                {
                    GameObject hitWallMesh = ShareMethods.GetSubGameObjectBySubName(wallModel, "WallMesh_A");
                    fenquObj.GetComponent<Renderer>().material.mainTextureScale =   hitWallMesh.GetComponent<Renderer>().material.mainTextureScale;
                }
                else if (currentWallYaoXian.WallMeshName.Contains("b"))
                {
                    GameObject hitWallMesh = ShareMethods.GetSubGameObjectBySubName(wallModel, "WallMesh_B");
                    fenquObj.GetComponent<Renderer>().material.mainTextureScale =    hitWallMesh.GetComponent<Renderer>().material.mainTextureScale;
                }

                
            }
         
        }



		// Each custom image whose WallGUID equals fenquObj's name and whose State is not 1 is
		// recreated in 3D by a coroutine on CHouse3D_DragObject.current.
		foreach (var imageInfo in ShareMethods.currentProgramData.HouseUsedCustomImage)
		{
			if (imageInfo.State != 1 && imageInfo.WallGUID == fenquObj.name)
			{
				StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(imageInfo, true, false));
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  end");

    }

	/// <summary>
	/// Applies one texture to each object registered under downloadURL in downLoadWallTextureGObjs
	/// that has a Renderer; fenquObj itself is used only in the null check. Null handling matches
	/// setYaoXianFenQuTexture.
	/// </summary>
	public void setYaoXianFenQuTextureOnZhuZi(Texture2D texture, GameObject fenquObj, Products proLocal, string downloadURL)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setYaoXianFenQuTextureOnZhuZi  start");

		if (fenquObj == null || texture == null)
		{
			if (proLocal != null)
			{
				Dictionary<string, string> tempDic = new Dictionary<string, string>(waitingLoadDic);
				foreach (string guid in tempDic.Keys)
				{
					if (tempDic[guid] == proLocal.ID)
					{
						downloadAssetEnd(proLocal, null, true, guid);
					}
				}

				tempDic = null;

				proLocal = null;
			}

			return;
		}

	

		if (texture != null)
		{
			int _textureWidth = 0;
			int _textureHeigh = 0;

			// The height passed to the size conversion is the constant 100, scaled by exceptNum
			// and furnitureScale.
			float meshScaleHeight = 100;

            double setTexture_Width = 0;
            double setTexture_Height = 0;

			// Unlike setYaoXianFenQuTexture, a null proLocal is allowed: both lookups are skipped,
			// the second set of defaults stays at -10, and the computed size is kept.
			if (proLocal != null)
			{
				CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out setTexture_Width, out setTexture_Height);
			}

			ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(texture, (int)setTexture_Width,
				(int)setTexture_Height, (int)(meshScaleHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out _textureWidth,
				out _textureHeigh);

            double setTexture_Width2 = -10;
            double setTexture_Height2 = -10;

			if (proLocal != null)
			{
				CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out setTexture_Width2, out setTexture_Height2);
			}

			if (setTexture_Width2 != -10)
			{
				_textureWidth = (int)setTexture_Width2;
			}

			if (setTexture_Height2 != -10)
			{
				_textureHeigh = (int)setTexture_Height2;
			}


            // A null downloadURL, or one with no registered list, skips texturing entirely; only
            // the 3D status update below still runs.
            if (downloadURL != null && downLoadWallTextureGObjs.ContainsKey(downloadURL))
            {
                List<GameObject> gos = downLoadWallTextureGObjs[downloadURL];

                if (gos != null)
                {
                    // Iterating a copy lets each handled object be removed from gos inside the
                    // loop, so a later call for the same URL does not texture it again.
                    foreach (var fenquObjTemp in new List<GameObject>(gos))
                    {
                        if (fenquObjTemp == null)
                        {
                            continue;
                        }
                        if (texture != null && fenquObjTemp.GetComponent<Renderer>() != null)
                        {
                            // setWallDefMat runs before mainTexture is set, so the texture lands
                            // on whatever material that call leaves on the renderer.
                            CHouse3D.cHouse3D.setWallDefMat(fenquObjTemp);
                            fenquObjTemp.GetComponent<Renderer>().material.mainTexture = texture;

                        }

                        if (proLocal != null && fenquObjTemp.GetComponent<FurnitureInfo3D>() != null)
                        {
                            YaoXianDto currentWallYaoXian = fenquObjTemp.GetComponent<FurnitureInfo3D>().yaoXianDto;
                            Dictionary<string, string> tempWaitingDic = new Dictionary<string, string>(waitingLoadDic);
                            foreach (string key in tempWaitingDic.Keys)
                            {
                                if (tempWaitingDic[key] == proLocal.ID)
                                {
                                    // Keys are matched with Contains, so each waitingLoadDic key
                                    // that includes the GUID and maps to proLocal.ID is cleared,
                                    // unlike the exact match in setYaoXianFenQuTexture.
                                    if (currentWallYaoXian != null && key.Contains(currentWallYaoXian.GUID))
                                    {
                                        DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, key);
                                        DownloadBoxExtensions.Destroy(waitingLoadDic, key);
                                        DownloadBoxExtensions.Destroy(loadingBoxs, key);
                                    }
                                }
                            }
                        }

                        gos.Remove(fenquObjTemp);
                    }
                }

                // The URL entry is removed when its list is null or has become empty.
                if (gos == null || gos.Count == 0)
                {
                    downLoadWallTextureGObjs.Remove(downloadURL);
                }
            }


            if (proLocal != null && ShareMethods.is3D)
            {
				CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
            }
		}



		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setYaoXianFenQuTextureOnZhuZi  end");
	}

	/// <summary>
	/// Builds one quad for a YaoXian or FenQu object on face A or B of _wall, offset from the face
	/// by cOffsetWallFront, then passes the same inputs to CreateYaoXianOrFenQuMeshOnWallPanding. A
	/// null wall, DTO, wall model or face child ends the call before cYaoxianObj is changed.
	/// </summary>
	public void CreateYaoXianOrFenQuMesh(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomWallDto _wall,
		float cOffsetWallFront, bool isFenQu)
	{

       	ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMesh  start");

		if (_wall == null || cYaoXianDto == null)
		{
            return;
        }

        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

		ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh begin");

		GameObject wallModel = ShareMethods.getWallObjectByGUID(_wall.gUID);

        if (wallModel == null)
        {
            return;
        }

		// yaoXianWidthM is the quad height in the non-FenQu branch; for FenQu it becomes room
		// height minus margin minus width, but that branch builds its vertices from
		// insideRoomHeight instead.
		float yaoXianHeight = ShareMethods.returnRoomHeight(_room);
		float yaoXianWidthM = (float) cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
		if (isFenQu)
		{
			yaoXianWidthM = yaoXianHeight -  (float) cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale -(float) cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
		}

		GameObject hitWallMesh = null;

		// Any WallMeshName containing "a" selects face A; every other name falls back to face B.
		if (cYaoXianDto.WallMeshName.Contains("a"))
		{
			hitWallMesh = ShareMethods.GetSubGameObjectBySubName(wallModel, "wallmesh_a");
		}
		else
		{
			hitWallMesh = ShareMethods.GetSubGameObjectBySubName(wallModel, "wallmesh_b");
		}

        if (hitWallMesh == null)
        {
            return;
        }
		ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh hitWallMesh");

		// Only the face mesh's first two vertices are used; their XZ positions go to getp with
		// cOffsetWallFront, whose result is read as two point pairs, (0,1) and (2,3).
		Vector3 wallMeshP1 = hitWallMesh.GetComponent<MeshFilter>().mesh.vertices[0];

		Vector3 wallMeshP2 = hitWallMesh.GetComponent<MeshFilter>().mesh.vertices[1];

        Vector2[] wallMeshPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(wallMeshP1.x, wallMeshP1.z),
            new Vector2(wallMeshP2.x, wallMeshP2.z), cOffsetWallFront);

        RoomPointDto p1 = null;
        RoomPointDto p2 = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out p1, out p2);

		// Wall endpoints are divided by exceptNum only, not by furnitureScale.
		Vector2 wallMeshP = new Vector2((float)p1.x, (float)p1.y) / ShareMethods.exceptNum;

		Vector2 wallMeshP3 = new Vector2((float)p2.x, (float)p2.y) / ShareMethods.exceptNum;

		Vector2 tempPoint = (wallMeshPoints[0] + wallMeshPoints[1]) / 2;

		Vector2 tempPoint2 = (wallMeshPoints[3] + wallMeshPoints[2]) / 2;

		// The pair whose midpoint is farther, by GetMinDistance, from the wall's begin and end
		// points is kept, and a tie picks pair (2,3). Y is set to 0 because the heights are added
		// below.
		if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallMeshP, wallMeshP3, tempPoint) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallMeshP, wallMeshP3, tempPoint2))
        {
            wallMeshP1 =new Vector3(wallMeshPoints[0].x,0,wallMeshPoints[0].y);

            wallMeshP2 =new Vector3( wallMeshPoints[1].x,0, wallMeshPoints[1].y);

        }
        else
        {
            wallMeshP1 = new Vector3(wallMeshPoints[2].x, 0, wallMeshPoints[2].y);

            wallMeshP2 = new Vector3(wallMeshPoints[3].x, 0, wallMeshPoints[3].y);
        }


        float cOffsetFromFloor = (float) cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;

        List<int> newTriangles = new List<int>();

        if (cYaoxianObj.GetComponent<MeshFilter>() == null)
        {
            cYaoxianObj.AddComponent<MeshFilter>();

            cYaoxianObj.AddComponent<MeshRenderer>();

        }

        Mesh _mesh = cYaoxianObj.GetComponent<MeshFilter>().mesh;

       

        List<Vector3> hitWallMeshPoints = new List<Vector3>();


        float insideRoomHeight = ShareMethods.returnRoomHeight(_room);

        // For FenQu the quad starts at the top of the strip, margin plus width, and rises to
        // insideRoomHeight. Example: margin 100, width 80 and another strip at 900 give a bottom
        // of 180 scaled and a top of 900 scaled.
        if (isFenQu)
        {

            cOffsetFromFloor  = (float) cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale + (float) cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;

			ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isFenQu");

			// The zone top is lowered to the floor margin of a higher strip on the same side. When
			// several match, the nearest one wins.
			foreach (YaoXianDto yaoxian in _wall.YaoXianList)
			{
				if (yaoxian.DeleteStatus != 1 && cYaoXianDto.WallMeshName.ToLower() == yaoxian.WallMeshName.ToLower()&& yaoxian.GUID!= cYaoXianDto.GUID && yaoxian.MarginFloor > cYaoXianDto.MarginFloor
					&& (float)yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < insideRoomHeight)
				{
					insideRoomHeight = (float)yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
				}
			}

			Vector3 firstWallVertex = hitWallMesh.GetComponent<MeshFilter>().mesh.vertices[0];
			Vector3 topPoint1 = new Vector3(wallMeshP1.x, insideRoomHeight, wallMeshP1.z);
			Vector3 topPoint2 = new Vector3(wallMeshP2.x, insideRoomHeight, wallMeshP2.z);

			// Vertex 0 is the top corner nearer the face mesh's first vertex (a tie picks
			// topPoint2), so the winding follows the face's own vertex order.
			if (Vector3.Distance(firstWallVertex, topPoint1) < Vector3.Distance(firstWallVertex, topPoint2))
			{
				hitWallMeshPoints.Add(topPoint1);

				hitWallMeshPoints.Add(topPoint2);

				hitWallMeshPoints.Add(new Vector3(wallMeshP2.x,
					cOffsetFromFloor,
					wallMeshP2.z));

				hitWallMeshPoints.Add(new Vector3(wallMeshP1.x,
					cOffsetFromFloor,
					wallMeshP1.z));
			}
			else
			{
				hitWallMeshPoints.Add(topPoint2);

				hitWallMeshPoints.Add(topPoint1);

				hitWallMeshPoints.Add(new Vector3(wallMeshP1.x,
					cOffsetFromFloor,
					wallMeshP1.z));

				hitWallMeshPoints.Add(new Vector3(wallMeshP2.x,
					cOffsetFromFloor,
					wallMeshP2.z));
			}


        }
        else
        {
			ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh !isFenQu");
            // Here the nearer-corner test uses XZ distance only, while the FenQu branch measures
            // in 3D with the top corners' heights. The quad rises from the scaled margin by the
            // scaled width.
            Vector2 tempPoint3 = new Vector2(hitWallMesh.GetComponent<MeshFilter>().mesh.vertices[0].x,
	            hitWallMesh.GetComponent<MeshFilter>().mesh.vertices[0].z);
            Vector2 tempPoint4 = new Vector2(wallMeshP1.x, wallMeshP1.z);
            Vector2 tempPoint5 = new Vector2(wallMeshP2.x, wallMeshP2.z);
            
            if (Vector2.Distance(tempPoint3,tempPoint4) < Vector2.Distance(tempPoint3,tempPoint5))
            {
                hitWallMeshPoints.Add(new Vector3(wallMeshP1.x,
	                cOffsetFromFloor + yaoXianWidthM,
	                wallMeshP1.z));

                hitWallMeshPoints.Add(new Vector3(wallMeshP2.x,
	                cOffsetFromFloor + yaoXianWidthM,
	                wallMeshP2.z));

                hitWallMeshPoints.Add(new Vector3(wallMeshP2.x,
	                cOffsetFromFloor,
	                wallMeshP2.z));

                hitWallMeshPoints.Add(new Vector3(wallMeshP1.x,
	                cOffsetFromFloor,
	                wallMeshP1.z));

            }
            else
            {
                hitWallMeshPoints.Add(new Vector3(wallMeshP2.x,
	                cOffsetFromFloor + yaoXianWidthM,
	                wallMeshP2.z));

                hitWallMeshPoints.Add(new Vector3(wallMeshP1.x,
	                cOffsetFromFloor + yaoXianWidthM,
	                wallMeshP1.z));

                hitWallMeshPoints.Add(new Vector3(wallMeshP1.x,
	                cOffsetFromFloor,
	                wallMeshP1.z));

                hitWallMeshPoints.Add(new Vector3(wallMeshP2.x,
	                cOffsetFromFloor,
	                wallMeshP2.z));
            }
        }





        // Both branches emit top, top, bottom, bottom around the rectangle, so triangles (0,1,2)
        // and (0,2,3) cover it with diagonal 0-2.
        newTriangles.Clear();

        newTriangles.Add(0);
        newTriangles.Add(1);
        newTriangles.Add(2);

        newTriangles.Add(0);
        newTriangles.Add(2);
        newTriangles.Add(3);


        Vector3[] newVertices = new Vector3[hitWallMeshPoints.Count];
        Vector2[] newUV = new Vector2[hitWallMeshPoints.Count];
        int[] newBC = new int[newTriangles.Count];

        for (int i = 0; i < newVertices.Length; i++)
        {
            newVertices[i].x = hitWallMeshPoints[i].x;
            newVertices[i].y = hitWallMeshPoints[i].y;
            newVertices[i].z = hitWallMeshPoints[i].z;

            // Initial UVs are the raw x and y coordinates; the refresh calls below then work on
            // this mesh.
            newUV[i] = new Vector2(hitWallMeshPoints[i].x, hitWallMeshPoints[i].y);
        }

        // Vertices 1 and 2 are the top and bottom of the same end, so their distance is the quad
        // height, and under 0.001 no collider is added. Example: a FenQu whose strip top (margin
        // 100 plus width 80) meets another strip's margin of 180 has zero height.
        bool isCreateCollier = true;

        if (hitWallMeshPoints.Count >= 3)
        {
            if (Vector3.Distance(hitWallMeshPoints[1], hitWallMeshPoints[2]) <
	            0.001f)
            {
	            isCreateCollier = false;
            }
        }

        for (int i = 0; i < newTriangles.Count; i++)
        {
            newBC[i] = newTriangles[i];
        }


        cYaoxianObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(newVertices, newUV, newBC);

        // Old colliders are destroyed before the optional new one, so after the frame ends only
        // the new collider remains.
        if (cYaoxianObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] meshColls = cYaoxianObj.GetComponents<MeshCollider>();
            foreach (MeshCollider meshColl in meshColls)
            {
                Destroy(meshColl);
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMesh  1");

        if (isCreateCollier)
        {
	        cYaoxianObj.AddComponent<MeshCollider>();
        }

        if (!isFenQu)
        {
            ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, ShareMethods.yaoXianDefUVW, (float)cYaoXianDto.Width,
                (float) cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale, 0, 0);
        }
        else
        {
            double p1P2Angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
	            new Vector2(newVertices[0].x, newVertices[0].z),
	            new Vector2(newVertices[1].x, newVertices[1].z));


			// FenQu tiling comes from the wall texture: TexSize must be two underscore-separated
			// numbers or Split and Parse throw, while TexOffset is optional and defaults to 0 and
			// 0. The height passed runs from the floor margin up to insideRoomHeight.
			string[] texSize = cYaoXianDto.WallTex.TexSize.Split('_');
			float xScale = float.Parse(texSize[0]);
			float yScale = float.Parse(texSize[1]);

			float xOffset = 0;
			float yOffset = 0;

			if (!string.IsNullOrEmpty(cYaoXianDto.WallTex.TexOffset))
			{
			    string[] texOffset =cYaoXianDto.WallTex.TexOffset.Split('_');
			    xOffset = float.Parse(texOffset[0]);
			    yOffset= float.Parse(texOffset[1]);
			}

			

			ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, xScale,yScale, insideRoomHeight - (float) cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, xOffset , yOffset  );
        }

        // Both renderers must exist for this setup. The object takes the Custom/RotateUVs shader
        // plus the face material's render queue and _Stencil value, so it draws in the same queue
        // and stencil state as the wall face; for FenQu the default wall material is set first and
        // its shader is then swapped.
        if (cYaoxianObj.GetComponent<Renderer>() != null && hitWallMesh.GetComponent<Renderer>() != null)
        {
            if (isFenQu)
            {
                CHouse3D.cHouse3D.setWallDefMat(cYaoxianObj);
            }

            cYaoxianObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
            cYaoxianObj.GetComponent<Renderer>().material.renderQueue =  hitWallMesh.GetComponent<Renderer>().material.renderQueue;
            cYaoxianObj.GetComponent<Renderer>().material.SetInt("_Stencil", hitWallMesh.GetComponent<Renderer>().material.GetInt("_Stencil"));
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh end");

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMesh  end");
        
        // The follow-up call receives the unlowered room height in yaoXianHeight, not
        // insideRoomHeight, together with the wall model found above.
        CreateYaoXianOrFenQuMeshOnWallPanding(cYaoXianDto,cYaoxianObj,_wall,cOffsetWallFront,isFenQu,wallModel,yaoXianHeight);


       
    }

}
