/*
 * Manages furniture groups in a layout that is shown both as a 2D plan and as a 3D scene. Group
 * records (HouseGroupProduct) live in ShareMethods.currentProgramData.groupProductList next to the
 * product records. Nesting is encoded by Level, ParentGUID and a key string that lists ancestor
 * GUIDs, and deleting sets DeleteStatus to 1 rather than removing the record. Each group also has
 * a 2D node under houseAnchor and a 3D node under furniturePanel; both are named by the group GUID
 * and tracked in ShareMethods' allGroupParentNodesIn2D and allGroupParentNodesIn3D lists.
 * Selection is shared through currentGroupObjs and currentGroupObjs3D: openOrCloseAddGroup starts
 * a pick, confirmCreateGroup turns it into a group through addGroup, and splitGroup, delGroup,
 * rotateGroup, mirrorGroup and the copy coroutines change existing groups and can record undo
 * entries. The create and setGroupLevel methods rebuild the 2D and 3D node trees from the records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class holds no group data of its own. Every method reads and writes the shared program data
/// and selection lists on ShareMethods, so results depend on that global state being loaded before
/// any call.
/// </summary>
public class GroupController : MonoBehaviour
{
	/// <summary>
	/// Static handle assigned in Awake. Several methods call back through Instance rather than
	/// this. If more than one GroupController wakes, Instance points at the last one to run Awake,
	/// and those calls act on it.
	/// </summary>
	public static GroupController Instance;

	/// <summary>
	/// Unity runs Awake before any Start, so Instance can be used from other components' Start
	/// methods.
	/// </summary>
	private void Awake() => GroupController.Instance = this;

	/// <summary>
	/// A value of "0" turns group-adding mode on by setting isAddProductGroup to true. Any other
	/// string, including null, turns it off. Both paths drop the current multi-selection: the 3D
	/// highlight is cleared, each selected 2D texture is reset to white, currentGroupInRoomGUID is
	/// emptied and the 2D selection list is cleared.
	/// </summary>
	public void openOrCloseAddGroup(string value)
	{
		ShareMethods.shareMethods.AddLogStrMessage("fnOpenOrCloseAddGroup value = " + value, false);
		// The on path also drops any single selection, so the group pick starts from nothing. In
		// 3D the tap choice and size display are ended and the chosen 3D product is forgotten. In
		// both modes the product highlighted through DrawLineTo2D is whitened and released, and
		// the group delete button is hidden.
		if (value == "0")
		{
			if (ShareMethods.is3D)
			{
				DrawWallSizeInfo.current.OnTapChooseEnd();
				CHouse3D.cHouse3D.currentChooseProduct = null;
			}
			// clearHighlight enumerates currentGroupObjs3D without a null check, so the list has
			// to exist before the call below. Both branches create it on demand for this reason.
			if (ShareMethods.shareMethods.currentGroupObjs3D == null)
			{
				ShareMethods.shareMethods.currentGroupObjs3D = new List<GameObject>();
			}
			// clearHighlight runs while currentGroupObjs still holds the old selection. Its
			// sibling pass only unhighlights 3D objects whose 2D counterparts are still in that
			// list, so moving the Clear call above this line would change what gets unhighlighted.
			this.clearHighlight();
			ShareMethods.shareMethods.isAddProductGroup = true;
			ShareMethods.shareMethods.currentGroupInRoomGUID = "";
			for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
			{
				if (ShareMethods.shareMethods.currentGroupObjs[i] != null && ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>() != null)
				{
					ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>().color = Color.white;
				}
			}
			if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
			{
				DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
				DrawLineTo2D.current.currentDrawLine2DProductObj = null;
			}
			if (GlobalObject.groupDeleteBtn.activeSelf)
			{
				GlobalObject.groupDeleteBtn.SetActive(false);
			}
			ShareMethods.shareMethods.currentGroupObjs.Clear();
		}
		else
		{
			if (ShareMethods.shareMethods.currentGroupObjs3D == null)
			{
				ShareMethods.shareMethods.currentGroupObjs3D = new List<GameObject>();
			}
			this.clearHighlight();
			ShareMethods.shareMethods.isAddProductGroup = false;
			ShareMethods.shareMethods.currentGroupInRoomGUID = "";
			if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
			{
				for (int j = 0; j < ShareMethods.shareMethods.currentGroupObjs.Count; j++)
				{
					GameObject selectedObj = ShareMethods.shareMethods.currentGroupObjs[j];
					if (!(selectedObj == null))
					{
						if (!(selectedObj.GetComponent<UITexture>() == null))
						{
							selectedObj.GetComponent<UITexture>().color = Color.white;
						}
					}
				}
			}
			ShareMethods.shareMethods.currentGroupObjs.Clear();
		}
		// In the 2D view, the move and rotate arrows shown for a selection are closed whichever
		// mode was chosen.
		if (!ShareMethods.is3D)
		{
			DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
		}
	}

	/// <summary>
	/// For each 3D object in currentGroupObjs3D, turns its group highlight off. It then looks up
	/// the object's top-level group and also unhighlights the other members of that group, but only
	/// members selected in both currentGroupObjs and currentGroupObjs3D. Finally the 3D list is
	/// emptied. Null entries are skipped, including destroyed objects, because Unity compares those
	/// equal to null. currentGroupObjs is only read.
	/// </summary>
	public void clearHighlight()
	{
		using (List<GameObject>.Enumerator enumerator = ShareMethods.shareMethods.currentGroupObjs3D.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject go = enumerator.Current;
				if (!(go == null))
				{
					DrawWallSizeInfo.current.HighlightGroupSwitch(false, go);
					HouseGroupProduct productGroup;
					HouseGroupProduct level1Group;
					// The 3D object's name is passed as the product GUID.
					// GetProductInGroupAndLevel1Group cuts a name containing "_3D" at the first
					// underscore, so a name such as "abc_3D" resolves to product "abc".
					GroupController.Instance.GetProductInGroupAndLevel1Group(go.name, out productGroup, out level1Group);
					if (level1Group != null)
					{
						List<string> groupAllSubProduct = GroupController.Instance.GetGroupAllSubProduct(level1Group);
						for (int i = 0; i < groupAllSubProduct.Count; i++)
						{
							// A member GUID is mapped first to its 2D object and then, through
							// that object's name, to its 3D object. The member is unhighlighted
							// only if both objects are in the selection lists.
							if (groupAllSubProduct[i] != go.name)
							{
								GameObject productGObj = ShareMethods.GetProductGObj(groupAllSubProduct[i], null);
								if (productGObj != null && ShareMethods.shareMethods.currentGroupObjs.Contains(productGObj))
								{
									GameObject product3DGObj = ShareMethods.GetProduct3DGObj(productGObj.name);
									if (product3DGObj != null && ShareMethods.shareMethods.currentGroupObjs3D.Contains(product3DGObj))
									{
										DrawWallSizeInfo.current.HighlightGroupSwitch(false, product3DGObj);
									}
								}
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.currentGroupObjs3D.Clear();
	}

	/// <summary>
	/// Turns the current 2D selection into a new top-level group. A selected product that already
	/// belongs to a group contributes its whole top-level group, so existing groups are nested
	/// inside the new one instead of being taken apart; ungrouped products join directly. Returns a
	/// one-element list holding the new group, or null when fewer than two distinct members result.
	/// curHouseGropu, when given, is reused by addGroup as the group record, and arraymsg carries
	/// chair-array placement that is converted and stored on the group.
	/// </summary>
	public List<HouseGroupProduct> confirmCreateGroup(string jsonvalue, bool insertUndoRedo = false, HouseGroupProduct curHouseGropu = null, ChairArrayMessage arraymsg = null)
	{
		List<HouseGroupProduct> createdGroups = new List<HouseGroupProduct>();
		// At least two selected objects are needed before any work starts. The stricter check on
		// distinct members comes after classification below.
		if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 1)
		{
			ShareMethods.shareMethods.AddLogStrMessage("confirmCreateGroup 1", false);
			Vector2 minPoint;
			Vector2 maxPoint;
			Vector2 centerPoint;
			// Passing the GameObjects with objGUIDs null makes the bounds come from each object's
			// BoxCollider. The centre of the combined box becomes the new group's position.
			this.getMinAndMaxPointInGroup(ShareMethods.shareMethods.currentGroupObjs, null, out minPoint, out maxPoint, out centerPoint);
			List<string> selectedGUIDs = new List<string>();
			List<string> looseProductGUIDs = new List<string>();
			List<HouseGroupProduct> selectedGroups = new List<HouseGroupProduct>();
			List<string> selectedGroupGUIDs = new List<string>();
			// Duplicates are filtered: GUIDs through Contains checks and groups through their
			// GUID. Selecting three products of the same group therefore adds that group once.
			for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
			{
				GameObject selectedObj = ShareMethods.shareMethods.currentGroupObjs[i];
				if (!(selectedObj == null))
				{
					string name = selectedObj.name;
					if (!selectedGUIDs.Contains(name))
					{
						selectedGUIDs.Add(name);
					}
					HouseGroupProduct productGroup;
					HouseGroupProduct level1Group;
					this.GetProductInGroupAndLevel1Group(name, out productGroup, out level1Group);
					if (level1Group != null)
					{
						if (!selectedGroupGUIDs.Contains(level1Group.GUID))
						{
							selectedGroupGUIDs.Add(level1Group.GUID);
							selectedGroups.Add(level1Group);
						}
					}
					else
					{
						if (!looseProductGUIDs.Contains(name))
						{
							looseProductGUIDs.Add(name);
						}
						// A loose product that rests on another product (UpProductGUID set) is
						// removed from its host's on-product list, so after grouping the host no
						// longer carries it.
						RoomProductDto productData = ShareMethods.GetProductDataByGUID(name);
						if (productData != null)
						{
							if (!string.IsNullOrEmpty(productData.UpProductGUID))
							{
								RoomProductDto hostProductData = ShareMethods.GetProductDataByGUID(productData.UpProductGUID);
								if (hostProductData != null)
								{
									hostProductData.delProToOnProductGUIDList(productData);
								}
							}
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("confirmCreateGroup 2", false);
			// Example: two products from one existing group give 0 loose members plus 1 group, a
			// total of 1, and are rejected with a toast and a "false" completion callback. One
			// loose product plus that group gives 2 and passes. These early returns leave the
			// selection lists and highlights as they were.
			if (looseProductGUIDs.Count + selectedGroups.Count <= 1)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择多个家具/组合", 0);
				CSencesController.Instance.fnAddGroupCompeletFun("false");
				return null;
			}
			ShareMethods.shareMethods.currentGroupInRoomGUID = "";
			ShareMethods.shareMethods.isAddProductGroup = false;
			// The "true" completion callback is sent only when neither a reused group record nor
			// chair-array data is passed in.
			if (arraymsg == null && curHouseGropu == null)
			{
				CSencesController.Instance.fnAddGroupCompeletFun("true");
			}
			// The coordinate is the world-space bounds centre written as "x_y_0".
			// addGroupParentNodeIn2D places the node there and rewrites newGroup.coordinate into
			// houseAnchor-local values.
			HouseGroupProduct newGroup = this.addGroup(looseProductGUIDs, selectedGroups, centerPoint.x.ToString() + "_" + centerPoint.y.ToString() + "_0", curHouseGropu);
			createdGroups.Add(newGroup);
			// The undo entry receives the created group and every selected GUID, including
			// products whose top-level group was nested rather than split.
			if (insertUndoRedo)
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddGroup, createdGroups, null, selectedGUIDs, null, null);
			}
			// addGroup only moves the 3D objects of direct products under the new 3D node. In 3D,
			// the nodes of the nested groups returned by GetGroupSubGroups are moved under it
			// here, so the 3D tree follows the new grouping.
			if (ShareMethods.is3D)
			{
				GameObject newGroupNode3D = Instance.getGroupNodeObjIn3D(newGroup.GUID);
				if (newGroupNode3D == null)
				{
					newGroupNode3D = Instance.addGroupParentNodeIn3D(newGroup);
				}
				if (newGroupNode3D != null)
				{
					List<HouseGroupProduct> groupSubGroups = GetGroupSubGroups(newGroup);
					if (groupSubGroups.Count > 0)
					{
						foreach (HouseGroupProduct subGroup in groupSubGroups)
						{
							GameObject subGroupNode3D = this.getGroupNodeObjIn3D(subGroup.GUID);
							if (subGroupNode3D != null)
							{
								subGroupNode3D.transform.parent = newGroupNode3D.transform;
							}
						}
					}
				}
			}
			// arraymsg holds its position and rotation in houseAnchor space. A temporary object is
			// placed there and moved under the group's 2D node with SetParent, which keeps its
			// world pose. Its local values are then read back, which converts them into
			// group-local space before they are stored on the group. DestroyImmediate removes the
			// helper object within the same frame.
			if (arraymsg != null)
			{
				GameObject newGroupNode2D = Instance.getGroupNodeObjIn2D(newGroup.GUID);
				if (newGroupNode2D != null)
				{
					GameObject poseNode = new GameObject();
					poseNode.transform.SetParent(GlobalObject.houseAnchor.transform);
					// Coordinate strings are "x_y" pairs split on '_'. float.Parse uses the
					// current culture and throws on text it cannot read.
					poseNode.transform.localPosition = new Vector2(float.Parse(arraymsg.coordinate.Split(new char[]
					{
						'_'
					})[0]), float.Parse(arraymsg.coordinate.Split(new char[]
					{
						'_'
					})[1]));
					// The rotation is stored as "z_w", the quaternion's z and w components, and
					// rebuilt with x and y set to zero, which gives a turn about the plan's Z
					// axis. Example: a 90 degree turn is stored as about "0.7071_0.7071".
					poseNode.transform.localRotation = new Quaternion(0f, 0f, float.Parse(arraymsg.Rotation.Split(new char[]
					{
						'_'
					})[0]), float.Parse(arraymsg.Rotation.Split(new char[]
					{
						'_'
					})[1]));
					poseNode.transform.SetParent(newGroupNode2D.transform);
					Vector2 v = poseNode.transform.localPosition;
					arraymsg.coordinate = v.x + "_" + v.y;
					Quaternion localRotation = poseNode.transform.localRotation;
					arraymsg.Rotation = localRotation.z + "_" + localRotation.w;
					UnityEngine.Object.DestroyImmediate(poseNode);
				}
				newGroup.ChairArraymsg = arraymsg;
			}
		}
		else
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择多个家具/组合", 0);
			CSencesController.Instance.fnAddGroupCompeletFun("false");
			return null;
		}
		ShareMethods.shareMethods.AddLogStrMessage("confirmCreateGroup 3", false);
		// This cleanup runs only on the success path. The selection textures are whitened, the 2D
		// list is emptied, and then clearHighlight unhighlights and empties the 3D list.
		if (ShareMethods.shareMethods.currentGroupObjs != null)
		{
			for (int k = 0; k < ShareMethods.shareMethods.currentGroupObjs.Count; k++)
			{
				if (ShareMethods.shareMethods.currentGroupObjs[k] != null && ShareMethods.shareMethods.currentGroupObjs[k].GetComponent<UITexture>() != null)
				{
					ShareMethods.shareMethods.currentGroupObjs[k].GetComponent<UITexture>().color = Color.white;
				}
			}
			ShareMethods.shareMethods.currentGroupObjs.Clear();
			if (ShareMethods.shareMethods.currentGroupObjs3D != null)
			{
				this.clearHighlight();
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("confirmCreateGroup 4", false);
		return createdGroups;
	}

	/// <summary>
	/// Dissolves the top-level group that contains the chosen product. The product is
	/// CurChooseProduct if given, otherwise the 2D-selected object, otherwise, in 3D, the 2D twin
	/// of the 3D-chosen product. With a chairArryNode that carries a node GUID, only that child of
	/// the group's 2D node is kept and placed at the array pose, and every other child product or
	/// group is deleted. Otherwise every direct child is released to houseAnchor, and its data is
	/// rewritten to anchor-space values. The method returns early when nothing is chosen or the
	/// product is not grouped.
	/// </summary>
	public void splitGroup(bool insertUndoRedo = true, ChairArrayMessage chairArryNode = null, GameObject CurChooseProduct = null)
	{
		if (CurChooseProduct == null)
		{
			if (ShareMethods.is3D && DrawLineTo2D.current.currentDrawLine2DProductObj == null && CHouse3D.cHouse3D.currentChooseProduct != null)
			{
				DrawLineTo2D.current.currentDrawLine2DProductObj = ShareMethods.GetProductGObj(CHouse3D.cHouse3D.currentChooseProduct.name, null);
			}
			if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
			{
				return;
			}
			CurChooseProduct = DrawLineTo2D.current.currentDrawLine2DProductObj;
		}
		HouseGroupProduct productGroup;
		HouseGroupProduct level1Group;
		GroupController.Instance.GetProductInGroupAndLevel1Group(CurChooseProduct.name, out productGroup, out level1Group);
		GameObject chosenObj = CurChooseProduct;
		if (level1Group == null)
		{
			return;
		}
		if (chosenObj != null)
		{
			DrawLineTo2D.current.currentDrawLine2DProductObj = null;
			DrawLineTo2D.current.setGroupObjsColor(chosenObj, Color.white);
		}
		// Sub groups must be collected before deleteGroup runs. deleteGroup strips this group's
		// GUID from descendant keys, after which GetGroupSubGroups would find none of them.
		List<HouseGroupProduct> groupSubGroups = this.GetGroupSubGroups(level1Group);
		// The undo entry is recorded while the group is still intact. The 2D entry carries the
		// group and its sub-group list; the 3D entry carries only the group.
		if (insertUndoRedo)
		{
			if (ShareMethods.is3D)
			{
				List<HouseGroupProduct> splitGroups = new List<HouseGroupProduct>();
				splitGroups.Add(level1Group);
				CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SplitGroup, null, splitGroups, null, null, null);
			}
			else
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, level1Group, null, groupSubGroups, null);
			}
		}
		// deleteGroup only changes data: it un-nests descendants, sets DeleteStatus to 1 and marks
		// the matching proAround entry. The scene objects are handled below. The 2D node can still
		// be found by name because deleteGroup does not unregister it.
		this.deleteGroup(level1Group);
		GameObject groupNode2D = this.getGroupNodeObjIn2D(level1Group.GUID);
		if (groupNode2D == null)
		{
			return;
		}
		// Both loops walk the children from last to first. Each pass reparents or destroys the
		// current child, which removes it from groupNode2D's child list, so indexing forward would
		// skip entries.
		if (chairArryNode != null && !string.IsNullOrEmpty(chairArryNode.ChairArrayNodeGUID))
		{
			for (int i = groupNode2D.transform.childCount - 1; i >= 0; i--)
			{
				GameObject childObj = groupNode2D.transform.GetChild(i).gameObject;
				// The child named as the array node stays in the scene. It gets the array pose in
				// group-local space, and SetParent to houseAnchor then keeps that world pose, so
				// the data below reads anchor-local values.
				if (groupNode2D.transform.GetChild(i).name == chairArryNode.ChairArrayNodeGUID)
				{
					RoomProductDto productData = ShareMethods.GetProductDataByGUID(childObj.name);
					if (productData != null)
					{
						Vector2 arrayPosition = new Vector2(float.Parse(chairArryNode.coordinate.Split(new char[]
						{
							'_'
						})[0]), float.Parse(chairArryNode.coordinate.Split(new char[]
						{
							'_'
						})[1]));
						childObj.transform.localPosition = arrayPosition;
						childObj.transform.localRotation = new Quaternion(0f, 0f, float.Parse(chairArryNode.Rotation.Split(new char[]
						{
							'_'
						})[0]), float.Parse(chairArryNode.Rotation.Split(new char[]
						{
							'_'
						})[1]));
						childObj.transform.SetParent(GlobalObject.houseAnchor.transform);
						// Members store marginFloor relative to their group, because addGroup
						// subtracts the group's lowest value. Releasing a product therefore adds
						// the group's offset back. Example: a group at 30 with a member offset of
						// 40 gives an absolute value of 70.
						productData.GroupGUID = "";
						productData.setProMarginFloor(productData.marginFloor + level1Group.marginFloor);
						Vector3 localPosition = childObj.transform.localPosition;
						productData.coordinate = localPosition.x + "_" + localPosition.y;
						productData.angle = childObj.transform.localEulerAngles.z;
						// FlipStatus is derived from the sign of the 2D scale. The first digit
						// stands for x and the second for y, with '1' meaning negative. Example:
						// scale (-1, 1) gives "10". A zero component matches no branch and leaves
						// the old value. The scale is then reset to 1, and MirrorOverturn
						// reapplies the flip from the code.
						if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y > 0f)
						{
							productData.FlipStatus = "00";
						}
						else if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y < 0f)
						{
							productData.FlipStatus = "01";
						}
						else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y < 0f)
						{
							productData.FlipStatus = "11";
						}
						else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y > 0f)
						{
							productData.FlipStatus = "10";
						}
						childObj.transform.localScale = new Vector3(1f, 1f, 1f);
						ChangeProduct.Instance.MirrorOverturn(productData.FlipStatus, childObj, false, false);
						GameObject product3DGObj = ShareMethods.GetProduct3DGObj(productData.gUID);
						if (product3DGObj != null)
						{
							// The 3D object takes the same plan position divided by exceptNum,
							// with plan y mapped to 3D z, and keeps its current height. Its first
							// child is turned about Y to 180 minus the 2D angle.
							product3DGObj.transform.localPosition = new Vector3(arrayPosition.x / ShareMethods.exceptNum, product3DGObj.transform.localPosition.y, arrayPosition.y / ShareMethods.exceptNum);
							if (product3DGObj.transform.childCount > 0)
							{
								product3DGObj.transform.GetChild(0).localEulerAngles = new Vector3(0f, 180f - (float)productData.angle, 0f);
							}
							product3DGObj.transform.SetParent(GlobalObject.furniturePanel.transform);
							product3DGObj.transform.localScale = new Vector3(1f, 1f, 1f);
							ChangeProduct.Instance.MirrorOverturn(productData.FlipStatus, product3DGObj, true, false);
						}
					}
					else
					{
						// A kept array node that has no product record is looked up as a sub group
						// and released the same way. Its 3D node is moved under furniturePanel and
						// its size labels are refreshed.
						HouseGroupProduct childGroup = Instance.GetHouseGroupProductByGUID(childObj.name, false);
						if (childGroup != null)
						{
							Vector2 arrayPosition = new Vector2(float.Parse(chairArryNode.coordinate.Split(new char[]
							{
								'_'
							})[0]), float.Parse(chairArryNode.coordinate.Split(new char[]
							{
								'_'
							})[1]));
							childObj.transform.localPosition = arrayPosition;
							childObj.transform.localRotation = new Quaternion(0f, 0f, float.Parse(chairArryNode.Rotation.Split(new char[]
							{
								'_'
							})[0]), float.Parse(chairArryNode.Rotation.Split(new char[]
							{
								'_'
							})[1]));
							childObj.transform.SetParent(GlobalObject.houseAnchor.transform);
							Vector3 localPosition = childObj.transform.localPosition;
							childGroup.coordinate = localPosition.x + "_" + localPosition.y;
							childGroup.angel = childObj.transform.localEulerAngles.z;
							if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y > 0f)
							{
								childGroup.FlipStatus = "00";
							}
							else if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y < 0f)
							{
								childGroup.FlipStatus = "01";
							}
							else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y < 0f)
							{
								childGroup.FlipStatus = "11";
							}
							else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y > 0f)
							{
								childGroup.FlipStatus = "10";
							}
							childObj.transform.localScale = new Vector3(1f, 1f, 1f);
							ChangeProduct.Instance.MirrorOverturn(childGroup.FlipStatus, childObj, false, false);
							GameObject childGroupNode3D = this.getGroupNodeObjIn3D(childGroup.GUID);
							if (childGroupNode3D != null)
							{
								childGroupNode3D.transform.localPosition = new Vector3(arrayPosition.x / ShareMethods.exceptNum, childGroupNode3D.transform.localPosition.y, arrayPosition.y / ShareMethods.exceptNum);
								if (childGroupNode3D.transform.childCount > 0)
								{
									// For a kept sub group, chairArryNode.IsGroup decides whether
									// the node itself or its first child receives the rotation.
									if (chairArryNode.IsGroup)
									{
										childGroupNode3D.transform.localEulerAngles = new Vector3(0f, -(float)childGroup.angel, 0f);
									}
									else
									{
										childGroupNode3D.transform.GetChild(0).localEulerAngles = new Vector3(0f, 180f - (float)childGroup.angel, 0f);
									}
								}
								childGroupNode3D.transform.SetParent(GlobalObject.furniturePanel.transform);
								childGroupNode3D.transform.localScale = new Vector3(1f, 1f, 1f);
								ChangeProduct.Instance.MirrorOverturn(childGroup.FlipStatus, childGroupNode3D, true, false);
							}
							FurnitureSize2D.Instance.GroupSetLabels(childGroup, true);
						}
					}
				}
				else
				{
					// Every child other than the array node is removed. Sub groups go through
					// delGroup, which marks their whole tree deleted and drops their labels. Loose
					// products are set to DeleteStatus 1, and their 2D and 3D objects are
					// destroyed immediately.
					HouseGroupProduct childGroup = Instance.GetHouseGroupProductByGUID(childObj.name, false);
					if (childGroup != null)
					{
						Instance.delGroup(null, childGroup, ShareMethods.is3D, false);
						FurnitureSize2D.Instance.GroupDestroyLabel(childGroup);
					}
					else
					{
						RoomProductDto productData = ShareMethods.GetProductDataByGUID(childObj.name);
						if (productData != null)
						{
							if (productData.categoryID == 22180)
							{
								DrawRoomScript.drawRoomScript.CurRoomhasDiTai--;
							}
							productData.DeleteStatus = 1;
							FurnitureSize2D.Instance.DestroyLabel(childObj.name);
							UnityEngine.Object.DestroyImmediate(childObj);
							GameObject product3DGObj = ShareMethods.GetProduct3DGObj(productData.gUID);
							if (product3DGObj != null)
							{
								UnityEngine.Object.DestroyImmediate(product3DGObj);
							}
						}
					}
				}
			}
		}
		else
		{
			// Without array data, each direct child is moved to houseAnchor by assigning parent,
			// which keeps its world pose. Its new localPosition is therefore the anchor-space
			// position that is written into the data.
			for (int j = groupNode2D.transform.childCount - 1; j >= 0; j--)
			{
				GameObject childObj = groupNode2D.transform.GetChild(j).gameObject;
				childObj.transform.parent = GlobalObject.houseAnchor.transform;
				RoomProductDto productData = ShareMethods.GetProductDataByGUID(childObj.name);
				if (productData != null)
				{
					productData.GroupGUID = "";
					productData.setProMarginFloor(productData.marginFloor + level1Group.marginFloor);
					Vector3 localPosition = childObj.transform.localPosition;
					productData.coordinate = localPosition.x + "_" + localPosition.y;
					productData.angle = childObj.transform.localEulerAngles.z;
					if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y > 0f)
					{
						productData.FlipStatus = "00";
					}
					else if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y < 0f)
					{
						productData.FlipStatus = "01";
					}
					else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y < 0f)
					{
						productData.FlipStatus = "11";
					}
					else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y > 0f)
					{
						productData.FlipStatus = "10";
					}
					childObj.transform.localScale = new Vector3(1f, 1f, 1f);
					ChangeProduct.Instance.MirrorOverturn(productData.FlipStatus, childObj, false, false);
					GameObject product3DGObj = ShareMethods.GetProduct3DGObj(productData.gUID);
					if (product3DGObj != null)
					{
						product3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
						bool notOnWall = true;
						// A wallGUID longer than five characters that contains neither "Floor" nor
						// "Ceil" counts as a wall attachment, and such a 3D object is only
						// reparented. Other 3D objects get their scale, rotation and mirror reset
						// from the data.
						if (!string.IsNullOrEmpty(productData.wallGUID) && productData.wallGUID.Length > 5 && !productData.wallGUID.Contains("Floor") && !productData.wallGUID.Contains("Ceil"))
						{
							notOnWall = false;
						}
						if (notOnWall)
						{
							product3DGObj.transform.localScale = new Vector3(1f, 1f, 1f);
							product3DGObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
							if (product3DGObj.transform.childCount > 0)
							{
								product3DGObj.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)productData.angle + 180f, 0f);
							}
							ChangeProduct.Instance.MirrorOverturn(productData.FlipStatus, product3DGObj, true, false);
						}
					}
				}
				else if (GroupController.Instance.GetHouseGroupProductByGUID(childObj.name, false) != null)
				{
					// A child without a product record is looked up as a sub group. Its
					// coordinate, angle and flip are rewritten the same way, and the parent's
					// offset is added to its marginFloor. Its 3D node is only moved under
					// furniturePanel.
					HouseGroupProduct childGroup = GroupController.Instance.GetHouseGroupProductByGUID(childObj.name, false);
					if (childGroup != null)
					{
						Vector3 localPosition = childObj.transform.localPosition;
						childGroup.coordinate = localPosition.x + "_" + localPosition.y;
						childGroup.marginFloor = childGroup.marginFloor + level1Group.marginFloor;
						childGroup.angel = childObj.transform.localEulerAngles.z;
						if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y > 0f)
						{
							childGroup.FlipStatus = "00";
						}
						else if (childObj.transform.localScale.x > 0f && childObj.transform.localScale.y < 0f)
						{
							childGroup.FlipStatus = "01";
						}
						else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y < 0f)
						{
							childGroup.FlipStatus = "11";
						}
						else if (childObj.transform.localScale.x < 0f && childObj.transform.localScale.y > 0f)
						{
							childGroup.FlipStatus = "10";
						}
						childObj.transform.localScale = new Vector3(1f, 1f, 1f);
						ChangeProduct.Instance.MirrorOverturn(childGroup.FlipStatus, childObj, false, true);
						GameObject childGroupNode3D = this.getGroupNodeObjIn3D(childGroup.GUID);
						if (childGroupNode3D != null)
						{
							childGroupNode3D.transform.parent = GlobalObject.furniturePanel.transform;
						}
					}
				}
			}
		}
		// The 2D group node is deactivated, not destroyed, and stays in allGroupParentNodesIn2D,
		// so getGroupNodeObjIn2D can still return it by GUID.
		groupNode2D.SetActive(false);
		if (GlobalObject.groupDeleteBtn.activeSelf)
		{
			GlobalObject.groupDeleteBtn.SetActive(false);
		}
		if (!ShareMethods.is3D)
		{
			DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
		}
		ShareMethods.CheckZuHeBtnShowOrHidden();
	}

	/// <summary>
	/// Coroutine that duplicates a top-level group, with all its sub groups and products, under
	/// fresh GUIDs. It places the copy beside the source or beside the previous copy, then builds
	/// the copy's scene nodes. Cloning starts from cHouseLeve1Group, and both groups must be
	/// non-null for any work to happen. The loading indicator is shown after the first frame and
	/// hidden at the end, even when nothing was copied.
	/// </summary>
	public IEnumerator copyGroup(HouseGroupProduct cHouseGroup, HouseGroupProduct cHouseLeve1Group, bool is3D, string lastCopyGUID, Vector2 lastCopyV2)
	{
		// Yielding 0 waits one frame before any work, so the caller's current frame finishes
		// first.
		yield return 0;
		CUserInterface.fnSetLoading("1");
		if (cHouseGroup != null && cHouseLeve1Group != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4", false);
			// The copy's Products string starts as the source's list and is rebuilt below from the
			// new product GUIDs.
			HouseGroupProduct _newHouseGroup = cHouseLeve1Group.Clone();
			_newHouseGroup.GUID = Guid.NewGuid().ToString();
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 00", false);
			Dictionary<string, string> _guidDic = new Dictionary<string, string>();
			List<HouseGroupProduct> _addGroupList = new List<HouseGroupProduct>();
			RoomDto groupRoom = ShareMethods.GetRoomDtoDataByGUID(cHouseLeve1Group.RoomDtoGUID);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 00 aa", false);
			List<string> _addProList = new List<string>();
			if (!string.IsNullOrEmpty(_newHouseGroup.Products) && _newHouseGroup.Products != null && _newHouseGroup.Products.Length > 0)
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa", false);
				string[] productGUIDs = _newHouseGroup.Products.Split(new char[]
				{
					','
				});
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa aaa", false);
				for (int i = 0; i < productGUIDs.Length; i++)
				{
					RoomProductDto productData = ShareMethods.GetProductDataByGUID(productGUIDs[i]);
					if (productData != null)
					{
						RoomProductDto productCopy = productData.Clone();
						if (productCopy != null)
						{
							// If the group's chair-array node is this product, the stored node
							// GUID is moved to the copy's new GUID, so the array data refers to an
							// object inside the copy.
							if (_newHouseGroup.ChairArraymsg != null && productCopy.gUID == _newHouseGroup.ChairArraymsg.ChairArrayNodeGUID)
							{
								productCopy.gUID = Guid.NewGuid().ToString();
								_newHouseGroup.ChairArraymsg.ChairArrayNodeGUID = productCopy.gUID;
							}
							else
							{
								productCopy.gUID = Guid.NewGuid().ToString();
							}
							productCopy.GroupGUID = _newHouseGroup.GUID;
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb", false);
							// The bedding partner, the products resting on this one and the
							// product it rests on are all cleared. Those GUIDs name products of
							// the source layout, not of the copy.
							productCopy.BeddingGUID = "";
							productCopy.clearOnProductGUIDList();
							productCopy.UpProductGUID = "";
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb 111", false);
							if (groupRoom != null && groupRoom.RoomProductDtoGUIDList != null && !groupRoom.RoomProductDtoGUIDList.Contains(productCopy.gUID))
							{
								ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb 222", false);
								groupRoom.RoomProductDtoGUIDList.Add(productCopy.gUID);
							}
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb 333", false);
							ShareMethods.currentProgramData.RoomProductDtoList.Add(productCopy);
							_addProList.Add(productCopy.gUID);
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa ccc", false);
						}
					}
				}
				_newHouseGroup.Products = string.Join(",", _addProList.ToArray());
			}
			ShareMethods.currentProgramData.groupProductList.Add(_newHouseGroup);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 00 bb", false);
			_addGroupList.Add(_newHouseGroup);
			// _guidDic maps each source group GUID to its copy's GUID. It drives the key and
			// ParentGUID rewrite once all groups are cloned.
			_guidDic.Add(cHouseLeve1Group.GUID, _newHouseGroup.GUID);
			// GetGroupSubGroups returns descendants at every depth, so nested groups are copied in
			// one flat pass, each with its own direct products.
			List<HouseGroupProduct> _subGroup = this.GetGroupSubGroups(cHouseLeve1Group);
			if (_subGroup != null && _subGroup.Count > 0)
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5", false);
				for (int j = 0; j < _subGroup.Count; j++)
				{
					if (_subGroup[j] != null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 aa", false);
						HouseGroupProduct subGroupCopy = _subGroup[j].Clone();
						if (_newHouseGroup.ChairArraymsg != null && subGroupCopy.GUID == _newHouseGroup.ChairArraymsg.ChairArrayNodeGUID)
						{
							subGroupCopy.GUID = Guid.NewGuid().ToString();
							_newHouseGroup.ChairArraymsg.ChairArrayNodeGUID = subGroupCopy.GUID;
						}
						else
						{
							subGroupCopy.GUID = Guid.NewGuid().ToString();
						}
						List<string> subGroupProductGUIDs = new List<string>();
						if (!string.IsNullOrEmpty(_subGroup[j].Products))
						{
							string[] subProductGUIDs = _subGroup[j].Products.Split(new char[]
							{
								','
							});
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 bb", false);
							for (int k = 0; k < subProductGUIDs.Length; k++)
							{
								RoomProductDto subProduct = ShareMethods.GetProductDataByGUID(subProductGUIDs[k]);
								if (subProduct != null)
								{
									RoomProductDto subProductCopy = subProduct.Clone();
									subProductCopy.gUID = Guid.NewGuid().ToString();
									subProductCopy.GroupGUID = subGroupCopy.GUID;
									subProductCopy.BeddingGUID = "";
									subProductCopy.clearOnProductGUIDList();
									subProductCopy.UpProductGUID = "";
									if (groupRoom != null && groupRoom.RoomProductDtoGUIDList == null)
									{
										groupRoom.RoomProductDtoGUIDList = new List<string>();
									}
									if (groupRoom != null && !groupRoom.RoomProductDtoGUIDList.Contains(subProductCopy.gUID))
									{
										groupRoom.RoomProductDtoGUIDList.Add(subProductCopy.gUID);
									}
									ShareMethods.currentProgramData.RoomProductDtoList.Add(subProductCopy);
									subGroupProductGUIDs.Add(subProductCopy.gUID);
									ShareMethods.shareMethods.addProToUsed(subProductCopy.productID);
								}
							}
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 cc", false);
						}
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 dd", false);
						if (!_guidDic.ContainsKey(_subGroup[j].GUID))
						{
							_guidDic.Add(_subGroup[j].GUID, subGroupCopy.GUID);
						}
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 ee", false);
						if (!string.IsNullOrEmpty(subGroupCopy.Products))
						{
							subGroupCopy.Products = string.Join(",", subGroupProductGUIDs.ToArray());
						}
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 ff", false);
						_addGroupList.Add(subGroupCopy);
						ShareMethods.currentProgramData.groupProductList.Add(subGroupCopy);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 6", false);
			// Every old GUID found in a copied group's ParentGUID or key is replaced by its new
			// GUID. Example: a sub group with key "_A_B_" and ParentGUID B, where A maps to A2 and
			// B to B2, ends with key "_A2_B2_" and ParentGUID B2.
			foreach (string key in _guidDic.Keys)
			{
				for (int l = 0; l < _addGroupList.Count; l++)
				{
					if (_addGroupList[l].ParentGUID == key)
					{
						_addGroupList[l].ParentGUID = _guidDic[key];
					}
					if (_addGroupList[l].key.Contains(key))
					{
						_addGroupList[l].key = _addGroupList[l].key.Replace(key, _guidDic[key]);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 7", false);
			// realSize is "width_height_0" in plan units, as written by setGroupRealSize. The
			// values are truncated to int: "215.6_99.9_0" gives 215 and 99.
			string[] realSize = _newHouseGroup.realSize.Split(new char[]
			{
				'_'
			});
			int groupWidth = (int)float.Parse(realSize[0]);
			int groupHeight = (int)float.Parse(realSize[1]);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 8", false);
			Vector2 copyPosition;
			// The first candidate is one group width to the right of the previous copy, or of the
			// source when lastCopyGUID is null. Example: a source at (500, 300) with width 200
			// gives (700, 300).
			if (lastCopyGUID != null)
			{
				copyPosition = new Vector2(lastCopyV2.x + (float)groupWidth, lastCopyV2.y);
			}
			else
			{
				string[] sourceCoordinate = cHouseLeve1Group.coordinate.Split(new char[]
				{
					'_'
				});
				copyPosition = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sourceCoordinate[0]) + (float)groupWidth, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sourceCoordinate[1]));
			}
			// When TriangleInPolygonOuter returns true for that point against the room walls, the
			// candidate moves back one width and its y drops by one height. A horizontal probe
			// then finds the nearest wall crossing on the left. Continuing the example with height
			// 100: the point becomes (500, 200), and crossings at x = 100 and x = -50 give
			// leftWallX = 100, so x becomes 100 + 100 + 10 = 210. If no wall crosses, leftWallX
			// stays 0.
			if (groupRoom != null && ShareMethods.TriangleInPolygonOuter(groupRoom.WallGUIDList, copyPosition))
			{
				copyPosition = new Vector2(copyPosition.x - (float)groupWidth, copyPosition.y - (float)groupHeight);
				Vector2 t1p = new Vector2(copyPosition.x - 10f, copyPosition.y);
				bool noWallFound = true;
				float leftWallX = 0f;
				using (List<string>.Enumerator wallGuidEnumerator = groupRoom.WallGUIDList.GetEnumerator())
				{
					while (wallGuidEnumerator.MoveNext())
					{
						string wallGUID = wallGuidEnumerator.Current;
						Vector2 crossPoint = Vector2.zero;
						RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
						if (roomWallDto != null && roomWallDto.DeleteStatus != 1)
						{
							RoomPointDto beginPoint = ShareMethods.GetPointDataByGUID(roomWallDto.BeginPointGUID);
							RoomPointDto endPoint = ShareMethods.GetPointDataByGUID(roomWallDto.EndPointGUID);
							if (beginPoint != null && endPoint != null)
							{
								Vector2 t2p = new Vector2((float)beginPoint.x, (float)beginPoint.y);
								Vector2 t2p2 = new Vector2((float)endPoint.x, (float)endPoint.y);
								// GetCrossPoint is given the probe, from the point to a spot 10
								// units to its left, and the wall segment. Only crossings with x
								// below the point count, and the largest such x, the closest wall,
								// wins.
								if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(copyPosition, t1p, t2p, t2p2, out crossPoint) && crossPoint.x < copyPosition.x)
								{
									if (noWallFound)
									{
										noWallFound = false;
										leftWallX = crossPoint.x;
									}
									else if (leftWallX < crossPoint.x)
									{
										leftWallX = crossPoint.x;
									}
								}
							}
						}
					}
				}
				// groupWidth / 2 is integer division, so odd widths lose half a unit.
				copyPosition = new Vector2(leftWallX + groupWidth / 2 + 10f, copyPosition.y);
				// If the shifted point still tests true, y rises by one height and a vertical
				// probe finds the closest crossing above, the smallest y greater than the point.
				// The copy is then set half a height plus 10 below that crossing.
				if (ShareMethods.TriangleInPolygonOuter(groupRoom.WallGUIDList, copyPosition))
				{
					ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 9", false);
					copyPosition = new Vector2(copyPosition.x, copyPosition.y + (float)groupHeight);
					t1p = new Vector2(copyPosition.x, copyPosition.y + 10f);
					noWallFound = true;
					float upperWallY = 0f;
					using (List<string>.Enumerator wallGuidEnumerator = groupRoom.WallGUIDList.GetEnumerator())
					{
						while (wallGuidEnumerator.MoveNext())
						{
							string wallGUID = wallGuidEnumerator.Current;
							Vector2 crossPoint = Vector2.zero;
							RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
							if (roomWallDto != null && roomWallDto.DeleteStatus != 1)
							{
								RoomPointDto beginPoint = ShareMethods.GetPointDataByGUID(roomWallDto.BeginPointGUID);
								RoomPointDto endPoint = ShareMethods.GetPointDataByGUID(roomWallDto.EndPointGUID);
								if (beginPoint != null && endPoint != null)
								{
									Vector2 t2p3 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
									Vector2 t2p4 = new Vector2((float)endPoint.x, (float)endPoint.y);
									if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(copyPosition, t1p, t2p3, t2p4, out crossPoint) && crossPoint.y > copyPosition.y)
									{
										if (noWallFound)
										{
											noWallFound = false;
											upperWallY = crossPoint.y;
										}
										else if (upperWallY > crossPoint.y)
										{
											upperWallY = crossPoint.y;
										}
									}
								}
							}
						}
					}
					copyPosition = new Vector2(copyPosition.x, upperWallY - groupHeight / 2 - 10f);
				}
			}
			// lastCopyGUID and lastCopyV2 on ChangeProduct carry this placement to the next copy
			// call, so repeated copies step along one width at a time.
			ChangeProduct.Instance.lastCopyGUID = _newHouseGroup.GUID;
			ChangeProduct.Instance.lastCopyV2 = new Vector2(copyPosition.x, copyPosition.y);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 8 aa", false);
			_newHouseGroup.coordinate = copyPosition.x.ToString() + "_" + copyPosition.y.ToString() + "_0";
			// In 3D, both the 2D and the 3D trees are built, and create3DGroupByData records the
			// 3D undo entry itself. In 2D, only the 2D tree is built, followed by size labels and
			// a CopyGroup undo entry.
			if (is3D)
			{
				yield return this.create2DGroupByData(_newHouseGroup, true, false);
				yield return this.create3DGroupByData(_newHouseGroup, false);
			}
			else
			{
				yield return this.create2DGroupByData(_newHouseGroup, true, false);
				FurnitureSize2D.Instance.GroupSetLabels(_newHouseGroup, true);
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CopyGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, _newHouseGroup, null, null, null);
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 10", false);
		}
		CUserInterface.fnSetLoading("0");
		yield break;
	}

	/// <summary>
	/// Performs the same cloning as copyGroup, for chair arrays. The copy is placed exactly at
	/// positon's x and y with the given angle. Each product's miniModelChangeMat entries are cloned
	/// item by item, and the new group is appended to ChairArrayController.Instance.GroupObjs. This
	/// method shows no loading indicator and records no undo entry. It remaps the chair-array node
	/// GUID only for direct products.
	/// </summary>
	public IEnumerator copyGroupWithArray(HouseGroupProduct cHouseLeve1Group, Vector3 positon, float angle)
	{
		yield return 0;
		if (cHouseLeve1Group != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4", false);
			HouseGroupProduct _newHouseGroup = cHouseLeve1Group.Clone();
			_newHouseGroup.GUID = Guid.NewGuid().ToString();
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 00", false);
			Dictionary<string, string> _guidDic = new Dictionary<string, string>();
			List<HouseGroupProduct> _addGroupList = new List<HouseGroupProduct>();
			RoomDto groupRoom = ShareMethods.GetRoomDtoDataByGUID(cHouseLeve1Group.RoomDtoGUID);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 00 aa", false);
			List<string> _addProList = new List<string>();
			if (!string.IsNullOrEmpty(_newHouseGroup.Products) && _newHouseGroup.Products != null && _newHouseGroup.Products.Length > 0)
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa", false);
				string[] productGUIDs = _newHouseGroup.Products.Split(new char[]
				{
					','
				});
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa aaa", false);
				for (int i = 0; i < productGUIDs.Length; i++)
				{
					RoomProductDto productData = ShareMethods.GetProductDataByGUID(productGUIDs[i]);
					if (productData != null)
					{
						RoomProductDto productCopy = productData.Clone();
						if (productCopy != null)
						{
							// A new list is assigned and filled with cloned entries, so the copy's
							// list is a separate List object from the source product's list.
							productCopy.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
							using (List<RoomProductMiniModelChangeMat>.Enumerator enumerator = productData.miniModelChangeMat.GetEnumerator())
							{
								while (enumerator.MoveNext())
								{
									RoomProductMiniModelChangeMat item = enumerator.Current;
									productCopy.miniModelChangeMat.Add(item.Clone());
								}
							}
							if (_newHouseGroup.ChairArraymsg != null && productCopy.gUID == _newHouseGroup.ChairArraymsg.ChairArrayNodeGUID)
							{
								productCopy.gUID = Guid.NewGuid().ToString();
								_newHouseGroup.ChairArraymsg.ChairArrayNodeGUID = productCopy.gUID;
							}
							else
							{
								productCopy.gUID = Guid.NewGuid().ToString();
							}
							productCopy.GroupGUID = _newHouseGroup.GUID;
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb", false);
							productCopy.BeddingGUID = "";
							productCopy.clearOnProductGUIDList();
							productCopy.UpProductGUID = "";
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb 111", false);
							if (groupRoom != null && groupRoom.RoomProductDtoGUIDList != null && !groupRoom.RoomProductDtoGUIDList.Contains(productCopy.gUID))
							{
								ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb 222", false);
								groupRoom.RoomProductDtoGUIDList.Add(productCopy.gUID);
							}
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa bbb 333", false);
							ShareMethods.currentProgramData.RoomProductDtoList.Add(productCopy);
							_addProList.Add(productCopy.gUID);
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 aaa ccc", false);
						}
					}
				}
				_newHouseGroup.Products = string.Join(",", _addProList.ToArray());
			}
			ShareMethods.currentProgramData.groupProductList.Add(_newHouseGroup);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4 00 bb", false);
			_addGroupList.Add(_newHouseGroup);
			_guidDic.Add(cHouseLeve1Group.GUID, _newHouseGroup.GUID);
			List<HouseGroupProduct> _subGroup = this.GetGroupSubGroups(cHouseLeve1Group);
			if (_subGroup != null && _subGroup.Count > 0)
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5", false);
				for (int j = 0; j < _subGroup.Count; j++)
				{
					if (_subGroup[j] != null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 aa", false);
						HouseGroupProduct subGroupCopy = _subGroup[j].Clone();
						subGroupCopy.GUID = Guid.NewGuid().ToString();
						List<string> subGroupProductGUIDs = new List<string>();
						if (!string.IsNullOrEmpty(_subGroup[j].Products))
						{
							string[] subProductGUIDs = _subGroup[j].Products.Split(new char[]
							{
								','
							});
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 bb", false);
							for (int k = 0; k < subProductGUIDs.Length; k++)
							{
								RoomProductDto subProduct = ShareMethods.GetProductDataByGUID(subProductGUIDs[k]);
								if (subProduct != null)
								{
									RoomProductDto subProductCopy = subProduct.Clone();
									subProductCopy.gUID = Guid.NewGuid().ToString();
									subProductCopy.GroupGUID = subGroupCopy.GUID;
									subProductCopy.BeddingGUID = "";
									subProductCopy.clearOnProductGUIDList();
									subProductCopy.UpProductGUID = "";
									if (groupRoom != null && groupRoom.RoomProductDtoGUIDList == null)
									{
										groupRoom.RoomProductDtoGUIDList = new List<string>();
									}
									if (groupRoom != null && !groupRoom.RoomProductDtoGUIDList.Contains(subProductCopy.gUID))
									{
										groupRoom.RoomProductDtoGUIDList.Add(subProductCopy.gUID);
									}
									ShareMethods.currentProgramData.RoomProductDtoList.Add(subProductCopy);
									subGroupProductGUIDs.Add(subProductCopy.gUID);
									ShareMethods.shareMethods.addProToUsed(subProductCopy.productID);
								}
							}
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 cc", false);
						}
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 dd", false);
						if (!_guidDic.ContainsKey(_subGroup[j].GUID))
						{
							_guidDic.Add(_subGroup[j].GUID, subGroupCopy.GUID);
						}
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 ee", false);
						if (!string.IsNullOrEmpty(subGroupCopy.Products))
						{
							subGroupCopy.Products = string.Join(",", subGroupProductGUIDs.ToArray());
						}
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5 ff", false);
						_addGroupList.Add(subGroupCopy);
						ShareMethods.currentProgramData.groupProductList.Add(subGroupCopy);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 6", false);
			foreach (string key in _guidDic.Keys)
			{
				for (int l = 0; l < _addGroupList.Count; l++)
				{
					if (_addGroupList[l].ParentGUID == key)
					{
						_addGroupList[l].ParentGUID = _guidDic[key];
					}
					if (_addGroupList[l].key.Contains(key))
					{
						_addGroupList[l].key = _addGroupList[l].key.Replace(key, _guidDic[key]);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 7", false);
			string[] realSize = _newHouseGroup.realSize.Split(new char[]
			{
				'_'
			});
			float.Parse(realSize[0]);
			float.Parse(realSize[1]);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 8", false);
			// Only the x and y of positon are used; z is ignored.
			Vector2 copyPosition = new Vector2(positon.x, positon.y);
			ChangeProduct.Instance.lastCopyGUID = _newHouseGroup.GUID;
			ChangeProduct.Instance.lastCopyV2 = new Vector2(copyPosition.x, copyPosition.y);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 8 aa", false);
			_newHouseGroup.coordinate = copyPosition.x.ToString() + "_" + copyPosition.y.ToString() + "_0";
			_newHouseGroup.angel = angle;
			if (ShareMethods.is3D)
			{
				yield return this.create2DGroupByData(_newHouseGroup, true, false);
				yield return this.create3DGroupByData(_newHouseGroup, true);
			}
			else
			{
				yield return this.create2DGroupByData(_newHouseGroup, true, false);
				FurnitureSize2D.Instance.GroupSetLabels(_newHouseGroup, true);
			}
			ChairArrayController.Instance.GroupObjs.Add(_newHouseGroup);
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 10", false);
		}
		yield break;
	}

	/// <summary>
	/// Soft-deletes a whole top-level group tree. It clears the selection UI, hides the 2D node,
	/// destroys the 3D node and records undo if asked. It then sets DeleteStatus to 1 on the group,
	/// each sub group and each product in the tree, hiding their 2D objects and destroying their 3D
	/// objects.
	/// </summary>
	public void delGroup(HouseGroupProduct cHouseGroup, HouseGroupProduct cHouseLeve1Group, bool is3D = false, bool isInsertUndoAndRedo = false)
	{
		FurnitureSize2D.Instance.GroupDestroyLabel(cHouseLeve1Group);
		if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
		{
			DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
			DrawLineTo2D.current.currentDrawLine2DProductObj = null;
		}
		if (GlobalObject.groupDeleteBtn.activeSelf)
		{
			GlobalObject.groupDeleteBtn.SetActive(false);
		}
		ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group!=null", false);
		// The 2D node is only deactivated and stays registered. The 3D node is removed with
		// Destroy, which Unity carries out at the end of the frame; after that its entry in
		// allGroupParentNodesIn3D compares equal to null and lookups skip it.
		GameObject groupNode2D = this.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
		if (groupNode2D != null)
		{
			groupNode2D.SetActive(false);
		}
		if (this.getGroupNodeObjIn3D(cHouseLeve1Group.GUID) != null)
		{
			GameObject groupNodeObjIn3D = this.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
			DrawWallSizeInfo.current.setCurrentXNTNull();
			UnityEngine.Object.Destroy(groupNodeObjIn3D);
		}
		// The undo entry is inserted before any DeleteStatus is changed. 3D uses the ChangeGroup
		// type, 2D uses DeleteGroup.
		if (isInsertUndoAndRedo)
		{
			if (is3D)
			{
				List<HouseGroupProduct> changedGroups = new List<HouseGroupProduct>();
				changedGroups.Add(cHouseLeve1Group);
				CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, null, changedGroups, null, null, null);
			}
			else if (cHouseLeve1Group.ChairArraymsg != null)
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null, null);
			}
			else
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null, null);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteFurniture 1", false);
		cHouseLeve1Group.DeleteStatus = 1;
		using (List<HouseGroupProduct>.Enumerator enumerator = GetGroupSubGroups(cHouseLeve1Group).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseGroupProduct subGroup = enumerator.Current;
				if (subGroup != null)
				{
					subGroup.DeleteStatus = 1;
				}
			}
		}
		// GetGroupAllSubProduct gathers the products of the group and of every deeper group, so
		// nested members are deleted along with direct ones.
		List<string> productGUIDs = GetGroupAllSubProduct(cHouseLeve1Group);
		for (int i = 0; i < productGUIDs.Count; i++)
		{
			RoomProductDto productData = ShareMethods.GetProductDataByGUID(productGUIDs[i]);
			if (productData != null)
			{
				ShareMethods.shareMethods.deleteDefaultLightByProGUID(productData.gUID);
				GameObject productGObj = ShareMethods.GetProductGObj(productGUIDs[i], null);
				GameObject product3DGObj = ShareMethods.GetProduct3DGObj(productGUIDs[i]);
				ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(productData.gUID, true, null);
				if (productGObj != null)
				{
					productGObj.SetActive(false);
				}
				if (product3DGObj != null)
				{
					UnityEngine.Object.Destroy(product3DGObj);
				}
				if (productData != null)
				{
					productData.DeleteStatus = 1;
					ShareMethods.shareMethods.removeProToUsed(productData.productID);
					// For categoryID 3175 with a BeddingGUID longer than five characters, the
					// partner's BeddingGUID is set to null, so the partner no longer refers to the
					// deleted product.
					if (productData.categoryID == 3175 && productData.BeddingGUID != null && productData.BeddingGUID.Length > 5)
					{
						RoomProductDto beddingPartner = ShareMethods.GetProductDataByGUID(productData.BeddingGUID);
						if (beddingPartner != null)
						{
							beddingPartner.BeddingGUID = null;
						}
					}
					// The CurRoomhasDiTai counter is decremented for categoryID 22180 only when
					// is3D is true.
					if (is3D && productData.categoryID == 22180)
					{
						DrawRoomScript.drawRoomScript.CurRoomhasDiTai--;
					}
				}
			}
		}
		ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(cHouseLeve1Group.GUID, true, null);
		if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
		{
			DrawLineTo2D.current.currentDrawLine2DProductObj = null;
		}
		if (GlobalObject.groupDeleteBtn.activeSelf)
		{
			GlobalObject.groupDeleteBtn.SetActive(false);
		}
	}

	/// <summary>
	/// angle is absolute, not added to the current angle. The 2D node is set to angle about Z, and
	/// angel is read back from localEulerAngles, so it is stored normalised to the range 0 to 360;
	/// for example, -90 is stored as 270. The 3D node gets -angle about Y, the same sign convention
	/// used wherever 3D nodes are built from angel.
	/// </summary>
	public void rotateGroup(float angle, HouseGroupProduct cHouseGroup, HouseGroupProduct cHouseLeve1Group, bool is3D, bool isInsertUndoAndRedo)
	{
		// The undo entry is inserted before either node is turned.
		if (isInsertUndoAndRedo)
		{
			List<HouseGroupProduct> changedGroups = new List<HouseGroupProduct>();
			changedGroups.Add(cHouseLeve1Group);
			if (is3D)
			{
				CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, null, changedGroups, null, null, null);
			}
			else
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null, null);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group!=null", false);
		GameObject groupNode2D = this.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
		if (groupNode2D != null)
		{
			groupNode2D.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
			cHouseLeve1Group.angel = groupNode2D.transform.localEulerAngles.z;
		}
		GameObject groupNodeObjIn3D = this.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
		if (groupNodeObjIn3D != null)
		{
			groupNodeObjIn3D.transform.localEulerAngles = new Vector3(0f, -angle, 0f);
		}
		ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);
		// setGroupRealSize measures world-space collider bounds. After a rotation, realSize
		// therefore holds the axis-aligned box around the turned group, while angleZeroSize, set
		// in addGroup, keeps the size at angle 0.
		this.setGroupRealSize(cHouseLeve1Group, true);
	}

	/// <summary>
	/// MirrorType is a flip code in the same two-digit form as FlipStatus. It is applied through
	/// MirrorOverturn to the 2D node and, if one exists, to the 3D node, and is then stored as the
	/// group's FlipStatus. The undo entry is inserted after the nodes are flipped but before
	/// FlipStatus is assigned.
	/// </summary>
	public void mirrorGroup(string MirrorType, HouseGroupProduct cHouseGroup, HouseGroupProduct cHouseLeve1Group, bool is3D, bool isInsertUndoAndRedo)
	{
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage 此产品是组合", false);
		GameObject groupNode2D = this.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
		ChangeProduct.Instance.MirrorOverturn(MirrorType, groupNode2D, false, true);
		if (this.getGroupNodeObjIn3D(cHouseLeve1Group.GUID) != null)
		{
			GameObject groupNodeObjIn3D = this.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
			ChangeProduct.Instance.MirrorOverturn(MirrorType, groupNodeObjIn3D, true, true);
		}
		if (isInsertUndoAndRedo)
		{
			if (is3D)
			{
				List<HouseGroupProduct> changedGroups = new List<HouseGroupProduct>();
				changedGroups.Add(cHouseLeve1Group);
				CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, null, changedGroups, null, null, null);
			}
			else
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null, null);
			}
		}
		cHouseLeve1Group.FlipStatus = MirrorType;
		ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);
		this.setGroupRealSize(cHouseLeve1Group, false);
	}

	/// <summary>
	/// Collects the top-level group that contains proName for saving as a favourite. groupList
	/// holds every descendant group followed by the top group itself. groupProList holds the
	/// product record of every product in the tree, with a null entry for a GUID that has no
	/// record. The bundle is serialised with Json.NET and handed to
	/// CSencesController.fnCurrentGroupData.
	/// </summary>
	public void returnHostFavoritesGroupData(string proName)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapFavoritesGroupData strat ", false);
		HouseGroupProduct productGroup;
		HouseGroupProduct level1Group;
		GroupController.Instance.GetProductInGroupAndLevel1Group(proName, out productGroup, out level1Group);
		FavoritesGroup favoritesGroup = new FavoritesGroup();
		favoritesGroup.groupList = this.GetGroupSubGroups(level1Group);
		favoritesGroup.groupList.Add(level1Group);
		List<string> groupAllSubProduct = GetGroupAllSubProduct(level1Group);
		for (int i = 0; i < groupAllSubProduct.Count; i++)
		{
			favoritesGroup.groupProList.Add(ShareMethods.GetProductDataByGUID(groupAllSubProduct[i]));
		}
		string jsonvalue = Newtonsoft.Json.JsonConvert.SerializeObject(favoritesGroup);
		CSencesController.Instance.fnCurrentGroupData(jsonvalue);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapFavoritesGroupData 1 jsonvalue =" + jsonvalue, false);
	}

	/// <summary>
	/// Applies the reply to a favourite request to the top-level group of the chosen product. The
	/// chosen product comes from the 3D selection when in 3D with one chosen, otherwise from
	/// DrawRoomScript's 2D selection. Nothing happens when no product is chosen or it is not
	/// grouped.
	/// </summary>
	public void favoritesGroupSuccess(string jsonvalue)
	{
		HouseGroupProduct reply = Newtonsoft.Json.JsonConvert.DeserializeObject<HouseGroupProduct>(jsonvalue);
		if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null)
		{
			HouseGroupProduct productGroup;
			HouseGroupProduct level1Group;
			GroupController.Instance.GetProductInGroupAndLevel1Group(CHouse3D.cHouse3D.currentChooseProduct.name, out productGroup, out level1Group);
			if (level1Group != null)
			{
				// A reply whose FavoriteGroupGUID is not "" links that GUID to the top group. When
				// jsonvalue is empty, the reply is null, or its FavoriteGroupGUID is "", every
				// group carrying the top group's current FavoriteGroupGUID, the top group
				// included, has it set to null.
				if (jsonvalue != null && jsonvalue != "" && reply != null && reply.FavoriteGroupGUID != "")
				{
					level1Group.FavoriteGroupGUID = reply.FavoriteGroupGUID;
				}
				else
				{
					string favoriteGroupGUID = level1Group.FavoriteGroupGUID;
					for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
					{
						HouseGroupProduct otherGroup = ShareMethods.currentProgramData.groupProductList[i];
						if (otherGroup.FavoriteGroupGUID == favoriteGroupGUID)
						{
							otherGroup.FavoriteGroupGUID = null;
						}
					}
				}
			}
		}
		else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
		{
			HouseGroupProduct productGroup;
			HouseGroupProduct level1Group;
			GroupController.Instance.GetProductInGroupAndLevel1Group(DrawRoomScript.drawRoomScript.currentChooseProduct.name, out productGroup, out level1Group);
			if (level1Group != null)
			{
				if (jsonvalue != null && jsonvalue != "" && reply != null && reply.FavoriteGroupGUID != "")
				{
					level1Group.FavoriteGroupGUID = reply.FavoriteGroupGUID;
				}
				else
				{
					string favoriteGroupGUID = level1Group.FavoriteGroupGUID;
					for (int j = 0; j < ShareMethods.currentProgramData.groupProductList.Count; j++)
					{
						HouseGroupProduct otherGroup = ShareMethods.currentProgramData.groupProductList[j];
						if (otherGroup.FavoriteGroupGUID == favoriteGroupGUID)
						{
							otherGroup.FavoriteGroupGUID = null;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds the first non-deleted group whose Products string contains the product GUID, together
	/// with that group's top-level ancestor. The test is a substring match on the comma-joined
	/// list, not a match on whole entries.
	/// </summary>
	public void GetProductInGroupAndLevel1Group(string objGUID, out HouseGroupProduct groupData, out HouseGroupProduct level1Group)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductInGroupAndLevel1Group", false);
		groupData = null;
		level1Group = null;
		string proGUID = objGUID;
		// Names of 3D objects are cut at the first underscore when they contain "_3D". Example:
		// "abc_3D" becomes "abc".
		if (objGUID.Contains("_3D"))
		{
			proGUID = objGUID.Split(new char[]
			{
				'_'
			})[0];
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductInGroupAndLevel1Group proGUID = " + proGUID, false);
		using (List<HouseGroupProduct>.Enumerator enumerator = ShareMethods.currentProgramData.groupProductList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseGroupProduct houseGroupProduct = enumerator.Current;
				if (houseGroupProduct != null && houseGroupProduct.DeleteStatus != 1 && houseGroupProduct.Products != null && !(houseGroupProduct.Products == "") && houseGroupProduct.Products.Contains(proGUID))
				{
					groupData = houseGroupProduct;
					// A top-level group has key "_" and is its own level-1 group. A nested group's
					// key lists its ancestor GUIDs from the top down. Example: key "_Q_P_" splits
					// on '_' into "", Q, P and "", and element 1, Q, is the top-level group.
					if (houseGroupProduct.key == "_")
					{
						level1Group = groupData;
						break;
					}
					string[] nodeGUIDArray = houseGroupProduct.key.Split(new char[]
					{
						'_'
					});
					level1Group = GroupController.Instance.GetHouseGroupProductByGUID(nodeGUIDArray[1], false);
					break;
				}
			}
		}
		// If either result is missing, both outputs are set to null, so callers only need to test
		// level1Group.
		if (level1Group == null || groupData == null)
		{
			level1Group = null;
			groupData = null;
		}
	}

	/// <summary>
	/// Builds a GUID-to-group map over non-deleted groups. For duplicate GUIDs the first group in
	/// list order is kept.
	/// </summary>
	public Dictionary<string, HouseGroupProduct> groupProductListToDic()
	{
		Dictionary<string, HouseGroupProduct> groupsByGUID = new Dictionary<string, HouseGroupProduct>();
		using (List<HouseGroupProduct>.Enumerator enumerator = ShareMethods.currentProgramData.groupProductList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseGroupProduct houseGroupProduct = enumerator.Current;
				if (houseGroupProduct != null && houseGroupProduct.DeleteStatus != 1 && !groupsByGUID.ContainsKey(houseGroupProduct.GUID))
				{
					groupsByGUID.Add(houseGroupProduct.GUID, houseGroupProduct);
				}
			}
		}
		return groupsByGUID;
	}

	/// <summary>
	/// Linear search returning the first group with this GUID, or null. With IgnoreDelete true,
	/// deleted records can match as well.
	/// </summary>
	public HouseGroupProduct GetHouseGroupProductByGUID(string guid, bool IgnoreDelete = false)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetHouseGroupProductByGUID", false);
		HouseGroupProduct result = null;
		using (List<HouseGroupProduct>.Enumerator enumerator = ShareMethods.currentProgramData.groupProductList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseGroupProduct houseGroupProduct = enumerator.Current;
				if (houseGroupProduct != null && (houseGroupProduct.DeleteStatus != 1 || IgnoreDelete) && houseGroupProduct.GUID == guid)
				{
					result = houseGroupProduct;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Creates a new top-level group from loose product GUIDs and existing groups, or reuses
	/// curHouseGropu as the record. It nests the groups, normalises heights, builds the 2D and 3D
	/// nodes, measures the group and sets its room. The group is appended to groupProductList, and
	/// the record is returned.
	/// </summary>
	public HouseGroupProduct addGroup(List<string> selectedProGUID, List<HouseGroupProduct> selectedGroup, string coordinate, HouseGroupProduct curHouseGropu = null)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addGroup start", false);
		HouseGroupProduct newGroup;
		// A reused record keeps its GUID. Every field set below is overwritten just as for a fresh
		// group.
		if (curHouseGropu == null)
		{
			newGroup = new HouseGroupProduct();
			newGroup.GUID = Guid.NewGuid().ToString();
		}
		else
		{
			newGroup = curHouseGropu;
		}
		newGroup.DeleteStatus = 0;
		newGroup.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
		// lowestMarginFloor tracks the minimum height over all members, loose products and nested
		// groups. It stays at double.MaxValue only when no member record was found.
		double lowestMarginFloor = double.MaxValue;
		if (selectedProGUID != null && selectedProGUID.Count > 0)
		{
			newGroup.Products = string.Join(",", selectedProGUID.ToArray());
			for (int i = 0; i < selectedProGUID.Count; i++)
			{
				RoomProductDto productData = ShareMethods.GetProductDataByGUID(selectedProGUID[i]);
				if (productData != null)
				{
					// Only loose products get this GroupGUID. Products inside nested groups keep
					// pointing at their own group.
					productData.GroupGUID = newGroup.GUID;
					if (productData.OnProductGUIDList != null)
					{
						productData.clearOnProductGUIDList();
					}
					if (productData.marginFloor < lowestMarginFloor)
					{
						lowestMarginFloor = productData.marginFloor;
					}
				}
			}
		}
		newGroup.ParentGUID = null;
		// The new group is always top-level: Level 1, no parent, key "_", angle 0 and no flip.
		newGroup.Level = 1;
		newGroup.key = "_";
		newGroup.angel = 0.0;
		newGroup.AutoAttract = !ShareMethods.is3D;
		newGroup.coordinate = coordinate;
		newGroup.FlipStatus = "00";
		if (selectedGroup != null && selectedGroup.Count > 0)
		{
			foreach (HouseGroupProduct memberGroup in selectedGroup)
			{
				if (memberGroup.marginFloor < lowestMarginFloor)
				{
					lowestMarginFloor = memberGroup.marginFloor;
				}
				// Each selected group is nested under the new one. Its Level rises by one, its
				// ParentGUID becomes the new GUID, and the new GUID is prefixed to its key and to
				// its descendants' keys.
				this.ChangeGroupAllSubKeyAndLevel(memberGroup, newGroup.GUID);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addGroup 111", false);
		// The 2D node must be built before the 3D one. addGroupParentNodeIn2D rewrites
		// newGroup.coordinate into houseAnchor-local values, and addGroupParentNodeIn3D then reads
		// those values.
		this.addGroupParentNodeIn2D(newGroup, selectedGroup, coordinate);
		ShareMethods.currentProgramData.groupProductList.Add(newGroup);
		// The group takes the lowest member height, and members keep only their offset above it.
		// Example: products at 30 and 70 and a nested group at 50 give the group 30 and the
		// members 0, 40 and 20.
		if (lowestMarginFloor != double.MaxValue)
		{
			newGroup.marginFloor = lowestMarginFloor;
			// This indexes selectedProGUID without a null check. It is reached only when
			// lowestMarginFloor was lowered, which can also happen through selectedGroup alone.
			for (int j = 0; j < selectedProGUID.Count; j++)
			{
				RoomProductDto memberProduct = ShareMethods.GetProductDataByGUID(selectedProGUID[j]);
				if (memberProduct != null)
				{
					memberProduct.marginFloor -= lowestMarginFloor;
				}
			}
			if (selectedGroup != null && selectedGroup.Count > 0)
			{
				foreach (HouseGroupProduct memberGroup in selectedGroup)
				{
					memberGroup.marginFloor -= lowestMarginFloor;
				}
			}
		}
		// The 3D node is built only after marginFloor is set, so its height comes from the group's
		// floor offset. Only the 3D objects of direct products are moved under it here.
		GameObject groupNode3D = this.addGroupParentNodeIn3D(newGroup);
		if (groupNode3D != null)
		{
			List<string> groupSubProduct = this.GetGroupSubProduct(newGroup);
			for (int k = 0; k < groupSubProduct.Count; k++)
			{
				GameObject product3DGObj = ShareMethods.GetProduct3DGObj(groupSubProduct[k]);
				if (product3DGObj != null)
				{
					product3DGObj.transform.parent = groupNode3D.transform;
				}
			}
		}
		// angleZeroSize keeps this first measurement, taken while the group's angle is still 0.
		this.setGroupRealSize(newGroup, false);
		newGroup.angleZeroSize = newGroup.realSize;
		string roomDtoGUID = "";
		// The room comes from the first product when Products lists at least two products, that
		// is, when it contains a comma. Otherwise it comes from the first sub group in
		// GetGroupSubGroups order, and it stays "" if there is none.
		if (newGroup.Products != null && newGroup.Products != "" && newGroup.Products.Contains(","))
		{
			roomDtoGUID = ShareMethods.GetProductDataByGUID(newGroup.Products.Split(new char[]
			{
				','
			})[0]).RoomDtoGuid;
		}
		else
		{
			List<HouseGroupProduct> groupSubGroups = this.GetGroupSubGroups(newGroup);
			if (groupSubGroups != null && groupSubGroups.Count > 0)
			{
				roomDtoGUID = groupSubGroups[0].RoomDtoGUID;
			}
		}
		newGroup.RoomDtoGUID = roomDtoGUID;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addGroup end", false);
		return newGroup;
	}

	/// <summary>
	/// Measures the group as the axis-aligned box around the BoxColliders of every product in its
	/// tree and stores it as "width_height_0" in houseAnchor units. Nothing changes when the group
	/// is null or has no 2D node.
	/// </summary>
	public void setGroupRealSize(HouseGroupProduct cGroup, bool isRotate)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupRealSize", false);
		if (cGroup == null || this.getGroupNodeObjIn2D(cGroup.GUID) == null)
		{
			return;
		}
		List<string> groupAllSubProduct = this.GetGroupAllSubProduct(cGroup);
		List<GameObject> memberObjs = new List<GameObject>();
		for (int i = 0; i < groupAllSubProduct.Count; i++)
		{
			GameObject productGObj = ShareMethods.GetProductGObj(groupAllSubProduct[i], null);
			if (productGObj != null && !memberObjs.Contains(productGObj))
			{
				memberObjs.Add(productGObj);
			}
		}
		Vector2 minPoint;
		Vector2 maxPoint;
		Vector2 centerPoint;
		this.getMinAndMaxPointInGroup(memberObjs, null, out minPoint, out maxPoint, out centerPoint);
		// The world corners are converted into anchor space. Example: with an unrotated
		// houseAnchor of uniform scale 0.01, a world box from (1, 2) to (3, 5) becomes a width of
		// 200 and a height of 300, giving "200_300_0".
		Vector3 localMin = GlobalObject.houseAnchor.transform.InverseTransformPoint(minPoint);
		Vector3 localMax = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxPoint);
		GlobalObject.houseAnchor.transform.InverseTransformPoint(centerPoint);
		float width = Mathf.Abs(localMin.x - localMax.x);
		float height = Mathf.Abs(localMin.y - localMax.y);
		cGroup.realSize = width.ToString() + "_" + height.ToString() + "_0";
	}

	/// <summary>
	/// Always creates a new 2D node for the group and moves its direct products and the given sub
	/// groups under it. coordinate is in world space. With a null group or an empty coordinate, an
	/// empty object is still created and returned, but it is unparented and unregistered.
	/// </summary>
	public GameObject addGroupParentNodeIn2D(HouseGroupProduct newGroup, List<HouseGroupProduct> selectGroup, string coordinate)
	{
		ShareMethods.shareMethods.AddLogStrMessage("addGroupParentNodeIn2D start", false);
		GameObject groupNode = new GameObject();
		if (newGroup != null && !string.IsNullOrEmpty(coordinate))
		{
			groupNode.transform.SetParent(GlobalObject.houseAnchor.transform);
			float worldX = float.Parse(coordinate.Split(new char[]
			{
				'_'
			})[0]);
			float worldY = float.Parse(coordinate.Split(new char[]
			{
				'_'
			})[1]);
			// Setting the world position first keeps the world x and y, and the local z is then
			// forced to the 2D layer value default2DZNum.
			groupNode.transform.position = new Vector3(worldX, worldY, 0f);
			groupNode.transform.localPosition = new Vector3(groupNode.transform.localPosition.x, groupNode.transform.localPosition.y, ShareMethods.default2DZNum);
			groupNode.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
			groupNode.name = newGroup.GUID;
			string[] groupCoordinate = new string[5];
			Vector3 localPosition = groupNode.transform.localPosition;
			groupCoordinate[0] = localPosition.x.ToString();
			groupCoordinate[1] = "_";
			localPosition = groupNode.transform.localPosition;
			groupCoordinate[2] = localPosition.y.ToString();
			groupCoordinate[3] = "_";
			localPosition = groupNode.transform.localPosition;
			groupCoordinate[4] = localPosition.z.ToString();
			newGroup.coordinate = string.Concat(groupCoordinate);
			ShareMethods.shareMethods.AddLogStrMessage("addGroupParentNodeIn2D 00", false);
			List<string> groupSubProduct = this.GetGroupSubProduct(newGroup);
			if (groupSubProduct != null && groupSubProduct.Count > 0)
			{
				for (int i = 0; i < groupSubProduct.Count; i++)
				{
					GameObject productGObj = ShareMethods.GetProductGObj(groupSubProduct[i], null);
					RoomProductDto productData = ShareMethods.GetProductDataByGUID(groupSubProduct[i]);
					if (productGObj != null && productData != null)
					{
						// Members are reparented by assigning parent, which keeps their world
						// pose. Their stored coordinates therefore become offsets from the group
						// centre, written as "x_y_z".
						productGObj.transform.parent = groupNode.transform;
						productGObj.transform.localPosition = new Vector3(productGObj.transform.localPosition.x, productGObj.transform.localPosition.y, ShareMethods.default2DZNum);
						string[] productCoordinate = new string[5];
						localPosition = productGObj.transform.localPosition;
						productCoordinate[0] = localPosition.x.ToString();
						productCoordinate[1] = "_";
						localPosition = productGObj.transform.localPosition;
						productCoordinate[2] = localPosition.y.ToString();
						productCoordinate[3] = "_";
						localPosition = productGObj.transform.localPosition;
						productCoordinate[4] = localPosition.z.ToString();
						productData.coordinate = string.Concat(productCoordinate);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("addGroupParentNodeIn2D 11", false);
			if (selectGroup != null && selectGroup.Count > 0)
			{
				for (int j = 0; j < selectGroup.Count; j++)
				{
					if (selectGroup[j] != null)
					{
						GameObject groupNodeObjIn2D = this.getGroupNodeObjIn2D(selectGroup[j].GUID);
						// A sub group is moved only if both its node and a non-deleted record
						// exist. Its coordinate becomes its offset inside the new node.
						HouseGroupProduct subGroup = this.GetHouseGroupProductByGUID(selectGroup[j].GUID, false);
						if (groupNodeObjIn2D != null && subGroup != null)
						{
							groupNodeObjIn2D.transform.parent = groupNode.transform;
							groupNodeObjIn2D.transform.localPosition = new Vector3(groupNodeObjIn2D.transform.localPosition.x, groupNodeObjIn2D.transform.localPosition.y, ShareMethods.default2DZNum);
							string[] subGroupCoordinate = new string[5];
							localPosition = groupNodeObjIn2D.transform.localPosition;
							subGroupCoordinate[0] = localPosition.x.ToString();
							subGroupCoordinate[1] = "_";
							localPosition = groupNodeObjIn2D.transform.localPosition;
							subGroupCoordinate[2] = localPosition.y.ToString();
							subGroupCoordinate[3] = "_";
							localPosition = groupNodeObjIn2D.transform.localPosition;
							subGroupCoordinate[4] = localPosition.z.ToString();
							subGroup.coordinate = string.Concat(subGroupCoordinate);
						}
					}
				}
			}
			ShareMethods.shareMethods.allGroupParentNodesIn2D.Add(groupNode);
		}
		ShareMethods.shareMethods.AddLogStrMessage("addGroupParentNodeIn2D end", false);
		return groupNode;
	}

	/// <summary>
	/// Returns the existing 2D node for the group, or builds one under houseAnchor from the stored
	/// local coordinate, angel and FlipStatus. Unlike addGroupParentNodeIn2D, it moves no members
	/// under the node.
	/// </summary>
	public GameObject addGroupParentObjIn2D(HouseGroupProduct newGroup)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addGroupParentObjIn2D start", false);
		GameObject groupNode = this.getGroupNodeObjIn2D(newGroup.GUID);
		if (groupNode == null)
		{
			groupNode = new GameObject();
			groupNode.transform.parent = GlobalObject.houseAnchor.transform;
			string coordinate = newGroup.coordinate;
			float localX = float.Parse(coordinate.Split(new char[]
			{
				'_'
			})[0]);
			float localY = float.Parse(coordinate.Split(new char[]
			{
				'_'
			})[1]);
			groupNode.transform.localPosition = new Vector3(localX, localY, ShareMethods.default2DZNum);
			groupNode.transform.localEulerAngles = new Vector3(0f, 0f, (float)newGroup.angel);
			int scaleX = 1;
			int scaleY = 1;
			// The first digit of FlipStatus sets the x scale and the second sets the y scale, with
			// '1' meaning -1. Example: "01" gives (1, -1). An unrecognised code leaves the scale
			// at (1, 1).
			if (newGroup.FlipStatus == "01")
			{
				scaleX = 1;
				scaleY = -1;
			}
			else if (newGroup.FlipStatus == "00")
			{
				scaleX = 1;
				scaleY = 1;
			}
			else if (newGroup.FlipStatus == "11")
			{
				scaleX = -1;
				scaleY = -1;
			}
			else if (newGroup.FlipStatus == "10")
			{
				scaleX = -1;
				scaleY = 1;
			}
			groupNode.name = newGroup.GUID;
			groupNode.transform.localScale = new Vector3((float)scaleX, (float)scaleY, 1f);
			ShareMethods.shareMethods.allGroupParentNodesIn2D.Add(groupNode);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addGroupParentObjIn2D end", false);
		return groupNode;
	}

	/// <summary>
	/// Returns the existing 3D node for the group, or builds one under furniturePanel. FlipStatus
	/// is not applied here; callers such as setGroupLevel3D apply it afterwards through
	/// MirrorOverturn.
	/// </summary>
	public GameObject addGroupParentNodeIn3D(HouseGroupProduct newGroup)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addGroupParentNodeIn3D", false);
		GameObject groupNode = this.getGroupNodeObjIn3D(newGroup.GUID);
		if (groupNode == null)
		{
			groupNode = new GameObject();
			groupNode.transform.parent = GlobalObject.furniturePanel.transform;
			string coordinate = newGroup.coordinate;
			float planX = float.Parse(coordinate.Split(new char[]
			{
				'_'
			})[0]);
			float planY = float.Parse(coordinate.Split(new char[]
			{
				'_'
			})[1]);
			Debug.Log("newGroup.marginFloor  = " + newGroup.marginFloor.ToString());
			// Plan x and y, divided by exceptNum, become 3D x and z. marginFloor divided by
			// exceptNum becomes the height, and the plan angle is applied as -angel about Y.
			groupNode.transform.localPosition = new Vector3(planX / ShareMethods.exceptNum, (float)newGroup.marginFloor / ShareMethods.exceptNum, planY / ShareMethods.exceptNum);
			Debug.Log("addNode.transform.localPosition = " + groupNode.transform.localPosition.ToString());
			groupNode.transform.localEulerAngles = new Vector3(0f, -(float)newGroup.angel, 0f);
			groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
			groupNode.name = newGroup.GUID;
			ShareMethods.shareMethods.allGroupParentNodesIn3D.Add(groupNode);
		}
		return groupNode;
	}

	/// <summary>
	/// Linear search over registered nodes by name. The loop continues after a hit, so when two
	/// registered nodes share a name the later one is returned. Destroyed entries compare equal to
	/// null and are skipped. Returns null when nothing matches.
	/// </summary>
	public GameObject getGroupNodeObjIn2D(string cGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getGroupNodeObjIn2D start", false);
		GameObject result = null;
		if (ShareMethods.shareMethods.allGroupParentNodesIn2D != null && ShareMethods.shareMethods.allGroupParentNodesIn2D.Count > 0)
		{
			for (int i = 0; i < ShareMethods.shareMethods.allGroupParentNodesIn2D.Count; i++)
			{
				if (ShareMethods.shareMethods.allGroupParentNodesIn2D[i] != null && ShareMethods.shareMethods.allGroupParentNodesIn2D[i].name == cGUID)
				{
					result = ShareMethods.shareMethods.allGroupParentNodesIn2D[i];
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getGroupNodeObjIn2D end", false);
		return result;
	}

	/// <summary>
	/// 3D counterpart of getGroupNodeObjIn2D with the same last-match rule. It does not check the
	/// list itself for null.
	/// </summary>
	public GameObject getGroupNodeObjIn3D(string cGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getGroupNodeObjIn3D", false);
		GameObject result = null;
		for (int i = 0; i < ShareMethods.shareMethods.allGroupParentNodesIn3D.Count; i++)
		{
			if (ShareMethods.shareMethods.allGroupParentNodesIn3D[i] != null && ShareMethods.shareMethods.allGroupParentNodesIn3D[i].name == cGUID)
			{
				result = ShareMethods.shareMethods.allGroupParentNodesIn3D[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Nests groupObj under the group named by addKey, or, with addKey null, lifts everything below
	/// groupObj up one level. When nesting, groupObj takes addKey as ParentGUID, and it and each
	/// descendant get "_" plus addKey prefixed to their key. When un-nesting, direct children drop
	/// ParentGUID and "_" plus groupObj's GUID is removed from each descendant key; groupObj's own
	/// key is left unchanged. Example with groupObj G: child key "_G_" becomes "_", which is top
	/// level, and grandchild key "_G_C_" becomes "_C_".
	/// </summary>
	public void ChangeGroupAllSubKeyAndLevel(HouseGroupProduct groupObj, string addKey)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeGroupAllSubKeyAndLevel", false);
		if (groupObj == null)
		{
			return;
		}
		int levelStep = 1;
		// The sign of levelStep drives both the Level change and the branch taken below. It is
		// +1 when nesting and -1 when ungrouping.
		levelStep = ((addKey == null) ? -1 : 1);
		groupObj.Level += levelStep;
		if (levelStep == 1)
		{
			groupObj.ParentGUID = addKey;
			groupObj.key = "_" + addKey + groupObj.key;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeGroupAllSubKeyAndLevel 111", false);
		using (List<HouseGroupProduct>.Enumerator enumerator = ShareMethods.currentProgramData.groupProductList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseGroupProduct descendant = enumerator.Current;
				// Descendants are found by their key containing groupObj's GUID. DeleteStatus is
				// not checked, so deleted groups are adjusted too.
				if (descendant != null && descendant.key.Contains(groupObj.GUID) && descendant.GUID != groupObj.GUID)
				{
					descendant.Level += levelStep;
					if (levelStep == 1)
					{
						descendant.key = "_" + addKey + descendant.key;
					}
					else
					{
						if (descendant.ParentGUID == groupObj.GUID)
						{
							descendant.ParentGUID = null;
						}
						descendant.key = descendant.key.Replace("_" + groupObj.GUID, "");
					}
				}
			}
		}
	}

	/// <summary>
	/// Dissolves one group's data without touching its members' scene objects. It removes the
	/// group's distance lines, un-nests its descendants, marks it deleted, marks the matching
	/// proAround entry and destroys any HighlightableObject on its 3D node. splitGroup calls this
	/// and then releases the members itself.
	/// </summary>
	public void deleteGroup(HouseGroupProduct groupObj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteGroup", false);
		if (groupObj == null)
		{
			return;
		}
		ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(groupObj.GUID, true, null);
		this.ChangeGroupAllSubKeyAndLevel(groupObj, null);
		groupObj.DeleteStatus = 1;
		using (List<HouseProAround>.Enumerator enumerator = ShareMethods.currentProgramData.proAroundList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseProAround houseProAround = enumerator.Current;
				// Only the first live proAround entry whose SubProGUIDs string equals Products
				// exactly is marked. The whole comma list is compared, so the same GUIDs in
				// another order do not match.
				if (houseProAround.DeleteStatus != 1 && groupObj.Products == houseProAround.SubProGUIDs)
				{
					houseProAround.DeleteStatus = 1;
					break;
				}
			}
		}
		GameObject groupNodeObjIn3D = this.getGroupNodeObjIn3D(groupObj.GUID);
		if (groupNodeObjIn3D != null && groupNodeObjIn3D.GetComponent<HighlightableObject>() != null)
		{
			UnityEngine.Object.Destroy(groupNodeObjIn3D.GetComponent<HighlightableObject>());
		}
	}

	/// <summary>
	/// Lists direct products first, in list order, then the products of every deeper group whose
	/// key contains this GUID and whose Level is higher, each GUID once. Example: top group A with
	/// "p1,p2" and child B (key "_A_", Level 2) with "p2,p3" give p1, p2, p3. A null group gives an
	/// empty list.
	/// </summary>
	public List<string> GetGroupAllSubProduct(HouseGroupProduct groupObj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetGroupAllSubProduct", false);
		List<string> productGUIDs = new List<string>();
		if (groupObj != null)
		{
			if (groupObj.Products != null && groupObj.Products.Split(new char[]
			{
				','
			}).Length != 0)
			{
				foreach (string productGUID in groupObj.Products.Split(new char[]
				{
					','
				}))
				{
					if (!productGUIDs.Contains(productGUID))
					{
						productGUIDs.Add(productGUID);
					}
				}
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetGroupAllSubProduct 11", false);
			using (List<HouseGroupProduct>.Enumerator enumerator = ShareMethods.currentProgramData.groupProductList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					HouseGroupProduct subGroup = enumerator.Current;
					if (subGroup != null && subGroup.key.Contains(groupObj.GUID) && subGroup.GUID != groupObj.GUID && subGroup.Level > groupObj.Level && subGroup.Products != null && subGroup.Products.Split(new char[]
					{
						','
					}).Length != 0)
					{
						foreach (string productGUID in subGroup.Products.Split(new char[]
						{
							','
						}))
						{
							if (productGUID != null && productGUID != "" && !productGUIDs.Contains(productGUID))
							{
								productGUIDs.Add(productGUID);
							}
						}
					}
				}
			}
		}
		return productGUIDs;
	}

	/// <summary>
	/// Returns only the group's own Products entries, deduplicated and in order, without descending
	/// into sub groups.
	/// </summary>
	public List<string> GetGroupSubProduct(HouseGroupProduct groupObj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetGroupSubProduct", false);
		List<string> productGUIDs = new List<string>();
		if (groupObj.Products != null && groupObj.Products.Split(new char[]
		{
			','
		}).Length != 0)
		{
			foreach (string productGUID in groupObj.Products.Split(new char[]
			{
				','
			}))
			{
				if (!productGUIDs.Contains(productGUID))
				{
					productGUIDs.Add(productGUID);
				}
			}
		}
		return productGUIDs;
	}

	/// <summary>
	/// Returns every group whose key contains group.GUID, which means all descendants at any depth,
	/// deleted ones included. The group itself does not match, because a key holds only ancestor
	/// GUIDs.
	/// </summary>
	public List<HouseGroupProduct> GetGroupSubGroups(HouseGroupProduct group)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetGroupSubGroups", false);
		List<HouseGroupProduct> subGroups = new List<HouseGroupProduct>();
		using (List<HouseGroupProduct>.Enumerator enumerator = ShareMethods.currentProgramData.groupProductList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				HouseGroupProduct candidate = enumerator.Current;
				if (candidate != null && candidate.key.Contains(group.GUID))
				{
					subGroups.Add(candidate);
				}
			}
		}
		int index = 0;
		for (int i = 0; i < subGroups.Count - 1; i++)
		{
			index = i;
			for (int j = 0; j < subGroups.Count; j++)
			{
				if (subGroups[j].Level < subGroups[i].Level)
				{
					index = j;
				}
			}
			HouseGroupProduct value = subGroups[index];
			subGroups[index] = subGroups[i];
			subGroups[i] = value;
		}
		return subGroups;
	}

	/// <summary>
	/// Combines the world-space BoxCollider bounds of objs into one box and returns its min and max
	/// corners in x and y, plus its centre; z is ignored. When objs is null, the objects are looked
	/// up from objGUIDs, keeping only those with a BoxCollider. With no usable object, all three
	/// outputs are zero. Example: boxes spanning x 0..2, y 0..1 and x 1..5, y 3..4 give min (0, 0),
	/// max (5, 4) and centre (2.5, 2).
	/// </summary>
	public void getMinAndMaxPointInGroup(List<GameObject> objs, List<string> objGUIDs, out Vector2 minPoint, out Vector2 maxPoint, out Vector2 centerPoint)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getMinAndMaxPointInGroup", false);
		if (objs == null)
		{
			objs = new List<GameObject>();
			for (int i = 0; i < objGUIDs.Count; i++)
			{
				GameObject productGObj = ShareMethods.GetProductGObj(objGUIDs[i], null);
				if (productGObj != null && productGObj.GetComponent<BoxCollider>() != null)
				{
					objs.Add(productGObj);
				}
			}
		}
		minPoint = default(Vector2);
		maxPoint = default(Vector2);
		List<float> boundsXs = new List<float>();
		List<float> boundsYs = new List<float>();
		for (int j = 0; j < objs.Count; j++)
		{
			if (!(objs[j] == null))
			{
				boundsXs.Add(objs[j].GetComponent<BoxCollider>().bounds.min.x);
				boundsXs.Add(objs[j].GetComponent<BoxCollider>().bounds.max.x);
				boundsYs.Add(objs[j].GetComponent<BoxCollider>().bounds.min.y);
				boundsYs.Add(objs[j].GetComponent<BoxCollider>().bounds.max.y);
			}
		}
		float minX = 0f;
		float maxX = 0f;
		float minY = 0f;
		float maxY = 0f;
		for (int k = 0; k < boundsXs.Count; k++)
		{
			// The first value seeds both extremes, so a box lying entirely at negative coordinates
			// is not stretched to include 0.
			if (k == 0)
			{
				minX = boundsXs[0];
				maxX = boundsXs[0];
			}
			if (minX > boundsXs[k])
			{
				minX = boundsXs[k];
			}
			if (maxX < boundsXs[k])
			{
				maxX = boundsXs[k];
			}
		}
		for (int l = 0; l < boundsYs.Count; l++)
		{
			if (l == 0)
			{
				minY = boundsYs[0];
				maxY = boundsYs[0];
			}
			if (minY > boundsYs[l])
			{
				minY = boundsYs[l];
			}
			if (maxY < boundsYs[l])
			{
				maxY = boundsYs[l];
			}
		}
		minPoint = new Vector2(minX, minY);
		maxPoint = new Vector2(maxX, maxY);
		centerPoint = new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f);
	}

	/// <summary>
	/// Builds the 2D scene tree for a group record. It creates the group's node and missing product
	/// objects under houseAnchor, then nodes for every descendant, then each descendant's products
	/// under that descendant's node. Each nested IEnumerator is yielded, so Unity runs it to
	/// completion before the next step. With insertUndoRedo, a DragAddFavGroup undo entry is added.
	/// </summary>
	public IEnumerator create2DGroupByData(HouseGroupProduct _newHouseGroup, bool createPro = true, bool insertUndoRedo = false)
	{
		ShareMethods.shareMethods.AddLogStrMessage("create2DGroupByData begin _newHouseGroup = " + _newHouseGroup.GUID, false);
		GameObject _parentNode = GlobalObject.houseAnchor;
		yield return this.create2DGroupObj(_newHouseGroup, _parentNode, createPro);
		List<HouseGroupProduct> _addGroupSubGroups = this.GetGroupSubGroups(_newHouseGroup);
		if (_addGroupSubGroups != null && _addGroupSubGroups.Count > 0)
		{
			// All descendant nodes are created and nested first, so a parent node already exists
			// when the loop below looks it up. A sub group whose parent node cannot be found falls
			// back to houseAnchor.
			this.createGroupAndSubGroupsNodeObjIn2D(_addGroupSubGroups);
			for (int i = 0; i < _addGroupSubGroups.Count; i++)
			{
				if (_addGroupSubGroups[i].GUID != _newHouseGroup.GUID)
				{
					HouseGroupProduct subGroup = _addGroupSubGroups[i];
					Transform parentTransform = GlobalObject.houseAnchor.transform;
					if (!string.IsNullOrEmpty(subGroup.ParentGUID) && this.getGroupNodeObjIn2D(subGroup.ParentGUID) != null)
					{
						parentTransform = this.getGroupNodeObjIn2D(subGroup.ParentGUID).transform;
					}
					yield return this.create2DGroupObj(subGroup, parentTransform.gameObject, createPro);
				}
			}
		}
		if (insertUndoRedo)
		{
			List<HouseGroupProduct> addedGroups = new List<HouseGroupProduct>();
			addedGroups.Add(_newHouseGroup);
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DragAddFavGroup, addedGroups, null, null, null, null);
		}
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Finds or creates the group's 2D node and parents it to parentNode. When createPro is true,
	/// it creates 2D objects for listed products that have none yet, places each by its stored
	/// local coordinate, angle and flip, and passes it to CHouse2D.SetProductInRoomByGUID with the
	/// group's RoomDtoGUID. Products that already have an object are left where they are. Finally
	/// the node's local pose is set from the record, and the node is named by GUID.
	/// </summary>
	public IEnumerator create2DGroupObj(HouseGroupProduct _newHouseGroup, GameObject parentNode, bool createPro = true)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("create2DGroupObj strat", false);
		GameObject _groupNode = this.getGroupNodeObjIn2D(_newHouseGroup.GUID);
		string[] _proCoordinate = _newHouseGroup.coordinate.Split(new char[]
		{
			'_'
		});
		if (_groupNode == null)
		{
			_groupNode = new GameObject();
			ShareMethods.shareMethods.allGroupParentNodesIn2D.Add(_groupNode);
		}
		// Assigning parent keeps the world pose, but the local pose set at the end of the method
		// overrides it.
		_groupNode.transform.parent = parentNode.transform;
		if (_newHouseGroup.Products != null & createPro)
		{
			string[] productGUIDs = _newHouseGroup.Products.Split(new char[]
			{
				','
			});
			for (int i = 0; i < productGUIDs.Length; i++)
			{
				RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(productGUIDs[i]);
				if (roomProductDto != null)
				{
					if (ShareMethods.GetProductGObj(roomProductDto.gUID, null) == null)
					{
						GameObject productObj = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(roomProductDto);
						if (productObj != null)
						{
							productObj.transform.parent = _groupNode.transform;
							string[] productCoordinate = roomProductDto.coordinate.Split(new char[]
							{
								'_'
							});
							productObj.transform.localPosition = new Vector3(float.Parse(productCoordinate[0]), float.Parse(productCoordinate[1]), ShareMethods.default2DZNum);
							productObj.transform.localScale = new Vector3(1f, 1f, 1f);
							productObj.transform.localEulerAngles = new Vector3(0f, 0f, (float)roomProductDto.angle);
							ChangeProduct.Instance.MirrorOverturn(roomProductDto.FlipStatus, productObj, false, false);
							CHouse2D.cHouse2D.SetProductInRoomByGUID(productObj.name, _newHouseGroup.RoomDtoGUID);
						}
					}
				}
			}
		}
		// The node's pose is set after the products are attached, so the products move with the
		// node and keep their local offsets.
		_groupNode.transform.localPosition = new Vector3(float.Parse(_proCoordinate[0]), float.Parse(_proCoordinate[1]), ShareMethods.default2DZNum);
		_groupNode.transform.localEulerAngles = new Vector3(0f, 0f, (float)_newHouseGroup.angel);
		_groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
		ChangeProduct.Instance.MirrorOverturn(_newHouseGroup.FlipStatus, _groupNode, false, true);
		_groupNode.name = _newHouseGroup.GUID;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("create2DGroupObj end", false);
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Rebuilds the 3D group hierarchy from the records. Every live group gets a 3D node, and
	/// groups whose ParentGUID is longer than five characters are nested under their parent's node,
	/// which is created on demand. Each node's local position, height, angle and flip are then set
	/// from its record. Parenting happens before the pose is written, so the coordinates are read
	/// as offsets from the parent.
	/// </summary>
	public void setGroupLevel3D()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D start ", false);
		if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D 创建3d组，并将产品放进组里 ", false);
			for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
			{
				HouseGroupProduct groupData = ShareMethods.currentProgramData.groupProductList[i];
				if (groupData != null && groupData.DeleteStatus != 1)
				{
					if (Instance.getGroupNodeObjIn3D(groupData.GUID) == null)
					{
						Instance.addGroupParentNodeIn3D(groupData);
					}
					GameObject groupNode = Instance.getGroupNodeObjIn3D(groupData.GUID);
					if (groupData.ParentGUID != null && groupData.ParentGUID != "" && groupData.ParentGUID.Length > 5)
					{
						if (Instance.getGroupNodeObjIn3D(groupData.ParentGUID) == null)
						{
							HouseGroupProduct parentGroup = Instance.GetHouseGroupProductByGUID(groupData.ParentGUID, false);
							if (parentGroup != null)
							{
								Instance.addGroupParentNodeIn3D(parentGroup);
							}
						}
						GameObject parentNode = Instance.getGroupNodeObjIn3D(groupData.ParentGUID);
						if (parentNode != null)
						{
							groupNode.transform.parent = parentNode.transform;
						}
					}
					string[] coordinate = groupData.coordinate.Split(new char[]
					{
						'_'
					});
					groupNode.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, (float)groupData.marginFloor / ShareMethods.exceptNum, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
					groupNode.transform.localEulerAngles = new Vector3(0f, -(float)groupData.angel, 0f);
					groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
					ChangeProduct.Instance.MirrorOverturn(groupData.FlipStatus, groupNode, true, true);
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D end ", false);
	}

	/// <summary>
	/// Rebuilds the 2D group hierarchy in two passes. The first pass makes sure every live group
	/// has a node under houseAnchor, with its local position and angle set from the record. The
	/// second pass nests child nodes under their parents and sets their pose again relative to the
	/// parent.
	/// </summary>
	public void setGroupLevel2D()
	{
		ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin", false);
		if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
		{
			ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 11111", false);
			for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
			{
				HouseGroupProduct groupData = ShareMethods.currentProgramData.groupProductList[i];
				if (groupData != null && groupData.DeleteStatus != 1)
				{
					GameObject groupNode = this.getGroupNodeObjIn2D(groupData.GUID);
					if (groupNode == null)
					{
						groupNode = this.addGroupParentObjIn2D(groupData);
					}
					if (!(groupNode == null))
					{
						groupNode.transform.parent = GlobalObject.houseAnchor.transform;
						string[] coordinate = groupData.coordinate.Split(new char[]
						{
							'_'
						});
						float localX = 0f;
						float localY = 0f;
						if (coordinate.Length >= 2)
						{
							localX = float.Parse(coordinate[0]);
							localY = float.Parse(coordinate[1]);
						}
						groupNode.transform.localPosition = new Vector3(localX, localY, ShareMethods.default2DZNum);
						groupNode.transform.localEulerAngles = new Vector3(0f, 0f, (float)groupData.angel);
						// For each proAround entry whose SubProGUIDs equals the group's Products
						// string, a "MainProCenterPoint" marker is placed at MainProX and MainProY
						// in anchor space. It is then moved under the group node, keeping that
						// world position.
						using (List<HouseProAround>.Enumerator enumerator = ShareMethods.currentProgramData.proAroundList.GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								HouseProAround houseProAround = enumerator.Current;
								if (groupData.Products != null && groupData.Products.Length > 0 && houseProAround.SubProGUIDs == groupData.Products)
								{
									GameObject centerMarker = new GameObject();
									centerMarker.name = "MainProCenterPoint";
									centerMarker.transform.parent = GlobalObject.houseAnchor.transform;
									centerMarker.transform.localPosition = new Vector3((float)houseProAround.MainProX, (float)houseProAround.MainProY, 0f);
									centerMarker.transform.localScale = new Vector3(1f, 1f, 1f);
									centerMarker.transform.parent = groupNode.transform;
								}
							}
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 22222", false);
			// Nesting waits until every node exists, so a parent that appears later in the list is
			// still found. Because reparenting changes the frame of reference, the local position,
			// flip scale and angle are written again.
			for (int j = 0; j < ShareMethods.currentProgramData.groupProductList.Count; j++)
			{
				HouseGroupProduct groupData = ShareMethods.currentProgramData.groupProductList[j];
				if (groupData != null && groupData.DeleteStatus != 1)
				{
					GameObject groupNode = this.getGroupNodeObjIn2D(groupData.GUID);
					if (!(groupNode == null))
					{
						if (!string.IsNullOrEmpty(groupData.ParentGUID))
						{
							if (groupData.ParentGUID.Length > 5)
							{
								GameObject parentNode = this.getGroupNodeObjIn2D(groupData.ParentGUID);
								if (parentNode != null)
								{
									groupNode.transform.parent = parentNode.transform;
									string[] coordinate = groupData.coordinate.Split(new char[]
									{
										'_'
									});
									float localX = 0f;
									float localY = 0f;
									if (coordinate.Length >= 2)
									{
										localX = float.Parse(coordinate[0]);
										localY = float.Parse(coordinate[1]);
									}
									groupNode.transform.localPosition = new Vector3(localX, localY, ShareMethods.default2DZNum);
									int scaleX = 1;
									int scaleY = 1;
									if (groupData.FlipStatus == "01")
									{
										scaleX = 1;
										scaleY = -1;
									}
									else if (groupData.FlipStatus == "00")
									{
										scaleX = 1;
										scaleY = 1;
									}
									else if (groupData.FlipStatus == "11")
									{
										scaleX = -1;
										scaleY = -1;
									}
									else if (groupData.FlipStatus == "10")
									{
										scaleX = -1;
										scaleY = 1;
									}
									groupNode.transform.localScale = new Vector3((float)scaleX, (float)scaleY, 1f);
									groupNode.transform.localEulerAngles = new Vector3(0f, 0f, (float)groupData.angel);
								}
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D end", false);
	}

	/// <summary>
	/// 3D counterpart of create2DGroupByData. Sub groups are looked up in a map of live groups, so
	/// deleted descendants get no products built, and descendants without a ParentGUID are skipped.
	/// Unless isUndoRedo is true, an AddGroup undo entry is stored with the descendant list and the
	/// group serialised as JSON.
	/// </summary>
	public IEnumerator create3DGroupByData(HouseGroupProduct _newHouseGroup, bool isUndoRedo = false)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("create3DGroupByData", false);
		GameObject _parentNode = GlobalObject.furniturePanel;
		yield return this.create3DGroupObj(_newHouseGroup, _parentNode);
		List<HouseGroupProduct> _addGroupSubGroups = this.GetGroupSubGroups(_newHouseGroup);
		if (_addGroupSubGroups != null && _addGroupSubGroups.Count > 0)
		{
			this.createGroupAndSubGroupsNodeObjIn3D(_addGroupSubGroups);
			Dictionary<string, HouseGroupProduct> _dic = this.groupProductListToDic();
			for (int i = 0; i < _addGroupSubGroups.Count; i++)
			{
				if (_addGroupSubGroups[i].GUID != _newHouseGroup.GUID && _dic.ContainsKey(_addGroupSubGroups[i].GUID))
				{
					HouseGroupProduct subGroup = _dic[_addGroupSubGroups[i].GUID];
					if (subGroup != null)
					{
						if (subGroup.ParentGUID != null)
						{
							GameObject parentNode = this.getGroupNodeObjIn3D(subGroup.ParentGUID);
							yield return this.create3DGroupObj(subGroup, parentNode);
						}
					}
				}
			}
		}
		if (!isUndoRedo)
		{
			CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddGroup, null, _addGroupSubGroups, Newtonsoft.Json.JsonConvert.SerializeObject(_newHouseGroup), null, null);
		}
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Finds or creates the group's 3D node and registers it. With a non-null parentNode, it
	/// parents the node, maps plan x and y divided by exceptNum to x and z, sets the height from
	/// marginFloor, turns it by -angel about Y, applies FlipStatus, names it, and then builds the
	/// direct products. With a null parentNode, a newly created node is registered but left unnamed
	/// and unplaced.
	/// </summary>
	public IEnumerator create3DGroupObj(HouseGroupProduct _newHouseGroup, GameObject parentNode)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("create3DGroupObj", false);
		GameObject _groupNode = this.getGroupNodeObjIn3D(_newHouseGroup.GUID);
		string[] _proCoordinate = _newHouseGroup.coordinate.Split(new char[]
		{
			'_'
		});
		if (_groupNode == null)
		{
			_groupNode = new GameObject();
			ShareMethods.shareMethods.allGroupParentNodesIn3D.Add(_groupNode);
		}
		if (!(parentNode == null))
		{
			_groupNode.transform.parent = parentNode.transform;
			_groupNode.transform.localPosition = new Vector3(float.Parse(_proCoordinate[0]) / ShareMethods.exceptNum, (float)_newHouseGroup.marginFloor / ShareMethods.exceptNum, float.Parse(_proCoordinate[1]) / ShareMethods.exceptNum);
			_groupNode.transform.localEulerAngles = new Vector3(0f, -(float)_newHouseGroup.angel, 0f);
			_groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
			ChangeProduct.Instance.MirrorOverturn(_newHouseGroup.FlipStatus, _groupNode, true, true);
			_groupNode.name = _newHouseGroup.GUID;
			if (!string.IsNullOrEmpty(_newHouseGroup.Products))
			{
				GroupController.CreateGroup3DPros(_newHouseGroup.Products.Split(new char[]
				{
					','
				}), _groupNode, _newHouseGroup);
			}
		}
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Builds the 3D objects of the given product GUIDs under parentNode. Products whose model is
	/// already loaded are created at once; the rest are passed to the loading path.
	/// </summary>
	private static void CreateGroup3DPros(string[] addGroupProObjs, GameObject parentNode, HouseGroupProduct _newHouseGroup)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGroup3DPros", false);
		for (int i = 0; i < addGroupProObjs.Length; i++)
		{
			RoomProductDto productData = ShareMethods.GetProductDataByGUID(addGroupProObjs[i]);
			if (productData != null)
			{
				string[] coordinate = productData.coordinate.Split(new char[]
				{
					'_'
				});
				Products products = CSencesController.Instance.fnGetProducts(productData.productID, productData.ModelID, productData.MakeupID);
				string assetPath = null;
				// The asset path comes from the product's texture URL when
				// CheckRoomProductIsSolriRel returns true, otherwise from the first model's
				// U3DFileUrl. Only products whose asset is already in loaderObjectDic are built
				// here; the others go to GroupCreateProLoadingBox.
				if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(productData))
				{
					assetPath = ShareMethods.ReturnChoosePath(productData.ProductDtoTextureURL, products.ID);
				}
				else
				{
					assetPath = ShareMethods.ReturnChoosePath(products.ModelList[0].U3DFileUrl, products.ID);
				}
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(assetPath))
				{
					GameObject productObj = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj3D(productData, products);
					if (productObj != null)
					{
						productObj.transform.parent = parentNode.transform;
						productObj.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, (float)productData.marginFloor / ShareMethods.exceptNum, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
						productObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
						string[] originalSize = productData.originalSize.Split(new char[]
						{
							'_'
						});
						string[] realSize = productData.realSize.Split(new char[]
						{
							'_'
						});
						// Size strings are split on '_'. Index 0 drives the x scale, index 2 the Y
						// scale and index 1 the Z scale. A component stays at 1 when its original
						// text is exactly "0". Example: originalSize "100_50_80" and realSize
						// "200_50_40" give a scale of (2, 0.5, 1).
						float scaleX = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
						float scaleY = 1f;
						if (originalSize[2] != "0")
						{
							scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
						}
						float scaleZ = 1f;
						if (originalSize[1] != "0")
						{
							scaleZ = float.Parse(realSize[1]) / float.Parse(originalSize[1]);
						}
						productObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
						ChangeProduct.Instance.FurnitureMirrorImage(productData.FlipStatus, productObj, true, false);
					}
				}
				else
				{
					DownloadAndCreateAssect.downloadAndCreateAssect.GroupCreateProLoadingBox(productData, products);
				}
			}
		}
	}

	/// <summary>
	/// First makes sure each listed group has a 2D node. It then nests every group whose ParentGUID
	/// is longer than five characters under its parent's node, building missing nodes from the
	/// records, and sets its local position, angle and flip relative to that parent. Because all
	/// nodes exist before nesting starts, the order of the list does not matter.
	/// </summary>
	public void createGroupAndSubGroupsNodeObjIn2D(List<HouseGroupProduct> addGroup)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGroupAndSubGroupsNodeObjIn2D", false);
		for (int i = 0; i < addGroup.Count; i++)
		{
			this.addGroupParentObjIn2D(addGroup[i]);
		}
		for (int j = 0; j < addGroup.Count; j++)
		{
			HouseGroupProduct subGroup = addGroup[j];
			if (!string.IsNullOrEmpty(subGroup.ParentGUID))
			{
				if (subGroup.ParentGUID.Length > 5)
				{
					GameObject groupNode = this.getGroupNodeObjIn2D(subGroup.GUID);
					if (groupNode == null)
					{
						HouseGroupProduct subGroupData = this.GetHouseGroupProductByGUID(subGroup.GUID, false);
						groupNode = this.addGroupParentObjIn2D(subGroupData);
					}
					GameObject parentNode = this.getGroupNodeObjIn2D(subGroup.ParentGUID);
					if (parentNode == null)
					{
						HouseGroupProduct parentGroup = this.GetHouseGroupProductByGUID(subGroup.ParentGUID, false);
						parentNode = this.addGroupParentObjIn2D(parentGroup);
					}
					if (parentNode != null && groupNode != null)
					{
						groupNode.transform.parent = parentNode.transform;
						string[] coordinate = subGroup.coordinate.Split(new char[]
						{
							'_'
						});
						if (coordinate.Length >= 2)
						{
							if (coordinate[0] != null)
							{
								if (coordinate[0] != "")
								{
									float.Parse(coordinate[0]);
								}
							}
							if (coordinate[1] != null)
							{
								if (coordinate[1] != "")
								{
									float.Parse(coordinate[1]);
								}
							}
						}
						// The scale is reset to 1 before MirrorOverturn, so the flip is applied
						// from an unscaled node and not on top of an earlier flip.
						groupNode.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), ShareMethods.default2DZNum);
						groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
						groupNode.transform.localEulerAngles = new Vector3(0f, 0f, (float)subGroup.angel);
						ChangeProduct.Instance.MirrorOverturn(subGroup.FlipStatus, groupNode, false, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// 3D counterpart of createGroupAndSubGroupsNodeObjIn2D. Positions are plan values divided by
	/// exceptNum, the height comes from marginFloor, and the turn is -angel about Y.
	/// </summary>
	public void createGroupAndSubGroupsNodeObjIn3D(List<HouseGroupProduct> addGroup)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGroupAndSubGroupsNodeObjIn3D", false);
		for (int i = 0; i < addGroup.Count; i++)
		{
			this.addGroupParentNodeIn3D(addGroup[i]);
		}
		for (int j = 0; j < addGroup.Count; j++)
		{
			HouseGroupProduct subGroup = addGroup[j];
			if (!string.IsNullOrEmpty(subGroup.ParentGUID))
			{
				if (subGroup.ParentGUID.Length > 5)
				{
					GameObject groupNode = this.getGroupNodeObjIn3D(subGroup.GUID);
					if (groupNode == null)
					{
						groupNode = this.addGroupParentNodeIn3D(subGroup);
					}
					GameObject parentNode = this.getGroupNodeObjIn3D(subGroup.ParentGUID);
					if (parentNode == null)
					{
						HouseGroupProduct parentGroup = this.GetHouseGroupProductByGUID(subGroup.ParentGUID, false);
						parentNode = this.addGroupParentNodeIn3D(parentGroup);
					}
					if (parentNode != null && groupNode != null)
					{
						groupNode.transform.parent = parentNode.transform;
						string[] coordinate = subGroup.coordinate.Split(new char[]
						{
							'_'
						});
						// Plan x and y map to 3D x and z, and the height is the sub group's
						// marginFloor offset, all relative to the parent node.
						groupNode.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, (float)subGroup.marginFloor / ShareMethods.exceptNum, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
						groupNode.transform.localEulerAngles = new Vector3(0f, -(float)subGroup.angel, 0f);
						groupNode.transform.localScale = new Vector3(1f, 1f, 1f);
						ChangeProduct.Instance.MirrorOverturn(subGroup.FlipStatus, groupNode, true, true);
					}
				}
			}
		}
	}
}
