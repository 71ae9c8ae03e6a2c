/*
 * Applies texture edits sent as '_'-separated commands to objects tagged Wall, yaoxianfenqu,
 * SGXFloor and Floor, and to other floor-like objects. Each command starts with a mode: 0 shifts
 * the mesh UVs, 1 sets a texture size, 2 sets a rotation angle. SetYaoxianUVMeshChange routes a
 * command to one of the three per-mode methods and keeps the material's render queue.
 * SetYaoxianOnZhuZiUVMeshChange and SetFloorUVMeshChange each handle all three modes inline. Most
 * paths change both the rendered object and the matching data record, chosen by tag and found
 * through the object's name or an ancestor's name, so the stored TexOffset, TexSize and TexAngle
 * strings follow what is shown. Offsets build up onto the stored ones, while sizes and angles
 * replace them.
 */
using UnityEngine;
using System;
using System.Linq;
using Ionic.Zip;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine.Rendering;

public partial class ShareMethods : MonoBehaviour
{

	/// <summary>
	/// Reads the mode from the first '_'-separated field and hands the whole command to the
	/// per-mode method. A mode with too few fields, or any other mode, changes nothing. Example:
	/// "0_0.1_0.2" goes to the offset method with storing on, "1_600_300" goes to the size method,
	/// and "2_45" goes to the angle method.
	/// </summary>
	public static void SetYaoxianUVMeshChange(GameObject currentObj, string cValue)
	{
		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange cValue = " + cValue);
		if (currentObj == null) { return; }
		if (string.IsNullOrEmpty (cValue)) { return; }
		if (currentObj.GetComponent<MeshFilter> () == null) { return; }
		// Turning "Infinity" into "0" lets float.Parse accept values written out as infinite.
		// "-Infinity" becomes "-0", which also parses as zero.
		cValue = cValue.Replace ("Infinity", "0");
		Mesh meshFilter = currentObj.GetComponent<MeshFilter>().mesh;

		string[] itemArry = cValue.Split(new char[] {'_'});
		// The queue is read before the mode runs and written back after it. Whatever the chosen
		// method does to the material, including the shader swap of the angle mode, the material
		// keeps the queue it had. The 2000 start value stays only when there is no material to
		// read.
		int tempRenderQueue = 2000;
		if (currentObj.GetComponent<Renderer> () != null && currentObj.GetComponent<Renderer> ().material != null) {
			tempRenderQueue = currentObj.GetComponent<Renderer> ().material.renderQueue;
		}
		// Split always yields at least one element, so reading the first field works even for a
		// command with no '_'. The length checks then guard the value fields that each mode
		// parses.
		if (itemArry [0] == "0" && itemArry.Length >= 3) { //Offset
			// The true flag makes the offset method also write the accumulated offset into the
			// data record.
			SetUVMeshChange_Offset (currentObj, cValue, true);
		} else if (itemArry [0] == "1" && itemArry.Length >= 3) { //LengthWidth

			// Called without setOffset, so the resized mesh is laid out with a zero offset.
			SetUVMeshChange_Size (currentObj, cValue);

		} else if (itemArry [0] == "2" && itemArry.Length >= 2) { //Angle

			SetUVMeshChange_Angle (currentObj, cValue);
		}
		if (currentObj.GetComponent<Renderer> () != null && currentObj.GetComponent<Renderer> ().material != null) {
			currentObj.GetComponent<Renderer> ().material.renderQueue = tempRenderQueue;
		}

	}

	/// <summary>
	/// Parses length and height from the second and third fields and, by tag, picks the vertical
	/// span the texture may cover before rebuilding the mesh. The caller must supply at least three
	/// fields; this method does not check the count.
	/// </summary>
	public static void SetUVMeshChange_Size(GameObject currentObj, string cValue, bool setOffset = false)
	{
		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange cValue = " + cValue);
		if (currentObj == null) { return; }
		if (string.IsNullOrEmpty (cValue)) { return; }
		if (currentObj.GetComponent<MeshFilter> () == null) { return; }
		cValue = cValue.Replace ("Infinity", "0");
		Mesh meshFilter = currentObj.GetComponent<MeshFilter>().mesh;

		string[] itemArry = cValue.Split(new char[] {'_'});

		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22" );
		// Sizes are stored truncated to whole numbers, but the mesh uses the parsed floats.
		// Example: "1_600.7_300" stores "600_300" while 600.7 reaches the refresh.
		float InputLengthControl = float.Parse (itemArry [1]);
		float InputHightControl = float.Parse (itemArry [2]);

		RoomWallDto tempWallDto = null;
		float tempRoomH = 0f;

		if (currentObj.CompareTag ("yaoxianfenqu")) { 
			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 aaa" );

			// The band's record comes from the FurnitureInfo3D component, and its wall from the
			// band's WallGUID. The span starts as the room height minus the band's own height from
			// the floor. Example: a room height of 2.8 and a MarginFloor that divides down to 1.0
			// give 1.8.
			YaoXianDto tempYaoXianDto = currentObj.GetComponent<FurnitureInfo3D> ().yaoXianDto;
			tempWallDto = GetWallDataByGUID (tempYaoXianDto.WallGUID);
			tempRoomH = returnRoomHeight (GetRoomDtoDataByGUID (tempWallDto.RoomDtoGuid)) - (float)tempYaoXianDto.MarginFloor / exceptNum / furnitureScale;

			// If another live band on the same wall side sits higher, the span is the gap up to
			// it. The comparison of side names ignores case. Of several higher bands, the
			// nearest one decides.
			foreach (YaoXianDto tempDto in tempWallDto.YaoXianList) {
				if (tempDto.DeleteStatus != 1) {
					if (tempYaoXianDto.WallMeshName.ToLower () == tempDto.WallMeshName.ToLower () && tempDto.GUID != tempYaoXianDto.GUID) {	
						if (tempDto.MarginFloor > tempYaoXianDto.MarginFloor && (float)(tempDto.MarginFloor-tempYaoXianDto.MarginFloor)  / exceptNum / furnitureScale < tempRoomH) {
							tempRoomH = (float)(tempDto.MarginFloor-tempYaoXianDto.MarginFloor)  / exceptNum / furnitureScale;
						}
					}
				}
			}
			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 aaa 111" );

			tempYaoXianDto.WallTex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();
			// With setOffset, the stored offset is passed on as well. It must hold two
			// '_'-separated numbers, or parsing fails.
			if (setOffset) {
				string[] tempOffsetArry = tempYaoXianDto.WallTex.TexOffset.Split(new char[] {'_'});
				float offset_TexOffsetX_WallToChange = float.Parse (tempOffsetArry [0]);
				float offset_TexOffsetY_WallToChange = float.Parse (tempOffsetArry [1]);

				AccordingLengWidthRefreshMesh (currentObj, InputLengthControl, InputHightControl, tempRoomH, offset_TexOffsetX_WallToChange, offset_TexOffsetY_WallToChange);
			} else {
				AccordingLengWidthRefreshMesh (currentObj, InputLengthControl, InputHightControl, tempRoomH, 0, 0);
			}

		} else if (currentObj.CompareTag ("Wall")) {
			
			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 bbb" );

			// The wall record is looked up by the parent's name, so a wall side mesh must sit
			// under an object named by the wall's GUID.
			tempWallDto = GetWallDataByGUID(currentObj.transform.transform.parent.name);
			tempRoomH = returnRoomHeight (GetRoomDtoDataByGUID (tempWallDto.RoomDtoGuid));

			// The side letter defaults to "a", so a mesh named with neither A nor B still limits
			// the span by the a-side bands but stores no size. A is tested first, so a name
			// containing both letters counts as side A.
			string tempWallMeshTitle = "a";

			if (currentObj.name.Contains ("A")) { 
				tempWallMeshTitle = "a";

				if (((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString() != tempWallDto.WallMeshATex.TexSize) {
					tempWallDto.WallMeshATex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();
				}

			}else if (currentObj.name.Contains ("B")) {
				tempWallMeshTitle = "b";
				if (((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString() != tempWallDto.WallMeshBTex.TexSize) {
					tempWallDto.WallMeshBTex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();
				}
			}

			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 bbb 111" );

			// The span shrinks to the floor height of the lowest live band on this side, so the
			// wall texture is laid out only up to where the first band starts. Example: bands at
			// 0.9 and 2.1 leave a span of 0.9. The side match is a case-sensitive Contains on
			// WallMeshName, unlike the case-ignoring match in the band branch.
			if (tempWallDto.YaoXianList.Count > 0) {
				foreach (var yaoxianItem in tempWallDto.YaoXianList) {
					if (yaoxianItem != null) {
						if (yaoxianItem.DeleteStatus != 1) {
							if (yaoxianItem.WallMeshName.Contains (tempWallMeshTitle)) {	
								if (tempRoomH > yaoxianItem.MarginFloor / exceptNum / furnitureScale) {
									tempRoomH = (float)yaoxianItem.MarginFloor / exceptNum / furnitureScale;
								}
							}
						}
					}
				}
			}

			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 bbb 222" );

			AccordingLengWidthRefreshMesh (currentObj, InputLengthControl, InputHightControl, tempRoomH, 0, 0);
			// The same size, span and zero offsets go to CHouse3D's setWallDoorWinHoleMaskborderUV
			// for this wall record, so it works from the values the wall face was just built with.
			CHouse3D.cHouse3D.setWallDoorWinHoleMaskborderUV (tempWallDto, InputLengthControl, InputHightControl, tempRoomH, 0, 0);

		}  else if (currentObj.CompareTag ("SGXFloor")) {
			
			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 ccc" );

			// The product record is found through the grandparent's name.
			RoomProductDto tempCurrentProductDto = GetProductDataByGUID(currentObj.transform.transform.parent.parent.name);
			// A fourth field turns on a change check: an unchanged size returns before anything is
			// touched, and a new size also resets the stored offset to "0_0". Example: with
			// "600_600" stored, "1_600_600_x" returns, while "1_800_600_x" resets the offset and
			// stores "800_600". With only three fields, the size is always stored and the mesh
			// rebuilt.
			if (itemArry.Length > 3) {
				if (tempCurrentProductDto.ProductFloor.TexSize != ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ()) {
					tempCurrentProductDto.ProductFloor.TexOffset = "0_0";
				} else {
					return;
				}
			}

			shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 22 ccc 111" );

			tempCurrentProductDto.ProductFloor.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();

			Refresh3DWallMeshBaseLWSGX (currentObj, InputLengthControl, InputHightControl);

		} 
	}

	/// <summary>
	/// Shifts every UV of the mesh by the parsed values. When setTexOffsetData is set, it also adds
	/// the same values to the record's stored offset. Because the mesh already carries earlier
	/// shifts, both the UVs and the stored offset build up across calls.
	/// </summary>
	public static void SetUVMeshChange_Offset(GameObject currentObj, string cValue, bool setTexOffsetData = false)
	{
		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange cValue = " + cValue);
		if (currentObj == null) { return; }
		if (string.IsNullOrEmpty (cValue)) { return; }
		if (currentObj.GetComponent<MeshFilter> () == null) { return; }
		cValue = cValue.Replace ("Infinity", "0");
		Mesh meshFilter = currentObj.GetComponent<MeshFilter>().mesh;

		string[] itemArry = cValue.Split(new char[] {'_'});

		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 11");
		float tempValueX = float.Parse (itemArry [1]);
		float tempValueY = float.Parse (itemArry [2]);

		// An infinite value returns before the mesh is touched, leaving the UVs and the stored
		// data unchanged.
		if (float.IsInfinity (tempValueX) || float.IsInfinity (tempValueY)) {
			return;
		}
		// The third field moves u and the second moves v, the reverse of the order used by the
		// offset paths of SetYaoxianOnZhuZiUVMeshChange and SetFloorUVMeshChange. Example: uv
		// (0.2, 0.5) with "0_0.1_0.3" becomes (0.5, 0.6).
		Vector2[] uvs = new Vector2[meshFilter.uv.Length];
		for (int i = 0; i < meshFilter.uv.Length; i++) {
			uvs [i] = new Vector2 (meshFilter.uv [i].x + tempValueY, meshFilter.uv [i].y + tempValueX);
		}

		// The mesh that DrawMesh builds from the old vertices and triangles plus the new UVs
		// replaces the object's mesh.
		currentObj.GetComponent<MeshFilter>().mesh = DrawMesh (meshFilter.vertices, uvs, meshFilter.triangles);

		if (currentObj.CompareTag ("yaoxianfenqu")) { 
			YaoXianDto tempYaoXianDto = currentObj.GetComponent<FurnitureInfo3D> ().yaoXianDto;
			// An empty or null stored offset counts as 0_0; otherwise it needs two '_'-separated
			// numbers. The second field adds to the first stored number. Example: stored "0.1_0.2"
			// plus "0_0.05_0" becomes "0.15_0.2".
			float wall_TexOffsetX = 0; float wall_TexOffsetY = 0;
			if (tempYaoXianDto.WallTex.TexOffset != null && tempYaoXianDto.WallTex.TexOffset.Length > 0) {
				string[] ItemOffsetArry = tempYaoXianDto.WallTex.TexOffset.Split(new char[] {'_'});
				wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
				wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
			}

			if (setTexOffsetData) {
				tempYaoXianDto.WallTex.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
			}
		} else if (currentObj.CompareTag ("Wall")) {
			// Wall and SGXFloor records are found as in the size method. The mesh name's A or B
			// picks which side's offset builds up, and a name with neither letter leaves the data
			// untouched.
			RoomWallDto tempWallDto = GetWallDataByGUID(currentObj.transform.transform.parent.name);
			float wall_TexOffsetX = 0; float wall_TexOffsetY = 0;
			if (currentObj.name.Contains ("A")) {
				if (tempWallDto.WallMeshATex.TexOffset != null && tempWallDto.WallMeshATex.TexOffset.Length > 0) {
					string[] ItemOffsetArry = tempWallDto.WallMeshATex.TexOffset.Split(new char[] {'_'});
					wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
					wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
				}
				if (setTexOffsetData) {
					tempWallDto.WallMeshATex.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
				}	
			}else if (currentObj.name.Contains ("B")) {
				if (tempWallDto.WallMeshBTex.TexOffset != null && tempWallDto.WallMeshBTex.TexOffset.Length > 0) {
					string[] ItemOffsetArry = tempWallDto.WallMeshBTex.TexOffset.Split(new char[] {'_'});
					wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
					wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
				}
				if (setTexOffsetData) {
					tempWallDto.WallMeshBTex.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
				}	
			}	
		} else if (currentObj.CompareTag ("SGXFloor")) {
			float wall_TexOffsetX = 0; float wall_TexOffsetY = 0;
			RoomProductDto tempCurrentProductDto = GetProductDataByGUID(currentObj.transform.transform.parent.parent.name);
			if (tempCurrentProductDto.ProductFloor.TexOffset != null && tempCurrentProductDto.ProductFloor.TexOffset.Length > 0) {
				string[] ItemOffsetArry = tempCurrentProductDto.ProductFloor.TexOffset.Split(new char[] {'_'});
				wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
				wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
			}
			if (setTexOffsetData) {
				tempCurrentProductDto.ProductFloor.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
			}
		} 
	}

	/// <summary>
	/// Switches the material to the RotateUVs shader loaded from Resources, hands it the angle,
	/// then stores the angle on the record. The angle replaces the stored value rather than adding
	/// to it.
	/// </summary>
	public static void SetUVMeshChange_Angle(GameObject currentObj, string cValue)
	{
		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange cValue = " + cValue);
		if (currentObj == null) { return; }
		if (string.IsNullOrEmpty (cValue)) { return; }
		if (currentObj.GetComponent<MeshFilter> () == null) { return; }
		cValue = cValue.Replace ("Infinity", "0");
		Mesh meshFilter = currentObj.GetComponent<MeshFilter>().mesh;


		string[] itemArry = cValue.Split(new char[] {'_'});

		shareMethods.AddLogStrMessage ("SetYaoxianUVMeshChange 33" );
		// The shader property receives radians, while the record keeps the degrees as parsed.
		// Example: 45 becomes about 0.7854.
		float tempValueAngle = float.Parse (itemArry [1]) / 180 * Mathf.PI;
		// The tiling is read before the shader swap and set again at the end, so the material ends
		// with the scale it had before the call. This path needs a Renderer on the object.
		Vector2 texScaleTemp = currentObj.GetComponent<Renderer>().material.mainTextureScale;
		Texture tempTexture = currentObj.GetComponent<Renderer>().material.mainTexture;

		currentObj.GetComponent<Renderer>().material.shader = (Shader)Resources.Load("UnityCore/RotateUVs") as Shader;
		currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", tempValueAngle);

		RoomWallDto tempWallDto = null;

		if (currentObj.CompareTag ("yaoxianfenqu")) { 
			currentObj.GetComponent<FurnitureInfo3D> ().yaoXianDto.WallTex.TexAngle = float.Parse (itemArry [1]);
		} else if (currentObj.CompareTag ("Wall")) {
			tempWallDto = GetWallDataByGUID(currentObj.transform.parent.name);
			if (currentObj.name.Contains ("A")) {
				tempWallDto.WallMeshATex.TexAngle = float.Parse (itemArry [1]);
			}else if (currentObj.name.Contains ("B")) {
				tempWallDto.WallMeshBTex.TexAngle = float.Parse (itemArry [1]);
			}

		} else if (currentObj.CompareTag ("SGXFloor")) {
			RoomProductDto tempCurrentProductDto = GetProductDataByGUID(currentObj.transform.transform.parent.parent.name);
			tempCurrentProductDto.ProductFloor.TexAngle = float.Parse (itemArry [1]);
		} 
		currentObj.GetComponent<Renderer>().material.mainTextureScale = texScaleTemp;
	}

	/// <summary>
	/// Handles the same three modes inline. Unlike the dispatcher, it rejects only a null command:
	/// an empty one splits to a single empty field, matches no mode and does nothing. It does not
	/// restore the render queue. _ZhuZiProDto is only passed along when the method calls itself.
	/// </summary>
	public static void SetYaoxianOnZhuZiUVMeshChange(RoomProductDto _ZhuZiProDto, GameObject currentObj, string cValue)
	{
		shareMethods.AddDiagnosisLogStrMessage ("SetYaoxianOnZhuZiUVMeshChange cValue = " + cValue );
		if (currentObj == null) { return; }
		if (cValue == null) { return; }
		if (currentObj.GetComponent<MeshFilter> () == null) { return; }
		cValue = cValue.Replace ("Infinity", "0");
		Mesh meshFilter = currentObj.GetComponent<MeshFilter>().mesh;

		string[] itemArry = cValue.Split(new char[] {'_'});

		if (itemArry [0] == "0" && itemArry.Length >= 3) {
			shareMethods.AddDiagnosisLogStrMessage ("SetYaoxianOnZhuZiUVMeshChange 111" );

			float tempValueX = float.Parse (itemArry [1]);
			float tempValueY = float.Parse (itemArry [2]);

			if (float.IsInfinity (tempValueX) || float.IsInfinity (tempValueY)) {
				return;
			}
			Vector2[] uvs = new Vector2[meshFilter.uv.Length];
			for (int i = 0; i < meshFilter.uv.Length; i++) {
				// Here u follows the second field and v the third.
				uvs [i] = new Vector2 (meshFilter.uv [i].x + tempValueX, meshFilter.uv [i].y + tempValueY);
			}

			currentObj.GetComponent<MeshFilter>().mesh = DrawMesh (meshFilter.vertices, uvs, meshFilter.triangles);

			if (currentObj.CompareTag ("yaoxianfenqu")) { 
				YaoXianDto tempYaoXianDto = currentObj.GetComponent<FurnitureInfo3D> ().yaoXianDto;
				float wall_TexOffsetX = 0; float wall_TexOffsetY = 0;
				if (tempYaoXianDto.WallTex.TexOffset != null && tempYaoXianDto.WallTex.TexOffset.Length > 0) {
					string[] ItemOffsetArry = tempYaoXianDto.WallTex.TexOffset.Split(new char[] {'_'});
					wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
					wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
				}

				// There is no flag: the offset mode of this method always adds the shift to the
				// stored offset.
				tempYaoXianDto.WallTex.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
			} else if (currentObj.CompareTag ("Wall")) {
				RoomWallDto tempWallDto = GetWallDataByGUID(currentObj.transform.transform.parent.name);
				float wall_TexOffsetX = 0; float wall_TexOffsetY = 0;
				if (currentObj.name.Contains ("A")) {
					if (tempWallDto.WallMeshATex.TexOffset != null && tempWallDto.WallMeshATex.TexOffset.Length > 0) {
						string[] ItemOffsetArry = tempWallDto.WallMeshATex.TexOffset.Split(new char[] {'_'});
						wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
						wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
					}
					tempWallDto.WallMeshATex.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
				} else if (currentObj.name.Contains ("B")) {
					if (tempWallDto.WallMeshBTex.TexOffset != null && tempWallDto.WallMeshBTex.TexOffset.Length > 0) {
						string[] ItemOffsetArry = tempWallDto.WallMeshBTex.TexOffset.Split(new char[] {'_'});
						wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
						wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
					}
					tempWallDto.WallMeshBTex.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
				}	
			} else if (currentObj.CompareTag ("SGXFloor")) {
				float wall_TexOffsetX = 0; float wall_TexOffsetY = 0;
				RoomProductDto tempCurrentProductDto = GetProductDataByGUID(currentObj.transform.transform.parent.parent.name);
				if (tempCurrentProductDto.ProductFloor.TexOffset != null && tempCurrentProductDto.ProductFloor.TexOffset.Length > 0) {
					string[] ItemOffsetArry = tempCurrentProductDto.ProductFloor.TexOffset.Split(new char[] {'_'});
					wall_TexOffsetX = float.Parse (ItemOffsetArry [0]);
					wall_TexOffsetY = float.Parse (ItemOffsetArry [1]);
				}
				tempCurrentProductDto.ProductFloor.TexOffset = ((tempValueX + wall_TexOffsetX)).ToString() + "_" + ((tempValueY + wall_TexOffsetY)).ToString();
			} 

		} else if (itemArry [0] == "1" && itemArry.Length >= 3) {
			shareMethods.AddDiagnosisLogStrMessage ("SetYaoxianOnZhuZiUVMeshChange 22" );
			float InputLengthControl = float.Parse (itemArry [1]);
			float InputHightControl = float.Parse (itemArry [2]);

			RoomWallDto tempWallDto = null;
			float tempRoomH = 0f;

			if (currentObj.CompareTag ("yaoxianfenqu")) { 
				YaoXianDto tempYaoXianDto = currentObj.GetComponent<FurnitureInfo3D> ().yaoXianDto;
				tempWallDto = GetWallDataByGUID (tempYaoXianDto.WallGUID);
				tempRoomH = returnRoomHeight (GetRoomDtoDataByGUID (tempWallDto.RoomDtoGuid)) - (float)tempYaoXianDto.MarginFloor / exceptNum / furnitureScale;

				foreach (YaoXianDto tempDto in tempWallDto.YaoXianList) {
					if (tempDto.DeleteStatus != 1) {
						if (tempYaoXianDto.WallMeshName.ToLower () == tempDto.WallMeshName.ToLower () && tempDto.GUID != tempYaoXianDto.GUID) {	
							if (tempDto.MarginFloor > tempYaoXianDto.MarginFloor && (float)(tempDto.MarginFloor-tempYaoXianDto.MarginFloor)  / exceptNum / furnitureScale < tempRoomH) {
								tempRoomH = (float)(tempDto.MarginFloor-tempYaoXianDto.MarginFloor)  / exceptNum / furnitureScale;
							}
						}
					}
				}

				tempYaoXianDto.WallTex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();

				AccordingLengWidthRefreshMesh (currentObj, InputLengthControl, InputHightControl, tempRoomH, 0, 0);
				// After the resize, the band's stored offset is replayed through the offset mode,
				// which adds it to the stored value, so the stored value is put back afterwards.
				// The stored offset has to be in "x_y" form to make a valid command.
				string tempStoredOffset = tempYaoXianDto.WallTex.TexOffset;
				SetYaoxianOnZhuZiUVMeshChange (_ZhuZiProDto, currentObj, "0_" + tempStoredOffset);
				tempYaoXianDto.WallTex.TexOffset = tempStoredOffset;
			} else if (currentObj.CompareTag ("Wall")) {
				
				tempWallDto = GetWallDataByGUID(currentObj.transform.transform.parent.name);
				tempRoomH = returnRoomHeight (GetRoomDtoDataByGUID (tempWallDto.RoomDtoGuid));

				string tempWallMeshTitle = "a";

				if (currentObj.name.Contains ("A")) { 
					tempWallMeshTitle = "a";

					// An unchanged wall size returns at once, so neither the stored size nor the
					// mesh changes. SetUVMeshChange_Size instead rebuilds in that case.
					if (((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString() == tempWallDto.WallMeshATex.TexSize) {
						return;
					}

					tempWallDto.WallMeshATex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();

				}else if (currentObj.name.Contains ("B")) {
					tempWallMeshTitle = "b";
					if (((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString() == tempWallDto.WallMeshBTex.TexSize) {
						return;
					}

					tempWallDto.WallMeshBTex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();
				}

				// The same lowest-band limit as in SetUVMeshChange_Size. Unlike there, the
				// CHouse3D border update is not called afterwards.
				if (tempWallDto.YaoXianList.Count > 0) {
					foreach (var yaoxianItem in tempWallDto.YaoXianList) {
						if (yaoxianItem.DeleteStatus != 1) {
							if (yaoxianItem.WallMeshName.Contains (tempWallMeshTitle)) {	
								if (tempRoomH > yaoxianItem.MarginFloor / exceptNum / furnitureScale) {
									tempRoomH = (float)yaoxianItem.MarginFloor / exceptNum / furnitureScale;
								}
							}
						}
					}
				}
				AccordingLengWidthRefreshMesh (currentObj, InputLengthControl, InputHightControl, tempRoomH, 0, 0);

			}  else if (currentObj.CompareTag ("SGXFloor")) {
				RoomProductDto tempCurrentProductDto = GetProductDataByGUID(currentObj.transform.transform.parent.parent.name);
				// Same fourth-field check as in SetUVMeshChange_Size: an equal size returns early,
				// and a new one resets the stored offset to "0_0".
				if (itemArry.Length > 3) {
					if (tempCurrentProductDto.ProductFloor.TexSize != ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ()) {
						tempCurrentProductDto.ProductFloor.TexOffset = "0_0";
					} else {
						return;
					}
				}
				tempCurrentProductDto.ProductFloor.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();

				Refresh3DWallMeshBaseLWSGX (currentObj, InputLengthControl, InputHightControl);
			} 

		} else if (itemArry [0] == "2" && itemArry.Length >= 2) {
			shareMethods.AddDiagnosisLogStrMessage ("SetYaoxianOnZhuZiUVMeshChange 333" );
			// Same steps as SetUVMeshChange_Angle: radians go to the RotateUVs shader, degrees go
			// to the record, and the tiling is put back at the end.
			float tempValueAngle = float.Parse (itemArry [1]) / 180 * Mathf.PI;
			Vector2 texScaleTemp = currentObj.GetComponent<Renderer>().material.mainTextureScale;
			Texture tempTexture = currentObj.GetComponent<Renderer>().material.mainTexture;

			currentObj.GetComponent<Renderer>().material.shader = (Shader)Resources.Load("UnityCore/RotateUVs") as Shader;
			currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", tempValueAngle);

			RoomWallDto tempWallDto = null;

			if (currentObj.CompareTag ("yaoxianfenqu")) { 
				currentObj.GetComponent<FurnitureInfo3D> ().yaoXianDto.WallTex.TexAngle = float.Parse (itemArry [1]);
			} else if (currentObj.CompareTag ("Wall")) {
				tempWallDto = GetWallDataByGUID(currentObj.transform.parent.name);
				if (currentObj.name.Contains ("A")) {
					tempWallDto.WallMeshATex.TexAngle = float.Parse (itemArry [1]);
				}else if (currentObj.name.Contains ("B")) {
					tempWallDto.WallMeshBTex.TexAngle = float.Parse (itemArry [1]);
				}

			} else if (currentObj.CompareTag ("SGXFloor")) {
				RoomProductDto tempCurrentProductDto = GetProductDataByGUID(currentObj.transform.transform.parent.parent.name);
				tempCurrentProductDto.ProductFloor.TexAngle = float.Parse (itemArry [1]);
			} 
			currentObj.GetComponent<Renderer>().material.mainTextureScale = texScaleTemp;
		}

	}

	/// <summary>
	/// Handles offsets, sizes and angles for objects tagged Floor, whose room record is found by
	/// the object's own name. It also handles any other object, whose BoDaXianDto comes from its
	/// FurnitureInfo3D component. A missing FloorTex is created on first use. Sizes here set the
	/// material tiling instead of rebuilding the mesh.
	/// </summary>
	public static void SetFloorUVMeshChange(GameObject currentObj, string cValue)
	{
		
		shareMethods.AddDiagnosisLogStrMessage ("SetFloorUVMeshChange cValue = " + cValue);
		string[] itemArry = cValue.Split(new char[] {'_'});

		Mesh meshFilter = currentObj.GetComponent<MeshFilter>().mesh;

		// The check runs before the mode is read, so a floor that matches it ignores all three
		// modes.
		if (currentObj.CompareTag ("Floor")) {
			RoomDto roomDto=GetRoomDtoDataByGUID(currentObj.name);
			if (roomDto.floorTextureID != null && roomDto.floorTextureID.Length > 1 &&
				CSencesController.Instance.fnGetProducts (roomDto.floorTextureID).proSort == ProduceSortList.defaultDiBanID) {//地板模型自带的地面不生成家具数据
				return;
			}
		}

		if (itemArry [0] == "0") { //Offset
			shareMethods.AddDiagnosisLogStrMessage ("SetFloorUVMeshChange 111" );
			// Unlike the wall offset path, there is no infinity check, and u follows the second
			// field while v follows the third. Both the UVs and the stored offset accumulate.
			float tempValueX = float.Parse (itemArry [1]);
			float tempValueY = float.Parse (itemArry [2]);
			Vector2[] uvs = new Vector2[meshFilter.uv.Length];
			for (int i = 0; i < meshFilter.uv.Length; i++) {
				uvs [i] = new Vector2 (meshFilter.uv [i].x + tempValueX, meshFilter.uv [i].y + tempValueY);
			}

			currentObj.GetComponent<MeshFilter>().mesh = DrawMesh (meshFilter.vertices, uvs, meshFilter.triangles);

			float tempValueOffsetX = 0; float tempValueOffsetY = 0;

			if (currentObj.CompareTag ("Floor")) {
				RoomDto tempRoomDto=GetRoomDtoDataByGUID(currentObj.name);

				if (tempRoomDto.FloorTex == null) {
					tempRoomDto.FloorTex = new MyTextureDto ();
				}

				if (tempRoomDto.FloorTex.TexOffset != null && tempRoomDto.FloorTex.TexOffset.Length > 0) {
					string[] ItemOffsetArry = tempRoomDto.FloorTex.TexOffset.Split(new char[] {'_'});
					tempValueOffsetX = float.Parse (ItemOffsetArry [0]);
					tempValueOffsetY = float.Parse (ItemOffsetArry [1]);
				}
				tempRoomDto.FloorTex.TexOffset = (tempValueX + tempValueOffsetX).ToString () + "_" + (tempValueY + tempValueOffsetY).ToString ();
			}else{
				BoDaXianDto tempBDXDto=currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (tempBDXDto.FloorTex == null) {
					tempBDXDto.FloorTex = new MyTextureDto ();
				}

				if (tempBDXDto.FloorTex.TexOffset != null && tempBDXDto.FloorTex.TexOffset.Length > 0) {
					string[] ItemOffsetArry = tempBDXDto.FloorTex.TexOffset.Split(new char[] {'_'});
					tempValueOffsetX = float.Parse (ItemOffsetArry [0]);
					tempValueOffsetY = float.Parse (ItemOffsetArry [1]);
				}
				tempBDXDto.FloorTex.TexOffset = (tempValueX + tempValueOffsetX).ToString () + "_" + (tempValueY + tempValueOffsetY).ToString ();
			}

		} else if (itemArry [0] == "1") { //LengthWidth
			shareMethods.AddDiagnosisLogStrMessage ("SetFloorUVMeshChange 222" );
			float InputLengthControl = float.Parse (itemArry [1]);
			float InputHightControl = float.Parse (itemArry [2]);

			// The tiling is 150 divided by each size. Example: a length of 300 gives 0.5, and a
			// height of 75 gives 2. The stored size is truncated to whole numbers, as in the wall
			// paths.
			currentObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2 (150 / (float)InputLengthControl, 150 / (float)InputHightControl);

			if (currentObj.CompareTag ("Floor")) {
				RoomDto tempRoomDto=GetRoomDtoDataByGUID(currentObj.name);
				if (tempRoomDto.FloorTex == null) {
					tempRoomDto.FloorTex = new MyTextureDto ();
				}
				tempRoomDto.FloorTex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();
			}else{
				BoDaXianDto tempBDXDto=currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (tempBDXDto.FloorTex == null) {
					tempBDXDto.FloorTex = new MyTextureDto ();
				}
				tempBDXDto.FloorTex.TexSize = ((int)InputLengthControl).ToString () + "_" + ((int)InputHightControl).ToString ();
			}

		} else if (itemArry [0] == "2") { //Angle
			shareMethods.AddDiagnosisLogStrMessage ("SetFloorUVMeshChange 333" );
			// The shader is not swapped here, so the angle only takes effect if the material's
			// current shader reads _RotationSpeed. The stored angle, in degrees, replaces the old
			// one.
			Material tempCurrentMaterial = currentObj.GetComponent<Renderer>().material;

			float tempTexAngle = float.Parse (itemArry [1]);
			// Like the wall path, the shader gets radians. Example: 90 gives about 1.5708.
			tempCurrentMaterial.SetFloat ("_RotationSpeed", tempTexAngle / 180 * Mathf.PI);
			if (currentObj.CompareTag ("Floor")) {
				RoomDto tempRoomDto=GetRoomDtoDataByGUID(currentObj.name);
				if (tempRoomDto.FloorTex == null) {
					tempRoomDto.FloorTex = new MyTextureDto ();
				}
				tempRoomDto.FloorTex.TexAngle = tempTexAngle;
			}else{
				BoDaXianDto tempBDXDto=currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (tempBDXDto.FloorTex == null) {
					tempBDXDto.FloorTex = new MyTextureDto ();
				}
				tempBDXDto.FloorTex.TexAngle = tempTexAngle;
			}

		}

	}


}
