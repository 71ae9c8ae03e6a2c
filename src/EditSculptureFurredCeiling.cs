/*
 * Runs an edit mode for one placed product. The product is moved to fixed coordinates, the 3D
 * orbit camera is aimed at it, and the per-sub-object texture layers stored as
 * RoomProductSubTexture records in ShareMethods.currentProgramData.roomProSubTexs are added,
 * selected, moved, resized, re-priced and deleted. The editCurClick entry methods set the mode
 * flags and call openEditView, which saves the transform, the camera values and clones of the
 * product's records. saveCurClickEdit keeps the changes, and closeCurClickEdit rolls back from the
 * clones before closeEditView restores the scene. Taps raycast against colliders prepared by
 * SetVision, and selection fills curEditSubTex for the edit methods. Layer 0 is a renderer's first
 * material and each higher layer n is an added material at index n; download callbacks fill them
 * from the shared textureAssetDic and remove loading boxes kept in _3DLoadingBoxDic.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class EditSculptureFurredCeiling : MonoBehaviour
{
	/// <summary>
	/// Assigned in fnInitSence from Start, so it stays unset until this component's Start has run;
	/// the other scripts reach the editor through it.
	/// </summary>
	public static EditSculptureFurredCeiling Instance;
	/// <summary>
	/// Saved by openEditView and written back by closeEditView. That restore also runs after a
	/// save, so the product always returns to its pre-edit place.
	/// </summary>
	private Vector3 originalEditLocalV3 = Vector3.zero;
	/// <summary>
	/// Euler angles of the product before openEditView zeroed its rotation; closeEditView rebuilds
	/// the rotation from them.
	/// </summary>
	private Vector3 originalEditRotateV3 = Vector3.zero;
	/// <summary>
	/// Local position of the camera target (CHouse3D._3DTarget) before editing, restored in
	/// closeEditView.
	/// </summary>
	private Vector3 original3DCameraLocalV3 = Vector3.zero;
	/// <summary>
	/// Orbit yaw, pitch and distance saved before openEditView and SetVision change them.
	/// closeEditView writes all three back.
	/// </summary>
	private float oldIdealYaw;
	private float oldIdealPitch;
	private float oldIdealDistance;
	/// <summary>
	/// Product being edited. openEditView sets it, and closeEditView leaves it set, so
	/// doubleClickCurGObj can still use it after the view has closed.
	/// </summary>
	private GameObject curEditGObj = null;
	/// <summary>
	/// Record selected for editing. onDoubleTapAndLongpressFurniture clears it and the editChoice
	/// methods set it. The move, resize, price, delete and fill methods do nothing or take other
	/// branches while it is null.
	/// </summary>
	private RoomProductSubTexture curEditSubTex;
	/// <summary>
	/// Chosen by the editCurClick entry methods. It selects the shader for new layers, whether
	/// materials are reset on rollback, and which price and create paths apply.
	/// </summary>
	private bool isEditGuiZaoNiShangPin = false;
	/// <summary>
	/// Set only by editCurClickMiniModelMaterial and cleared in closeEditView. While true,
	/// FixedUpdate tracks hover and taps pick sub-materials instead of layers.
	/// </summary>
	public bool isEditMiniModelMaterial = false;
	/// <summary>
	/// True between openEditView and closeEditView. Price texture callbacks that arrive while it is
	/// false are ignored.
	/// </summary>
	private bool isEditView = false;

	/// <summary>
	/// Grey (about 140/255 per channel) given to layer-0 materials of sub-objects other than
	/// Furniture01 when their texture is cleared on rollback or delete.
	/// </summary>
	[HideInInspector]
	public Color defGuiZaoNiColor = new Color(0.54901963f, 0.54901963f, 0.54901963f, 1.0f);

	/// <summary>
	/// These are snapshots taken by openEditView and consumed by a rollback or dropped on save.
	/// </summary>
	private List<RoomProductSubTexture> oldSubTexs = new List<RoomProductSubTexture>();

	// Use this for initialization
	void Start ()
	{

		// Only assigns Instance; this component needs no other setup.
		fnInitSence ();
	}
	
	void fnInitSence ()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Hover checks run on the physics tick, and only in mini-model mode while the orbit camera is
	/// not rotating, so a drag does not flicker the hover highlight.
	/// </summary>
	void FixedUpdate ()
	{
		if (isEditMiniModelMaterial && !GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate) {
			checkMouseHoverMesh ();
		}
	}

	/// <summary>
	/// Raycasts from the mouse through camera3D up to 10000 units. On layers other than 15, only
	/// colliders tagged Furniture count. The name of the material under the cursor goes to
	/// miniModelChangMaterial.setMouseHoverMat. Any miss or failed check leaves isSetNull true, so
	/// the hover is cleared with null rather than left on a stale material.
	/// </summary>
	private void checkMouseHoverMesh ()
	{
		bool isSetNull = true;
		RaycastHit hitInfo;
		Ray ray = ShareMethods.DiliScreenPointToRay (Input.mousePosition, GlobalObject.camera3D);
		
		if (Physics.Raycast (ray, out hitInfo, 10000)) {
			if (hitInfo.transform.gameObject.layer != 15) {
				if (hitInfo.collider.tag == "Furniture") {
					GameObject hitObj = hitInfo.collider.gameObject;
					MeshRenderer mr = hitObj.GetComponent<MeshRenderer> ();
					
					if (mr != null) {
						// 查找 材质的 索引
						int itemIndex = 0;
						// A single-material renderer always uses index 0. Only multi-material
						// renderers need the submesh lookup, and it needs a MeshFilter.
						if (mr.materials.Length > 1) {
							MeshFilter mf = hitObj.GetComponent<MeshFilter> ();
							if (mf != null) {
								itemIndex = GetSubmeshIndex (mf.mesh, hitInfo);
							}
						}
						
						// The submesh index can exceed the material count when a mesh has more
						// submeshes than materials, so the index is checked before it is read.
						if (mr.materials != null && mr.materials.Length > itemIndex && mr.materials [itemIndex] != null) {
							Material itemMaterial = mr.materials [itemIndex];
							ShareMethods.shareMethods.miniModelChangMaterial.setMouseHoverMat (itemMaterial.name);
							isSetNull = false;
						}
					}
				}
			}
		}
		
		if (isSetNull) {
			ShareMethods.shareMethods.miniModelChangMaterial.setMouseHoverMat (null);
		}
	}

	/// <summary>
	/// In mini-model mode this is the same hit test as checkMouseHoverMesh, but the material name
	/// selects a sub-material. The raycast has no distance limit here.
	/// </summary>
	public void onTapFurniture ()
	{
		if (isEditMiniModelMaterial) {
			RaycastHit hitInfo;
			Ray ray = ShareMethods.DiliScreenPointToRay (Input.mousePosition, GlobalObject.camera3D);
			if (Physics.Raycast (ray, out hitInfo)) {
				if (hitInfo.transform.gameObject.layer != 15) {
					if (hitInfo.collider.tag == "Furniture") {
						GameObject hitObj = hitInfo.collider.gameObject;
						MeshRenderer mr = hitObj.GetComponent<MeshRenderer> ();
						
						if (mr != null) {
							// 查找 材质的 索引
							int itemIndex = 0;
							if (mr.materials.Length > 1) {
								MeshFilter mf = hitObj.GetComponent<MeshFilter> ();
								if (mf != null) {
									itemIndex = GetSubmeshIndex (mf.mesh, hitInfo);
								}
							}
							
							if (mr.materials != null && mr.materials.Length > itemIndex && mr.materials [itemIndex] != null) {
								Material itemMaterial = mr.materials [itemIndex];
								ShareMethods.shareMethods.miniModelChangMaterial.selectMiniModeSubMaterial (itemMaterial.name);
							}
						}
					}
				}
			}
		} else {
			Ray _ray = ShareMethods.DiliScreenPointToRay (Input.mousePosition, GlobalObject.camera3D);
			// The mask ~(1 << 22) hits every layer except 22. While the ceiling drawing state is
			// on, the mask becomes 1 << 22 and only layer 22 is hit.
			LayerMask checkLayerMask = ~(1 << 22);
			if (DrawCeilingPartition.current.isDrawCeilingState) {
				checkLayerMask = 1 << 22;
			}
			RaycastHit _hitInfo;
			if (Physics.Raycast (_ray, out _hitInfo, 10000, checkLayerMask)) {
				if (_hitInfo.transform.gameObject.layer != 15) {
					if (_hitInfo.collider.tag == "Furniture") {
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds which submesh the hit triangle belongs to. It reads the triangle's three vertex
	/// indices from the whole index list and searches each submesh's triangles for the same three
	/// in the same order. Example: triangleIndex 5 reads entries 15, 16 and 17. The result is 0
	/// when the mesh is null, no triangle matches, or any exception is thrown, so callers always
	/// get a usable index.
	/// </summary>
	private int GetSubmeshIndex (Mesh mesh, RaycastHit hit)
	{
		int result = 0;
		if (mesh) {
			try {
				int[] hitTriangle = new int[] {
					mesh.triangles [hit.triangleIndex * 3],
					mesh.triangles [hit.triangleIndex * 3 + 1],
					mesh.triangles [hit.triangleIndex * 3 + 2]
				};
				
				// Breaks out of both loops at the first matching submesh. A triangle shared by
				// several submeshes resolves to the lowest index.
				bool isFind = false;
				for (int i = 0; i < mesh.subMeshCount; i++) {
					int[] subIndices = mesh.GetTriangles (i);
					
					for (int j = 0; j < subIndices.Length; j += 3) {
						if (subIndices.Length > j && subIndices.Length > j + 1 && subIndices.Length > j + 2 && hitTriangle.Length >= 3 && subIndices [j] == hitTriangle [0] && subIndices [j + 1] == hitTriangle [1] && subIndices [j + 2] == hitTriangle [2]) {
							result = i;
							isFind = true;
							break;
						}
					}
					
					if (isFind)
						break;
				}
			} catch (System.Exception) {
				
			}
		}
		return result;
	}

	/// <summary>
	/// Needs an open edit view, because curEditGObj's name is read without a null check. It
	/// collects every layer record on the hit sub-object: the collider name must equal subName, and
	/// the record must belong to the edited product. Records that are deleted, named _xnt, or still
	/// have a loading box under either key are left out. The list goes to
	/// CSencesController.fnEditSculptureClick as JSON.
	/// </summary>
	public void onDoubleTapAndLongpressFurniture ()
	{
		// Clearing the selection first means the previous layer does not stay selected when the
		// tap hits nothing or no record matches.
		curEditSubTex = null;
		Ray _ray = ShareMethods.DiliScreenPointToRay (Input.mousePosition, GlobalObject.camera3D);
		LayerMask checkLayerMask = ~(1 << 22);
		if (DrawCeilingPartition.current.isDrawCeilingState) {
			checkLayerMask = 1 << 22;
		}
		RaycastHit _hitInfo;
		ShareMethods.shareMethods.AddLogStrMessage ("onDoubleTapAndLongpressFurniture 1");
		if (Physics.Raycast (_ray, out _hitInfo, 10000, checkLayerMask)) {
			if (_hitInfo.transform.gameObject.layer != 15) {
				if (_hitInfo.collider.tag == "Furniture") {
					List<ClickSubTexture> myGuiZaoNiList = new List<ClickSubTexture> ();
					if (isEditGuiZaoNiShangPin) {
						ClickSubTexture sSubTex = new ClickSubTexture ();
						// Product objects are named with their GUID before the first underscore,
						// e.g. "abc_1" gives "abc". In ShangPin mode this whole-product entry is
						// listed first.
						sSubTex.gUID = curEditGObj.name.Split (new char[]{ '_' })[0];
						RoomProductDto curRoomProDto = ShareMethods.GetProductDataByGUID (curEditGObj.name.Split (new char[]{ '_' })[0]);
						sSubTex.productID = curRoomProDto.productID;
						myGuiZaoNiList.Add (sSubTex);
					}
					
					ShareMethods.shareMethods.AddLogStrMessage ("onDoubleTapAndLongpressFurniture 22");
					//改造贴图，寻找点到的贴图
					foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
						// A loading box under the record GUID or under roomProductGUID_subName
						// means a download is still running, and that layer cannot be picked yet.
						if (_curSub != null &&
							_curSub.DeleteStatus != 1 &&
							!_curSub.subName.ToLower ().Contains ("_xnt") &&
							!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey (_curSub.gUID) &&
							!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey (_curSub.roomProductGUID + "_" + _curSub.subName) &&
							curEditGObj.name.Contains (_curSub.roomProductGUID) &&
							_hitInfo.collider.name == _curSub.subName) {
							ClickSubTexture sSubTex = new ClickSubTexture ();
							sSubTex.gUID = _curSub.gUID;
							sSubTex.productID = _curSub.productID;
							myGuiZaoNiList.Add (sSubTex);
							// Outside iOS each match is also selected at once, so with several
							// matches the last one in list order ends up as curEditSubTex.
							if (!ShareMethods.CheckPlatformIsiOS ()) {
								editChoiceGuiZaoNiSuCai (_curSub);
							}
						}
					}
					
					if (myGuiZaoNiList.Count > 0) {
						ShareMethods.shareMethods.AddLogStrMessage ("onDoubleTapAndLongpressFurniture 33");
						string strMessage = JsonConvert.SerializeObject (myGuiZaoNiList);
						CSencesController.Instance.fnEditSculptureClick (strMessage);
					}
					
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("onDoubleTapAndLongpressFurniture end");
	}

		public bool GetCurIsEditView () {
			return isEditView;
		}
	
	/// <summary>
	/// Returns without changes when no product or camera target is chosen. Otherwise the steps run
	/// in order. It saves the product transform, the target position and the orbit values. It
	/// zeroes the rotation and moves the product and target to fixed points. It sets the orbit
	/// distance from the collider size and lets SetVision apply the mode's view. It appends clones
	/// of the product's non-_xnt records to oldSubTexs for rollback.
	/// </summary>
	private void openEditView (bool isDiaoDing)
	{
		if (CHouse3D.cHouse3D.currentChooseProduct == null || CHouse3D.cHouse3D._3DTarget == null) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("openEditView 1 isDiaoDing = " + isDiaoDing.ToString ());
		isEditView = true;
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (true);
		
		originalEditLocalV3 = new Vector3 (CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.x,
			CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.y,
			CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.z);

		original3DCameraLocalV3 = new Vector3 (CHouse3D.cHouse3D._3DTarget.transform.localPosition.x,
			CHouse3D.cHouse3D._3DTarget.transform.localPosition.y,
			CHouse3D.cHouse3D._3DTarget.transform.localPosition.z);

		oldIdealYaw = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealYaw;
		oldIdealPitch = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealPitch;
		oldIdealDistance = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealDistance;

		originalEditRotateV3 = new Vector3 (CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation.eulerAngles.x,
			CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation.eulerAngles.y,
			CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation.eulerAngles.z);
		// Rotation is zeroed after it is saved, so the yaw values set in SetVision are measured
		// against the product's unrotated axes.
		CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		ShareMethods.shareMethods.AddLogStrMessage ("openEditView 2");
		// In DiaoDing mode the product sits 2 units higher than the target point and the orbit may
		// pitch down to -80 degrees.
		if (isDiaoDing) {
			CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition = new Vector3 (10000, 10002, 10000);
			CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().minPitch = -80f;
		} else {
			CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition = new Vector3 (10000, 10000, 10000);
		}
		ShareMethods.shareMethods.AddLogStrMessage ("openEditView 2 111");
		// The target is 0.5 above the product's point except in ShangPin mode, where it sits at
		// the same point.
		if (isEditGuiZaoNiShangPin) {
			CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3 (10000, 10000, 10000);
		} else {
			CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3 (10000, 10000.5f, 10000);
		}
		ShareMethods.shareMethods.AddLogStrMessage ("openEditView 2 2222");
		// Has to be set before SetVision and before the snapshot loop, because both read
		// curEditGObj.
		curEditGObj = CHouse3D.cHouse3D.currentChooseProduct;

		// 改相机 距离
		if (CHouse3D.cHouse3D.currentChooseProduct.transform.GetComponentInChildren<BoxCollider> () != null) {
			// The distance is the largest box dimension plus 0.5. Example: size (2, 0.3, 1.2)
			// gives 2.5. SetVision may overwrite this in mini-model mode.
			Vector3 size = CHouse3D.cHouse3D.currentChooseProduct.transform.GetComponentInChildren<BoxCollider> ().size;
			// 取 最大值
			float maxSize = size.x > size.y ? size.x : size.y;
			maxSize = maxSize > size.z ? maxSize : size.z;
			// 拉远 camera
			if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> () != null) {
				CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealDistance = maxSize + 0.5f;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("openEditView 3");
		// 设置 编辑视角
		SetVision ();
		
		// 保存原始的 贴图数据
		foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
			// Records are matched when the object name contains their product GUID. Clones are
			// stored, so later edits to the live records do not change the snapshot.
			if (_curSub != null &&
				!_curSub.subName.ToLower().Contains ("_xnt") &&
				curEditGObj != null &&
				curEditGObj.name.Contains (_curSub.roomProductGUID)) {
				RoomProductSubTexture sSubTex = _curSub.Clone ();
				oldSubTexs.Add (sSubTex);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("openEditView 4");
	}
	
	/// <summary>
	/// In mini-model mode the view depends on the proSort of the FurnitureInfo3D on the
	/// "Furniture_XNT" sub-object. defaultZaoXinQiang faces yaw 180 at distance 8, defaultDiaoDing
	/// looks straight down at distance 8, and other sorts get yaw 0. In every other mode the yaw is
	/// 180. The collider switch at the end runs in every case.
	/// </summary>
	private void SetVision ()
	{
		//      设置 编辑视角
		if (isEditMiniModelMaterial) {
			if (curEditGObj != null && curEditGObj.transform.childCount > 0) {
				GameObject furGameObj = ShareMethods.GetSubGameObjectBySubName (curEditGObj.transform.GetChild (0).transform.gameObject, "Furniture_XNT");
				if (furGameObj != null) {
					FurnitureInfo3D curFurInfo = furGameObj.GetComponent<FurnitureInfo3D> ();
					if (curFurInfo != null && curFurInfo.dtoParms != null) {
						switch (curFurInfo.dtoParms.proSort) {
						case ProduceSortList.defaultZaoXinQiang:
							CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealDistance = 8f;
							CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealYaw = 180;
							break;
						case ProduceSortList.defaultDiaoDing:
							CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().IdealPitch = -90;
							CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealYaw = 0;
							CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealDistance = 8f;
							break;
						default:
							CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealYaw = 0;
							break;
						}
					}
				}
			}
		} else {
			CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealYaw = 180f;
		}
		changeSubObjMeshCollider (true);
	}

	/// <summary>
	/// Hides the GetMeshPar and MaskBorder children of the chosen product. It disables the mesh
	/// collider of each _xnt child under the first child. Outside mini-model mode it adds a
	/// MeshCollider to children whose lowercase name contains "furniture" but is not
	/// "furnituredefault".
	/// </summary>
	private void SetSubObj ()
	{
		if (CHouse3D.cHouse3D.currentChooseProduct.transform.childCount > 0) {
			for (int i = 0; i < CHouse3D.cHouse3D.currentChooseProduct.transform.childCount; i++) {
				GameObject curChildObj = CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild (i).gameObject;
				if (curChildObj.name == "GetMeshPar" || curChildObj.name == "MaskBorder") {
					curChildObj.SetActive (false);
				}
			}
			// The first child holds the model's sub-objects; that layout is assumed here and
			// throughout this class.
			GameObject furModelMaterialObj = CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild (0).gameObject;
			if (furModelMaterialObj.transform.childCount > 0) {
				for (int i = 0; i < furModelMaterialObj.transform.childCount; i++) {
					GameObject curChildObj = furModelMaterialObj.transform.GetChild (i).gameObject;
					if (curChildObj.name.ToLower ().Contains ("_xnt")) {
						curChildObj.transform.GetComponent<MeshCollider> ().enabled = false;
					} else {
						if (curChildObj.name.ToLower () != "furnituredefault" && curChildObj.name.ToLower ().Contains ("furniture") && !isEditMiniModelMaterial) {
							curChildObj.AddComponent<MeshCollider> ();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// With isAdd true, the _xnt colliders under the model's first child are disabled, and every
	/// other child with a MeshFilter gets an enabled MeshCollider. Taps then hit individual
	/// sub-objects, whose collider names are matched against record subNames. With isAdd false, the
	/// non-_xnt mesh colliders are destroyed at once. GetMeshPar is skipped in both cases.
	/// </summary>
	private void changeSubObjMeshCollider (bool isAdd)
	{
		if (curEditGObj != null && curEditGObj.transform.childCount > 0) {
			for (int i = 0; i < curEditGObj.transform.GetChild (0).childCount; i++) {
				GameObject curChildObj = curEditGObj.transform.GetChild (0).GetChild (i).gameObject;
				if (curChildObj.name == "GetMeshPar") {
				} else {
					if (curChildObj.name.ToLower ().Contains ("_xnt")) {
						MeshCollider mc = curChildObj.GetComponent<MeshCollider> ();
						BoxCollider bc = curChildObj.GetComponent<BoxCollider> ();
						if (isAdd) {
							if (mc != null) {
								mc.enabled = false;
							}
							if (bc != null) {
								bc.enabled = false;
							}
						} else {
							if (mc != null) {
								mc.enabled = true;
							}
							if (bc != null) {
								bc.enabled = false;
							}
						}
					} else {
						MeshCollider mc = curChildObj.GetComponent<MeshCollider> ();
						if (isAdd) {
							if (mc == null && curChildObj.GetComponent<MeshFilter> () != null) {
								mc = curChildObj.AddComponent<MeshCollider> ();
							}
							if (mc != null) {
								mc.enabled = true;
							}
						} else {
							if (mc != null) {
								GameObject.DestroyImmediate (mc);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs after a save or a rollback. It records an undo step first and restores the product
	/// transform, the camera target and the orbit values. It re-shows GetMeshPar and MaskBorder,
	/// re-enables _xnt colliders and removes the mesh colliders added for editing. It then clears
	/// the mode flags and, except on WebGL and Android, re-selects the product after a short delay.
	/// </summary>
	private void closeEditView ()
	{
		ShareMethods.shareMethods.miniModelChangMaterial.AddUndoReDo ();
		ShareMethods.shareMethods.AddLogStrMessage ("closeEditView 1");
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (true);
		if (curEditGObj != null) {
			curEditGObj.transform.localPosition = new Vector3 (originalEditLocalV3.x, originalEditLocalV3.y, originalEditLocalV3.z);
			curEditGObj.transform.localRotation = Quaternion.Euler (new Vector3 (originalEditRotateV3.x, originalEditRotateV3.y, originalEditRotateV3.z));
		}
		
		CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3 (original3DCameraLocalV3.x, original3DCameraLocalV3.y, original3DCameraLocalV3.z);
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealYaw = oldIdealYaw;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealPitch = oldIdealPitch;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit> ().idealDistance = oldIdealDistance;
		CHouse3D.cHouse3D.RefulshWall (false);
		
		ShareMethods.shareMethods.AddLogStrMessage ("closeEditView 2");
		if (curEditGObj != null && curEditGObj.transform.childCount > 0) {
			for (int i = 0; i < curEditGObj.transform.childCount; i++) {
				GameObject curChildObj = curEditGObj.transform.GetChild (i).gameObject;
				if (curChildObj.name == "GetMeshPar" || curChildObj.name == "MaskBorder") {
					curChildObj.SetActive (true);
				}
			}
			GameObject furModelMaterialObj = curEditGObj.transform.GetChild (0).gameObject;
			if (furModelMaterialObj.transform.childCount > 0) {
				for (int i = 0; i < furModelMaterialObj.transform.childCount; i++) {
					GameObject curChildObj = furModelMaterialObj.transform.GetChild (i).gameObject;
					// GetComponent is used without a null check, so every _xnt child is expected
					// to carry a MeshCollider.
					if (curChildObj.name.ToLower ().Contains ("_xnt")) {
						curChildObj.transform.GetComponent<MeshCollider> ().enabled = true;
					} else {
						if (curChildObj.name.ToLower () != "furnituredefault" && curChildObj.name.ToLower ().Contains ("furniture")) {
							if (curChildObj.GetComponent<MeshCollider> () != null) {
								// Destroy takes effect at the end of the frame, so these colliders
								// can still be hit by a raycast later in the same frame.
								Destroy (curChildObj.GetComponent<MeshCollider> ());
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("closeEditView 3");
		if (isEditMiniModelMaterial) {
			// A modified mini model marks the 2D undo record before the hover highlight is cleared
			// and the mode flag is reset below.
			if (ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified ()) {
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
			}
			
			ShareMethods.shareMethods.miniModelChangMaterial.clearMouseHoverMat ();
		}
		isEditView = false;
		isEditMiniModelMaterial = false;
		
		if (ShareMethods.curDeviceType != MyDeviceType.WebGL && ShareMethods.curDeviceType != MyDeviceType.Android) {
			StartCoroutine (doubleClickCurGObj ());
		}
		ShareMethods.shareMethods.AddLogStrMessage ("closeEditView 4");
	}

	/// <summary>
	/// After 0.2 seconds it looks up the product object by curEditGObj's name, double-taps its XNT
	/// part through myTapTwoAction, and reopens the cabinet that the entry methods closed.
	/// </summary>
	IEnumerator doubleClickCurGObj ()
	{
		yield return new WaitForSeconds (0.2f);
		if (curEditGObj != null) {
			GameObject curEditXNT = CHouse3D_Drag.getXNT (ShareMethods.GetProduct3DGObj (curEditGObj.name));
			CHouse3D.cHouse3D.myTapTwoAction (curEditXNT);
			CheckCabinetCollider.openCabinet ();
		}
	}

	/// <summary>
	/// These entry methods close the cabinet, set isEditGuiZaoNiShangPin and open the view. Only
	/// editCurClickFurredCeiling passes true for the DiaoDing placement.
	/// </summary>
	public void editCurClickSculpture ()
	{
		CheckCabinetCollider.closeCabinet ();
		isEditGuiZaoNiShangPin = false;
		openEditView (false);
	}

	public void editCurClickFurredCeiling ()
	{
		CheckCabinetCollider.closeCabinet ();
		isEditGuiZaoNiShangPin = false;
		openEditView (true);
	}

	public void editCurClickGuiZaoNiShangPin ()
	{
		CheckCabinetCollider.closeCabinet ();
		isEditGuiZaoNiShangPin = true;
		openEditView (false);
	}

	/// <summary>
	/// Unlike the other entry methods, this one does not close the cabinet or change
	/// isEditGuiZaoNiShangPin; it keeps that flag's last value.
	/// </summary>
	public void editCurClickMiniModelMaterial () {
		isEditMiniModelMaterial = true;
		openEditView (false);
	}

	/// <summary>
	/// Dropping the snapshots keeps the current records and materials as they are; closeEditView
	/// then only restores the scene and camera.
	/// </summary>
	public void saveCurClickEdit ()
	{
		oldSubTexs.Clear ();
		closeEditView ();
	}

	public void closeCurClickEdit ()
	{
		// On cancel, loading boxes are cleared and the layers are rolled back before the view
		// closes. Saving drops the snapshots and closes the view.
		clearCurLoadingBox ();
		// The rollback runs before closeEditView because it needs curEditGObj's children in their
		// edit state and the snapshots still in oldSubTexs.
		resetCurClickGobjSubTex ();
		closeEditView ();
	}
	
	/// <summary>
	/// Goes through every non-_xnt record in the program, not only the edited product's. It
	/// destroys boxes under both key forms: the record GUID used by CreateGuiZaoNiSuCai and
	/// roomProductGUID_subName used by CreateGuiZaoNiShangPinAndCaiZhi.
	/// </summary>
	private void clearCurLoadingBox ()
	{
		foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
			if (_curSub != null && !_curSub.subName.ToLower ().Contains ("_xnt")) {
				DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy (_curSub.gUID);
				DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy (_curSub.roomProductGUID + "_" + _curSub.subName);
			}
		}
	}

	// 根据 3Dgameobject 生成 产品贴图数据
	public void create3DGObjSubTex (RoomProductDto _croomProDto, GameObject _3DGObj, bool isGuiZaoNiShangPin)
	{
		// Rebuilds a product object's layers from its saved records in two passes. The first pass
		// finds the highest layer per sub-object and appends that many cutout materials. Example:
		// layers 0, 2 and 1 on "Furniture02" give a maximum of 2, so two materials are added, and
		// on a single-material renderer they sit at indices 1 and 2. The second pass starts one
		// download per record to fill its layer.
		GameObject curGuiZaoObj = _3DGObj.transform.GetChild (0).gameObject;
		// 材质数据过滤
		Dictionary<string,int> _newSubLayerDic = new Dictionary<string, int> ();   
		foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
			if (_curSub != null && _curSub.DeleteStatus == 0 && _curSub.roomProductGUID == _croomProDto.gUID && !_curSub.subName.ToLower ().Contains ("_xnt")) {
				if (_newSubLayerDic.ContainsKey (_curSub.subName)) {
					// Remove followed by Add keeps only the highest layer per subName.
					if (_newSubLayerDic [_curSub.subName] < _curSub.myLayer) {
						_newSubLayerDic.Remove (_curSub.subName);
						_newSubLayerDic.Add (_curSub.subName, _curSub.myLayer);
					}
				} else {
					_newSubLayerDic.Add (_curSub.subName, _curSub.myLayer);
				}
			}
		}
		foreach (string _curKey in _newSubLayerDic.Keys) {
			int curKeyMaxLayer = _newSubLayerDic [_curKey];
			if (curKeyMaxLayer > 0) {
				GameObject curKeyObj = curGuiZaoObj.GetSubGameObjectBySubName (_curKey);
				List<Material> curAddMats = new List<Material> (curKeyObj.GetComponent<MeshRenderer> ().materials);
				for (int i = 0; i < curKeyMaxLayer; i++) {
					if (isGuiZaoNiShangPin) {
						Material curLaySubMat = new Material (Shader.Find ("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));
						curAddMats.Add (curLaySubMat);	
					} else {
						Material curLaySubMat = new Material (Shader.Find ("Legacy Shaders/Transparent/Cutout/Bumped Diffuse"));
						curAddMats.Add (curLaySubMat);	
					}
				}
				curKeyObj.GetComponent<MeshRenderer> ().materials = curAddMats.ToArray ();
			}
		}
		
		// 9.12.2 加载贴图
		foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
			if (_curSub != null && _curSub.DeleteStatus == 0 && _curSub.roomProductGUID == _croomProDto.gUID && !_curSub.subName.ToLower ().Contains ("_xnt")) {
				GameObject curSubObj = curGuiZaoObj.GetSubGameObjectBySubName (_curSub.subName);
				ProductModelTextures curPMT = CSencesController.Instance.fnGetProductModelTextures (_curSub.MakeupID);
				Products curPro = CSencesController.Instance.fnGetProducts (_curSub.productID, null);
				// Putting the record's make-up first in the product's first model makes that
				// make-up the one later steps read as ModelMakeUPList[0].
				curPro.ModelList [0].ModelMakeUPList.Insert (0, curPMT);
				if (_curSub.myLayer == 0) {
					DownloadManage.downloadManage.downloadTestureAsset2 (curPMT.ImageU3DUrl, curPMT.ImageU3DFileResourceSize, curPMT.smallImageU3DUrl, curPMT.smallImageU3DUrlResourceSize, curPMT.NormalU3DUrl, curPMT.NormalU3DFileSizeByte, this.DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks, curSubObj, curPro, 0);
				} else {
					// A ChangeColorGUID longer than 5 characters means a recoloured image URL is
					// looked up and downloaded through the change-image callback. Otherwise the
					// plain layer callback applies the product's own image.
					if (_curSub.ChangeColorGUID != null && _curSub.ChangeColorGUID.Length > 5) {
						TextureChangeColorData sTCD = CSencesController.Instance.fnGetTextureChangeColorData (_curSub.ChangeColorGUID);
						_curSub.GuiZaoNiTuAnImageURL = sTCD.TextureChangedUrl;
						DownloadManage.downloadManage.DownloadGuiZaoNiSuCai (curPro, _curSub.GuiZaoNiTuAnImageURL, myDownloadGuiZaoNiSuCaiChangeImageCallBack, curSubObj, _curSub, true);
					} else {
						DownloadManage.downloadManage.DownloadGuiZaoNiSuCai (curPro, null, myDownloadGuiZaoNiSuCaiCallBack, curSubObj, _curSub, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rolls the edited product back to the snapshots in four steps. It removes the product's live
	/// records, strips every sub-object back to its first material, and re-adds the snapshot
	/// clones. It then rebuilds the layer materials from the clones' highest layers and reapplies
	/// textures already cached in textureAssetDic, so no download is started and uncached textures
	/// stay blank. Finally it empties oldSubTexs.
	/// </summary>
	private void resetCurClickGobjSubTex ()
	{
		ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex");

		// 材质数据过滤
		for (int i = ShareMethods.currentProgramData.roomProSubTexs.Count - 1; i >= 0; i--) {
			RoomProductSubTexture _curSub = ShareMethods.currentProgramData.roomProSubTexs [i];
			if (_curSub != null && !_curSub.subName.ToLower ().Contains ("_xnt") && curEditGObj.name.Contains (_curSub.roomProductGUID)) {
				ShareMethods.currentProgramData.roomProSubTexs.RemoveAt (i);
			}
		}
		
		ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 11");
		GameObject curGuiZaoObj = null;
		if (curEditGObj.transform.childCount > 0 && curEditGObj.transform.GetChild (0) != null) {
			curGuiZaoObj = curEditGObj.transform.GetChild (0).gameObject;
			//重置 贴图
			if (curGuiZaoObj != null) {
				for (int i = 0; i < curGuiZaoObj.transform.childCount; i++) {
					GameObject curSubObj = curGuiZaoObj.transform.GetChild (i).gameObject;
					if (!curSubObj.name.ToLower ().Contains ("_xnt") && !curSubObj.name.ToLower ().Contains ("furnituredefault")) {
						//9.19.1  Material 重置 ====================================
						if (curSubObj.GetComponent<MeshRenderer> ().materials.Length > 1) {
							List<Material> mesLeft = new List<Material> ();
							mesLeft.Add (curSubObj.GetComponent<MeshRenderer> ().materials [0]);
							curSubObj.GetComponent<MeshRenderer> ().materials = mesLeft.ToArray ();
						}
	
						// In ShangPin mode the first material keeps its texture and colour; only
						// the extra layers are removed.
						if (!isEditGuiZaoNiShangPin) {
							if (curSubObj.name.ToLower ().Contains ("furniture01")) {
								curSubObj.GetComponent<MeshRenderer> ().materials [0].mainTexture = null;
								curSubObj.GetComponent<MeshRenderer> ().materials [0].color = new Color (1, 1, 1, 1);
							} else {
								curSubObj.GetComponent<MeshRenderer> ().materials [0].mainTexture = null;
								curSubObj.GetComponent<MeshRenderer> ().materials [0].color = defGuiZaoNiColor;
							}
						}
					}
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 22");
		
		// 重新加载被覆盖了的贴图
		if (oldSubTexs.Count > 0) {
			ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 33");
			//9.19.2  Material 恢复 ====================================
			Dictionary<string,int> _newSubLayerDic = new Dictionary<string, int> ();
			foreach (RoomProductSubTexture _curOld in oldSubTexs) {
				//恢复之前要确认是否恢复
				if (_curOld.DeleteStatus == 0) {
					if (_newSubLayerDic.ContainsKey (_curOld.subName)) {
						if (_newSubLayerDic [_curOld.subName] < _curOld.myLayer) {
							_newSubLayerDic.Remove (_curOld.subName);
							_newSubLayerDic.Add (_curOld.subName, _curOld.myLayer);
						}
					} else {
						_newSubLayerDic.Add (_curOld.subName, _curOld.myLayer);
					}
				}
				// Every clone is re-added, deleted ones included; only those with DeleteStatus 0
				// add layers or textures.
				ShareMethods.currentProgramData.roomProSubTexs.Add (_curOld);
			}

			ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 44");
			
			foreach (string _curKey in _newSubLayerDic.Keys) {
				int curKeyMaxLayer = _newSubLayerDic [_curKey];
				//curKeyMaxLayer 0 是不会添加材质层的
				if (curKeyMaxLayer > 0) {
					ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 44 111");
					GameObject curKeyObj = curGuiZaoObj.GetSubGameObjectBySubName (_curKey);
					if (curKeyObj != null && curKeyObj.GetComponent<MeshRenderer> () != null) {
						List<Material> curAddMats = new List<Material> (curKeyObj.GetComponent<MeshRenderer> ().materials);
						ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 44 222");
						for (int i = 0; i < curKeyMaxLayer; i++) {
							if (isEditGuiZaoNiShangPin) {
								Material curLaySubMat = new Material (Shader.Find ("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));
								curAddMats.Add (curLaySubMat);
							} else {
								Material curLaySubMat = new Material (Shader.Find ("Legacy Shaders/Transparent/Cutout/Bumped Diffuse"));
								curAddMats.Add (curLaySubMat);
							}
						}
						ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 44 333");
						curKeyObj.GetComponent<MeshRenderer> ().materials = curAddMats.ToArray ();
					}
				}
			}

			ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 55");
			
			// 材质数据恢复
			foreach (RoomProductSubTexture _curOld in oldSubTexs) {
				if (_curOld != null && _curOld.DeleteStatus == 0) {
					//恢复之前要确认是否恢复
					GameObject curSubObj = curGuiZaoObj.GetSubGameObjectBySubName (_curOld.subName);
					if (curSubObj == null) {
						continue;
					}
					ProductModelTextures curPMT = CSencesController.Instance.fnGetProductModelTextures (_curOld.MakeupID);

					// Uses myLayer as the material index, which holds because the layers were
					// rebuilt just above on a renderer left with one material.
					Material curMat = curSubObj.GetComponent<MeshRenderer> ().materials [_curOld.myLayer];
					if (_curOld.myLayer == 0) {
						if (curPMT.ImageU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey (curPMT.ImageU3DUrl)) {
							Texture2D curNewTex = ShareMethods.shareMethods.textureAssetDic [curPMT.ImageU3DUrl];
							curMat.mainTexture = curNewTex;
							curMat.color = new Color (1, 1, 1, 1);
						}
					} else {
						if (_curOld.GuiZaoNiTuAnImageURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey (_curOld.GuiZaoNiTuAnImageURL)) {
							Texture2D curNewTex = ShareMethods.shareMethods.textureAssetDic [_curOld.GuiZaoNiTuAnImageURL];
							curMat.mainTexture = curNewTex;
							curMat.color = new Color (1, 1, 1, 1);
							// isPuMan chooses Clamp so the image is shown once; otherwise Repeat
							// tiles it. Offset and tiling come from the snapshot.
							if (_curOld.isPuMan) {
								curMat.mainTexture.wrapMode = TextureWrapMode.Clamp;
							} else {
								curMat.mainTexture.wrapMode = TextureWrapMode.Repeat;
							}

							curMat.mainTextureOffset = new Vector2 ((float)_curOld.TexOffsetX, (float)_curOld.TexOffsetY);
							curMat.mainTextureScale = new Vector2 ((float)_curOld.TexTilingX, (float)_curOld.TexTilingY);
						}	
					}
				}
			}
		}	

		ShareMethods.shareMethods.AddLogStrMessage ("resetCurClickGobjSubTex 66");
		
		oldSubTexs.Clear ();
	}

	/// <summary>
	/// Each call moves the selected layer's texture offset by 0.02. "up" lowers Y, "down" raises Y,
	/// "left" raises X and "right" lowers X. Example: offset (0, 0) with "left" becomes (0.02, 0).
	/// Both the material and the record are updated, so saved data matches what is shown. Nothing
	/// happens if the layer has no material yet.
	/// </summary>
	public void moveGuiZaoNiSuCai (ChangeType changetype)
	{
		if (curEditSubTex != null && curEditGObj != null) {
			GameObject editModelObj = curEditGObj.transform.GetChild (0).gameObject;
			GameObject curSubObj = editModelObj.GetSubGameObjectBySubName (curEditSubTex.subName);
			if (curSubObj.GetComponent<MeshRenderer> ().materials.Length > curEditSubTex.myLayer) {
				float moveX = curSubObj.GetComponent<MeshRenderer> ().materials [curEditSubTex.myLayer].mainTextureOffset.x;
				float moveY = curSubObj.GetComponent<MeshRenderer> ().materials [curEditSubTex.myLayer].mainTextureOffset.y;
				if (changetype.paramsAry.changeType == "up") {
					moveY -= 0.02f;
				} else if (changetype.paramsAry.changeType == "down") {
					moveY += 0.02f;
				} else if (changetype.paramsAry.changeType == "left") {
					moveX += 0.02f;
				} else if (changetype.paramsAry.changeType == "right") {
					moveX -= 0.02f;
				}
				curSubObj.GetComponent<MeshRenderer> ().materials [curEditSubTex.myLayer].mainTextureOffset = new Vector2 (moveX, moveY);
				curEditSubTex.TexOffsetX = moveX;
				curEditSubTex.TexOffsetY = moveY;
			}
		}
	}

	/// <summary>
	/// The message is stored as the layer's ChangeColorGUID. The recoloured image URL is looked up
	/// from it and downloaded, and the change-image callback applies it to the selected layer's
	/// material.
	/// </summary>
	public void textureEditEnd (string strMessage)
	{
		if (curEditSubTex != null && curEditGObj != null) {
			curEditSubTex.ChangeColorGUID = strMessage;
			TextureChangeColorData sTCD = CSencesController.Instance.fnGetTextureChangeColorData (curEditSubTex.ChangeColorGUID);
			curEditSubTex.GuiZaoNiTuAnImageURL = sTCD.TextureChangedUrl;
			GameObject editModelObj = curEditGObj.transform.GetChild (0).gameObject;
			GameObject curSubObj = editModelObj.GetSubGameObjectBySubName (curEditSubTex.subName);
			Products curPro = CSencesController.Instance.fnGetProducts (curEditSubTex.productID, null);
			DownloadManage.downloadManage.DownloadGuiZaoNiSuCai (curPro, curEditSubTex.GuiZaoNiTuAnImageURL, myDownloadGuiZaoNiSuCaiChangeImageCallBack, curSubObj, curEditSubTex, true);
		}
	}
	
	public void textureEditClose ()
	{
	}

	/// <summary>
	/// Takes the new size from the message's length and width, truncated to integers, and stores it
	/// as "W_H_0". Tiling is the original size divided by the new size. Example: originalSize
	/// "1000_1000_0" with 500 by 250 gives tiling (2, 4). An originalSize with fewer than two
	/// parts, such as "", leaves the tiling and material untouched.
	/// </summary>
	public void changeGuiZaoNiSuCaiSize (ChangeType changetype)
	{
		if (curEditSubTex != null && curEditGObj != null) {
			int curChangeWidth = (int)changetype.paramsAry.length;
			int curChangeHeight = (int)changetype.paramsAry.width;
			curEditSubTex.realSize = curChangeWidth.ToString () + "_" + curChangeHeight.ToString () + "_0";

			string[] oldSize = curEditSubTex.originalSize.Split (new char[]{ '_' });
			
			
			if (oldSize.Length >= 2) {
				float tiningX = (float)(float.Parse (oldSize [0]) / curChangeWidth);
				float tiningY = (float)(float.Parse (oldSize [1]) / curChangeHeight);
				curEditSubTex.TexTilingX = tiningX;
				curEditSubTex.TexTilingY = tiningY;
				
				// 刷新 当前的 编辑对象
				if (curEditGObj.transform.childCount > 0) {
					GameObject gzObj = curEditGObj.transform.GetChild (0).gameObject;
					if (gzObj != null) {
						GameObject gzSubObj = gzObj.GetSubGameObjectBySubName (curEditSubTex.subName);
						if (gzSubObj != null) {
							gzSubObj.GetComponent<MeshRenderer> ().materials [curEditSubTex.myLayer].mainTextureScale = new Vector2 ((float)curEditSubTex.TexTilingX, (float)curEditSubTex.TexTilingY);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// In ShangPin mode, a message equal to the edited product's GUID selects the whole product and
	/// sends its IDs. Otherwise the first live non-_xnt record whose GUID equals the message is
	/// selected. categoryID 22260, 22270 or 22280 picks the handler. A matching record with another
	/// categoryID stops the search without selecting anything.
	/// </summary>
	public void editChoiceProduct (string strMessage)
	{
		bool executed = true;
		if (isEditGuiZaoNiShangPin) {
			if (strMessage == curEditGObj.name.Split (new char[]{ '_' })[0]) {
				executed = false;
				RoomProductDto curRoomProDto = ShareMethods.GetProductDataByGUID (curEditGObj.name.Split (new char[]{ '_' })[0]);
				ChangeType newTypeC = new ChangeType ();
				newTypeC.methodType = "";
				newTypeC.paramsAry.productID = curRoomProDto.productID;
				// int.Parse throws on empty or non-numeric IDs, so these DTO fields must hold
				// numbers.
				newTypeC.paramsAry.PriceID = int.Parse (curRoomProDto.productPriceID);
				newTypeC.paramsAry.isCanEdit = false;
				newTypeC.paramsAry.MakeupID = int.Parse (curRoomProDto.MakeupID);
				newTypeC.paramsAry.ModelID = int.Parse (curRoomProDto.ModelID);
				string strMessageC = JsonConvert.SerializeObject (newTypeC);
				CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D (strMessageC);
			}
		}
		if (executed) {
			foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
				if (_curSub != null &&
					_curSub.DeleteStatus != 1 &&
					!_curSub.subName.ToLower ().Contains ("_xnt") &&
					strMessage == _curSub.gUID) {
					if (_curSub.categoryID == 22260) {
						editChoiceGuiZaoNiShangPin (_curSub);
					} else if (_curSub.categoryID == 22270) {
						editChoiceGuiZaoNiSuCai (_curSub);
					} else if (_curSub.categoryID == 22280) {
						editChoiceGuiZaoNiCaiZhi (_curSub);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Selects the record and sends its product, price, make-up and model IDs to the page as JSON,
	/// with editing marked as not allowed.
	/// </summary>
	private void editChoiceGuiZaoNiShangPin (RoomProductSubTexture subTex)
	{
		curEditSubTex = subTex;
		
		ChangeType newTypeC = new ChangeType ();
		newTypeC.methodType = "";
		newTypeC.paramsAry.productID = subTex.productID;
		newTypeC.paramsAry.PriceID = int.Parse (subTex.productPriceID);
		newTypeC.paramsAry.isCanEdit = false;
		newTypeC.paramsAry.MakeupID = int.Parse (subTex.MakeupID);
		newTypeC.paramsAry.ModelID = int.Parse (subTex.ModelID);
		string strMessage = JsonConvert.SerializeObject (newTypeC);
		CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D (strMessage);
	}

	/// <summary>
	/// Selects the record and sends its size and placement data as JSON. realSize "W_H_0" becomes
	/// length W and width H, so it must have at least two parts. The solution, room and owning
	/// product GUIDs are sent so the page can target this layer.
	/// </summary>
	private void editChoiceGuiZaoNiSuCai (RoomProductSubTexture subTex)
	{
		curEditSubTex = subTex;
		
		ChangeType newTypeC = new ChangeType ();
		newTypeC.methodType = "";
		string[] sizes = subTex.realSize.Split (new char[]{ '_' });
		newTypeC.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (sizes [0]);
		newTypeC.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (sizes [1]);
		newTypeC.paramsAry.height = 0;
		newTypeC.paramsAry.productID = subTex.productID;
		newTypeC.paramsAry.PriceID = int.Parse (subTex.productPriceID);
		newTypeC.paramsAry.MakeupID = int.Parse (subTex.MakeupID);
		newTypeC.paramsAry.ModelID = int.Parse (subTex.ModelID);
		newTypeC.paramsAry.GuiZaoNiTuAnImageURL = subTex.GuiZaoNiTuAnImageURL;
		newTypeC.paramsAry.SolutionGUID = ShareMethods.currentProgramData.gUID;
		newTypeC.paramsAry.RoomGUID = ShareMethods.currentClickRoomGUID;
		newTypeC.paramsAry.TargetGUID = subTex.roomProductGUID;
		string strMessage = JsonConvert.SerializeObject (newTypeC);
		CSencesController.Instance.fnUserChickEventGuiZaoNiSuCai3D (strMessage);
	}

	/// <summary>
	/// Same message as editChoiceGuiZaoNiShangPin, but sent through the CaiZhi event.
	/// </summary>
	private void editChoiceGuiZaoNiCaiZhi (RoomProductSubTexture subTex)
	{
		curEditSubTex = subTex;
		ChangeType newTypeC = new ChangeType ();
		newTypeC.methodType = "";
		newTypeC.paramsAry.productID = subTex.productID;
		newTypeC.paramsAry.PriceID = int.Parse (subTex.productPriceID);
		newTypeC.paramsAry.isCanEdit = false;
		newTypeC.paramsAry.MakeupID = int.Parse (subTex.MakeupID);
		newTypeC.paramsAry.ModelID = int.Parse (subTex.ModelID);
		string strMessage = JsonConvert.SerializeObject (newTypeC);
		CSencesController.Instance.fnUserChickEventGuiZaoNiCaiZhi3D (strMessage);
	}

	/// <summary>
	/// In ShangPin mode, no selected layer means the whole product's price changes, and a selected
	/// 22270 layer is handled as SuCai. Outside that mode a selected 22260 layer counts as ShangPin
	/// and a 22270 layer as SuCai. Other cases change nothing.
	/// </summary>
	public void changeGuiZaoNiPrice (ChangeType changetype)
	{
		if (isEditGuiZaoNiShangPin) {
			if (curEditSubTex == null) {
				changeGuiZaoNiShangPinPrice (changetype);
			} else if (curEditSubTex != null && curEditSubTex.categoryID == 22270) {
				changeGuiZaoNiSuCaiPrice (changetype);
			}
		} else {
			if (curEditSubTex != null) {
				if (curEditSubTex.categoryID == 22260) {
					changeGuiZaoNiShangPinPrice (changetype);
				} else if (curEditSubTex.categoryID == 22270) {
					changeGuiZaoNiSuCaiPrice (changetype);
				}
			}
		}
	}

	/// <summary>
	/// Acts only when the make-up ID differs from the stored one. An absent ID becomes "". The
	/// layer is then re-downloaded into its sub-object through the plain layer callback.
	/// </summary>
	private void changeGuiZaoNiSuCaiPrice (ChangeType changetype)
	{
		string newMakeupId = changetype.paramsAry.MakeupID != null ? changetype.paramsAry.MakeupID.ToString () : "";
		if (curEditSubTex.MakeupID != newMakeupId) {
			curEditSubTex.MakeupID = newMakeupId;
			curEditSubTex.productPriceID = changetype.paramsAry.PriceID != null ? changetype.paramsAry.PriceID.ToString () : "";
			// 刷新 当前的 编辑对象
			GameObject curSubObj = curEditGObj.transform.GetChild (0).gameObject.GetSubGameObjectBySubName (curEditSubTex.subName);
			Products curPro = CSencesController.Instance.fnGetProducts (curEditSubTex.productID, null);
				if (curSubObj != null) {
					DownloadManage.downloadManage.DownloadGuiZaoNiSuCai (curPro, null, myDownloadGuiZaoNiSuCaiCallBack, curSubObj, curEditSubTex, false);
				}
		}
	}
	/// <summary>
	/// In ShangPin mode the whole product's RoomProductDto takes the new make-up and price, and the
	/// new image is downloaded onto its "Furniture01" sub-object. Otherwise the selected layer is
	/// updated only when its make-up ID changed. Neither path requests a normal map.
	/// </summary>
	private void changeGuiZaoNiShangPinPrice (ChangeType changetype)
	{
		string newMakeupId = changetype.paramsAry.MakeupID != null ? changetype.paramsAry.MakeupID.ToString () : "";
		if (isEditGuiZaoNiShangPin) {
			RoomProductDto curRoomProDto = ShareMethods.GetProductDataByGUID (curEditGObj.name.Split (new char[]{ '_' })[0]);
			Products curPro = CSencesController.Instance.fnGetProducts (curRoomProDto.productID, null);
			curRoomProDto.MakeupID = newMakeupId;
			curRoomProDto.productPriceID = changetype.paramsAry.PriceID != null ? changetype.paramsAry.PriceID.ToString () : "";
			ProductModelTextures curPMT = CSencesController.Instance.fnGetProductModelTextures (curRoomProDto.MakeupID);
			
			GameObject curSubObj = curEditGObj.transform.GetChild (0).gameObject.GetSubGameObjectBySubName ("Furniture01");
			
				if (curSubObj != null) {
					DownloadManage.downloadManage.downloadTestureAsset2 (curPMT.ImageU3DUrl, curPMT.ImageU3DFileResourceSize, curPMT.smallImageU3DUrl, curPMT.smallImageU3DUrlResourceSize, null, 0, DownLoadShangPinPriceTextureCallBacks, curSubObj, curPro, 0);
				}
		} else {
			if (curEditSubTex.MakeupID != newMakeupId) {
				Products curPro = CSencesController.Instance.fnGetProducts (curEditSubTex.productID, null);
				curEditSubTex.MakeupID = newMakeupId;
				curEditSubTex.productPriceID = changetype.paramsAry.PriceID != null ? changetype.paramsAry.PriceID.ToString () : "";
				ProductModelTextures curPMT = CSencesController.Instance.fnGetProductModelTextures (curEditSubTex.MakeupID);
				
				GameObject curSubObj = curEditGObj.transform.GetChild (0).gameObject.GetSubGameObjectBySubName (curEditSubTex.subName);
				if (curSubObj != null) {
						DownloadManage.downloadManage.downloadTestureAsset2 (curPMT.ImageU3DUrl, curPMT.ImageU3DFileResourceSize, curPMT.smallImageU3DUrl, curPMT.smallImageU3DUrlResourceSize, null, 0, DownLoadShangPinPriceTextureCallBacks, curSubObj, curPro, 0);
					}
				}
		}
	}
	
	/// <summary>
	/// Results arriving after the edit view closed are dropped. A texture that does arrive replaces
	/// the first material's main texture.
	/// </summary>
	public void DownLoadShangPinPriceTextureCallBacks (Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
	{
		if (!isEditView) {
			return;
		}
		if (obj != null && texture != null) {
			obj.GetComponent<MeshRenderer> ().materials [0].mainTexture = texture;
		}
	}
	/// <summary>
	/// Marks the selected record deleted, but it stays in roomProSubTexs. A layer-0 delete clears
	/// the first material's texture: Furniture01 turns white and other sub-objects turn grey. For
	/// higher layers the material at that index is removed and every higher live layer on the same
	/// sub-object moves down one. Example: layers 1, 2 and 3 with 2 deleted leave layers 1 and 2.
	/// </summary>
	public void deleteGuiZaoNi ()
	{
			ShareMethods.shareMethods.AddLogStrMessage ("deleteGuiZaoNi 11");
		if (curEditGObj != null && curEditSubTex != null) {
			curEditSubTex.DeleteStatus = 1;
			GameObject editModelObj = curEditGObj.transform.GetChild (0).gameObject;
			GameObject curEditModelObj = editModelObj.GetSubGameObjectBySubName (curEditSubTex.subName);
			
				ShareMethods.shareMethods.AddLogStrMessage ("deleteGuiZaoNi 22");
			if (curEditSubTex.myLayer == 0) {
					ShareMethods.shareMethods.AddLogStrMessage ("deleteGuiZaoNi 33");
				if (curEditModelObj.name.ToLower ().Contains ("furniture01")) {
					curEditModelObj.GetComponent<MeshRenderer> ().materials [0].mainTexture = null;
					curEditModelObj.GetComponent<MeshRenderer> ().materials [0].color = new Color (1, 1, 1, 1);
				} else {
					curEditModelObj.GetComponent<MeshRenderer> ().materials [0].mainTexture = null;
					curEditModelObj.GetComponent<MeshRenderer> ().materials [0].color = defGuiZaoNiColor;
				}
			} else {
				ShareMethods.shareMethods.AddLogStrMessage ("deleteGuiZaoNi 44");
				List<Material> matTempL = new List<Material> (curEditModelObj.GetComponent<MeshRenderer> ().materials);
				// When the material list is too short, nothing is removed but the same array is
				// assigned back.
				if (matTempL.Count > curEditSubTex.myLayer) {
					matTempL.RemoveAt (curEditSubTex.myLayer);
				}
				curEditModelObj.GetComponent<MeshRenderer> ().materials = matTempL.ToArray ();
				
				// 21.9.17  所有层数 减去1

				foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
					if (_curSub != null &&
					    _curSub.DeleteStatus != 1 &&
					    !_curSub.subName.ToLower ().Contains ("_xnt") &&
						_curSub.subName == curEditSubTex.subName &&
					    _curSub.roomProductGUID == curEditSubTex.roomProductGUID &&
					_curSub.myLayer > curEditSubTex.myLayer) {
						_curSub.myLayer--;
					}
				}
			}
		}
			ShareMethods.shareMethods.AddLogStrMessage ("deleteGuiZaoNi 55");
	}

	/// <summary>
	/// Marks the selected layer as filled, points its image URL at the make-up's ImageTextureUrl,
	/// and re-downloads it through the change-image callback. The page is told the fill ended right
	/// away, without waiting for the download.
	/// </summary>
	public void guiZaoNiTuAnFull ()
	{
		if (curEditSubTex != null && curEditGObj != null) {
			curEditSubTex.isPuMan = true;
			GameObject editModelObj = curEditGObj.transform.GetChild (0).gameObject;
			
			ProductModelTextures curPMT = CSencesController.Instance.fnGetProductModelTextures (curEditSubTex.MakeupID);
			curEditSubTex.GuiZaoNiTuAnImageURL = curPMT.ImageTextureUrl;
			
			GameObject curEditModelObj = editModelObj.GetSubGameObjectBySubName (curEditSubTex.subName);
			Products curPro = CSencesController.Instance.fnGetProducts (curEditSubTex.productID, null);
			DownloadManage.downloadManage.DownloadGuiZaoNiSuCai (curPro, curEditSubTex.GuiZaoNiTuAnImageURL, myDownloadGuiZaoNiSuCaiChangeImageCallBack, curEditModelObj, curEditSubTex, false);
			
			CSencesController.Instance.fnGuiZaoNiTuAnFullEnd (curPMT.ImageTextureUrl);
		}
	}

	/// <summary>
	/// Skips records that are no longer in roomProSubTexs. It needs the record's image URL cached
	/// in textureAssetDic and a material at the record's layer. Filled layers clamp the texture,
	/// others repeat it, and the record's offset and tiling are applied last.
	/// </summary>
	private void myDownloadGuiZaoNiSuCaiChangeImageCallBack (Products proDto, GameObject obj, RoomProductSubTexture subTex)
	{
		if (subTex != null) {
			if (!ShareMethods.currentProgramData.roomProSubTexs.Contains (subTex)) {
				ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiChangeImageCallBack return");
				return;
			}
			if (obj != null && subTex.GuiZaoNiTuAnImageURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey (subTex.GuiZaoNiTuAnImageURL)) {
				ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiChangeImageCallBack 11");
				Texture2D curNewTex = ShareMethods.shareMethods.textureAssetDic [subTex.GuiZaoNiTuAnImageURL];
				if (obj.GetComponent<MeshRenderer> ().materials.Length > subTex.myLayer) {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("myDownloadGuiZaoNiSuCaiChangeImageCallBack+" + obj.name);
					
					Material curMat = obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer];
					if (curNewTex != null) {
						if (!subTex.isPuMan) {
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("myDownloadGuiZaoNiSuCaiChangeImageCallBack+subTex.isPuMan1");
							curNewTex.wrapMode = TextureWrapMode.Repeat;
							curMat.mainTexture = curNewTex;
							curMat.mainTexture.wrapMode = TextureWrapMode.Repeat;
						} else {
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("myDownloadGuiZaoNiSuCaiChangeImageCallBack+subTex.isPuMan2");
							curNewTex.wrapMode = TextureWrapMode.Clamp;
							curMat.mainTexture = curNewTex;
							curMat.mainTexture.wrapMode = TextureWrapMode.Clamp;
						}
					}
					curMat.mainTextureOffset = new Vector2 ((float)subTex.TexOffsetX, (float)subTex.TexOffsetY);
					curMat.mainTextureScale = new Vector2 ((float)subTex.TexTilingX, (float)subTex.TexTilingY);
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiChangeImageCallBack 222");
	}

	//创建改造内部 贴图
	public string CreateGuiZaoNiSuCai (Products proDto, GameObject curHitObj, Vector3 curHitPoint)
	{
		// Adds a new upper layer to the hit sub-object. It is rejected through
		// fnDragProDontAdd(true) and null when nothing is hit or the product is not
		// defaultGuiZaoNiSuCai. Outside ShangPin mode it is also rejected when the hit name
		// contains furniture01. The owning product object is the hit object's grandparent. The
		// returned GUID is the loading-box key, returned whether or not a download starts.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai");
		if (isEditGuiZaoNiShangPin) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin1");
			if (curHitObj == null || proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/fnDragProDontAdd 1 True");
				CSencesController.Instance.fnDragProDontAdd (true);
				return null;
			} else {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/fnDragProDontAdd 2 false");
				CSencesController.Instance.fnDragProDontAdd (false);
			}
		} else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin2 ");
			if (curHitObj == null || proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai || curHitObj.name.ToLower ().Contains ("furniture01")) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/fnDragProDontAdd 3 True");
				CSencesController.Instance.fnDragProDontAdd (true);
				return null;
			} else {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/fnDragProDontAdd 4 false");
				CSencesController.Instance.fnDragProDontAdd (false);
			}
		}
		GameObject curGuiZaoNiObj = curHitObj.transform.parent.parent.gameObject;
		FurnitureInfo3D curFur3DInfo = curGuiZaoNiObj.GetComponentInChildren<FurnitureInfo3D> ();
		// The new layer goes on top. Example: two live non-zero layers already on that sub-object
		// give 1 + 2 = 3.
		int curHitSubCnt = 1;
		foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
			if (_curSub != null &&
				_curSub.DeleteStatus != 1 &&
			    !_curSub.subName.ToLower ().Contains ("_xnt") &&
				curGuiZaoNiObj.name.Contains (_curSub.roomProductGUID) &&
				curHitObj.name == _curSub.subName &&
				_curSub.myLayer != 0) {
				curHitSubCnt++;
			}
		}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai2 ");
		RoomProductSubTexture curRPST = new RoomProductSubTexture ();
		curRPST.gUID = Guid.NewGuid ().ToString ();
		curRPST.DeleteStatus = 0;
		curRPST.subName = curHitObj.name;
		curRPST.roomProductGUID = curGuiZaoNiObj.name.Split (new char[]{ '_' })[0];
		curRPST.roomGUID = ShareMethods.currentClickRoomGUID;
		curRPST.myLayer = curHitSubCnt;
		curRPST.productID = proDto.ID;
		curRPST.categoryID = proDto.CategoryID;
		curRPST.productPriceID = proDto.DefaultPriceID != null ? proDto.DefaultPriceID.ToString() : "";
		curRPST.price = proDto.DefaultFinallyPrice;
		curRPST.originalSize = "";
		curRPST.ModelID = "0";
		curRPST.MakeupID = "0";
		curRPST.TexTilingX = 1;
		curRPST.TexTilingY = 1;
		curRPST.TexOffsetX = 0;
		curRPST.TexOffsetY = 0;

		bool isCanChangeTileXY = true;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai3 ");
		if (isEditGuiZaoNiShangPin) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin");
			RoomProductDto curRoomProDto = ShareMethods.GetProductDataByGUID (curEditGObj.name.Split (new char[]{ '_' })[0]);
			// In ShangPin mode, meshes with more than 4 vertices use the 1000 default size.
			// Simpler meshes take the product's realSize parts 0 and 2 and cannot re-tile by image
			// aspect, so realSize needs at least three parts there.
			if (curHitObj.GetComponent<MeshFilter> ().mesh.vertices.Length > 4) {
				int realWidth = 0;
				int realHeight = 0;
				string[] realSize = curRoomProDto.realSize.Split (new char[]{ '_' });
				Int32.TryParse (realSize [0], out realWidth);
				Int32.TryParse (realSize [2], out realHeight);
				curRPST.realSize = "1000_1000_0";
				curRPST.originalSize = "1000_1000_0";
			} else {
				isCanChangeTileXY = false;
				int realWidth = 0;
				int realHeight = 0;
				string[] realSize = curRoomProDto.realSize.Split (new char[]{ '_' });
				Int32.TryParse (realSize [0], out realWidth);
				Int32.TryParse (realSize [2], out realHeight);
				curRPST.realSize = realWidth.ToString () + "_" + realHeight.ToString () + "_0";
				curRPST.originalSize = realWidth.ToString () + "_" + realHeight.ToString () + "_0";
			}
		} else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin");
			curRPST.realSize = "1000_1000_0";
			curRPST.originalSize = "1000_1000_0";
		}
		// realSize and originalSize are equal at this point, so both tilings start at 1.
		float tileX = (float)(float.Parse (curRPST.originalSize.Split (new char[]{ '_' })[0]) / float.Parse (curRPST.realSize.Split (new char[]{ '_' })[0]));
		float tileY = (float)(float.Parse (curRPST.originalSize.Split (new char[]{ '_' })[1]) / float.Parse (curRPST.realSize.Split (new char[]{ '_' })[1]));
		curRPST.TexTilingX = tileX;
		curRPST.TexTilingY = tileY;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai4 ");
		curRPST.isPuMan = false;
		
		ProductModelTextures curPMT = null;
		if (proDto.ModelList.Count > 0) {
			ProductModels curPM = proDto.ModelList [0];
			// A make-up is picked only for a first model with no positive Length, Weight or
			// Height. It is the first whose lowercase ImageTextureUrl contains "ping".
			if (curPM.Length <= 0 && curPM.Weight <= 0 && curPM.Height <= 0) {
				foreach (ProductModelTextures _curPMT in curPM.ModelMakeUPList) {
					if (_curPMT.ImageTextureUrl.ToLower().Contains("ping")) {
						curPMT = _curPMT;
						if (curPM.ID != null) {
							curRPST.ModelID = curPM.ID.ToString ();
						}
						if (curPMT.ID != null) {
							curRPST.MakeupID = curPMT.ID.ToString ();
						}
						curRPST.GuiZaoNiTuAnImageURL = _curPMT.WrapperUrl;
						// The longer image side scales its axis up from 1000. Example: Width 2000
						// and Height 1000 give ratio 2, size "2000_1000_0" and tiling (0.5, 1).
						if (isCanChangeTileXY) {
							float curW = 1000;
							float curH = 1000;
							if (curPMT.Width > curPMT.Height) {
								double sX = curPMT.Width / curPMT.Height;
								curW = curW * (float)sX;
							} else {
								double eX = curPMT.Height / curPMT.Width;
								curH = curH * (float)eX;
							}
							curRPST.realSize = curW.ToString () + "_" + curH.ToString () + "_0";
							tileX = 1000 / curW;
							tileY = 1000 / curH;
							curRPST.TexTilingX = tileX;
							curRPST.TexTilingY = tileY;
						}
						break;
					}
				}
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai5 ");
		//添加  load
		GameObject newLoadingObj = UnityEngine.Object.Instantiate (CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, curHitPoint, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation) as GameObject;
		
		// The loading box is flattened to 1% depth and parented under the hit sub-object, so it
		// moves with the product.
		newLoadingObj.transform.localScale = new Vector3 (1f, 1f, 0.01f);
		newLoadingObj.transform.localEulerAngles = new Vector3 (0, 0, 0);
		newLoadingObj.transform.parent = curHitObj.transform;
		if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey (curRPST.gUID)) {
			DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add (curRPST.gUID, newLoadingObj);
		}

		// The record is stored and downloaded only when a make-up was found. Otherwise only the
		// loading box remains, keyed by the returned GUID.
		if (curPMT != null) {
			ShareMethods.currentProgramData.roomProSubTexs.Add (curRPST);
			DownloadManage.downloadManage.DownloadGuiZaoNiSuCai (proDto, null, myDownloadGuiZaoNiSuCaiCallBack, curHitObj, curRPST, false);
		}


		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateGuiZaoNiSuCai end ");
		return curRPST.gUID;
	}

	/// <summary>
	/// Removes the record's loading box first, even when the other arguments are null. It then
	/// returns if anything is null or the record is no longer stored. If the layer has no material
	/// yet, exactly one cutout material is appended. Cached images from "ping" make-ups go to the
	/// layer with the record's wrap mode, offset and tiling. Outside ShangPin mode the matching
	/// make-up's normal map goes to _BumpMap. The product is then marked DownloadComplete.
	/// </summary>
	public void myDownloadGuiZaoNiSuCaiCallBack (Products proDto, GameObject obj, RoomProductSubTexture subTex)
	{
		ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack 111 ");
		if (subTex != null) {
			DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy (subTex.gUID);
		}
		if (obj == null || subTex == null || proDto == null) {
			return;
		}

		if (!ShareMethods.currentProgramData.roomProSubTexs.Contains (subTex)) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack 222 ");
		// Only one material is added, so a layer more than one past the current count still has no
		// material and is skipped by the length checks below.
		if (obj.GetComponent<MeshRenderer> ().materials.Length <= subTex.myLayer) {
			List<Material> curAddMats = new List<Material> (obj.GetComponent<MeshRenderer> ().materials);
			if (isEditGuiZaoNiShangPin) {
				Material curLaySubMat = new Material (Shader.Find ("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));
				curAddMats.Add (curLaySubMat);	
			} else {
				Material curLaySubMat = new Material (Shader.Find ("Legacy Shaders/Transparent/Cutout/Bumped Diffuse"));
				curAddMats.Add (curLaySubMat);	
			}
			obj.GetComponent<MeshRenderer> ().materials = curAddMats.ToArray ();
		}
		ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack 333 ");
		foreach (ProductModels _curPM in proDto.ModelList) {
			if (_curPM.ID == subTex.ModelID) {
				foreach (ProductModelTextures _curPMT in _curPM.ModelMakeUPList) {
					if (_curPMT.ImageTextureUrl.ToLower().Contains("ping")) {
						if (obj.GetComponent<MeshRenderer> ().materials.Length > subTex.myLayer) {
							if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (subTex.GuiZaoNiTuAnImageURL)) {
								ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack high "); 
								if (subTex.isPuMan) {
									Texture2D curNewTex = ShareMethods.shareMethods.textureAssetDic [subTex.GuiZaoNiTuAnImageURL];
									curNewTex.wrapMode = TextureWrapMode.Clamp;
									obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].mainTexture = curNewTex;
									obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].mainTexture.wrapMode = TextureWrapMode.Clamp;
								} else {
									Texture2D curNewTex = ShareMethods.shareMethods.textureAssetDic [subTex.GuiZaoNiTuAnImageURL];
									curNewTex.wrapMode = TextureWrapMode.Repeat;
									obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].mainTexture = curNewTex;
									obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].mainTexture.wrapMode = TextureWrapMode.Repeat;
								}
							}
							ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack Offset Scale");
							
							obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].mainTextureOffset = new Vector2 ((float)subTex.TexOffsetX, (float)subTex.TexOffsetY);
							obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].mainTextureScale = new Vector2 ((float)subTex.TexTilingX, (float)subTex.TexTilingY);
						}
					}
					if (_curPMT.ID == subTex.MakeupID) {
						if (_curPMT.NormalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey (_curPMT.NormalU3DUrl) && !isEditGuiZaoNiShangPin && obj.GetComponent<MeshRenderer> ().materials.Length > subTex.myLayer) {
							ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack NormalU3DUrl");
							Texture2D curNT = ShareMethods.shareMethods.textureAssetDic [_curPMT.NormalU3DUrl];
							obj.GetComponent<MeshRenderer> ().materials [subTex.myLayer].SetTexture ("_BumpMap", curNT);
						}
					}
				}
			}
		}
	
		ShareMethods.shareMethods.AddLogStrMessage ("myDownloadGuiZaoNiSuCaiCallBack 444 ");
		
		if (proDto != null) {
			CSencesController.Instance.fnSetModelLoadStatus (proDto.ID, SourcesLoadStatus.DownloadComplete);
		}	
	}

	/// <summary>
	/// Builds a layer-0 record for the Furniture01 sub-object of a room product, taking its size as
	/// "W_H" from the first make-up of a model with no positive dimensions.
	/// </summary>
	public void CreateGuiZaoNiShangPinSubTex (Products proDto, RoomProductDto roomPro)
	{
		RoomProductSubTexture curRPST = new RoomProductSubTexture ();
		curRPST.gUID = Guid.NewGuid ().ToString ();
		curRPST.DeleteStatus = 0;
		curRPST.subName = "Furniture01";
		curRPST.roomProductGUID = roomPro.gUID;
		curRPST.myLayer = 0;
		curRPST.productID = proDto.ID;
		curRPST.categoryID = proDto.CategoryID;
		curRPST.productPriceID = proDto.DefaultPriceID != null ? proDto.DefaultPriceID.ToString() : "";
		curRPST.price = proDto.DefaultFinallyPrice;
		curRPST.originalSize = "";
		curRPST.ModelID = "0";
		curRPST.MakeupID = "0";
		curRPST.TexTilingX = 1;
		curRPST.TexTilingY = 1;
		curRPST.TexOffsetX = 0;
		curRPST.TexOffsetY = 0;
		ProductModelTextures curPMT = null;
		if (proDto.ModelList.Count > 0) {
			ProductModels curPM = proDto.ModelList [0];
			if (curPM.Length <= 0 && curPM.Weight <= 0 && curPM.Height <= 0 && curPM.ModelMakeUPList [0].ID != null) {
				curPMT = curPM.ModelMakeUPList [0];
				curRPST.realSize = curPMT.Width.ToString () + "_" + curPMT.Height.ToString ();
				curRPST.originalSize = curPMT.Width.ToString () + "_" + curPMT.Height.ToString ();
				if (curPM.ID != null) {
					curRPST.ModelID = curPM.ID.ToString ();
				}
				if (curPMT.ID != null) {
					curRPST.MakeupID = curPMT.ID.ToString ();
				}
			}
		}
	}

	/// <summary>
	/// 为 改造内部商品 创建 材料
	/// </summary>
	public string CreateGuiZaoNiShangPinAndCaiZhi (Products proDto, GameObject curHitObj, Vector3 curHitPoint)
	{
		// Always rejected in ShangPin mode. Otherwise it accepts defaultGuiZaoNiChanPin,
		// defaultGuiZaoNiCaiZhi and default3DWallParentID products on a hit sub-object. The
		// sub-object's existing layer-0 record is reused and overwritten, or a new one is created,
		// so each sub-object keeps one base record. A reused deleted record comes back because
		// DeleteStatus is reset to 0. The returned key names the loading box.
		if (isEditGuiZaoNiShangPin) {
			CSencesController.Instance.fnDragProDontAdd (true);
			return null;
		} else {
			if (curHitObj == null || (proDto.proSort != ProduceSortList.defaultGuiZaoNiChanPin && proDto.proSort != ProduceSortList.defaultGuiZaoNiCaiZhi && proDto.proSort != ProduceSortList.default3DWallParentID)) {
				CSencesController.Instance.fnDragProDontAdd (true);
				return null;
			}
			CSencesController.Instance.fnDragProDontAdd (false);
		}
		
		GameObject curGuiZaoNiObj = curHitObj.transform.parent.parent.gameObject;
		FurnitureInfo3D curFur3DInfo = curGuiZaoNiObj.GetComponentInChildren<FurnitureInfo3D> ();
		
		RoomProductSubTexture sameRoomProSub = null;
		foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
			// No DeleteStatus check here, so a deleted layer-0 record is found and revived rather
			// than duplicated.
			if (curGuiZaoNiObj.name.Contains (_curSub.roomProductGUID) && _curSub.subName == curHitObj.name && _curSub.myLayer == 0 && !_curSub.subName.ToLower ().Contains ("_xnt")) {
				sameRoomProSub = _curSub;
				break;
			}
		}
		bool isAddSubTex = false;
		if (sameRoomProSub == null) {
			isAddSubTex = true;
			sameRoomProSub = new RoomProductSubTexture ();
			sameRoomProSub.gUID = System.Guid.NewGuid ().ToString ();
		}
		sameRoomProSub.DeleteStatus = 0;
		sameRoomProSub.subName = curHitObj.name;
		sameRoomProSub.roomProductGUID = curGuiZaoNiObj.name.Split (new char[]{ '_' })[0];
		sameRoomProSub.roomGUID = ShareMethods.currentClickRoomGUID;
		sameRoomProSub.myLayer = 0;
		sameRoomProSub.productID = proDto.ID;
		sameRoomProSub.categoryID = proDto.CategoryID;
		sameRoomProSub.productPriceID = proDto.DefaultPriceID != null ? proDto.DefaultPriceID.ToString() : "";
		sameRoomProSub.price = proDto.DefaultFinallyPrice;
		sameRoomProSub.originalSize = "";
		sameRoomProSub.ModelID = "0";
		sameRoomProSub.MakeupID = "0";
		sameRoomProSub.TexTilingX = 1;
		sameRoomProSub.TexTilingY = 1;
		sameRoomProSub.TexOffsetX = 0;
		sameRoomProSub.TexOffsetY = 0;
		
		ProductModelTextures curPMT = null;
		if (proDto.ModelList.Count > 0) {
			ProductModels curPM = proDto.ModelList [0];
			if (curPM.Length <= 0 && curPM.Weight <= 0 && curPM.Height <= 0 && curPM.ModelMakeUPList [0].ID != null) {
				curPMT = curPM.ModelMakeUPList [0];
				sameRoomProSub.realSize = curPMT.Width.ToString () + "_" + curPMT.Height.ToString ();
				sameRoomProSub.originalSize = curPMT.Width.ToString () + "_" + curPMT.Height.ToString ();
				if (curPM.ID != null) {
					sameRoomProSub.ModelID = curPM.ID.ToString ();
				}
				if (curPMT.ID != null) {
					sameRoomProSub.MakeupID = curPMT.ID.ToString ();
				}
			}
		}
		
		//添加 loading
		string loadingObjKey = sameRoomProSub.roomProductGUID + "_" + sameRoomProSub.subName;
		// Only one loading box exists per product and sub-object pair; repeated drops while it
		// loads reuse the key.
		if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey (loadingObjKey)) {
			GameObject newLoadingObj = UnityEngine.Object.Instantiate (CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, curHitPoint, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation) as GameObject;
			newLoadingObj.transform.localScale = new Vector3 (1f, 1f, 0.01f);
			newLoadingObj.transform.localEulerAngles = new Vector3 (0, 0, 0);
			newLoadingObj.transform.parent = curHitObj.transform;
			DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add (loadingObjKey, newLoadingObj);
		}
		if (isAddSubTex) {
			ShareMethods.currentProgramData.roomProSubTexs.Add (sameRoomProSub);
		}
		if (curPMT != null) {
			DownloadManage.downloadManage.downloadTestureAsset2 (curPMT.ImageU3DUrl, curPMT.ImageU3DFileResourceSize, curPMT.smallImageU3DUrl, curPMT.smallImageU3DUrlResourceSize, curPMT.NormalU3DUrl, curPMT.NormalU3DFileSizeByte, this.DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks, curHitObj, proDto, 0);
		}
		return loadingObjKey;
	}
	
	// 9.12  新的 改造内部 小贴图 =====================================
	public void DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks (Texture2D texture, GameObject obj, Products productParms, string downloadURL)
	{
		// Removes the loading box keyed by the grandparent name's part before the first underscore
		// plus the sub-object name, the same key CreateGuiZaoNiShangPinAndCaiZhi uses. The rest
		// runs only when a texture arrived. A live record with the product's ID and the
		// sub-object's name must exist before anything is applied. The material property is the
		// renderer's first material.
		if (obj != null) {
			string curGuiZaoNiGUID = obj.transform.parent.parent.name.Split (new char[]{ '_' })[0];
			DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy (curGuiZaoNiGUID + "_" + obj.name);
		}
		if (texture != null) {
				if (productParms != null) {
					CSencesController.Instance.fnSetModelLoadStatus (productParms.ID, SourcesLoadStatus.DownloadComplete);
				}

			if (obj != null) {
				if (obj.name == "FurnitureDefault") {
					// FurnitureDefault 在3D 模型加载过程，没有 贴图可贴，所以先贴白色，等 模型加载完后再替换 真正的 贴图
					obj = obj.transform.parent.gameObject.GetSubGameObjectBySubName ("Furniture01");
				}
				bool isCanSetTexture = false;
				foreach (RoomProductSubTexture _curSub in ShareMethods.currentProgramData.roomProSubTexs) {
					if (_curSub != null && _curSub.productID == productParms.ID && !_curSub.subName.ToLower ().Contains ("_xnt") && obj.name == _curSub.subName && _curSub.DeleteStatus == 0) {
						isCanSetTexture = true;
					}
				}
				if (isCanSetTexture) {
					if (productParms != null) {
						if (productParms.proSort == ProduceSortList.defaultGuiZaoNiChanPin || productParms.proSort == ProduceSortList.defaultGuiZaoNiCaiZhi) {
							// Reads the first make-up's cached image rather than the downloaded
							// texture argument.
							ProductModelTextures curPMT = productParms.ModelList [0].ModelMakeUPList [0];
							// 商品 材质 和 材料 材质 更换 算 一种  排除 出去
							bool curHaveNewTex = false;
							if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (curPMT.ImageU3DUrl)) {
								Texture2D curNewTex = ShareMethods.shareMethods.textureAssetDic [curPMT.ImageU3DUrl];
								obj.GetComponent<MeshRenderer> ().material.mainTexture = curNewTex;
								curHaveNewTex = true;
							}
							RoomProductDto curRPD = ShareMethods.GetProductDataByGUID (obj.transform.parent.gameObject.transform.parent.gameObject.name);
							if (curRPD != null && curRPD.guiZaoNiSuCaiColor != null) {
								string[] gzColor = curRPD.guiZaoNiSuCaiColor.Split (new char[]{ '_' });
								// Colour parts are 0 to 255 separated by underscores. Example:
								// "255_128_0" gives about (1, 0.5, 0). The white reset below
								// overwrites this whenever a cached texture was applied.
								obj.GetComponent<MeshRenderer> ().material.color = new Color (float.Parse (gzColor [0]) / 255f, float.Parse (gzColor [1]) / 255f, float.Parse (gzColor [2]) / 255f);
							}
							if (curPMT.NormalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey (curPMT.NormalU3DUrl)) {
								Texture2D curNT = ShareMethods.shareMethods.textureAssetDic [curPMT.NormalU3DUrl];
								if (obj.GetComponent<MeshRenderer> ().material.HasProperty ("_BumpMap")) {
									obj.GetComponent<MeshRenderer> ().material.SetTexture ("_BumpMap", curNT);
								}
							}
							if (curRPD.realSize != null && curRPD.originalSize != null) {
								string[] realSize = curRPD.realSize.Split (new char[]{ '_' });
								string[] originalSize = curRPD.originalSize.Split (new char[]{ '_' });
								// Tiling is real size over original size, using the X and Z parts,
								// so both strings need three parts. Example: "2000_100_600" over
								// "1000_100_300" gives scale (2, 2).
								float tileX = float.Parse (realSize [0]) / float.Parse (originalSize [0]);
								float tileY = float.Parse (realSize [1]) / float.Parse (originalSize [1]);
								float tileZ = float.Parse (realSize [2]) / float.Parse (originalSize [2]);
								// 改造 材料 的 显示 方式 有 贴图类型 控制
								if (productParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai) {
									int curGuiZaoNiSuCaiDisplayType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType (curRPD.productID);
									if (curGuiZaoNiSuCaiDisplayType == 0) {
										obj.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (tileX, tileZ);
									} else if (curGuiZaoNiSuCaiDisplayType == 1) {
										obj.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (1, 1);
									}
								} else {
									obj.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (tileX, tileZ);
								}
							}
							// Only opaque colours go back to white, and only after a new texture
							// was applied; a transparent colour is kept.
							if ((obj.GetComponent<MeshRenderer> ().material.HasProperty ("_Color") && obj.GetComponent<MeshRenderer> ().material.color.a >= 1) && curHaveNewTex) {
								obj.GetComponent<MeshRenderer> ().material.color = new Color (1, 1, 1, 1);
							}
						}
					} else {
						// 普通颜色
						obj.GetComponent<MeshRenderer> ().material.mainTexture = texture;
						if (obj.GetComponent<MeshRenderer> ().material.HasProperty ("_Color") && obj.GetComponent<MeshRenderer> ().material.color.a >= 1) {
							obj.GetComponent<MeshRenderer> ().material.color = new Color (1, 1, 1, 1);
						}
					}
				}
			}
		}
	}
}
