/*
 * Builds and places scene objects for a drawing view. It flips the mirrored 2D sprites of
 * double-face attachments, builds 2D wall-mark sprites, applies room property changes that arrive
 * as JSON, and rebuilds each room's 3D floor and ceiling meshes from its wall outline. It also
 * places the shared left and right marker objects at the ends of an attachment or of the entrance
 * door. Floor and ceiling objects are looked up by the name "<room GUID>_3DFloor" or "_3DCeil" in
 * shared CHouse3D lists, and are created only when absent. This means repeat calls refresh the
 * same objects instead of adding duplicates. The marker placement works by parenting a marker to
 * the target, setting its local pose and then parenting it back to accurateDraw2DParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
	/// <summary>
	/// Flips the attachment with negative local scale: mirrorX negates X and mirrorZ negates the
	/// local Y axis, because the 2D view lays world Z along Y. It then moves the named end points
	/// to match. When neither flag is set, only the scale is reset to (1,1,1) and no point moves.
	/// Null inputs leave everything unchanged.
	/// </summary>
	public void MirrorDoubleFaceAttachment(bool mirrorX, bool mirrorZ, GameObject attachmentGobj, Specification3 specification, bool isFace)
	{
		if (attachmentGobj == null || specification == null)
		{
			return;
		}
		int scaleX = 1;
		if (mirrorX)
		{
			scaleX = -1;
		}
		int scaleY = 1;
		if (mirrorZ)
		{
			scaleY = -1;
		}
		attachmentGobj.transform.localScale = new Vector3((float)scaleX, (float)scaleY, 1f);
		GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(attachmentGobj, "rightpoint");
		GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(attachmentGobj, "leftpoint");
		GameObject closingPoint = ShareMethods.GetSubGameObjectBySubName(attachmentGobj, "ClosingFalngPoint");
		// With Z mirrored, both ends drop to y = -Width. For example, Length 100 and Width 20 put
		// rightpoint at (50,-20,0) and leftpoint at (-50,-20,0). The X-and-Z case below swaps the
		// signs of x.
		if (!mirrorX && mirrorZ)
		{
			if (rightPoint != null)
			{
				rightPoint.transform.localPosition = new Vector3((float)(specification.Length / 2), (float)(-(float)specification.Width), 0f);
			}
			if (leftPoint != null)
			{
				leftPoint.transform.localPosition = new Vector3((float)(-specification.Length / 2), (float)(-(float)specification.Width), 0f);
			}
			// The early return only skips the rest of the if/else chain, so it has the same effect
			// as falling through to the end.
			if (closingPoint != null)
			{
				closingPoint.transform.localPosition = new Vector3(0f, 0f, 0f);
				return;
			}
		}
		else if (mirrorX && mirrorZ)
		{
			if (rightPoint != null)
			{
				rightPoint.transform.localPosition = new Vector3((float)(-specification.Length / 2), (float)(-(float)specification.Width), 0f);
			}
			if (leftPoint != null)
			{
				leftPoint.transform.localPosition = new Vector3((float)(specification.Length / 2), (float)(-(float)specification.Width), 0f);
			}
			if (closingPoint != null)
			{
				closingPoint.transform.localPosition = new Vector3(0f, 0f, 0f);
				return;
			}
		}
		else if (mirrorX && !mirrorZ)
		{
			if (rightPoint != null)
			{
				rightPoint.transform.localPosition = new Vector3((float)(-specification.Length / 2), rightPoint.transform.localPosition.y, 0f);
			}
			if (leftPoint != null)
			{
				leftPoint.transform.localPosition = new Vector3((float)(specification.Length / 2), leftPoint.transform.localPosition.y, 0f);
			}
		}
	}

	/// <summary>
	/// Builds one 2D wall-mark sprite under accurateDraw2DParent, sized from the mark's
	/// Specification and turned to lie along the given wall. The GUID is recorded as rendered
	/// before the object exists, and the object is named by that GUID, so other code can find it by
	/// name.
	/// </summary>
	public void CreateWallMarkGobjByWallMark(Attachment.WallMark WallMark, GaiaWall wall)
	{
		if (!this.GetHasRender(WallMark.GUID))
		{
			this.SetHasRender(WallMark.GUID);
		}
		// NGUITools.AddChild instantiates the prefab under the parent, so a new object is created
		// on every call, even when this GUID was already recorded.
		GameObject wallMarkGobj = NGUITools.AddChild(this.accurateDraw2DParent, this.WallMark_2DPrefab);
		wallMarkGobj.GetComponent<WallMarkData>().myWallMark = WallMark;
		wallMarkGobj.name = WallMark.GUID;
		// This sprite is the fallback for any WallMarkType that the switch does not list.
		string spriteName = "柱子";
		switch (WallMark.WallMarkType)
		{
		case Attachment.WallMarkType.HangingStove:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.Switch:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.AirConditionVent:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.Radiator:
			spriteName = "暖气片";
			break;
		case Attachment.WallMarkType.ForceElectricityBox:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.NaturalGasMeter:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.WeekElectricityBox:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.ThreeHoles:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.WaterMeter:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.NetWorkSocket:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.FineHoles:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.CableTV:
			spriteName = "2D墙标";
			break;
		case Attachment.WallMarkType.WallBeam:
			spriteName = "房梁";
			break;
		case Attachment.WallMarkType.WallColumn:
			spriteName = "墙柱";
			break;
		case Attachment.WallMarkType.Flue:
			spriteName = "烟道";
			break;
		}
		wallMarkGobj.GetComponent<UISprite>().spriteName = spriteName;
		// The mark's 3D position maps its x and z onto the sprite's local x and y. z = -5 puts it
		// at a fixed depth in front of the plan.
		wallMarkGobj.transform.localPosition = new Vector3(WallMark.Position.x, WallMark.Position.z, -5f);
		Vector2 fromPoint = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
		Vector2 toPoint = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
		// The angle of the wall's start-to-end line in the XZ plane turns the sprite, plus 180
		// degrees, so that the sprite is drawn in the opposite direction along the wall.
		float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(fromPoint, toPoint);
		wallMarkGobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180f));
		int length = WallMark.Specification.Length;
		int width = WallMark.Specification.Width;
		// The widget takes width from Length and height from Width. The box collider copies the
		// same size with a depth of 5, so clicks match the drawn area.
		wallMarkGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;
		wallMarkGobj.GetComponent<UISprite>().GetComponent<UIWidget>().height = width;
		wallMarkGobj.GetComponent<BoxCollider>().size = new Vector3((float)length, (float)width, 5f);
		// All five named children must exist in WallMark_2DPrefab, because their transforms are
		// written right away.
		GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(wallMarkGobj, "rightpoint");
		GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(wallMarkGobj, "leftpoint");
		GameObject closingPoint = ShareMethods.GetSubGameObjectBySubName(wallMarkGobj, "closingfalngpoint");
		GameObject rightPointS = ShareMethods.GetSubGameObjectBySubName(wallMarkGobj, "rightpointS");
		GameObject leftPointS = ShareMethods.GetSubGameObjectBySubName(wallMarkGobj, "leftpointS");
		// Integer halving truncates toward zero. With Length 25, the right points sit at x 12 and
		// the left points at x -12. The "S" points sit 10 units below, and the closing point sits
		// Length units below the centre.
		rightPoint.transform.localPosition = new Vector3((float)(length / 2), 0f, 0f);
		leftPoint.transform.localPosition = new Vector3((float)(-length / 2), 0f, 0f);
		rightPointS.transform.localPosition = new Vector3((float)(length / 2), -10f, 0f);
		leftPointS.transform.localPosition = new Vector3((float)(-length / 2), -10f, 0f);
		closingPoint.transform.localPosition = new Vector3(0f, (float)(-(float)length), 0f);
	}

	/// <summary>
	/// Applies room type, style and height from a JSON ChangeType to the room that was last
	/// double-clicked. The RoomDto and the floor's name label are refreshed only when the engine
	/// reports IsSuccess.
	/// </summary>
	public void ModifyRoomProperties(string jsonvalue)
	{
		ChangeType changeType = new ChangeType();
		changeType = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
		// Short-circuit order matters: the engine is only called once a double-clicked room exists
		// and the JSON gave a non-null object. RoomHeight is passed to it cast to int.
		if (AccurateDrawShareMathods.current.doubleClickRoom != null && changeType != null && AccurateDrawCreateGObj.current.drawingEnginee.SetRoomTypeStryleHeight(AccurateDrawShareMathods.current.doubleClickRoom, changeType.paramsAry.romeTypeCode, changeType.paramsAry.roomStyleID, (int)changeType.paramsAry.RoomHeight).IsSuccess)
		{
			ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(AccurateDrawShareMathods.current.doubleClickRoom);
			GameObject floorGObj = ShareMethods.GetFloorGObj(AccurateDrawShareMathods.current.doubleClickRoom.GUID);
			if (floorGObj != null && floorGObj.transform.Find("NameLabel") != null && floorGObj.transform.Find("NameLabel").GetComponent<UILabel>() != null)
			{
				UILabel nameLabel = floorGObj.transform.Find("NameLabel").GetComponent<UILabel>();
				string roomName = null;
				// The label text comes from the room type code through Returnroomproperties. The
				// label is only touched when the floor object, its NameLabel child and that
				// child's UILabel all exist.
				ShareMethods.shareMethods.Returnroomproperties(changeType.paramsAry.romeTypeCode, out roomName);
				nameLabel.text = roomName;
			}
		}
	}

	public void createLwin3DGobj()
	{
	}

	/// <summary>
	/// Rebuilds or creates the room's 3D floor mesh from its wall outline and registers a new
	/// object in CHouse3D.all3DFloorParent. The isDiBan flag switches how texture tiling sizes are
	/// found.
	/// </summary>
	public void cereateOnDoubleTapWallMarkGO3DFloor(GaiaRoom _gaiaRoom, bool isDiBan = false)
	{
		List<Vector2> floorPoints = new List<Vector2>();
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);
		// The outline takes the start point of each wall in GetWalls order, divided by
		// ShareMethods.exceptNum. For arc walls it adds the inner arc points only: indices 1 to
		// Count-2, so the first and last are skipped. Arc points give x and y, while wall starts
		// give X and Z.
		foreach (GaiaWall gaiaWall in _gaiaRoom.GetWalls())
		{
			floorPoints.Add(new Vector2((float)gaiaWall.StartingPoint.X / ShareMethods.exceptNum, (float)gaiaWall.StartingPoint.Z / ShareMethods.exceptNum));
			if (gaiaWall.isArcWall && gaiaWall.unityArcPoints != null && gaiaWall.unityArcPoints.Count > 0)
			{
				for (int i = 1; i < gaiaWall.unityArcPoints.Count - 1; i++)
				{
					Vector3 arcPoint = gaiaWall.unityArcPoints[i];
					floorPoints.Add(new Vector2(arcPoint.x / ShareMethods.exceptNum, arcPoint.y / ShareMethods.exceptNum));
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor", false);
		bool found = false;
		GameObject floorGobj = null;
		// Reuses the floor object whose name matches this room, so repeat calls rebuild the same
		// object. Null entries in the list are skipped.
		foreach (GameObject existingGobj in CHouse3D.all3DFloorParent)
		{
			if (existingGobj != null && existingGobj.name == _gaiaRoom.GUID + "_3DFloor")
			{
				found = true;
				floorGobj = existingGobj;
				break;
			}
		}
		if (!found)
		{
			floorGobj = new GameObject();
		}
		floorGobj.name = _gaiaRoom.GUID + "_3DFloor";
		floorGobj.tag = "Floor";
		// The material is set only on a new object, so an existing floor keeps its current
		// material. A room that is not set up gets the default colour material when ProviderType
		// is 2; every other case goes to ChangeFloorMaterial.
		if (!found)
		{
			floorGobj.AddComponent<MeshFilter>();
			floorGobj.AddComponent<MeshRenderer>();
			if (!_gaiaRoom.roomIsSetted() && ShareMethods.currentProgramData.ProviderType == 2)
			{
				floorGobj.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
			}
			else
			{
				ChangeFloorMaterial.changeFloorMaterial(floorGobj, roomDto);
			}
		}
		ShareMethods.RefreshFloor(floorGobj, floorPoints, true);
		// Re-tiling applies only to an existing textured floor outside the isDiBan path, and only
		// when the numeric floorTextureID is above newDizhuanID. int.Parse throws if
		// floorTextureID is not an integer.
		if (found && floorGobj.GetComponent<Renderer>().material.mainTexture != null && !isDiBan && int.Parse(roomDto.floorTextureID) > ShareMethods.newDizhuanID)
		{
			float texWidth = 600f;
			float texHeight = 600f;
			// TexSize is read as "width_height". For example, "800_400" gives an 800 x 400 tile.
			// An empty, null or wrongly split value keeps the 600 x 600 default.
			if (roomDto.FloorTex.TexSize != "" && roomDto.FloorTex.TexSize != null && roomDto.FloorTex.TexSize.Split(new char[]
			{
				'_'
			}).Length == 2)
			{
				texWidth = float.Parse(roomDto.FloorTex.TexSize.Split(new char[]
				{
					'_'
				})[0]);
				texHeight = float.Parse(roomDto.FloorTex.TexSize.Split(new char[]
				{
					'_'
				})[1]);
			}
			ShareMethods.Refresh3DFloorMesh(floorGobj, texWidth, texHeight, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
		}
		if (isDiBan)
		{
			float floorTexWidth;
			float floorTexHeight;
			ChangeFloorMaterial.getFloorWidthAndHeight(roomDto, out floorTexWidth, out floorTexHeight);
			ShareMethods.Refresh3DFloorMesh(floorGobj, floorTexWidth, floorTexHeight, true);
		}
		// Old mesh colliders are removed before a new one is added. Unity fills an added
		// MeshCollider from the MeshFilter's current mesh, so it picks up the refreshed outline.
		// Destroy is deferred, so both colliders exist until the end of the frame.
		foreach (MeshCollider meshCollider in floorGobj.GetComponents<MeshCollider>())
		{
			UnityEngine.Object.Destroy(meshCollider);
		}
		floorGobj.AddComponent<MeshCollider>();
		// Position and scale are reset to identity on every call, and the object is added to the
		// list only when it was newly made.
		floorGobj.transform.localPosition = new Vector3(0f, 0f, 0f);
		floorGobj.transform.localScale = new Vector3(1f, 1f, 1f);
		if (!found)
		{
			CHouse3D.all3DFloorParent.Add(floorGobj);
		}
	}

	/// <summary>
	/// Builds the ceiling the same way as the floor: same outline, name suffix "_3DCeil" and list
	/// all3DCeilingParent. It always uses the default colour material on creation and does not read
	/// isDiBan.
	/// </summary>
	public void cereateOnDoubleTapWallMarkGO3DCeil(GaiaRoom _gaiaRoom, bool isDiBan = false)
	{
		List<Vector2> ceilPoints = new List<Vector2>();
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);
		foreach (GaiaWall gaiaWall in _gaiaRoom.GetWalls())
		{
			ceilPoints.Add(new Vector2((float)gaiaWall.StartingPoint.X / ShareMethods.exceptNum, (float)gaiaWall.StartingPoint.Z / ShareMethods.exceptNum));
			if (gaiaWall.isArcWall && gaiaWall.unityArcPoints != null && gaiaWall.unityArcPoints.Count > 0)
			{
				for (int i = 1; i < gaiaWall.unityArcPoints.Count - 1; i++)
				{
					Vector3 arcPoint = gaiaWall.unityArcPoints[i];
					ceilPoints.Add(new Vector2(arcPoint.x / ShareMethods.exceptNum, arcPoint.y / ShareMethods.exceptNum));
				}
			}
		}
		bool found = false;
		GameObject ceilGobj = null;
		foreach (GameObject existingGobj in CHouse3D.all3DCeilingParent)
		{
			if (existingGobj != null && existingGobj.name == _gaiaRoom.GUID + "_3DCeil")
			{
				found = true;
				ceilGobj = existingGobj;
				break;
			}
		}
		if (!found)
		{
			ceilGobj = new GameObject();
		}
		ceilGobj.name = _gaiaRoom.GUID + "_3DCeil";
		ceilGobj.tag = "Celling";
		if (!found)
		{
			ceilGobj.AddComponent<MeshFilter>();
			ceilGobj.AddComponent<MeshRenderer>();
			ceilGobj.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
		}
		ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor RefreshFloor", false);
		ShareMethods.RefreshFloor(ceilGobj, ceilPoints, true);
		if (ceilGobj.GetComponent<MeshCollider>() != null)
		{
			foreach (MeshCollider meshCollider in ceilGobj.GetComponents<MeshCollider>())
			{
				UnityEngine.Object.Destroy(meshCollider);
			}
		}
		ceilGobj.AddComponent<MeshCollider>();
		// The ceiling is lifted to the room height from returnRoomHeight. A Y scale of -1 mirrors
		// the flat mesh so it faces down into the room.
		ceilGobj.transform.localPosition = new Vector3(0f, (float)ShareMethods.returnRoomHeight(roomDto), 0f);
		ceilGobj.transform.localScale = new Vector3(1f, -1f, 1f);
		if (!found)
		{
			CHouse3D.all3DCeilingParent.Add(ceilGobj);
		}
		ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor", false);
	}

	/// <summary>
	/// Places the shared LeftSanJiaoPrefab and RightSanJiaoPrefab objects at the ends of an
	/// attachment found under accurateDraw2DParent by its GUID, or at the ends of the entrance door
	/// when attachment is null. Each marker is parented to the target only while its local pose is
	/// set. Parenting it back keeps its world pose, so the markers end up in the target's frame but
	/// stay outside it.
	/// </summary>
	public void createSanJiaoPrefab(Attachment.DoubleFaceAttachment attachment)
	{
		if (attachment != null)
		{
			GameObject attachmentGobj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, attachment.GUID);
			if (attachmentGobj != null)
			{
				if (attachment.Type != Attachment.AttachmentType.LBayWindow)
				{
					GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(attachmentGobj, "leftpoint");
					ShareMethods.GetSubGameObjectBySubName(leftPoint, "BeginPoint");
					// Whenever mirrorX is set, the right marker goes to the -Length/2 end and the
					// left marker to the +Length/2 end, the reverse of the unmirrored branch
					// below. Both sit 10 units below the centre line.
					if ((attachment.mirrorX && attachment.mirrorZ) || (attachment.mirrorX && !attachment.mirrorZ))
					{
						this.RightSanJiaoPrefab.transform.parent = attachmentGobj.transform;
						this.RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
						this.RightSanJiaoPrefab.transform.localPosition = new Vector3((float)(-attachment.Specification.Length / 2), -10f, 0f);
						this.RightSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						this.RightSanJiaoPrefab.SetActive(true);
						this.LeftSanJiaoPrefab.transform.parent = attachmentGobj.transform;
						this.LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
						this.LeftSanJiaoPrefab.transform.localPosition = new Vector3((float)(attachment.Specification.Length / 2), -10f, 0f);
						this.LeftSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						this.LeftSanJiaoPrefab.SetActive(true);
						this.LeftSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
						this.RightSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
						return;
					}
					this.LeftSanJiaoPrefab.transform.parent = attachmentGobj.transform;
					this.LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
					this.LeftSanJiaoPrefab.transform.localPosition = new Vector3((float)(-attachment.Specification.Length / 2), -10f, 0f);
					this.LeftSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					this.LeftSanJiaoPrefab.SetActive(true);
					this.RightSanJiaoPrefab.transform.parent = attachmentGobj.transform;
					this.RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
					this.RightSanJiaoPrefab.transform.localPosition = new Vector3((float)(attachment.Specification.Length / 2), -10f, 0f);
					this.RightSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					this.RightSanJiaoPrefab.SetActive(true);
					this.LeftSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
					this.RightSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
					return;
				}
				else if (attachment.Type == Attachment.AttachmentType.LBayWindow)
				{
					// For an L bay window, the left marker is placed on side L3 using
					// Specification, and the right marker on side L1 using LWinBSpecification.
					// Their rotation adds the attachment's localRotation.y, and the right marker
					// is turned a further -90 degrees.
					GameObject firstSide = ShareMethods.GetSubGameObjectBySubName(attachmentGobj, "L1");
					GameObject thirdSide = ShareMethods.GetSubGameObjectBySubName(attachmentGobj, "L3");
					this.LeftSanJiaoPrefab.transform.parent = thirdSide.transform;
					this.LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
					this.LeftSanJiaoPrefab.transform.localPosition = new Vector3((float)(-(float)attachment.Specification.Length), (float)(attachment.Specification.Width / 2), 0f);
					this.LeftSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, attachmentGobj.transform.localRotation.y));
					this.LeftSanJiaoPrefab.SetActive(true);
					// The Lwin markers are positioned in the side's frame, then detached below,
					// but their active state is not changed here.
					this.LeftLwinSanJiaoPrefab.transform.parent = thirdSide.transform;
					this.LeftLwinSanJiaoPrefab.transform.localPosition = Vector3.zero;
					this.LeftLwinSanJiaoPrefab.transform.localPosition = new Vector3(0f, (float)(attachment.Specification.Width / 2), 0f);
					this.RightSanJiaoPrefab.transform.parent = firstSide.transform;
					this.RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
					this.RightSanJiaoPrefab.transform.localPosition = new Vector3((float)(attachment.LWinBSpecification.Width / 2), (float)(-(float)attachment.LWinBSpecification.Length), 0f);
					this.RightSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, attachmentGobj.transform.localRotation.y - 90f));
					this.RightSanJiaoPrefab.SetActive(true);
					this.RighLwintSanJiaoPrefab.transform.parent = firstSide.transform;
					this.RighLwintSanJiaoPrefab.transform.localPosition = Vector3.zero;
					this.RighLwintSanJiaoPrefab.transform.localPosition = new Vector3((float)(attachment.LWinBSpecification.Width / 2), 0f, 0f);
					this.LeftSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
					this.RightSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
					this.LeftLwinSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
					this.RighLwintSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
					return;
				}
			}
		}
		else if (attachment == null && AccurateDrawRoom.current.entranceDoor != null)
		{
			GameObject doorLeftPoint = ShareMethods.GetSubGameObjectBySubName(AccurateDrawRoom.current.entranceDoor, "leftpoint");
			ShareMethods.GetSubGameObjectBySubName(doorLeftPoint, "BeginPoint");
			this.LeftSanJiaoPrefab.transform.parent = AccurateDrawRoom.current.entranceDoor.transform;
			this.LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
			this.LeftSanJiaoPrefab.transform.localPosition = new Vector3((float)(-AccurateDrawRoom.current.entranceDoorData.length / 10 / 2), -10f, 0f);
			this.LeftSanJiaoPrefab.SetActive(true);
			this.RightSanJiaoPrefab.transform.parent = AccurateDrawRoom.current.entranceDoor.transform;
			this.RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
			this.RightSanJiaoPrefab.transform.localPosition = new Vector3((float)(AccurateDrawRoom.current.entranceDoorData.length / 10 / 2), -10f, 0f);
			this.RightSanJiaoPrefab.SetActive(true);
			this.LeftSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
			this.RightSanJiaoPrefab.transform.parent = this.accurateDraw2DParent.transform;
		}
	}

	/// <summary>
	/// Public but hidden from the Inspector, and created as soon as the component is constructed.
	/// </summary>
	[HideInInspector]
	public DeclareAot declareAOT = new DeclareAot();

	/// <summary>
	/// Two separate GUID lists, one for 2D and one for 3D, each starting empty with this component.
	/// </summary>
	private List<string> mHasRenderGUID = new List<string>();

	private List<string> mHasRenderGUID_3D = new List<string>();

	private List<GameObject> closingGObjs = new List<GameObject>();

	/// <summary>
	/// Integer length, width and height triples, one per wall-mark kind, hidden from the Inspector
	/// even though they are private.
	/// </summary>
	[HideInInspector]
	private int wallMarkKaiGuanLength = 9;

	[HideInInspector]
	private int wallMarkKaiGuanWidth = 2;

	[HideInInspector]
	private int wallMarkKaiGuanHeight = 9;

	[HideInInspector]
	private int wallMarkWangKouLength = 9;

	[HideInInspector]
	private int wallMarkWangKouWidth = 1;

	[HideInInspector]
	private int wallMarkWangKouHeight = 9;

	[HideInInspector]
	private int wallMarkShuiBiaoLength = 16;

	[HideInInspector]
	private int wallMarkShuiBiaoWidth = 9;

	[HideInInspector]
	private int wallMarkShuiBiaoHeight = 10;

	[HideInInspector]
	private int wallMarkDianXiangLength = 40;

	[HideInInspector]
	private int wallMarkDianXiangWidth = 1;

	[HideInInspector]
	private int wallMarkDianXiangHeight = 30;

	[HideInInspector]
	private int wallMarkRanQiBiaoLength = 18;

	[HideInInspector]
	private int wallMarkRanQiBiaoWidth = 13;

	[HideInInspector]
	private int wallMarkRanQiBiaoHeight = 24;

	[HideInInspector]
	private int wallMarkDianBioXiangLength = 42;

	[HideInInspector]
	private int wallMarkDianBioXiangWidth = 2;

	[HideInInspector]
	private int wallMarkDianBioXiangHeight = 24;

	[HideInInspector]
	private int wallMarkBiGuaLuLength = 40;

	[HideInInspector]
	private int wallMarkBiGuaLuWidth = 31;

	[HideInInspector]
	private int wallMarkBiGuaLuHeight = 71;

	[HideInInspector]
	private int wallMarkDianShiLength = 9;

	[HideInInspector]
	private int wallMarkDianShiWidth = 2;

	[HideInInspector]
	private int wallMarkDianShiHeight = 9;

	[HideInInspector]
	private int wallMarkKongTiaoLength = 20;

	[HideInInspector]
	private int wallMarkKongTiaoWidth = 1;

	[HideInInspector]
	private int wallMarkKongTiaoHeight = 20;

	/// <summary>
	/// The 3D window length, width and height defaults are public so other code can read or change
	/// them, but hidden in the Inspector.
	/// </summary>
	[HideInInspector]
	public int my3DwinLength = 67;

	[HideInInspector]
	public int my3DwinWidth = 10;

	[HideInInspector]
	public int my3DwinHeight = 99;

	/// <summary>
	/// The only field in this block without HideInInspector, so it can be edited in the Inspector;
	/// it defaults to 20.
	/// </summary>
	public int default3DMarkLineSize = 20;

	/// <summary>
	/// Three public 2D positions that start at Vector2.zero and are hidden from the Inspector.
	/// </summary>
	[HideInInspector]
	public Vector2 biheBtnPos1 = Vector2.zero;

	[HideInInspector]
	public Vector2 biheBtnPos2 = Vector2.zero;

	[HideInInspector]
	public Vector2 biheBtnPos3 = Vector2.zero;
}
