/*
 * Cuts a see-through hole into a wall by tracing an opening's outline with raycasts, building a
 * double-sided fan mesh from the traced points and giving that mesh and the wall's surfaces a
 * shared stencil value and render queues. The coroutine flattens the opening's parent along local
 * z, adds or enables colliders on its children, casts one inward ray per degree around a circle
 * sized from the opening's BoxCollider, keeps the nearest qualifying hit per ray, drops points in
 * line with their neighbours, then restores scale and colliders. The mask mesh goes under a
 * "GetMeshPar" child, whose presence also prevents a second build for that parent. Stencil and
 * RenderQueen are class-level counters: a wall whose A-side material still reports stencil 1 takes
 * the current values, and the counters then move on by 1 and 2. RefreshWallHoleObj re-applies a
 * wall's stencil and queue to an existing mask and to the opening's furniture children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
	#region Wall 墙体挖孔
	/// <summary>
	/// Runs as a coroutine so it can wait for frame ends between steps. XNTGObj's BoxCollider sizes
	/// the traced circle. In both modes the wall planes and wall name are read from SetFurnture's
	/// parent; isDefModel only changes which transform holds the pieces.
	/// </summary>
	private IEnumerator MakeWallHoleMeshCreateGObjV2(GameObject SetFurnture, GameObject XNTGObj, bool isDefModel = false)
	{
		if (isDefModel)
		{
			yield return new WaitForEndOfFrame();
		}

		ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 11 ");
		// By default the pieces are the children of the product's first child; in the isDefModel
		// branch they are SetFurnture's own children.
		Transform Parent = SetFurnture.transform.GetChild(0);
		if (isDefModel)
		{
			if (XNTGObj != null)
			{
				XNTGObj.SetActive(true);
			}
			if (SetFurnture != null)
			{
				Parent = SetFurnture.transform;
			}

			yield return new WaitForEndOfFrame();
			ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 22 ");
		}

		if (Parent != null && XNTGObj != null)
		{
			// Only the isDefModel path adds a missing BoxCollider; size.x and size.z are used
			// below as the opening's extents along the parent's local x and y.
			BoxCollider XNTGObjCollider = XNTGObj.GetComponent<BoxCollider>();
			if (isDefModel && XNTGObjCollider == null)
			{
				XNTGObjCollider = XNTGObj.AddComponent<BoxCollider>();
			}
			Vector3 BoundsSize = XNTGObjCollider.size;

			// A GetMeshPar child means the mask already exists for this parent, so the whole build
			// is skipped.
			if (Parent.Find("GetMeshPar") == null)
			{
				// The original z scale is kept so it can be restored after tracing; the children
				// stay flattened while the rays are cast.
				float defScaleZ = Parent.localScale.z;
				Parent.transform.localScale = new Vector3(Parent.transform.localScale.x, Parent.transform.localScale.y, 0.001f);

				for (int i = 0; i < Parent.childCount; i++)
				{
					// Opening pieces (names containing _xnt in any case) get their BoxCollider
					// switched on; other children get a MeshCollider when their mesh reports null
					// or has more than one triangle, so the rays have something to hit.
					if (Parent.GetChild(i) != null && Parent.GetChild(i).name.ToLower().Contains("_xnt"))
					{
						Parent.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = true;
					}
					else if (Parent.GetChild(i).GetComponent<MeshFilter>().mesh == null
						|| Parent.GetChild(i).GetComponent<MeshFilter>().mesh.triangles.Length > 3)
					{
						Parent.GetChild(i).gameObject.AddComponent<MeshCollider>();
					}
				}

				// The raycasts run only after this frame wait, not in the same step that added the
				// colliders.
				yield return new WaitForEndOfFrame();
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 ");

				// CenterToRay marks the fan centre: it starts at the product's position and is
				// lifted by half the collider's z size along the parent's local y, matching the
				// boundsY/2 offset of the ray circle.
				GameObject CenterToRay = new GameObject("CenterToRay");
				if (SetFurnture != null)
				{
					CenterToRay.transform.position = SetFurnture.transform.position;
				}
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 00 ");
				CenterToRay.transform.parent = Parent;
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 11 ");
				CenterToRay.transform.localPosition = new Vector3(CenterToRay.transform.localPosition.x,
					CenterToRay.transform.localPosition.y + BoundsSize.z / 2, CenterToRay.transform.localPosition.z);
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 aa ");

				Vector3 RayCenter = CenterToRay.transform.position;

				// RotationToRay is the moving ray origin; this starting offset by the larger of
				// collider x and z is overwritten on the first loop pass.
				GameObject RotationToRay = new GameObject("RotationToRay");
				RotationToRay.transform.position = SetFurnture.transform.position;
				RotationToRay.transform.parent = Parent;
				float MaxLength = BoundsSize.z;
				if (BoundsSize.x > MaxLength)
				{
					MaxLength = BoundsSize.x;
				}
				RotationToRay.transform.localPosition = new Vector3(RotationToRay.transform.localPosition.x,
					RotationToRay.transform.localPosition.y + MaxLength, RotationToRay.transform.localPosition.z);
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 bb ");

				// Index 0 is the fan centre; traced outline points follow it in angle order, which
				// the triangle fan below relies on.
				List<Vector3> RecordVertices = new List<Vector3>();
				RecordVertices.Add(RayCenter);

				// Without a BoxCollider on XNTGObj the extents fall back to 1 by 1.
				float boundsX = 1;
				float boundsY = 1;
				if (XNTGObj != null && XNTGObj.GetComponent<BoxCollider>() != null)
				{
					boundsX = XNTGObj.GetComponent<BoxCollider>().size.x;
					boundsY = XNTGObj.GetComponent<BoxCollider>().size.z;
				}
				// Radius is half the opening's diagonal: extents 2 by 1 give sqrt(1 + 0.25) ≈
				// 1.118, and the origins sit one unit further out so they start outside the
				// opening.
				float Radius = Mathf.Sqrt(Mathf.Pow(boundsX / 2, 2) + Mathf.Pow(boundsY / 2, 2));
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 cc ");

				// One ray per whole degree, 360 in all; each adds at most one point.
				for (int i = 0; i < 360; i++)
				{
					float rayR_x = (Radius + 1) * Mathf.Cos(i * Mathf.PI / 180f);
					float rayR_z = (Radius + 1) * Mathf.Sin(i * Mathf.PI / 180f);

					// Origins lie on a circle of radius Radius + 1 in the parent's local XY plane,
					// centred boundsY/2 up; at i = 90 with Radius 1.118 and boundsY 1 the origin
					// is (0, 2.618, 0).
					RotationToRay.transform.localPosition = new Vector3(rayR_x, rayR_z + boundsY / 2, 0);

					Vector3 rayDireTo = (RayCenter - RotationToRay.transform.position).normalized;

					// RaycastAll returns every collider between origin and centre in no guaranteed
					// order, so the nearest hit is chosen by hand below.
					RaycastHit[] hitArr = Physics.RaycastAll(new Ray(RotationToRay.transform.position, rayDireTo), Vector3.Distance(RayCenter, RotationToRay.transform.position));

					// The cutoff is measured from the origin's world position to CenterToRay's
					// local position; MinLen starts at the same value and becomes the running
					// minimum.
					float MaxLeIZhanKai = Vector3.Distance(RotationToRay.transform.position, CenterToRay.transform.localPosition);
					float MinLen = Vector3.Distance(RotationToRay.transform.position, CenterToRay.transform.localPosition);
					Vector3 PointResult = Vector3.zero;
					if (hitArr.Length > 0)
					{
						bool ChuShiHua = true;
						// A lone hit on an opening piece is taken directly, without the distance
						// cutoff.
						if (hitArr.Length == 1 && hitArr[0].transform.name.ToLower().Contains("_xnt"))
						{
							PointResult = hitArr[0].point;
							RaycastHit TempRayHit = hitArr[0];
							ChuShiHua = false;
							string name = TempRayHit.transform.name;
						}
						else
						{
							// First choice is the nearest non-opening hit whose transform is a
							// direct child of Parent; the Vector2 conversions drop z, so these
							// distances use world x and y only.
							foreach (RaycastHit h in hitArr)
							{
								if (h.transform.parent != Parent || h.transform.name.ToLower().Contains("_xnt") ||
									Vector2.Distance(RotationToRay.transform.position, h.point) > MaxLeIZhanKai) continue;
								if (ChuShiHua)
								{
									MinLen = Vector2.Distance(RotationToRay.transform.position, h.point);
									PointResult = h.point;
									RaycastHit TempRayHit = h;
									ChuShiHua = false;
									string name = TempRayHit.transform.name;
								}
								else
								{
									if (Vector2.Distance(RotationToRay.transform.position, h.point) < MinLen)
									{
										MinLen = Vector2.Distance(RotationToRay.transform.position, h.point);
										PointResult = h.point;
										RaycastHit TempRayHit = h;
										string name = TempRayHit.transform.name;
									}
								}
							}

							// Only when no wall-side piece qualified does it fall back to the
							// nearest opening piece that is a root object or a direct child of
							// Parent, still within the cutoff.
							if (ChuShiHua)
							{
								foreach (RaycastHit h in hitArr)
								{
									if (h.transform.parent == null || h.transform.parent == Parent)
									{
										//让门窗加入
										if (!h.transform.name.ToLower().Contains("_xnt") || Vector2.Distance(RotationToRay.transform.position, h.point) > MaxLeIZhanKai) continue;

										if (ChuShiHua)
										{
											MinLen = Vector2.Distance(RotationToRay.transform.position, h.point);
											PointResult = h.point;
											RaycastHit TempRayHit = h;
											ChuShiHua = false;
											string name = TempRayHit.transform.name;
										}
										else
										{
											if (Vector2.Distance(RotationToRay.transform.position, h.point) < MinLen)
											{
												MinLen = Vector2.Distance(RotationToRay.transform.position, h.point);
												PointResult = h.point;
												RaycastHit TempRayHit = h;
												string name = TempRayHit.transform.name;
											}
										}
									}
								}
							}
						}
						// Rays without a qualifying hit add nothing, so the outline can have fewer
						// than 360 points.
						if (!ChuShiHua)
						{
							RecordVertices.Add(PointResult);
						}
					}
				}

				//清除相对角度一致的端点
				Vector3 ZhanVec = Vector3.zero;
				Vector3 ZhongVec = Vector3.zero;
				bool isZhan = true;
				bool isZhong = true;
				int ZhongIdx = 0;
				// Walks the list from the end with an anchor (ZhanVec) and a middle point
				// (ZhongVec), comparing each further point's direction from the anchor. Example:
				// indices 5, 4, 3 on one straight edge give anchor 5 and middle 4; index 3 lies in
				// the same direction, so 4 is removed and 3 becomes the middle.
				for (int i = RecordVertices.Count - 1; i >= 0; i--)
				{
					if (isZhan)
					{
						isZhan = false;
						ZhanVec = RecordVertices[i];
					}
					else if (isZhong)
					{
						isZhong = false;
						ZhongVec = RecordVertices[i];
						ZhongIdx = i;
					}
					else
					{
						Vector3 ParVec = RecordVertices[i];
						Vector3 ChuVec = ZhanVec - ZhongVec;
						Vector3 ResultVec = ZhanVec - ParVec;

						float Dot = Vector3.Dot(ChuVec.normalized, ResultVec.normalized);
						float ResultAngle = Vector3.Angle(ChuVec.normalized, ResultVec.normalized);

						// Points count as in line when the directions are parallel or within 0.2
						// degrees. ZhongIdx is always above i, so removing it leaves index i
						// valid.
						if ((Mathf.Abs(Dot) == 1 || ResultAngle < 0.2))
						{
							RecordVertices.RemoveAt(ZhongIdx);
							ZhongVec = RecordVertices[i];
							ZhongIdx = i;
						}
						else
						{
							// A turn keeps the current point and restarts the triple, so the next
							// lower index becomes the anchor. Index 0, the centre, can at most
							// become the middle on the last pass and so is never removed.
							isZhan = true;
							isZhong = true;
						}
					}
				}

				// Restores the saved z scale; the traced points keep the world positions they had
				// while flattened.
				Parent.transform.localScale = new Vector3(Parent.transform.localScale.x, Parent.transform.localScale.y, defScaleZ);
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 44 ");

				if (!isDefModel)
				{
					Parent.transform.localPosition = new Vector3(0f, 0f, 0f);
				}

				yield return new WaitForEndOfFrame();

				//恢复碰撞
				for (int i = 0; i < Parent.childCount; i++)
				{
					// Opening BoxColliders are disabled again and every MeshCollider on the other
					// children is destroyed at once, including any that existed before this method
					// ran.
					if (Parent.GetChild(i).name.ToLower().Contains("_xnt"))
					{
						Parent.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false;
					}
					else if (Parent.GetChild(i).gameObject.GetComponent<MeshCollider>() != null)
					{
						DestroyImmediate(Parent.GetChild(i).gameObject.GetComponent<MeshCollider>());
					}
				}

				//构建Mesh网格
				List<int> triangles = new List<int>();
				// Builds a fan around vertex 0, each triangle in both windings so it shows from
				// either side. With 4 vertices (centre plus 3 points): (0,1,2), (0,2,1), (0,2,3),
				// (0,3,2), then the closing pair.
				for (int i = 0; i < RecordVertices.Count - 2; i++)
				{
					triangles.Add(0);
					triangles.Add(i + 1);
					triangles.Add(i + 2);
					triangles.Add(0);
					triangles.Add(i + 2);
					triangles.Add(i + 1);
				}
				// The closing triangle joins index Count-1 back to index 1, again in both
				// windings.
				triangles.Add(0);
				triangles.Add(RecordVertices.Count - 1);
				triangles.Add(1);
				triangles.Add(0);
				triangles.Add(1);
				triangles.Add(RecordVertices.Count - 1);

				int[] vertsQuadList = triangles.ToArray();
				//绘制网格
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 ");
				Mesh PointMesh = new Mesh();
				// With only the centre point the mesh stays empty; the closing triangles index
				// vertex 1, which needs at least two vertices.
				if (RecordVertices.Count > 1)
				{
					// The traced world-space points are stored unchanged as the mesh's local
					// coordinates.
					PointMesh.SetVertices(RecordVertices);
					PointMesh.triangles = vertsQuadList;
					PointMesh.RecalculateNormals();
					PointMesh.RecalculateBounds();
				}

				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 aa");

				// GetMeshPar sits at the parent's origin with unit local scale; its name is what
				// the check above and RefreshWallHoleObj look for.
				GameObject MeshParent = new GameObject("GetMeshPar");
				MeshParent.transform.parent = Parent;
				MeshParent.transform.localPosition = new Vector3(0, 0, 0);
				MeshParent.transform.localScale = Vector3.one;
				GameObject MaskMesh = new GameObject("MaskMesh");
				MaskMesh.AddComponent<MeshFilter>();
				MaskMesh.GetComponent<MeshFilter>().mesh = PointMesh;
				MaskMesh.AddComponent<MeshRenderer>();
				MaskMesh.transform.parent = MeshParent.transform;

				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 bb");
				int obj_ChildCount = Parent.childCount;
				GameObject wallPlaneA = null, wallPlaneB = null;
				int StencilUse = 1;
				// Wall planes sit under SetFurnture's parent: one level above Parent in
				// isDefModel, two levels above otherwise.
				if (isDefModel)
				{
					if (Parent.parent != null && Parent.parent.Find("WallMesh_A") != null)
					{
						wallPlaneA = Parent.parent.Find("WallMesh_A").gameObject;
					}
					if (Parent.parent != null && Parent.parent.Find("WallMesh_B") != null)
					{
						wallPlaneB = Parent.parent.Find("WallMesh_B").gameObject;
					}
				}
				else
				{
					if (Parent.parent != null && Parent.parent.parent != null && Parent.parent.parent.Find("WallMesh_A") != null)
					{
						wallPlaneA = Parent.parent.parent.Find("WallMesh_A").gameObject;
					}
					if (Parent.parent != null && Parent.parent.parent != null && Parent.parent.parent.Find("WallMesh_B") != null)
					{
						wallPlaneB = Parent.parent.parent.Find("WallMesh_B").gameObject;
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 ");
				// Without wall A, StencilUse stays 1 and the wall is treated as not yet assigned.
				if (wallPlaneA != null)
				{
					StencilUse = wallPlaneA.GetComponent<Renderer>().material.GetInt("_Stencil");
				}
				// Stencil 1 on wall A marks a wall without its own value: the wall and its
				// decorations take the current class counters. Otherwise the mask joins the
				// stencil the wall already has.
				if (StencilUse == 1)
				{
					if (wallPlaneA != null)
					{
						wallPlaneA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						wallPlaneA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (wallPlaneB != null)
					{
						wallPlaneB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						wallPlaneB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					
					//设置A面的提交线和定线
					GameObject TiJiaoXianA = null, DingXianA = null, TiJiaoXianAB = null, DingXianAB = null, TiJiaoXian_lineObjA = null, TiJiaoXian_lineObjB = null;
					// Fetches six line objects for side a by the wall's name; any without a
					// Renderer is skipped.
					if (isDefModel)
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.name, "a", out TiJiaoXianA, out DingXianA, out TiJiaoXianAB, out DingXianAB, out TiJiaoXian_lineObjA, out TiJiaoXian_lineObjB);
					}
					else
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.parent.name, "a", out TiJiaoXianA, out DingXianA, out TiJiaoXianAB, out DingXianAB, out TiJiaoXian_lineObjA, out TiJiaoXian_lineObjB);
					}
					if (TiJiaoXianA != null && TiJiaoXianA.GetComponent<Renderer>() != null)
					{
						TiJiaoXianA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXianA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (TiJiaoXianAB != null && TiJiaoXianAB.GetComponent<Renderer>() != null)
					{
						TiJiaoXianAB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXianAB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (DingXianAB != null && DingXianAB.GetComponent<Renderer>() != null)
					{
						DingXianAB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						DingXianAB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (DingXianA != null && DingXianA.GetComponent<Renderer>() != null)
					{
						DingXianA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						DingXianA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (TiJiaoXian_lineObjA != null && TiJiaoXian_lineObjA.GetComponent<Renderer>() != null)
					{
						TiJiaoXian_lineObjA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXian_lineObjA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (TiJiaoXian_lineObjB != null && TiJiaoXian_lineObjB.GetComponent<Renderer>() != null)
					{
						TiJiaoXian_lineObjB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXian_lineObjB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}

					//设置B面的提交线和定线
					TiJiaoXianA = null; DingXianA = null; 
					// The side b call overwrites all six out variables, so none of the side a
					// objects is set twice.
					if (isDefModel)
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.name, "b", out TiJiaoXianA, out DingXianA, out TiJiaoXianAB, out DingXianAB, out TiJiaoXian_lineObjA, out TiJiaoXian_lineObjB);
					}
					else
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.parent.name, "b", out TiJiaoXianA, out DingXianA, out TiJiaoXianAB, out DingXianAB, out TiJiaoXian_lineObjA, out TiJiaoXian_lineObjB);
					}
					if (TiJiaoXianA != null && TiJiaoXianA.GetComponent<Renderer>() != null)
					{
						TiJiaoXianA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXianA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (TiJiaoXianAB != null && TiJiaoXianAB.GetComponent<Renderer>() != null)
					{
						TiJiaoXianAB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXianAB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (DingXianAB != null && DingXianAB.GetComponent<Renderer>() != null)
					{
						DingXianAB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						DingXianAB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (DingXianA != null && DingXianA.GetComponent<Renderer>() != null)
					{
						DingXianA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						DingXianA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (TiJiaoXian_lineObjA != null && TiJiaoXian_lineObjA.GetComponent<Renderer>() != null)
					{
						TiJiaoXian_lineObjA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXian_lineObjA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}
					if (TiJiaoXian_lineObjB != null && TiJiaoXian_lineObjB.GetComponent<Renderer>() != null)
					{
						TiJiaoXian_lineObjB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
						TiJiaoXian_lineObjB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
					}

					//设置腰线的遮挡值
					RoomWallDto WallDtoZC = null;
					// Each waist line of the wall and its wall texture, found under
					// GlobalObject.yaoXianParent by GUID, gets the same stencil and queue as the
					// wall planes.
					if (isDefModel)
					{
						WallDtoZC = ShareMethods.GetWallDataByGUID(Parent.parent.name);
					}
					else
					{
						WallDtoZC = ShareMethods.GetWallDataByGUID(Parent.parent.parent.name);
					}
					if (WallDtoZC != null)
					{
						foreach (YaoXianDto YX in WallDtoZC.YaoXianList)
						{
							//腰线
							GameObject GO = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, YX.GUID);
							if (GO != null && GO.GetComponent<Renderer>() != null)
							{
								GO.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
								GO.GetComponent<Renderer>().material.renderQueue = RenderQueen;
							}

							//腰线墙纸
							GameObject WetGo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, YX.WallTex.GUID);
							if (WetGo != null && WetGo.GetComponent<Renderer>() != null)
							{
								WetGo.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
								WetGo.GetComponent<Renderer>().material.renderQueue = RenderQueen;
							}
						}
					}

					// The mask switches to the Custom/Glass shader with the wall's stencil and a
					// queue one below the wall's, so Unity draws it before the wall surfaces.
					foreach (MeshRenderer mr in MeshParent.GetComponentsInChildren<MeshRenderer>())
					{
						mr.enabled = true;
						foreach (Material m in mr.materials)
						{
							m.shader = Shader.Find("Custom/Glass");
							m.SetInt("_Stencil", Stencil);
							m.renderQueue = RenderQueen - 1;
						}
					}

					// Queues step by 2 so each wall's mask at one below it never equals the
					// previous wall's queue: wall Q, mask Q-1, next wall Q+2, next mask Q+1.
					Stencil++;
					RenderQueen += 2;
				}
				else
				{
					foreach (MeshRenderer mr in MeshParent.GetComponentsInChildren<MeshRenderer>())
					{
						mr.enabled = true;
						foreach (Material m in mr.materials)
						{
							m.shader = Shader.Find("Custom/Glass");
							m.SetInt("_Stencil", StencilUse);
							if (wallPlaneA != null)
							{
								// Without wall A the mask keeps its material's default queue.
								m.renderQueue = wallPlaneA.GetComponent<Renderer>().material.renderQueue - 1;
							}
						}
					}
				}

				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 77 ");
				//设置XNT孔的碰撞器属性
				if (XNTGObj != null && XNTGObj.GetComponent<MeshCollider>() != null)
				{
					XNTGObj.GetComponent<MeshCollider>().inflateMesh = true;
					XNTGObj.GetComponent<MeshCollider>().convex = true;
					XNTGObj.GetComponent<MeshCollider>().skinWidth = 0.05f;
				}

				// Destroy removes the ray helpers later in the frame, unlike the DestroyImmediate
				// used for the colliders.
				Destroy(CenterToRay);
				Destroy(RotationToRay);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 88 ");
	}

    //重新生成墙体挖孔的部分
    public void RefreshWallHoleObj(RoomWallDto walldto, string GUID)
	{
		// Returns without changes when no product exists for GUID.
		GameObject XNTSGO = ShareMethods.GetProduct3DGObj(GUID);
		if (XNTSGO == null) return;
		Transform Parent = XNTSGO.transform.GetChild(0);
		GameObject WallPlaneA = null, WallPlaneB = null;
		// Finds the wall object named walldto.gUID and its two plane children; both loops stop
		// once both planes are found.
		foreach (GameObject wallAll in CHouse3D.all3DWallParent)
		{
			if (wallAll != null)
			{
				if (walldto.gUID == wallAll.name)
				{
					for (int i = 0; i < wallAll.transform.childCount; i++)
					{
						GameObject SonWallGO = wallAll.transform.GetChild(i).gameObject;
						if (SonWallGO.name == "WallMesh_A")
						{
							WallPlaneA = SonWallGO;
						}
						else if (SonWallGO.name == "WallMesh_B")
						{
							WallPlaneB = SonWallGO;
						}
						if (WallPlaneA != null && WallPlaneB != null) break;
					}
				}
				if (WallPlaneA != null && WallPlaneB != null) break;
			}
		}
		// Nothing changes unless both planes were found.
		if (XNTSGO != null && WallPlaneA != null && WallPlaneB != null)
		{
			// These locals shadow the class counters, which are reached through this.Stencil and
			// this.RenderQueen. A wall still at stencil 1 takes fresh counter values; otherwise
			// its own values are reused.
			int Stencil = WallPlaneA.GetComponent<Renderer>().material.GetInt("_Stencil");
			int RenderQueen = WallPlaneA.GetComponent<Renderer>().material.renderQueue;
			if (Stencil == 1)
			{
				WallPlaneA.GetComponent<Renderer>().material.SetInt("_Stencil", this.Stencil);
				WallPlaneB.GetComponent<Renderer>().material.SetInt("_Stencil", this.Stencil);
				Stencil = this.Stencil;
				this.Stencil++;

				WallPlaneA.GetComponent<Renderer>().material.renderQueue = this.RenderQueen;
				WallPlaneB.GetComponent<Renderer>().material.renderQueue = this.RenderQueen;
				RenderQueen = this.RenderQueen;
				this.RenderQueen += 2;
			}

			// Parent.parent is the product object itself, so only a GetMeshPar directly under it
			// is updated.
			Transform getmesh = Parent.parent.Find("GetMeshPar");
			if (getmesh != null)
			{
				foreach (Renderer m in getmesh.GetComponentsInChildren<Renderer>().ToList())
				{
					foreach (Material mm in m.materials.ToList())
					{
						mm.SetInt("_Stencil", Stencil);
						mm.renderQueue = RenderQueen - 1;
					}
				}
			}

			// Non-opening children whose name contains Furniture (case-sensitive) take the wall's
			// own queue, one above the mask.
			for (int j = 0; j < Parent.childCount; j++)
			{
				//通过名字判断是否为非XNT孔
				if (!Parent.GetChild(j).name.ToLower().Contains("_xnt") && Parent.GetChild(j).name.Contains("Furniture"))
				{
					foreach (Material mr in Parent.GetChild(j).GetComponent<Renderer>().materials)
					{
						mr.renderQueue = RenderQueen;
					}
				}
			}
		}
    }
	#endregion
}
