/*
 * Builds a wall-coloured frame around a door, window or wall hole, and keeps stencil masking
 * consistent between the two walls that share such an opening. createWallHoleBorder reads the
 * opening's design and actual sizes from its FurnitureInfo3D. It builds an open box mesh twice
 * with opposite winding, on a reused MaskBorder object and its MaskBorderSubObj child. It also
 * splits the children of the GetMeshPar object into front and back copies offset by the wall
 * thickness. setDoubleFaceAttachmentMakeWallHoleMeshShader copies the owning wall's _Stencil value
 * and render queue onto the opposite wall and its trims, and the coroutine applies it to every
 * live door and hole once a frame has finished.
 */
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;


public partial class DownloadAndCreateAssect : MonoBehaviour {

	#region 根据墙洞或墙门 给墙面创建相应的一个子物体，通过子物体修改多元素的墙面
	/// <summary>
	/// 根据墙洞或墙门 给墙面创建相应的一个子物体，通过子物体修改多元素的墙面
	/// </summary>
	public void createWallHoleBorder(Transform Parent,GameObject SetFurnture,GameObject XNTGObj,bool isDefModel,bool FisrtSetShader=false){
		// The wall is found from the parent's name used as a GUID further down, so an unparented
		// opening has nothing to frame.
		if(SetFurnture.transform.parent==null){
			return;
		}

		GameObject tempGO;
		// MaskBorder is a sibling of Parent under Parent.parent and is reused on later calls, so
		// repeated calls replace its mesh rather than stacking new frames.
		if(Parent.parent.Find("MaskBorder")==null){
			tempGO = new GameObject("MaskBorder");
			tempGO.transform.parent = Parent.parent;
		}else{
			tempGO = Parent.parent.Find("MaskBorder").gameObject;	
		}
		MeshFilter hideWallMeshFilter = tempGO.GetComponent<MeshFilter>();
		if(hideWallMeshFilter==null){    
			hideWallMeshFilter = tempGO.AddComponent<MeshFilter>();
		}
		if (tempGO.GetComponent<MeshRenderer>() == null)
			tempGO.AddComponent<MeshRenderer>();
		// Stays true unless both size strings parse, and the frame is then collapsed to zero scale
		// at the end of the method.
		bool maskBorderZero=true;

		var tempRoom = ShareMethods.GetWallDataByGUID(SetFurnture.transform.parent.name);
		if(tempRoom!=null){			
			// The sizes come from whichever of the door, window or hole DTO is present, checked in
			// that order, and only when myType is above zero.
			var fup=XNTGObj.transform.GetComponent<FurnitureInfo3D>();
			string realSize=null;
			string originalSize=null;
			bool isYangTai=false;
			if(fup!=null && fup.myType>0){
				if(fup.GetMyDoorDto()!=null){
					originalSize=fup.GetMyDoorDto().originalSize;
					realSize=fup.GetMyDoorDto().realSize;
				}else if(fup.GetMyWinDto()!=null){
					originalSize=fup.GetMyWinDto().originalSize;
					realSize=fup.GetMyWinDto().realSize;
					if(fup.myProSort==ProduceSortList.defultYangTai){
						isYangTai=true;
					}
				}else if(fup.GetMyHoleDto()!=null){
					originalSize=fup.GetMyHoleDto().originalSize;
					realSize=fup.GetMyHoleDto().realSize;

				}
			}
			
			// Size strings have three underscore-separated fields; only the first (width) and
			// third (height) are read, and the middle field is ignored.
			if(originalSize!=null && originalSize.Split('_').Length==3){
				float x=0;
				float y=0;
				// The box depth is twice the wall thickness divided by exceptNum, so the frame
				// pokes out past both faces of the wall.
				float z=(float)tempRoom.thickness*2/ShareMethods.exceptNum;
				float realX=0;
				float realY=0;
				// Every parse must succeed before any mesh is built; otherwise x, y, realX and
				// realY stay at zero and only the GetMeshPar step below runs.
				if(originalSize.Split('_').Length==3 && float.TryParse(originalSize.Split('_')[0],out x) && float.TryParse(originalSize.Split('_')[2],out y) && realSize.Split('_').Length==3 && float.TryParse(realSize.Split('_')[0],out realX) && float.TryParse(realSize.Split('_')[2],out realY)){
					tempGO.GetComponent<Renderer>().material=GlobalObject.defWallColorMat;
					//材质默认为nomber
					tempGO.GetComponent<Renderer>().material.mainTexture=null;
					tempGO.GetComponent<Renderer>().material.color=Color.white;
					tempGO.GetComponent<Renderer>().material.renderQueue=1000;//设置为不透明

					//从墙上找墙纹理，没有的话使用尺墙尺寸颜色   显示效果的odj  WallMesh
					GameObject a_Wall=ShareMethods.GetSubGameObjectBySubName(SetFurnture.transform.parent.gameObject,"WallMesh_A");
					GameObject b_Wall=ShareMethods.GetSubGameObjectBySubName(SetFurnture.transform.parent.gameObject,"WallMesh_B");
					if(a_Wall!=null && a_Wall.GetComponent<Renderer>().material.mainTexture!=null){
						tempGO.GetComponent<Renderer>().material.mainTexture=a_Wall.GetComponent<Renderer>().material.mainTexture;
					}else if(b_Wall!=null && b_Wall.GetComponent<Renderer>().material.mainTexture!=null){
						tempGO.GetComponent<Renderer>().material.mainTexture=b_Wall.GetComponent<Renderer>().material.mainTexture;
					}


					maskBorderZero=false;
					tempGO.transform.localPosition=new Vector3(0,0,0);
					if(isYangTai){
						//20211227飘窗下面的矩形框不需要显示
						tempGO.transform.localPosition=new Vector3(0,0,-0.06f);
					}
					tempGO.transform.localRotation=Quaternion.Euler(Vector3.zero);
					// Stretches the frame from design size to actual size with a 0.01 margin; for
					// example originalSize "900_0_2100" with realSize "1000_0_2200" gives a scale
					// of about 1.121 by 1.058.
					tempGO.transform.localScale=new Vector3((realX/x)+0.01f,(realY/y)+0.01f,1);
					// The mesh itself is built at design size converted to scene units, and the
					// scale above resizes it to the actual size.
					x=x/ShareMethods.exceptNum/10;
					y=y/ShareMethods.exceptNum/10;
					List<Vector3> vertexs=new List<Vector3>();
					List<Vector2> uvs=new List<Vector2>();
					//start
					vertexs.Add(new Vector3( x/2,0,z/2));
					vertexs.Add(new Vector3(-x/2,0,z/2));
					vertexs.Add(new Vector3(-x/2,0,-z/2));
					vertexs.Add(new Vector3( x/2,0,-z/2));
					uvs.Add(new Vector2(0,0));
					uvs.Add(new Vector2(0,1));
					uvs.Add(new Vector2(1,1));
					uvs.Add(new Vector2(1,0));
					//stop
					vertexs.Add(new Vector3( x/2,y,z/2));
					vertexs.Add(new Vector3(-x/2,y,z/2));
					vertexs.Add(new Vector3(-x/2,y,-z/2));
					vertexs.Add( new Vector3(x/2,y,-z/2));
					uvs.Add(new Vector2(0,0));
					uvs.Add(new Vector2(0,1));
					uvs.Add(new Vector2(1,1));
					uvs.Add(new Vector2(1,0));
					//第三组
					vertexs.Add(new Vector3( x/2,0,z/2));
					vertexs.Add(new Vector3(x/2,y,z/2));
					vertexs.Add(new Vector3( x/2,y,-z/2));
					vertexs.Add( new Vector3(x/2,0,-z/2));
					uvs.Add(new Vector2(0,0));
					uvs.Add(new Vector2(0,1));
					uvs.Add(new Vector2(1,1));
					uvs.Add(new Vector2(1,0));
					//第四组

					vertexs.Add(new Vector3(-x/2,0,z/2));
					vertexs.Add(new Vector3(-x/2,y,z/2));
					vertexs.Add(new Vector3(-x/2,y,-z/2));
					vertexs.Add( new Vector3(-x/2,0,-z/2));
					uvs.Add(new Vector2(0,0));
					uvs.Add(new Vector2(0,1));
					uvs.Add(new Vector2(1,1));
					uvs.Add(new Vector2(1,0));

					// This is the triangle list for the MaskBorder mesh. The bottom face is added
					// only for doors, and is left out when dtoParms carries CategoryID 7320.
					// Windows and holes get just the top and two side faces.
					List<int> tempTirs=new List<int>();
					if (fup.myType == FurnitureType.door)
					{
						if (fup.dtoParms == null || fup.dtoParms.CategoryID != 7320)
						{
							//不是假墙调用
							tempTirs.Add(0);
							tempTirs.Add(2);
							tempTirs.Add(1);
							tempTirs.Add(0);
							tempTirs.Add(3);
							tempTirs.Add(2);
						}
					}
					tempTirs.Add(4);
					tempTirs.Add(5);
					tempTirs.Add(6);
					tempTirs.Add(4);
					tempTirs.Add(6);
					tempTirs.Add(7);
					tempTirs.Add(8);
					tempTirs.Add(9);
					tempTirs.Add(10);
					tempTirs.Add(8);
					tempTirs.Add(10);
					tempTirs.Add(11);
					tempTirs.Add(12);
					tempTirs.Add(14);
					tempTirs.Add(13);
					tempTirs.Add(12);
					tempTirs.Add(15);
					tempTirs.Add(14);
					int[] viewTrias=tempTirs.ToArray();

					// The mesh goes on MaskBorder's own filter; the matching mesh with reversed
					// winding goes on the child below.
					Mesh viewMesh = new Mesh();
					viewMesh.SetVertices(vertexs);
					viewMesh.triangles = viewTrias;
					viewMesh.uv = uvs.ToArray();
					viewMesh.RecalculateNormals();
					viewMesh.RecalculateBounds();
					hideWallMeshFilter.mesh = viewMesh;

					//创建一些将遮罩框 显示出来的 物体
					//先找父物体是否存在，不存在创建，存在修改mash
					GameObject showBorderObj;
					// The child is created once and reused, which is why its transform is reset on
					// every call.
					if(tempGO.transform.Find("MaskBorderSubObj")==null){
						showBorderObj = new GameObject("MaskBorderSubObj");
						showBorderObj.transform.parent = tempGO.transform;
					}else{
						showBorderObj = tempGO.transform.Find("MaskBorderSubObj").gameObject;	
					}
					MeshFilter showMashFilter = showBorderObj.GetComponent<MeshFilter>();
					if(showMashFilter==null){  
						showMashFilter = showBorderObj.AddComponent<MeshFilter>();
					}
					if (showBorderObj.GetComponent<MeshRenderer>() == null)
						showBorderObj.AddComponent<MeshRenderer>();

					showBorderObj.GetComponent<Renderer>().material=GlobalObject.defWallColorMat;
					//材质默认为nomber
					showBorderObj.GetComponent<Renderer>().material.mainTexture=null;
					showBorderObj.GetComponent<Renderer>().material.color=Color.white;
					showBorderObj.GetComponent<Renderer>().material.renderQueue=1000;//设置为不透明

					showBorderObj.transform.localPosition=Vector3.zero;
					showBorderObj.transform.localRotation=Quaternion.Euler(Vector3.zero);
					showBorderObj.transform.localScale=new Vector3(1,1,1);

					// Uses the same vertex and UV lists as above, with each triangle's winding
					// reversed, so RecalculateNormals points these normals the opposite way from
					// the MaskBorder mesh.
					List<int> tempSeeTrias=new List<int>();
					if (fup.myType == FurnitureType.door)
					{
						if (fup.dtoParms == null || fup.dtoParms.CategoryID != 7320)
						{
							//不是假墙调用
							tempSeeTrias.Add(0);
							tempSeeTrias.Add(1);
							tempSeeTrias.Add(2);
							tempSeeTrias.Add(0);
							tempSeeTrias.Add(2);
							tempSeeTrias.Add(3);
						}
					}
					tempSeeTrias.Add(4);
					tempSeeTrias.Add(6);
					tempSeeTrias.Add(5);
					tempSeeTrias.Add(4);
					tempSeeTrias.Add(7);
					tempSeeTrias.Add(6);
					tempSeeTrias.Add(8);
					tempSeeTrias.Add(10);
					tempSeeTrias.Add(9);
					tempSeeTrias.Add(8);
					tempSeeTrias.Add(11);
					tempSeeTrias.Add(10);
					tempSeeTrias.Add(12);
					tempSeeTrias.Add(13);
					tempSeeTrias.Add(14);
					tempSeeTrias.Add(12);
					tempSeeTrias.Add(14);
					tempSeeTrias.Add(15);
					int[] seeTrias=tempSeeTrias.ToArray();

					Mesh seeMesh = new Mesh();
					seeMesh.SetVertices(vertexs);
					seeMesh.triangles = seeTrias;
					seeMesh.uv = uvs.ToArray();
					seeMesh.RecalculateNormals();
					seeMesh.RecalculateBounds();
					showMashFilter.mesh = seeMesh;
				}

				// Runs whenever the size string has three fields, even if parsing failed, because
				// z only depends on the wall thickness.
				var TwoItem=Parent.parent.Find("GetMeshPar");
				if(TwoItem!=null){
					//前后面分割 GetMeshPar物体
					//分层这里也是两个并列的面
					//先判断当前无分割物体，物体最开始是显示在左面墙体内部，所以前后面一样
					float moveCz=0.06f;
					if(isYangTai){
						moveCz=0.12f;
					}
					// The first call clones GetMeshPar twice as _face1Parent and _face2Parent,
					// placed at the back and front offsets. It then empties GetMeshPar and moves
					// the clones' children back into it with _face1 or _face2 name suffixes.
					if(FisrtSetShader){
						GameObject face1=Instantiate(TwoItem.gameObject,Parent.parent);
						face1.name="_face1Parent";

						face1.transform.localPosition=new Vector3(0,0,-(z/2-moveCz));

						GameObject face2=Instantiate(TwoItem.gameObject,Parent.parent);
						face2.name="_face2Parent";
						face2.transform.localPosition=new Vector3(0,0,(z/2-moveCz));

						//这两个新物体，为挖洞特定mask，所以其子物体数量一样，其中名字一致的进行修改层级的设置 ，其余子物体，进入销毁进程

						//销毁原来的物体

						for (int i = TwoItem.childCount - 1; i >= 0; i--)
						{
							// Index loops run backwards because each DestroyImmediate or SetParent
							// removes the child from the list, and counting down keeps the
							// remaining indices valid.
							GameObject.DestroyImmediate(TwoItem.GetChild(i).gameObject);
						}

						for (int i = face1.transform.childCount - 1; i >= 0; i--){
							face1.transform.GetChild(i).name = face1.transform.GetChild(i).name + "_face1";
							// SetParent keeps world pose by default, so children carry the offset
							// of their clone parent back into GetMeshPar.
							face1.transform.GetChild(i).SetParent(TwoItem);
						}
						for (int i = face2.transform.childCount - 1; i >= 0; i--){
							face2.transform.GetChild(i).name = face2.transform.GetChild(i).name + "_face2";
							face2.transform.GetChild(i).SetParent(TwoItem);
						}
					}else{
						// On later calls the empty _faceNParent objects act as carriers for moving
						// the children. Suffixed children are moved into them, the carriers are
						// shifted to the offsets for the current z, and the children are moved
						// back. Nothing happens if either carrier is missing.
						Transform t11 = Parent.parent.Find("_face1Parent");
						Transform t22 = Parent.parent.Find("_face2Parent");
						if(t11!=null && t22!=null){
							// GetComponentsInChildren returns a fixed array, including GetMeshPar
							// itself and deeper descendants, so reparenting inside the loop does
							// not disturb the iteration.
							foreach (Transform item2 in TwoItem.GetComponentsInChildren<Transform>())
							{
								if (item2.name.Contains("_face1"))
								{
									item2.SetParent(t11);
								}
								else if (item2.name.Contains("_face2"))
								{
									item2.SetParent(t22);
								}
							}
							// The carriers must move only after the children are attached, so the
							// children follow them to the new depth.
							t11.localPosition=new Vector3(0,0,-(z/2-moveCz));
							t22.localPosition=new Vector3(0,0,(z/2-moveCz));

							for (int i = t11.childCount - 1; i >= 0; i--){
								t11.GetChild(i).SetParent(TwoItem);
							}
							for (int i = t22.childCount - 1; i >= 0; i--){
								t22.GetChild(i).SetParent(TwoItem);
							}
						}
					}
				}
			}
		}
		// With no parsed sizes the frame is hidden by zero scale instead of being removed, so a
		// later call can restore it.
		if(maskBorderZero){
			tempGO.transform.localPosition=Vector3.zero;
			tempGO.transform.localRotation=Quaternion.Euler(Vector3.zero);
			tempGO.transform.localScale=Vector3.zero;
		}
	}
	#endregion

	/// <summary>
	/// 处理门窗洞shader 遮罩问题，2025-03-21替换上面的处理方式
	/// </summary>
	public void setDoubleFaceAttachmentMakeWallHoleMeshShader(GameObject SetFurnture, DoubleFaceAttachment attachment) 
	{
		// Does nothing unless the opening's 3D object has a GetMeshPar descendant somewhere below
		// it.
		if (SetFurnture == null || attachment == null) 
		{
			return;
		}
		if (ShareMethods.GetSubGameObjectOnAllChildrenBySubName(SetFurnture, "GetMeshPar") != null) 
		{
			GameObject tempGOA_WallA = null;
			GameObject tempGOA_WallB = null;
			RoomWallDto originTempRoom = null;
			// These defaults are never written to any material, because every write below sits
			// inside the check that the owning wall material has _Stencil.
			int mainRenderQueueInt = 1;
			int mainInt = 1;

			// The owning wall is the opening's parent and its WallMesh_A is the source material.
			// The opposite wall is the attachment GUID not contained in the parent's name, and the
			// back GUID is tested first.
			if (SetFurnture.transform.parent != null && SetFurnture.transform.parent.Find("WallMesh_A") != null)
			{
				tempGOA_WallA = SetFurnture.transform.parent.Find("WallMesh_A").gameObject;
			}
			if (SetFurnture.transform.parent != null && !string.IsNullOrEmpty(attachment.AttachedWallBackGUID) && SetFurnture.transform.parent.name.Contains(attachment.AttachedWallBackGUID) && !string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
			{
				var tempGOB_Wall = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
				if (tempGOB_Wall != null)
				{
					tempGOA_WallB = tempGOB_Wall.transform.Find("WallMesh_A").gameObject;
					originTempRoom = ShareMethods.GetWallDataByGUID(attachment.AttachedWallFaceGUID);
				}
			}
			else if (SetFurnture.transform.parent != null && !string.IsNullOrEmpty(attachment.AttachedWallFaceGUID) && SetFurnture.transform.parent.name.Contains(attachment.AttachedWallFaceGUID) && !string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
			{
				var tempGOB_Wall = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
				if (tempGOB_Wall != null)
				{
					tempGOA_WallB = tempGOB_Wall.transform.Find("WallMesh_A").gameObject;
					originTempRoom = ShareMethods.GetWallDataByGUID(attachment.AttachedWallBackGUID);
				}
			}

			// The owning wall's _Stencil and render queue are copied unchanged to the opposite
			// wall. Nothing is copied if either wall's material lacks _Stencil.
			if (tempGOA_WallA != null && tempGOA_WallA.GetComponent<Renderer>() != null && tempGOA_WallA.GetComponent<Renderer>().material != null && tempGOA_WallA.GetComponent<Renderer>().material.HasProperty("_Stencil"))
			{
				mainInt = tempGOA_WallA.GetComponent<Renderer>().material.GetInt("_Stencil");
				mainRenderQueueInt = tempGOA_WallA.GetComponent<Renderer>().material.renderQueue;
				if (tempGOA_WallB != null && tempGOA_WallB.GetComponent<Renderer>() != null && tempGOA_WallB.GetComponent<Renderer>().material != null && tempGOA_WallB.GetComponent<Renderer>().material.HasProperty("_Stencil"))
				{
					tempGOA_WallB.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
					tempGOA_WallB.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
					//设置墙洞顶 底面squareHedn，squareGround
					if (originTempRoom != null)
					{
						GameObject squareTopGO = null;
						GameObject squareGroundGO = null;
						GameObject BrokenWindowsL_go = null;						//左面窗台板
						GameObject BrokenWindowsR_go = null;						//右面窗台板
						GameObject BrokenWindowsDT_go = null;						//底部窗台板
						GameObject BrokenWindowsUP_go = null;						//顶部窗台板
						// Looks up the opposite wall's top, bottom and four window-board pieces
						// for side "a". Each one found whose material has _Stencil gets the same
						// stencil and queue.
						ShareMethods.GetWallTiJiaoXianAndDingXian(originTempRoom.gUID, "a", out squareTopGO, out squareGroundGO, out BrokenWindowsL_go, out BrokenWindowsR_go, out BrokenWindowsDT_go, out BrokenWindowsUP_go);

						if (squareTopGO != null && squareTopGO.GetComponent<Renderer>() != null && squareTopGO.GetComponent<Renderer>().material != null && squareTopGO.GetComponent<Renderer>().material.HasProperty("_Stencil"))
						{
							squareTopGO.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
							squareTopGO.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
						}
						if (squareGroundGO != null && squareGroundGO.GetComponent<Renderer>() != null && squareGroundGO.GetComponent<Renderer>().material != null && squareGroundGO.GetComponent<Renderer>().material.HasProperty("_Stencil"))
						{
							squareGroundGO.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
							squareGroundGO.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
						}

						if (BrokenWindowsL_go != null && BrokenWindowsL_go.GetComponent<Renderer>() != null && BrokenWindowsL_go.GetComponent<Renderer>().material != null && BrokenWindowsL_go.GetComponent<Renderer>().material.HasProperty("_Stencil"))
						{
							BrokenWindowsL_go.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
							BrokenWindowsL_go.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
						}
						if (BrokenWindowsR_go != null && BrokenWindowsR_go.GetComponent<Renderer>() != null && BrokenWindowsR_go.GetComponent<Renderer>().material != null && BrokenWindowsR_go.GetComponent<Renderer>().material.HasProperty("_Stencil"))
						{
							BrokenWindowsR_go.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
							BrokenWindowsR_go.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
						}
						if (BrokenWindowsDT_go != null && BrokenWindowsDT_go.GetComponent<Renderer>() != null && BrokenWindowsDT_go.GetComponent<Renderer>().material != null && BrokenWindowsDT_go.GetComponent<Renderer>().material.HasProperty("_Stencil"))
						{
							BrokenWindowsDT_go.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
							BrokenWindowsDT_go.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
						}
						if (BrokenWindowsUP_go != null && BrokenWindowsUP_go.GetComponent<Renderer>() != null && BrokenWindowsUP_go.GetComponent<Renderer>().material != null && BrokenWindowsUP_go.GetComponent<Renderer>().material.HasProperty("_Stencil"))
						{
							BrokenWindowsUP_go.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
							BrokenWindowsUP_go.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
						}

						if (originTempRoom != null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa 22", false);
							// Waist-line objects are changed without a _Stencil check; an entry
							// with no WallTex has no texture object to change.
							foreach (YaoXianDto item in originTempRoom.YaoXianList)
							{
								// Waist lines are found by GUID under GlobalObject.yaoXianParent
								// rather than under the wall.
								GameObject tempGO = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.GUID);
								if (tempGO != null && tempGO.GetComponent<Renderer>() != null)
								{
									tempGO.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
									tempGO.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
								}
								GameObject tempGO2 = item.WallTex == null ? null : ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.WallTex.GUID);
								if (tempGO2 != null && tempGO2.GetComponent<Renderer>() != null)
								{
									tempGO2.GetComponent<Renderer>().material.SetInt("_Stencil", mainInt);
									tempGO2.GetComponent<Renderer>().material.renderQueue = mainRenderQueueInt;
								}
							}
						}
					}
				}
			}
		}
	}

	public IEnumerator accurateDrawGo3DEndSetAllDoubleFaceAttachmentMakeWallHoleMeshShader() 
	{
		// Waits until the frame has finished rendering, so the 3D objects created for walls in
		// this frame can be found by name.
		yield return new WaitForEndOfFrame();
		// Holds every GUID already handled, so an opening listed under more than one wall is
		// processed only once.
		List<string> exceptGUID = new List<string>();
		foreach (var item in ShareMethods.currentProgramData.WallList)
		{
			// Walls, doors and holes with DeleteStatus 1 are skipped, and so are entries flagged
			// isGaiaDefault.
			if (item != null && item.DeleteStatus != 1)
			{
				if (item.WallDoorList != null && item.WallDoorList.Count > 0)
				{
					foreach (var item2 in item.WallDoorList)
					{
						if (item2 != null && item2.DeleteStatus != 1)
						{
							if (!exceptGUID.Contains(item2.gUID))
							{
								exceptGUID.Add(item2.gUID);
								if (item2.isGaiaDefault == false)
								{
									var currentAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(item2.gUID);
									if (currentAttachment != null)
									{
										// The 3D object is found by name as the attachment GUID
										// plus "_3D". Openings with no such object in the scene
										// are skipped.
										var currentGameObject3D = GameObject.Find(currentAttachment.GUID + "_3D");
										if (currentGameObject3D != null)
										{
											DownloadAndCreateAssect.downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(currentGameObject3D, currentAttachment);
										}
									}
								}
							}
						}
					}
				}
				// Holes get the same treatment as doors. They share exceptGUID with them, so a
				// GUID seen among doors is not handled again here.
				if (item.WallHoleList != null && item.WallHoleList.Count > 0)
				{
					foreach (var item2 in item.WallHoleList)
					{
						if (item2 != null && item2.DeleteStatus != 1)
						{
							if (!exceptGUID.Contains(item2.gUID))
							{
								exceptGUID.Add(item2.gUID);
								if (item2.isGaiaDefault == false)
								{
									var currentAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(item2.gUID);
									if (currentAttachment != null)
									{
										var currentGameObject3D = GameObject.Find(currentAttachment.GUID + "_3D");
										if (currentGameObject3D != null)
										{
											DownloadAndCreateAssect.downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(currentGameObject3D, currentAttachment);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
