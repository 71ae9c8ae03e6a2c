/*
 * Draws selection outlines and distance guides for the 2D floor-plan view, and turns tap and drag
 * input into a current selection, group membership or distance measurement. Input handlers
 * (OnDragMoveBegin and its door/window and furniture helpers, setCurDrawLine2DObj) set
 * currentDrawLine2DProductObj and showWallSize. OnDragMoveUpDate then rebuilds wallSizeLines
 * through refreshWallSize or refreshDoorWallSize. OnGUI passes those lines to FurnitureMarginLine
 * each GUI pass, and OnPostRender draws green, yellow or red outlines with immediate-mode GL.
 * OnDragMoveEnd and clearCurDrawLine2DProduct reset that state. Group editing works on
 * ShareMethods.shareMethods.currentGroupObjs and currentGroupObjs3D, and measuring pairs the
 * current tap with lastGobj and measuringDistanceName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
public class DrawLineTo2D : MonoBehaviour
{
    public static bool showObjectBounds = false;
    /// <summary>
    /// Instance set in Awake. The static SetProductMeasureMent-style callers and OnDragMoveBegin
    /// reach the selection through current, so only the last instance to wake is seen.
    /// </summary>
    public static DrawLineTo2D current;
    /// <summary>
    /// Gate for the margin-line work. OnGUI only positions lines while it is true, and
    /// OnDragMoveUpDate only rebuilds wallSizeLines while it is true. Choosing an object sets it;
    /// OnDragMoveEnd and clearCurDrawLine2DProduct clear it.
    /// </summary>
    public bool showWallSize = false;
    public GUISkin skin;
    /// <summary>
    /// matGL backs the red line drawing in drawWallSize and drawObjectBounds. matGreen fills every
    /// selection outline, and matHuang fills the wall-mark outlines drawn by drawAttachmentsLine.
    /// </summary>
    public Material matGL;
    public Material matGreen;
    public Material matHuang;
    public Material matHei;

    /// <summary>
    /// After a successful refresh this holds four entries in the order up, down, left, right, and
    /// each entry is a member of wallLineJoint rather than a separate object. OnGUI uses the list
    /// index as the FurnitureMarginLine line index, so that order matters. An empty list means
    /// nothing is being measured.
    /// </summary>
    public List<LineJoint> wallSizeLines = new List<LineJoint>();
    /// <summary>
    /// Static, so every instance shares it. The refresh methods write all four sides with setValue
    /// and then append those same four members to wallSizeLines.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();
    /// <summary>
    /// Receives the point where refreshWallSize's probe ray hit the matching floor collider.
    /// </summary>
    Vector3 wallPoint = Vector3.zero;
    /// <summary>
    /// Size of the GUI rectangle that showFurSize centres on each dimension label.
    /// </summary>
    float labelWidth = 240f;
    float labelHeight = 60f;
    /// <summary>
    /// Outline thickness factor. drawLine-style methods turn it into world units as 1 /
    /// Screen.width * 20 * 0.5; with a 1000-pixel-wide screen that is 0.01. The arrow-box outline
    /// adds lineWidth / 2, an int division giving 10, to each side length.
    /// </summary>
    int lineWidth = 20;

	//这个是标记双击选择到的一块块对象
	[HideInInspector]
	public List<GameObject> allTapGObjs = new List<GameObject>();

    [HideInInspector]
    public Vector2 lastTapPos = Vector2.zero;

    /// <summary>
    /// The selected object that everything else keys on. Its tag (Furniture, Door, Window, Hole or
    /// a light) picks the outline shape in OnPostRender and the refresh method in OnDragMoveUpDate.
    /// Null means no selection.
    /// </summary>
    public GameObject currentDrawLine2DProductObj;

    public GameObject LoadingBox2D;
    /// <summary>
    /// Furniture outlined on an earlier frame. When the selection's name changes, OnPostRender
    /// resets this object's colour and replaces it. The loading-box branch reuses it for
    /// LoadingBox2D.
    /// </summary>
    GameObject lastDrawLine2DProductObj;
    /// <summary>
    /// The reference surface for distance lines. It is taken from the first Floor hit in
    /// setCurDrawLine2DObj, or from FurnitureInfo3D.parentWall for doors and windows.
    /// refreshWallSize matches ray hits against the part of its name before the first underscore.
    /// </summary>
    GameObject parentWall;
    /// <summary>
    /// When true and the selection belongs to a level-1 group, OnPostRender shows
    /// GlobalObject.groupDeleteBtn at the group's bounding corner.
    /// </summary>
    public bool isGroupAndShowDeleteBtn;
    /// <summary>
    /// Data for the door, window or hole being dragged. All three are nulled at the start of each
    /// drag, and OnDragMoveBegin_doorWin fills at most one of them by FurnitureInfo3D.myType 1, 2
    /// or 3.
    /// </summary>
    RoomWallDoorDto curDragDoor;
    RoomWallWindowDto curDragWin;
    RoomWallHoleDto curDragHole;
	/// <summary>
	/// Runs before any Start, so current is set before other scripts' Start methods read it.
	/// </summary>
	void Awake () 
	{
		current = this;
	}

	void Start () {
       
	}
    Color black = new Color(0.1f, 0.1f, 0.1f, 1);
    /// <summary>
    /// Forwards DrawRoomScript's tapped object; null when nothing is tapped.
    /// </summary>
    GameObject HitColliderGame
    {
        get
        {
            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
            {
                return DrawRoomScript.drawRoomScript.ontapGObj;
            }
            return null;
        }

    }
    /// <summary>
    /// True only when the tapped object has a FurnitureInfo3D whose myType is 0. In
    /// OnDragMoveBegin_doorWin, myType 1, 2 and 3 map to door, window and hole, so this separates
    /// furniture from openings for FurnitureMarginLine.
    /// </summary>
    bool isFunriture
    {
        get
        {
            bool v_return = false;
            if (HitColliderGame != null)
            {
				FurnitureInfo3D fi = HitColliderGame.GetComponent<FurnitureInfo3D>();
                if (fi != null)
                {
                    if (fi.myType == 0)
                    {
                        v_return = true;
                    }
                }
            }
            return v_return;
        }
    }
	/// <summary>
	/// Unity can call OnGUI several times per frame, once for each GUI event, so everything here
	/// re-applies state rather than accumulating it. The method only shows, hides and positions
	/// FurnitureMarginLine lines; it draws no geometry itself.
	/// </summary>
	void OnGUI()
	{
        // Margin lines are hidden only when no left drag point is active and showWallSize is off.
        // This keeps them visible while a drag point is being moved.
        if (GlobalObject.leftDragPointObj==null || !GlobalObject.leftDragPointObj.activeSelf)
        {
            if (showWallSize == false)
            {
                FurnitureMarginLine.Instance.HideLine(showWallSize);
            }
        }
		if (showWallSize)
		{
			GUI.skin = skin;
            bool _isFurniture = isFunriture;
			// When the tapped object lies outside every room (GetLoactionInRoomInside returns
			// null) and no lines were computed, all four margin lines are hidden as furniture or
			// opening lines.
			if (HitColliderGame != null && wallSizeLines.Count == 0
				&& ShareMethods.GetLoactionInRoomInside(new Vector2(HitColliderGame.transform.localPosition.x, HitColliderGame.transform.localPosition.y)) == null)
			{
				// Four is the fixed number of sides: up, down, left and right.
				for (int i = 0; i < 4; i++)
				{
					FurnitureMarginLine.Instance.Hide(i, false, _isFurniture);
				}
			}
			// The list index doubles as the margin-line index, so the up, down, left, right order
			// of wallSizeLines decides which FurnitureMarginLine slot each line uses.
			for (int i = 0; i < wallSizeLines.Count; i++)
			{
				// A line counts as shown only when it is both flagged visible and labelled. The
				// zero-length placeholder joints built by refreshDoorWallSize fail this test and
				// are hidden.
				bool onWall = wallSizeLines [i].showLabel && wallSizeLines [i].isShow;

                FurnitureMarginLine.Instance.Hide(i, onWall, _isFurniture);

				// Endpoints are pushed only while a tapped object exists. Otherwise the line keeps
				// whatever position FurnitureMarginLine last had.
				if(wallSizeLines[i].isShow && wallSizeLines[i].showLabel)
				{
					if (DrawRoomScript.drawRoomScript.ontapGObj != null)
					{
                        FurnitureMarginLine.Instance.SetArrowAndPoint(i, wallSizeLines[i].begin, wallSizeLines[i].end, _isFurniture);
					}
				}

			}
		}
		
    }
    /// <summary>
    /// Draws the two integer sizes as "N mm" labels at proLengthCenter and proWidthCenter, turned
    /// to follow the object's z rotation. Each label is first drawn in white at small pixel
    /// offsets, then in near-black on top, which gives an outlined look. Screen y is flipped
    /// (Screen.height - y) because GUI space starts at the top-left while WorldToScreenPoint starts
    /// at the bottom-left. With Screen.height 1080, a point at y 100 maps to GUI y 980, and the
    /// rect top becomes 980 - 30 = 950.
    /// </summary>
    void showFurSize(int length,int width)
    {
        // proLengthCenter comes from setProSizePoint, which must have run first; otherwise it is
        // still Vector3.zero.
        Vector3 labelPoint = GlobalObject.camera2D.WorldToScreenPoint(proLengthCenter);
        // RotateAroundPivot changes GUI.matrix for every later GUI call, so the opposite rotation
        // on the matching line below is what restores it for the width label.
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(labelPoint.x, Screen.height - labelPoint.y));

        // The white copies are offset by (+1,+1), (+1,-1) and (-1,+1) pixels to form a halo behind
        // the dark text.
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(labelPoint.x + 1 - labelWidth / 2, Screen.height - labelPoint.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(labelPoint.x + 1 - labelWidth / 2, Screen.height - labelPoint.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(labelPoint.x - 1 - labelWidth / 2, Screen.height - labelPoint.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));

        // Setting the skin colour mutates the shared GUISkin asset state, so the last colour set
        // here persists into any later label drawn with this skin.
        skin.label.normal.textColor = black;
        GUI.Label(new Rect(labelPoint.x - labelWidth / 2, Screen.height - labelPoint.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUIUtility.RotateAroundPivot(currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(labelPoint.x, Screen.height - labelPoint.y));


        Vector3 labelPoint1 = GlobalObject.camera2D.WorldToScreenPoint(proWidthCenter);
        // The extra -90 degrees makes the width label read along the object's perpendicular side.
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z - 90, new Vector2(labelPoint1.x, Screen.height - labelPoint1.y));

        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(labelPoint1.x - 1 - labelWidth / 2, Screen.height - labelPoint1.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(labelPoint1.x + 1 - labelWidth / 2, Screen.height - labelPoint1.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(labelPoint1.x + 1 - labelWidth / 2, Screen.height - labelPoint1.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm",width));
        GUI.Label(new Rect(labelPoint1.x - 1 - labelWidth / 2, Screen.height - labelPoint1.y + 1 - labelHeight / 2, labelWidth, labelHeight),string.Format("{0:0.##} mm",width));

        skin.label.normal.textColor = black;
        GUI.Label(new Rect(labelPoint1.x - labelWidth / 2, Screen.height - labelPoint1.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm",width));
    }
    /// <summary>
    /// World-space midpoint of the object's bottom edge (P1 to P2); proWidthCenter is the midpoint
    /// of its right edge (P2 to P3). Both are written by setProSizePoint and read by showFurSize.
    /// </summary>
    Vector3 proLengthCenter = Vector3.zero;
    Vector3 proWidthCenter = Vector3.zero;
    Vector3 proHeightCenter = Vector3.zero;

    /// <summary>
    /// World-space corners of the selected widget, written by setProSizePoint in the order
    /// bottom-left, bottom-right, top-right, top-left relative to the object.
    /// </summary>
    Vector3 proP1Position = Vector3.zero;
    Vector3 proP2Position = Vector3.zero;
    Vector3 proP3Position = Vector3.zero;
    Vector3 proP4Position = Vector3.zero;
    Vector3 proP5Position = Vector3.zero;
    Vector3 proP6Position = Vector3.zero;
    Vector3 proP7Position = Vector3.zero;
    Vector3 proP8Position = Vector3.zero;

    /// <summary>
    /// Converts the selected widget's rectangle into world positions that respect its rotation and
    /// scale. It places a temporary child at the object's origin and moves it to each local corner
    /// and edge midpoint in turn, reading back transform.position. It returns early for doors,
    /// windows and holes, for products with no data or DeleteStatus 1, and for objects missing a
    /// UITexture or UIWidget.
    /// </summary>
    public void setProSizePoint()
    {
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
        {
            // Openings use their own wall-line measurement in refreshDoorWallSize, so no corner
            // points are computed for them.
            if (currentDrawLine2DProductObj.tag == "Door" || currentDrawLine2DProductObj.tag == "Window" || currentDrawLine2DProductObj.tag == "Hole")
            {
                return;
            }
            RoomProductDto cProductInfo = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
            if (cProductInfo == null || cProductInfo.DeleteStatus == 1 )
            {
                return;
            }
            if (currentDrawLine2DProductObj.GetComponent<UITexture>() == null || currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>() == null)
            {
                return;
            }
            // Widget width and height are ints, so the /2 steps below truncate: a width of 201
            // gives a half width of 100.
            int productWidth = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().width;
            int productHeight = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().height;
            Vector2 P1 = Vector2.zero;
            Vector2 P2 = Vector2.zero;
            Vector2 P3 = Vector2.zero;
            Vector2 P4 = Vector2.zero;
            // A fresh helper object is created on every call and destroyed at the end. Unity's
            // Destroy defers removal to the end of the frame, so the helper briefly exists in the
            // scene.
            GameObject caculateGObj = new GameObject();
            caculateGObj.transform.position = currentDrawLine2DProductObj.transform.position;
            // Assigning the parent keeps the world pose, so the helper's localPosition becomes
            // roughly zero in the object's space. The corners below are therefore offsets from the
            // object's own origin.
            caculateGObj.transform.parent = currentDrawLine2DProductObj.transform;
            // For a 200 x 100 widget the corners become (-100,-50), (100,-50), (100,50) and
            // (-100,50) in local space.
            P1 = new Vector2(caculateGObj.transform.localPosition.x - productWidth / 2, caculateGObj.transform.localPosition.y - productHeight / 2);
            P2 = new Vector2(caculateGObj.transform.localPosition.x + productWidth / 2, caculateGObj.transform.localPosition.y - productHeight / 2);
            P3 = new Vector2(caculateGObj.transform.localPosition.x + productWidth / 2, caculateGObj.transform.localPosition.y + productHeight / 2);
            P4 = new Vector2(caculateGObj.transform.localPosition.x - productWidth / 2, caculateGObj.transform.localPosition.y + productHeight / 2);
            caculateGObj.transform.localPosition = P1;
            proP1Position = caculateGObj.transform.position;
            caculateGObj.transform.localPosition = P2;
            proP2Position = caculateGObj.transform.position;
            caculateGObj.transform.localPosition = P3;
            proP3Position = caculateGObj.transform.position;
            caculateGObj.transform.localPosition = P4;
            proP4Position = caculateGObj.transform.position;
            // The bottom-edge centre from GetCenterPoint is converted to world space through the
            // same helper, and the right-edge centre follows.
            Vector2 centerP1 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(P1, P2);
            caculateGObj.transform.localPosition = centerP1;
            proLengthCenter = caculateGObj.transform.position;
            centerP1 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(P2, P3);
            caculateGObj.transform.localPosition = centerP1;
            proWidthCenter = caculateGObj.transform.position;
            Destroy(caculateGObj);
        }
    }
    /// <summary>
    /// Unity calls OnPostRender only for scripts on a camera, after that camera renders, which is
    /// when GL drawing here lands on top of the scene. The order is: refresh the size points, then
    /// outline either the group being edited or the current selection, then the loading box, then
    /// unset wall marks. Any exception ends the frame's drawing silently in the empty catch.
    /// </summary>
    void OnPostRender()
    {
        try
        {
            // Size points are refreshed only while margin lines exist and something is tapped, so
            // showFurSize reads current positions.
            if (showWallSize)
            {
                if (wallSizeLines.Count > 0)
                {
                    if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        setProSizePoint();
                    }
                }
            }
            // In group-editing mode only the collected group members are outlined, each by its own
            // BoxCollider bounds, and the normal selection outline is skipped.
            if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.isAddProductGroup)
            {
                if (ShareMethods.shareMethods.currentGroupObjs.Count > 0)
                {
                    for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
                    {
                        if (ShareMethods.shareMethods.currentGroupObjs[i] != null && ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>() != null)
                        {
                            drawLine(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.min, ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.max);
                        }
                    }
                }
            }
            else
            {
                // Furniture gets the group-aware outline. Any other tagged selection falls to the
                // door, window and attachment branch further down.
                if (currentDrawLine2DProductObj != null)
                {
                    if (currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        // lastDrawLine2DProductObj is compared by name, so switching to a
                        // different object with the same name does not reset the old one's colour.
                        if (lastDrawLine2DProductObj == null)
                        {
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }
                        if (lastDrawLine2DProductObj != null && lastDrawLine2DProductObj.name != currentDrawLine2DProductObj.name)
                        {
                            setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }
                        // Only furniture carrying FurnitureInfo3D is outlined in this branch; a
                        // Furniture-tagged object without it gets no outline.
                        if (currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
                        {
                            RoomProductDto curPro = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>().myProGUID);
							HouseGroupProduct cHouseGroupProduct = null;
							HouseGroupProduct cHouseGroupProduct1 = null;
                            if (curPro != null)
                            {
								// Only the second out value, the top-level group, is used in this
								// frame's outline decision.
								GroupController.Instance.GetProductInGroupAndLevel1Group(curPro.gUID, out cHouseGroupProduct, out cHouseGroupProduct1);
                            }
							// A selection inside a level-1 group is outlined as the whole group.
							// Otherwise it gets the rotated frame of the arrow box or of the
							// object itself.
							if (cHouseGroupProduct1 != null)
                            {
								// The group outline is an axis-aligned box that encloses every
								// BoxCollider under the group's 2D node.
								List<string> gubTanProList = GroupController.Instance.GetGroupAllSubProduct(cHouseGroupProduct1);
								if (gubTanProList != null && gubTanProList.Count > 0)
								{
									GameObject twoDGroupNodeObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseGroupProduct1.GUID);
									if (twoDGroupNodeObj != null && twoDGroupNodeObj.GetComponentsInChildren<BoxCollider>() != null)
									{
										BoxCollider[] allGroupColliders = twoDGroupNodeObj.GetComponentsInChildren<BoxCollider>();
										float all_xmin = 0;
										float all_ymin = 0;
										float all_zmin = 0;

										float all_xmax = 0;
										float all_ymax = 0;
										float all_zmax = 0;
										// The first non-null collider seeds all six extremes, so
										// the initial zeros never enter the union. For x ranges
										// [2,5] and [4,9] the result is xmin 2 and xmax 9. With no
										// colliders all six stay 0 and the box collapses at the
										// origin.
										bool isFirst = true;
										for (int icg = 0; icg < allGroupColliders.Length; icg++)
										{
											if (allGroupColliders[icg] == null)
											{
												continue;
											}
											BoxCollider proCollider = allGroupColliders [icg];

											if(proCollider != null)
											{
												if (isFirst)
												{
													isFirst = false;
													all_xmin = proCollider.bounds.min.x;
													all_ymin = proCollider.bounds.min.y;
													all_zmin = proCollider.bounds.min.z;
													all_xmax = proCollider.bounds.max.x;
													all_ymax = proCollider.bounds.max.y;
													all_zmax = proCollider.bounds.max.z;
												}
												else 
												{
													if (all_xmin > proCollider.bounds.min.x)
													{
														all_xmin = proCollider.bounds.min.x;
													}
													if (all_ymin > proCollider.bounds.min.y)
													{
														all_ymin = proCollider.bounds.min.y;
													}
													if (all_zmin > proCollider.bounds.min.z)
													{
														all_zmin = proCollider.bounds.min.z;
													}
													if (all_xmax < proCollider.bounds.max.x)
													{
														all_xmax = proCollider.bounds.max.x;
													}
													if (all_ymax < proCollider.bounds.max.y)
													{
														all_ymax = proCollider.bounds.max.y;
													}
													if (all_zmax < proCollider.bounds.max.z)
													{
														all_zmax = proCollider.bounds.max.z;
													}
												}
											}
										}

									    // The union box is drawn with drawLine, which flattens
									    // every edge to the min z.
									    drawLine(new Vector3(all_xmin, all_ymin, all_zmin), new Vector3(all_xmax, all_ymax, all_zmax));
										if (isGroupAndShowDeleteBtn)
										{
											// The delete button appears only on the three listed
											// device types. On others it is hidden even when
											// isGroupAndShowDeleteBtn is set.
											if (ShareMethods.curDeviceType == MyDeviceType.iPad
												|| ShareMethods.curDeviceType == MyDeviceType.Windows
												|| ShareMethods.curDeviceType == MyDeviceType.MacOS)
											{
												if (!GlobalObject.groupDeleteBtn.activeSelf)
												{
													GlobalObject.groupDeleteBtn.SetActive(true);
												}
												// Setting world position first places the button at
												// the group's max corner. The next line keeps that
												// local x and y but forces local z to -22.
												GlobalObject.groupDeleteBtn.transform.position = new Vector3(all_xmax, all_ymax, all_zmax);
										        GlobalObject.groupDeleteBtn.transform.localPosition = new Vector3(GlobalObject.groupDeleteBtn.transform.localPosition.x, GlobalObject.groupDeleteBtn.transform.localPosition.y, -22);
											}
											else
											{
												if (GlobalObject.groupDeleteBtn.activeSelf)
												{
													GlobalObject.groupDeleteBtn.SetActive(false);
												}
											}
										}
										else
										{
											if (GlobalObject.groupDeleteBtn.activeSelf)
											{
												GlobalObject.groupDeleteBtn.SetActive(false);
											}
										}
									}

								}
                                else
                                {
									// A group with no sub-products falls back to outlining the
									// selected object alone, and the delete button is hidden.
									if (GlobalObject.groupDeleteBtn.activeSelf)
									{
										GlobalObject.groupDeleteBtn.SetActive(false);
									}
									if (currentDrawLine2DProductObj != null)
									{
										if (currentDrawLine2DProductObj.GetComponent<BoxCollider> () != null) 
										{
											drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
										}
									}
								}
							}
							else
							{
								// Ungrouped furniture uses a rotated frame, not the axis-aligned
								// collider box, so the outline turns with the item.
								if (GlobalObject.groupDeleteBtn.activeSelf)
								{
									GlobalObject.groupDeleteBtn.SetActive(false);
								}
                                // While the 2D arrow is shown, the frame follows the arrow's box
                                // child. Arrow2D_Box is used when cached, otherwise the child
                                // named "Box" is found.
                                if (DrawRoomScript.drawRoomScript.Arrow2D != null && DrawRoomScript.drawRoomScript.Arrow2D.activeSelf)
                                {
                                    GameObject arrow2DBox = DrawRoomScript.drawRoomScript.Arrow2D_Box;
                                    if(arrow2DBox == null)
                                        arrow2DBox = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.Arrow2D, "Box");
                                    // The box collider's local size is used, not its world bounds,
                                    // so the rotation applied below is not counted twice.
                                    float width1 = arrow2DBox.GetComponent<BoxCollider>().size.x;
                                    float height1 = arrow2DBox.GetComponent<BoxCollider>().size.y;//这里取的是长
                                    // The angle passed is 360 minus the box's z rotation, in
                                    // radians. A z of 30 degrees gives 330 degrees, about 5.76
                                    // radians.
                                    List<Vector2> solveFourVertexList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(width1, height1,
                                                    DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, Mathf.Deg2Rad * (360 - (arrow2DBox.transform.eulerAngles.z)));

                                    // The outer ring is 10 units larger in each dimension
                                    // (lineWidth / 2 with int division), which sets the frame
                                    // thickness drawn between the two rings.
                                    List<Vector2> solveFourVertexList2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(width1 + lineWidth / 2, height1 + lineWidth / 2,
                                                    DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, Mathf.Deg2Rad * (360 - (arrow2DBox.transform.eulerAngles.z)));


                                    
                                    // drawLine_2DFruniture reads indices 0 to 3 as the inner ring
                                    // and 4 to 7 as the outer ring, so each list must hold four
                                    // corners.
                                    drawLine_2DFruniture(solveFourVertexList, solveFourVertexList2);
                                }
                                else if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    // Same rotated frame as above, built from the selected
                                    // object's own collider size and rotation when no arrow is
                                    // shown.
                                    float width = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size.x;
                                    float height = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size.y;//这里取的是长
	                                        
	                                        List<Vector2> solveFourVertexList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(width, height,
	                                                                                                                                                currentDrawLine2DProductObj.transform.localPosition, Mathf.Deg2Rad * (360 - (currentDrawLine2DProductObj.transform.eulerAngles.z)));
	                                        
	                                        List<Vector2> solveFourVertexList2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(width + lineWidth / 2, height + lineWidth / 2,
	                                                                                                                                                 currentDrawLine2DProductObj.transform.localPosition, Mathf.Deg2Rad * (360 - (currentDrawLine2DProductObj.transform.eulerAngles.z)));
                                    
                                        drawLine_2DFruniture(solveFourVertexList, solveFourVertexList2);
                                }
                            }
                        }
                    }
                    else
                    {
						// Non-furniture selections never belong to a group here, so the group
						// delete button is hidden first.
						if (GlobalObject.groupDeleteBtn.activeSelf)
						{
							GlobalObject.groupDeleteBtn.SetActive(false);
						}
                        // Attachments picked in the precise drawing mode take priority. An
                        // L-shaped bay window gets a six-point outline; any other attachment gets
                        // the collider box.
                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
                        {
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                            {
                                // The attachment's 2D object is found by its GUID as a child of
                                // accurateDraw2DParent. Its L1, L2 and L3 children each carry pos1
                                // and pos2 markers.
                                GameObject proObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID);
                                if (proObj != null)
                                {
                                    GameObject L1 = ShareMethods.GetSubGameObjectBySubName(proObj, "L1");
                                    GameObject L2 = ShareMethods.GetSubGameObjectBySubName(proObj, "L2");
                                    GameObject L3 = ShareMethods.GetSubGameObjectBySubName(proObj, "L3");

                                    GameObject L1Pos1 = ShareMethods.GetSubGameObjectBySubName(L1, "pos1");
                                    GameObject L1Pos2 = ShareMethods.GetSubGameObjectBySubName(L1, "pos2");
                                    GameObject L2Pos1 = ShareMethods.GetSubGameObjectBySubName(L2, "pos1");
                                    GameObject L2Pos2 = ShareMethods.GetSubGameObjectBySubName(L2, "pos2");
                                    GameObject L3Pos1 = ShareMethods.GetSubGameObjectBySubName(L3, "pos1");
                                    GameObject L3Pos2 = ShareMethods.GetSubGameObjectBySubName(L3, "pos2");
                                    // The outline visits L1.pos1, L1.pos2, L2.pos1, L3.pos2,
                                    // L3.pos1, L2.pos2 and back to L1.pos1, closing the bay shape.
                                    drawLwinLine(L1Pos1.transform.position, L1Pos2.transform.position,
                                        L2Pos1.transform.position, L2Pos2.transform.position, L3Pos1.transform.position, L3Pos2.transform.position);
                                }
                            }else if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                            {
                                drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                        else
                        {
                            // Doors, windows, holes and lights with no attachment selected get
                            // their plain collider box in green.
                            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                            {
                                drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                    }
                }
                // While a loading placeholder exists it is outlined every frame.
                // lastDrawLine2DProductObj is pointed at it, so on the next frame the colour reset
                // and the reassignment repeat.
                if (LoadingBox2D != null)
                {
                    if (lastDrawLine2DProductObj != null)
                    {
                        setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                        lastDrawLine2DProductObj = null;
                    }
                    Vector3 _min = Vector3.zero;
                    Vector3 _max = Vector3.zero;

                    _min = LoadingBox2D.GetComponent<BoxCollider>().bounds.min;
                    _max = LoadingBox2D.GetComponent<BoxCollider>().bounds.max;

                    drawLine(_min, _max);
                    if (lastDrawLine2DProductObj == null)
                    {
                        lastDrawLine2DProductObj = LoadingBox2D;
                    }
                }
                // Wall marks are outlined only for provider type 2.
                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    // Every wall mark in the drawing engine's data context is visited on every
                    // rendered frame.
                    foreach (GaiaDrawingEnginee.Attachment.WallMark cWallmark in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks())
                    {
                        if (currentDrawLine2DProductObj != null)
                        {
                            // The selected mark is skipped because the selection branch above
                            // already outlined it in green.
                            if (currentDrawLine2DProductObj.name == cWallmark.GUID)
                            {
                                continue;
                            }
                        }
                        GameObject tmpObj = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(cWallmark.GUID);
                        if (tmpObj != null)
                        {
                            // Only wall columns and flues still flagged as not set get the
                            // matHuang outline. Other mark types and set marks are not drawn.
                            if (cWallmark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn || cWallmark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.Flue)
                            {
                                if (!cWallmark.isSetted)
                                {
                                    drawAttachmentsLine(tmpObj.GetComponent<BoxCollider>().bounds.min, tmpObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
           
        }
    }

    /// <summary>
    /// Toggles the product under the finger in or out of the group being edited in the 2D view. It
    /// acts only when the UI camera's last hit is Furniture and that product has data. The object
    /// comes from OverlapProductSuperstratum, so the topmost overlapping product is chosen rather
    /// than the collider that was hit.
    /// </summary>
    public void onTapAddProductToGroup(Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin begin");
		if (UICamera.lastHit.collider != null)
		{
			if (UICamera.lastHit.collider.CompareTag("Furniture"))
			{
				GameObject gobj = ShareMethods.OverlapProductSuperstratum(fingerPos);
				if (gobj != null)
				{
					RoomProductDto productInfo = ShareMethods.GetProductDataByGUID(gobj.name);
					if (productInfo != null)
					{
						addTapProductToGroup(gobj, productInfo);
					}
				}
			}
		}
      
      ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin end");
    }

    /// <summary>
    /// 3D counterpart of the group toggle. It raycasts from Input.mousePosition, so the fingerPos
    /// argument plays no part.
    /// </summary>
    public void onTapAddProductToGroup3D(Vector2 fingerPos)
    {
        GameObject productObj = null;
        Vector3 intersectionPos = Vector3.zero;
        // Get3DHitGameObject returns the hit object and the intersection point through its out
        // parameters; only the object is used.
        OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out productObj, out intersectionPos);
        // Hits on layer 15 are ignored along with anything not tagged Furniture.
        if (productObj != null && productObj.layer != 15 && productObj.CompareTag("Furniture"))
        {
            // The product root is taken to be the hit object's grandparent, whose name is the
            // product GUID. The 2D object is then fetched by that GUID, so both views toggle the
            // same entry.
            if (productObj.transform.parent != null && productObj.transform.parent.parent != null)
            {
                GameObject pObj = productObj.transform.parent.parent.gameObject;
                RoomProductDto cProduct = ShareMethods.GetProductDataByGUID(pObj.name);
                GameObject gobj = ShareMethods.GetProductGObj(pObj.name);
                if (cProduct != null && gobj != null)
                {
                    addTapProductToGroup(gobj, cProduct, pObj);
                }
            }
        }
    }
    /// <summary>
    /// 把2D家具添加到组逻辑封装
    /// </summary>
    /// <param name="tapObj">Tap object.</param>
    /// <param name="cDto">C dto.</param>
    void addTapProductToGroup(GameObject tapObj, RoomProductDto cDto, GameObject _3DGobj = null)
	{
		// Membership is decided by the 2D object. Absent means add, present means remove.
		if (!ShareMethods.shareMethods.currentGroupObjs.Contains(tapObj))
		{
			// Turning the 2D object off and on again runs its components' OnDisable and OnEnable.
			if (!ShareMethods.is3D)
            {
                tapObj.SetActive(false);
                tapObj.SetActive(true);
            }
            // With no product data the add is silently skipped.
            if (cDto != null)
            {
                bool isSameSpace = true;
                // The first product added pins the group to its room. Products from any other room
                // are rejected with a toast and the list is left unchanged.
                if (string.IsNullOrEmpty(ShareMethods.shareMethods.currentGroupInRoomGUID))
                {
                    ShareMethods.shareMethods.currentGroupInRoomGUID = cDto.RoomDtoGuid;
                }
                else
                {
                    if (ShareMethods.shareMethods.currentGroupInRoomGUID != cDto.RoomDtoGuid)
                    {
                        isSameSpace = false;
                        
                    }
                }
                if (isSameSpace)
                {
					HouseGroupProduct curHouseGroupProduct = null;
					HouseGroupProduct level1Group = null;
					// The lookup is keyed on tapObj.name, which is taken to be the product GUID.
					GroupController.Instance.GetProductInGroupAndLevel1Group (tapObj.name, out curHouseGroupProduct, out level1Group);
                    // A product already inside a group pulls in every product of its level-1
                    // group, in both the 2D and the 3D list with highlight. Entries with no object
                    // or no data are skipped, and tapObj itself is added only through this loop.
                    if (curHouseGroupProduct != null)
                    {
						List<string> allProGUIDList = GroupController.Instance.GetGroupAllSubProduct (level1Group);
                        for (int i = 0; i < allProGUIDList.Count; i++)
                        {
							GameObject proObj = ShareMethods.GetProductGObj (allProGUIDList [i]);
							RoomProductDto proDto = ShareMethods.GetProductDataByGUID (allProGUIDList [i]);
							// Entries are skipped when the GUID resolves to no 2D object or no
							// product data.
							if (proDto == null || proObj == null) 
							{
								continue;
							}
							// 编辑组中添加家具
							if (!ShareMethods.shareMethods.currentGroupObjs.Contains(proObj))
							{
								ShareMethods.shareMethods.currentGroupObjs.Add(proObj);
							}
							// The 3D object is looked up by the 2D object's name and highlighted
							// only when it is newly added, so a repeated add does not switch the
							// highlight again.
							GameObject _threeDObj = ShareMethods.GetProduct3DGObj(proObj.name);
							if (_threeDObj != null)
							{
								if (!ShareMethods.shareMethods.currentGroupObjs3D.Contains(_threeDObj))
								{
									ShareMethods.shareMethods.currentGroupObjs3D.Add(_threeDObj);
                                    DrawWallSizeInfo.current.HighlightGroupSwitch(true, _threeDObj);
								}
							}
						}
						// The return skips the single-product add below, so a grouped product is
						// never added twice.
						return;

                    }
                    // A 3D counterpart is added only when the caller passed one, which happens on
                    // the 3D tap path. The 2D path adds only the 2D object here.
                    if (_3DGobj != null)
                    {
						if (!ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DGobj))
						{
							ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DGobj);
                            DrawWallSizeInfo.current.HighlightGroupSwitch(true, _3DGobj);
						}
					}
                    // The duplicate check at the top of the method guarantees tapObj is not
                    // already listed.
                    ShareMethods.shareMethods.currentGroupObjs.Add(tapObj);
                }
                else
                {
                    // The room lock stays in place, so the user must pick from the already pinned
                    // room.
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择同一个房间中的家具或饰品", 0);
                }                
            }
        }
        else
        {
            // Removal is keyed on the tapped 2D object. Its 3D counterpart is looked up by name
            // when the caller did not pass it, and is unhighlighted.
            ShareMethods.shareMethods.currentGroupObjs.Remove(tapObj);
            if (_3DGobj == null)
            {
                _3DGobj = ShareMethods.GetProduct3DGObj(tapObj.name);
            }

            if (_3DGobj != null)
            {
                if (ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DGobj))
                {
                    DrawWallSizeInfo.current.HighlightGroupSwitch(false, _3DGobj);
					ShareMethods.shareMethods.currentGroupObjs3D.Remove(_3DGobj);
                }
               
            }
            // Removing a grouped product also removes the rest of its level-1 group, so groups
            // leave the selection as a unit, mirroring how they were added.
            HouseGroupProduct curHouseGroupProduct = null;
            HouseGroupProduct level1Group = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(tapObj.name, out curHouseGroupProduct,out level1Group);
            if (level1Group != null)
            {
				List<string> allProGUIDList = GroupController.Instance.GetGroupAllSubProduct (level1Group);
                for (int i = 0; i < allProGUIDList.Count; i++)
                {
                    // tapObj was already removed above, so only its group siblings are handled
                    // here.
                    if (allProGUIDList[i] != tapObj.name)
                    {
						GameObject proObj = ShareMethods.GetProductGObj (allProGUIDList [i]);
						if (proObj != null && ShareMethods.shareMethods.currentGroupObjs.Contains (proObj)) 
						{
							ShareMethods.shareMethods.currentGroupObjs.Remove(proObj);
							GameObject _threeDObj1 = ShareMethods.GetProduct3DGObj(proObj.name);
							if (_threeDObj1 != null)
							{
								if (ShareMethods.shareMethods.currentGroupObjs3D.Contains(_threeDObj1))
								{
                                    DrawWallSizeInfo.current.HighlightGroupSwitch(false, _threeDObj1);
									ShareMethods.shareMethods.currentGroupObjs3D.Remove(_threeDObj1);
								}
							}
						}
                    }
                }
            }
            // Once the 2D list is empty, the room lock is cleared so the next add may come from
            // any room, and the 3D list is emptied in case any entries remain.
            if (ShareMethods.shareMethods.currentGroupObjs.Count == 0)
            {
                ShareMethods.shareMethods.currentGroupInRoomGUID = "";
				ShareMethods.shareMethods.currentGroupObjs3D.Clear ();
            }
        }
    }
	/// <summary>
	/// 设置Group category2d界面选择的2D家具回正常的白色
	/// </summary>
	/// <param name="cObj">C object.</param>
	/// <param name="cColor">C color.</param>
	public void setGroupObjsColor(GameObject cObj, Color cColor)
	{
	}
    void drawLine_2DArrowBox()
    {
    }
    /// <summary>
    /// Draws a frame between two concentric quadrilaterals as four quads, one per side. Each side
    /// joins inner edge k to k+1 with the matching outer edge, for example inner 0 and 1 with outer
    /// 5 and 4. Both lists must hold exactly four plan-space points. With fewer, the index reads
    /// throw, and OnPostRender's catch swallows the error.
    /// </summary>
    void drawLine_2DFruniture(List<Vector2> innerV2s,List<Vector2> outV2s)
    {     
        List<Vector3> fvl2 = new List<Vector3>();
       
        // Plan points are in houseAnchor's local space. They are moved to world space at a fixed
        // local z of -8, inner points first, so indices 0 to 3 are inner and 4 to 7 are outer.
        foreach (var innerPoint in innerV2s)
        {
            Vector3 newInner = GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(innerPoint.x, innerPoint.y, -8f));
            fvl2.Add(newInner);
        }
        foreach (var outPoint in outV2s)
        {
            Vector3 newOutPoint = GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(outPoint.x, outPoint.y, -8f));
            fvl2.Add(newOutPoint);
        }
        // PushMatrix and PopMatrix bracket the drawing so GL matrix changes cannot leak to other
        // GL users this frame.
        GL.PushMatrix();

		matGreen.SetPass(0);
		// Mode 7 is Unity's GL.QUADS, so vertices are consumed in groups of four. The vertex order
		// inside each group goes around the quad.
		GL.Begin (7);
		{
			GL.Vertex(fvl2 [0]);
			GL.Vertex(fvl2 [1]);
			GL.Vertex(fvl2 [5]);
			GL.Vertex(fvl2 [4]);

			GL.Vertex(fvl2 [1]);
			GL.Vertex(fvl2 [2]);
			GL.Vertex(fvl2 [6]);
			GL.Vertex(fvl2 [5]);

			GL.Vertex(fvl2 [2]);
			GL.Vertex(fvl2 [3]);
			GL.Vertex(fvl2 [7]);
			GL.Vertex(fvl2 [6]);

			GL.Vertex(fvl2 [3]);
			GL.Vertex(fvl2 [0]);
			GL.Vertex(fvl2 [4]);
			GL.Vertex(fvl2 [7]);
        }
        GL.End ();
        GL.PopMatrix();
    }
    /// <summary>
    /// Draws the axis-aligned box between corners a and b as thick green edges. The twelve box
    /// edges are listed as 24 endpoints in pairs, and each pair becomes one quad. Every quad is
    /// flattened to z = a.z, so edges that differ only in z shrink to nothing, and in a top-down
    /// view only the x/y rectangle shows.
    /// </summary>
    void drawLine(Vector3 a, Vector3 b)
    {
            GL.PushMatrix();
            // Endpoints are stored in pairs: even index i*2 is an edge start and i*2+1 is its end.
            List<Vector3> vecList = new List<Vector3>();
            vecList.Add(new Vector3(a.x, a.y, a.z));
            vecList.Add(new Vector3(a.x, a.y, b.z));

            vecList.Add(new Vector3(a.x, a.y, b.z));
            vecList.Add(new Vector3(b.x, a.y, b.z));

            vecList.Add(new Vector3(b.x, a.y, b.z));
            vecList.Add(new Vector3(b.x, a.y, a.z));

            vecList.Add(new Vector3(b.x, a.y, a.z));
            vecList.Add(new Vector3(a.x, a.y, a.z));

            vecList.Add(new Vector3(a.x, b.y, a.z));
            vecList.Add(new Vector3(a.x, b.y, b.z));

            vecList.Add(new Vector3(a.x, b.y, b.z));
            vecList.Add(new Vector3(b.x, b.y, b.z));

            vecList.Add(new Vector3(b.x, b.y, b.z));
            vecList.Add(new Vector3(b.x, b.y, a.z));

            vecList.Add(new Vector3(b.x, b.y, a.z));
            vecList.Add(new Vector3(a.x, b.y, a.z));

            vecList.Add(new Vector3(a.x, a.y, a.z));
            vecList.Add(new Vector3(a.x, b.y, a.z));

            vecList.Add(new Vector3(a.x, a.y, b.z));
            vecList.Add(new Vector3(a.x, b.y, b.z));

            vecList.Add(new Vector3(b.x, a.y, b.z));
            vecList.Add(new Vector3(b.x, b.y, b.z));

            vecList.Add(new Vector3(b.x, a.y, a.z));
            vecList.Add(new Vector3(b.x, b.y, a.z));
		
            // 24 points give 12 edges and therefore 12 quads.
            int vecCount = vecList.Count;
            // The local lineWidth hides the field. The field is read explicitly as this.lineWidth.
            // The result is a world-space half-thickness that shrinks as the screen gets wider:
            // 1920 pixels gives about 0.0052.
            float lineWidth = 1.0f / Screen.width * this.lineWidth * 0.5f;

			matGreen.SetPass(0);
			GL.Begin (7);
			{
				// One quad per endpoint pair, so an odd point count would drop the last point.
				for (int i = 0; i < vecCount / 2; i++)
				{
                    // Swapping x and y in both endpoints before subtracting gives (dy, dx, dz),
                    // which is perpendicular in the plane for axis-aligned edges. The edge (0,0)
                    // to (10,0) gives (0,-10), an offset purely in y.
                    Vector3 cengkuanV3 = new Vector3(vecList[i * 2].y, vecList[i * 2].x, vecList[i * 2].z) - new Vector3(vecList[i * 2 + 1].y, vecList[i * 2 + 1].x, vecList[i * 2 + 1].z);
					Vector3 jv3 = cengkuanV3.normalized * lineWidth;
					
					// Both ends are pinned to a.z, so the thickness offset's z part tilts the quad
					// only slightly around that plane.
					Vector3 A = new Vector3(vecList[i * 2].x, vecList[i * 2].y, a.z);
					Vector3 C = new Vector3(vecList[i * 2 + 1].x, vecList[i * 2 + 1].y, a.z);
					
					// The four corners go around the strip: start minus and plus the offset, then
					// end plus and minus. This keeps the quad from folding over itself.
					GL.Vertex(A - jv3);
					GL.Vertex(A + jv3);
					GL.Vertex(C + jv3);
					GL.Vertex(C - jv3);
				}
			}
			GL.End ();
			GL.PopMatrix();
    }
    /// <summary>
    /// Draws the six-point outline used for L-shaped bay windows. The points are joined as P1-P2,
    /// P2-P3, P3-P6, P6-P5, P5-P4 and P4-P1, with every quad flattened to P1.z. The same
    /// swapped-coordinate offset as drawLine gives the thickness.
    /// </summary>
    void drawLwinLine(Vector3 P1, Vector3 P2,Vector3 P3,Vector3 P4,Vector3 P5,Vector3 P6) 
    {
        GL.PushMatrix();
        // Six pairs make a closed loop of six segments; each point appears once as an end and once
        // as a start.
        List<Vector3> vecList = new List<Vector3>();
        vecList.Add(new Vector3(P1.x, P1.y, P1.z));
        vecList.Add(new Vector3(P2.x, P2.y, P2.z));

        vecList.Add(new Vector3(P2.x, P2.y, P2.z));
        vecList.Add(new Vector3(P3.x, P3.y, P3.z));

        vecList.Add(new Vector3(P3.x, P3.y, P3.z));
        vecList.Add(new Vector3(P6.x, P6.y, P6.z));

        vecList.Add(new Vector3(P6.x, P6.y, P6.z));
        vecList.Add(new Vector3(P5.x, P5.y, P5.z));

        vecList.Add(new Vector3(P5.x, P5.y, P5.z));
        vecList.Add(new Vector3(P4.x, P4.y, P4.z));

        vecList.Add(new Vector3(P4.x, P4.y, P4.z));
        vecList.Add(new Vector3(P1.x, P1.y, P1.z));

        // Twelve points give six quads.
        int vecCount = vecList.Count;
        float lineWidth = 1.0f / Screen.width * this.lineWidth * 0.5f;

        matGreen.SetPass(0);
        GL.Begin(7);
        {
            for (int i = 0; i < vecCount / 2; i++)
            {
                Vector3 cengkuanV3 = new Vector3(vecList[i * 2].y, vecList[i * 2].x, vecList[i * 2].z) - new Vector3(vecList[i * 2 + 1].y, vecList[i * 2 + 1].x, vecList[i * 2 + 1].z);
                Vector3 jv3 = cengkuanV3.normalized * lineWidth;

                Vector3 A = new Vector3(vecList[i * 2].x, vecList[i * 2].y, P1.z);
                Vector3 C = new Vector3(vecList[i * 2 + 1].x, vecList[i * 2 + 1].y,P1.z);

                GL.Vertex(A - jv3);
                GL.Vertex(A + jv3);
                GL.Vertex(C + jv3);
                GL.Vertex(C - jv3);
            }
        }
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Same box outline as drawLine but drawn with matHuang. OnPostRender uses it for unset wall
    /// columns and flues; it is public for outside callers.
    /// </summary>
    public void drawAttachmentsLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();
        List<Vector3> vecList = new List<Vector3>();
        vecList.Add(new Vector3(a.x, a.y, a.z));
        vecList.Add(new Vector3(a.x, a.y, b.z));

        vecList.Add(new Vector3(a.x, a.y, b.z));
        vecList.Add(new Vector3(b.x, a.y, b.z));

        vecList.Add(new Vector3(b.x, a.y, b.z));
        vecList.Add(new Vector3(b.x, a.y, a.z));

        vecList.Add(new Vector3(b.x, a.y, a.z));
        vecList.Add(new Vector3(a.x, a.y, a.z));

        vecList.Add(new Vector3(a.x, b.y, a.z));
        vecList.Add(new Vector3(a.x, b.y, b.z));

        vecList.Add(new Vector3(a.x, b.y, b.z));
        vecList.Add(new Vector3(b.x, b.y, b.z));

        vecList.Add(new Vector3(b.x, b.y, b.z));
        vecList.Add(new Vector3(b.x, b.y, a.z));

        vecList.Add(new Vector3(b.x, b.y, a.z));
        vecList.Add(new Vector3(a.x, b.y, a.z));

        vecList.Add(new Vector3(a.x, a.y, a.z));
        vecList.Add(new Vector3(a.x, b.y, a.z));

        vecList.Add(new Vector3(a.x, a.y, b.z));
        vecList.Add(new Vector3(a.x, b.y, b.z));

        vecList.Add(new Vector3(b.x, a.y, b.z));
        vecList.Add(new Vector3(b.x, b.y, b.z));

        vecList.Add(new Vector3(b.x, a.y, a.z));
        vecList.Add(new Vector3(b.x, b.y, a.z));

        int vecCount = vecList.Count;
        float lineWidth = 1.0f / Screen.width * this.lineWidth * 0.5f;

        // Only the material differs from drawLine, so the two outlines differ only in colour.
        matHuang.SetPass(0);
        GL.Begin(7);
        {
            for (int i = 0; i < vecCount / 2; i++)
            {
                Vector3 cengkuanV3 = new Vector3(vecList[i * 2].y, vecList[i * 2].x, vecList[i * 2].z) - new Vector3(vecList[i * 2 + 1].y, vecList[i * 2 + 1].x, vecList[i * 2 + 1].z);
                Vector3 jv3 = cengkuanV3.normalized * lineWidth;

                Vector3 A = new Vector3(vecList[i * 2].x, vecList[i * 2].y, a.z);
                Vector3 C = new Vector3(vecList[i * 2 + 1].x, vecList[i * 2 + 1].y, a.z);

                GL.Vertex(A - jv3);
                GL.Vertex(A + jv3);
                GL.Vertex(C + jv3);
                GL.Vertex(C - jv3);
            }
        }
        GL.End();
        GL.PopMatrix();
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
	/// <summary>
	/// Re-enables the BoxCollider on each tapped object before emptying the list, so objects
	/// disabled while tapped become hittable again. The tap counter resets even when the list was
	/// already empty.
	/// </summary>
	public void clearAllTapGObj()
	{
        if (allTapGObjs != null && allTapGObjs.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearAllTapGObj allTapGObjs != null && allTapGObjs.Count > 0");
            foreach (var item in allTapGObjs)
            {
                // Destroyed entries and entries without a BoxCollider are skipped.
                if (item != null && item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = true;
                }
            }
            allTapGObjs.Clear();
        }
        
		curTapNum = 0;
	}
    /// <summary>
    /// The previous measurement target, a wall or a furniture object, that measuringDistance pairs
    /// with the next tap.
    /// </summary>
    GameObject lastGobj = null;
    /// <summary>
    /// Name (product GUID) of the furniture waiting for a partner in measuringDistance. It is reset
    /// to null once a furniture-to-furniture line is created.
    /// </summary>
    public string measuringDistanceName;
    /// <summary>
    /// Reset by clearAllTapGObj.
    /// </summary>
    int curTapNum = 0;
    /// <summary>
    /// Makes obj the selection and prepares the state that refreshWallSize needs. It opens or
    /// closes the 2D arrow, copies the rotation into CHouse3D_Drag.tmpTransform, resets the shared
    /// bounds list, turns on both display flags and picks parentWall from the Floor under the
    /// finger. A null obj changes nothing.
    /// </summary>
    public void setCurDrawLine2DObj(GameObject obj, Vector2 fingerPos, bool changeArrow2D = true)
    {
        if (obj == null)
        {
            return;
        }

        // The ray is built before the selection changes but is cast only at the end, after the
        // display state is set.
        Ray ray = ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera2D);

        currentDrawLine2DProductObj = obj;
        // Furniture shows the move arrow; any other tag closes it.
        if (currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            if (changeArrow2D)
            {
				HouseGroupProduct curHouseGroupProduct = null;
				HouseGroupProduct level1Group = null;
				GroupController.Instance.GetProductInGroupAndLevel1Group (currentDrawLine2DProductObj.name, out curHouseGroupProduct,out level1Group);
				// An ungrouped item opens the arrow for itself only when something is tapped. A
				// grouped item, or an ungrouped one with nothing tapped, goes through the overload
				// that takes level1Group, which may be null here.
				if(level1Group == null&&DrawRoomScript.drawRoomScript.ontapGObj != null)
				{
					DragFurnitureOrDoorWin.current.openOrCloseArrow2D (true, currentDrawLine2DProductObj);
				}else
                {
					DragFurnitureOrDoorWin.current.openOrCloseArrow2D(true, currentDrawLine2DProductObj, level1Group);
                }             
            }
        }
        else
        {
            DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);
        }
        // refreshWallSize reads this helper transform to aim its probe ray, so the rotation copy
        // must come first.
        CHouse3D_Drag.tmpTransform.transform.rotation = currentDrawLine2DProductObj.transform.rotation;

        // DrawWallSizeInfo's bounds list is replaced with the single box of the new selection.
        // Objects without a BoxCollider leave it empty.
        DrawWallSizeInfo.furnitureBounds.Clear();
        if (currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
        {
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min,
                                               currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
        }
        DrawWallSizeInfo.showObjectBounds = true;
        showWallSize = true;

        // RaycastAll returns hits in no guaranteed order, so parentWall becomes the first Floor in
        // array order. If no Floor is hit, parentWall keeps its previous value.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        for (var i = 0; i < hits.Length; i++) 
        {
            if (hits [i].transform.CompareTag ("Floor")) 
            {
                parentWall = hits [i].transform.gameObject;

                break;
            }
        }
		// Toggling active runs the selection's OnDisable and OnEnable.
		obj.SetActive (false);
		obj.SetActive (true);
    }
	/// <summary>
	/// Raises the drag move begin event.
	/// </summary>
	/// <param name="fingerIndex">Finger index.</param>
	/// <param name="fingerPos">Finger position.</param>
	/// <param name="fingerGestureType">Finger gesture type.</param>
	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, bool setchoosePro = false)
	{
		// A second-finger drag that starts on the arrow or its centre box keeps the current
		// selection. It only re-enables showWallSize and returns, leaving the rest of the drag to
		// the arrow handlers.
		if (fingerIndex == 1)
		{
			bool isDrag = false; 
			// The ray reaches 1000 units from the 2D camera.
			foreach (var hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(fingerPos,GlobalObject.camera2D), 1000))
			{
				if (hit.collider.CompareTag("2DArrow"))
				{
					isDrag = true;
				}				
				else if (hit.collider.CompareTag("2DArrowCenterBox"))
				{          
					isDrag = true;
				}
				// The check sits inside the loop, so it returns on the first arrow hit and later
				// hits are not examined.
				if (isDrag)
				{
					showWallSize = true;
					return;
				}
			}
		}
        // When asked, the current product is remembered as the drag-end choice only if it is the
        // same object as this script's selection; otherwise that choice is cleared. This step runs
        // before the UI, lock and group-mode early returns.
        if (setchoosePro)
        {
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null
                && current.currentDrawLine2DProductObj != null
                && DrawRoomScript.drawRoomScript.currentChooseProduct == current.currentDrawLine2DProductObj)
            {
                DrawRoomScript.drawRoomScript.dragendChooseProduct = DrawRoomScript.drawRoomScript.currentChooseProduct;
            }
            else
            {
                DrawRoomScript.drawRoomScript.dragendChooseProduct = null;
            }
        }
        // Touches over event-system UI, a locked 2D/3D state and group-editing mode all stop here,
        // leaving the selection as it was.
        if (EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		if (CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		if (ShareMethods.shareMethods.isAddProductGroup)
		{
			return;
		}
		else
		{
            // Opening data from the previous drag is dropped, so only the branch below can set it
            // again.
            curDragDoor = null; curDragWin = null; curDragHole = null;
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin");
            Ray ray = ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera2D);
            // Branching uses the UI camera's last hit, not a raycast of this ray. The ray is
            // passed only to the furniture branch.
            RaycastHit hit = UICamera.lastHit;
            
			if (hit.collider != null)
			{
				if (hit.collider == null )
				{
					return;
				}
				// Taps on the group button are ignored here.
				if(hit.collider.name=="GroupBtn")
				{
					return;
				}
				// In measuring mode, an opening on a wall starts a measurement from that wall. The
				// wall is made the tapped and chosen wall, its selection state is reset, and
				// measuringDistance runs with the wall as target. Outside measuring mode the
				// opening is selected for dragging.
				if (hit.collider.CompareTag("Door") || hit.collider.CompareTag("Window") || hit.collider.CompareTag("Hole"))
				{
					if (ShareMethods.shareMethods.isMeasuringDistance && hit.transform.parent != null && hit.transform.parent.CompareTag("Wall"))
					{// 测距离
						WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
						DrawRoomScript.drawRoomScript.ontapGObj = hit.transform.parent.gameObject;
						DrawRoomScript.drawRoomScript.currentChooseWall = hit.transform.parent.gameObject;
						WallCenterLineDrawScript.current.setWallChooseStatus(null, false, false);
						WallCenterLineDrawScript.current.OnTapWall(null, null, null, true);                       
                        measuringDistance();
					}
					else
					{
						OnDragMoveBegin_doorWin(fingerIndex, fingerPos, fingerGestureType, hit);
					}
				}
                else if((hit.collider.CompareTag("2DDefaultDoorTag") || hit.collider.CompareTag("2DDefaultWinTag") || hit.collider.CompareTag("2DDefaultYaKouTag"))
					&& ShareMethods.currentProgramData.ProviderType == (int)ProviderType.Standard && ShareMethods.currentProgramData.basicsProviderType == 1)
				{
					// This branch is reached only for the default door, window and opening tags,
					// and only when the program uses the standard provider with basicsProviderType
					// 1. It then behaves exactly like the Door, Window and Hole branch above.
					if (ShareMethods.shareMethods.isMeasuringDistance && hit.transform.parent != null && hit.transform.parent.CompareTag("Wall"))
					{// 测距离
						WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
						DrawRoomScript.drawRoomScript.ontapGObj = hit.transform.parent.gameObject;
						DrawRoomScript.drawRoomScript.currentChooseWall = hit.transform.parent.gameObject;
						WallCenterLineDrawScript.current.setWallChooseStatus(null, false, false);
						WallCenterLineDrawScript.current.OnTapWall(null, null, null, true);                       
						measuringDistance();
					}
					else
					{
						OnDragMoveBegin_doorWin(fingerIndex, fingerPos, fingerGestureType, hit);
					}
				}
                else if (hit.collider.CompareTag("Furniture") || hit.collider.CompareTag("Wall") ||
                    (hit.collider.transform.parent != null && hit.collider.transform.parent.parent != null && hit.collider.transform.parent.parent.name.Equals("MargineLine"))
                    )
                {
                    // Furniture, walls and margin-line elements (grandparent named MargineLine)
                    // all go through the furniture handler, which sorts them further.
                    OnDragMoveBegin_Furniture(fingerIndex, fingerPos, fingerGestureType, hit, ray);
                }
                else if (hit.collider.CompareTag("MyLightTag"))//2D灯
				{
                    // A light becomes the selection directly. Its BoxCollider bounds feed the
                    // shared bounds list, and the arrow is left unchanged.
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin MyLightTag");
					currentDrawLine2DProductObj = hit.collider.gameObject;
					DrawWallSizeInfo.furnitureBounds.Clear();
					DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min,
				 	                                                   currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
                    DrawWallSizeInfo.showObjectBounds = true;
                    showWallSize = true;
                }
            	else
            	{
                    // Any other hit except the group button clears the selection and the arrow.
                    // Unlike clearCurDrawLine2DProduct it leaves showWallSize unchanged.
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin other");
					if(hit.transform.name!="GroupBtn")
					{
						if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
						{
							setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
						}
						
						if (GlobalObject.groupDeleteBtn.activeSelf)
						{
							GlobalObject.groupDeleteBtn.SetActive(false);
						}
						lastDrawLine2DProductObj = null;
						
						currentDrawLine2DProductObj = null;
						DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);
					}
				}
			}
            else
            {
                // No UI hit at all clears the selection and also turns showWallSize off.
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin hit null");
                clearCurDrawLine2DProduct();
            }
		}
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin end");
	}
    void OnDragMoveBegin_doorWin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, RaycastHit hit)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Door");
        // The colour reset applies only when the hit object has the selection's name and the
        // selection is Furniture.
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == hit.collider.name && currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
        }
        // The move arrow belongs to furniture only, so it is closed for every opening.
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);

        FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();
        // Openings without FurnitureInfo3D, or whose product reports as deleted, are not selected,
        // and the previous selection stays.
        if (fi != null && !fi.CheckMyProDeleteStatus())
        {
            currentDrawLine2DProductObj = hit.collider.gameObject;
            // myType picks the lookup: 1 door, 2 window, 3 hole. Any other value leaves all three
            // drag records null.
            if (fi.myType == 1)
            {
                curDragDoor = ShareMethods.searchDoorFromData(currentDrawLine2DProductObj.name);
            }
            else if (fi.myType == 2)
            {
                curDragWin = ShareMethods.searchWindowFromData(currentDrawLine2DProductObj.name);
            }
            else if (fi.myType == 3)
            {
                curDragHole = ShareMethods.searchHoleFromData(currentDrawLine2DProductObj.name);
            }
            // An opening selection replaces any chosen wall.
            if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                DrawRoomScript.drawRoomScript.clearCurChooseWall();
            }
            // Openings measure along their own wall, so parentWall comes from FurnitureInfo3D
            // rather than a floor raycast.
            parentWall = fi.parentWall;
            DrawWallSizeInfo.furnitureBounds.Clear();
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min,
                                                               currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
            DrawWallSizeInfo.showObjectBounds = true;
            showWallSize = true;
            for (int i = 0; i < 2; i++)
            {
                FurnitureMarginLine.Instance.Hide(i, false, false);
            }



            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fi.CheckMyProDeleteStatus ()");
        }

    }
    void OnDragMoveBegin_Furniture(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, RaycastHit hit, Ray ray)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Furniture");
        // Only Furniture hits turn on showWallSize here; wall and margin-line hits rely on its
        // current value.
        if (hit.collider.CompareTag("Furniture"))
        {
            showWallSize = true;
        }
        // The topmost product under the finger wins over the collider that was hit. The collider's
        // own object is the fallback.
        GameObject hitObj = ShareMethods.OverlapProductSuperstratum(fingerPos);
        if (hitObj == null)
        { 
            hitObj = hit.collider.gameObject;
        }
        // Product data is read from the hit transform's FurnitureInfo3D, not from hitObj, so
        // deletion status is judged on the object first hit.
        FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();
        RoomProductDto proDto = null;
        if (fi != null)
        {
            proDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
        }
        // Work continues for a live product (DeleteStatus 0) or when the chosen object is a wall.
        // Anything else clears the selection.
        if ((proDto != null && proDto.DeleteStatus == 0) || hitObj.CompareTag("Wall"))
        {
            // A plain finger-down does nothing further; selection happens on the other gesture
            // types.
            if (fingerGestureType != My2DFingerGestureType.My2DFingerDown)
            {
                if (hitObj.CompareTag("Furniture") || hitObj.CompareTag("Wall"))
                {
                    // Walls are not made the selection here; they only feed measuring mode below.
                    if (hitObj.CompareTag("Furniture"))
                    {
                        setCurDrawLine2DObj(hitObj, fingerPos);
                    }

                    // In measuring mode the chosen object becomes the tap target and is paired at
                    // once.
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        DrawRoomScript.drawRoomScript.ontapGObj = hitObj;
                        measuringDistance();
                    }
                }
                else if (hitObj.CompareTag("Floor"))
                {
                    // A Floor under the finger deselects everything, clears the tapped objects,
                    // and selects the room whose GUID is the floor object's name.
                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }

                    if (GlobalObject.groupDeleteBtn!= null && GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }
                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);
                    if (allTapGObjs.Count > 0)
                    {
                        clearAllTapGObj();
                    }
                    // The floor object's name is used as the room GUID.
                    RoomDto wallTypeDto = ShareMethods.GetRoomDtoDataByGUID(hitObj.name);
                    DrawRoomScript.drawRoomScript.TapSelectRoom(wallTypeDto);
                }
            }
        }
        else
        {
            // Reached for deleted or data-less products; the selection is cleared but showWallSize
            // is kept.
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin DeleteStatus 1");
			if(currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
			{
				setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
			}

            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
            lastDrawLine2DProductObj = null;
            currentDrawLine2DProductObj = null;
            DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);
        }
    }
    /// <summary>
    /// 清除当前点击事件
    /// </summary>
    public void clearCurDrawLine2DProduct()
    {
        // Colour is reset only for Furniture; other selections have no group colour to reset.
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
        }
        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }
        lastDrawLine2DProductObj = null;
        currentDrawLine2DProductObj = null;
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);
       
        // Turning the flag off stops both OnGUI's margin updates and the refresh in
        // OnDragMoveUpDate.
        showWallSize = false;
    }
    /// <summary>
    /// Raises the drag move up date event.
    /// </summary>
    /// <param name="fingerIndex">Finger index.</param>
    /// <param name="fingerPos">Finger position.</param>
    /// <param name="delta">Delta.</param>
	public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta,bool changeArrow2D = true)
    {
        // The bounds list is rebuilt on every move so it follows the dragged object. It is left
        // empty when the selection has no BoxCollider.
        if (DrawWallSizeInfo.showObjectBounds)
        {
            DrawWallSizeInfo.furnitureBounds.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
            {
                DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min,
                                                   currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
            }
        }

        // Openings measure along their wall; everything else gets four-direction room distances.
        if (showWallSize && currentDrawLine2DProductObj != null)
        {
            if (currentDrawLine2DProductObj.CompareTag ("Door") 
                || currentDrawLine2DProductObj.CompareTag ("Window") 
                || currentDrawLine2DProductObj.CompareTag ("Hole")) 
            {
                refreshDoorWallSize();
            }else
            {
                refreshWallSize(fingerPos,changeArrow2D);
            }
        }
    }
	/// <summary>
	/// 更新门窗窗口相连的墙线尺寸
	/// </summary>
    public void refreshDoorWallSize()
    {
        // Builds two wall segments for the selected opening: from each side of the opening to the
        // matching end of its wall. They go into the up and down slots, and left and right get
        // hidden zero-length placeholders. Any failed lookup returns with wallSizeLines empty,
        // because the list is cleared first.
        try
        {
            wallSizeLines.Clear();
            if (currentDrawLine2DProductObj != null
                && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null
                && currentDrawLine2DProductObj.transform.parent != null)
            {
                FurnitureInfo3D fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
                // The opening's parent object name is used as the wall GUID.
                RoomWallDto product = ShareMethods.GetWallDataByGUID(currentDrawLine2DProductObj.transform.parent.gameObject.name);
                if (product == null)
                {
                    return;
                }
                float pWidth = 0;
                // Opening width is the first underscore-separated field of realSize divided by 10.
                // A realSize of "900_2100" gives 90. A field float.Parse cannot read throws, which
                // the catch logs.
                if (fi.myType == (int)FurnitureType.DoorType && ShareMethods.GetDoorDataByGUID(fi.myProGUID) != null)
                {
                    pWidth = float.Parse(ShareMethods.GetDoorDataByGUID(fi.myProGUID).realSize.Split('_')[0]) / 10;
                }
                else if (fi.myType == (int)FurnitureType.WindowType && ShareMethods.GetWindowDataByGUID(fi.myProGUID) != null)
                {
                    pWidth = float.Parse(ShareMethods.GetWindowDataByGUID(fi.myProGUID).realSize.Split('_')[0]) / 10;
                }
                else if (fi.myType == (int)FurnitureType.HoleType && ShareMethods.GetHoleDataByGUID(fi.myProGUID) != null)
                {
                    pWidth = float.Parse(ShareMethods.GetHoleDataByGUID(fi.myProGUID).realSize.Split('_')[0]) / 10;
                }
                else
                {
                    return;
                }
                LineJoint left = null;
                LineJoint right = null;
                LineJoint up = null;
                LineJoint down = null;
                Vector3 tmpCenterPos = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y, currentDrawLine2DProductObj.transform.localPosition.z);
                currentDrawLine2DProductObj.transform.localPosition = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y,
                                                          currentDrawLine2DProductObj.transform.localPosition.z);
                // The opening's centre is expressed in accurateDraw2DParent's local space and used
                // alongside the wall endpoints from data as plan coordinates.
                Vector2 centerPoint = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(currentDrawLine2DProductObj.transform.position);
                currentDrawLine2DProductObj.transform.localPosition = tmpCenterPos;
                RoomPointDto leftPoint, rightPoint;
                // The wall's two endpoints come back through out parameters; a missing or deleted
                // endpoint aborts.
                ShareMethods.GetWallBeginAndEndPoint(product, out leftPoint, out rightPoint);
                if (leftPoint == null || rightPoint == null || leftPoint.DeleteStatus == (int)DeleteStatus._IsDeleted || rightPoint.DeleteStatus == (int)DeleteStatus._IsDeleted)
                {
                    return;
                }
                Vector2 leftPosition = new Vector2((float)leftPoint.x, (float)leftPoint.y);
                Vector2 rightPosition = new Vector2((float)rightPoint.x, (float)rightPoint.y);
                // MoveTowards steps from the centre toward each wall end by half the width, never
                // overshooting. With centre (0,0), left end (-300,0) and width 90 the edge is
                // (-45,0), so the left segment runs from (-45,0) to (-300,0). If the wall end is
                // nearer than half the width, the segment has zero length.
                Vector3 leftPosition1 = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(centerPoint, leftPosition, pWidth / 2));
                Vector3 rightPosition1 = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(centerPoint, rightPosition, pWidth / 2));
                Vector3 leftPosition2 = GlobalObject.houseAnchor.transform.TransformPoint(leftPosition);
                Vector3 rightPosition2 = GlobalObject.houseAnchor.transform.TransformPoint(rightPosition);
                // The third argument marks the two real segments for display and the two
                // zero-vector placeholders as hidden.
                left = new LineJoint(leftPosition1, leftPosition2, true);
                right = new LineJoint(rightPosition1, rightPosition2, true);
                up = new LineJoint(Vector3.zero, Vector3.zero, false);
                down = new LineJoint(Vector3.zero, Vector3.zero, false);
                showWallSize = true;
                wallLineJoint.up.setValue(left);
                wallLineJoint.down.setValue(right);
                wallLineJoint.left.setValue(up);
                wallLineJoint.right.setValue(down);
                // The same four shared objects are appended in slot order, so the list indices
                // match the margin-line indices.
                wallSizeLines.Add(wallLineJoint.up);
                wallSizeLines.Add(wallLineJoint.down);
                wallSizeLines.Add(wallLineJoint.left);
                wallSizeLines.Add(wallLineJoint.right);
            }
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + ex.Message);
        }
    }
	/// <summary>
	/// Raises the drag move end event.
	/// </summary>
    public void OnDragMoveEnd()
    {
		// While locked, the drag end changes nothing, so the lines stay as they were.
		if (CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		// Ending the drag on a margin-line element keeps the lines visible.
		if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform != null && UICamera.lastHit.collider.transform.parent != null 
			&& UICamera.lastHit.collider.transform.parent.parent != null 
			&& UICamera.lastHit.collider.transform.parent.parent.name.Equals ("MargineLine"))
		{
            // 在这儿放开是防止在设置参数的时候进行UI传送导致的UI消失
            showWallSize = true;
			return;
		}
		// Any other drag end hides all margin data and shared bounds, and cancels the
		// topmost-product overlap state.
		showWallSize = false;
		wallSizeLines.Clear();
        DrawWallSizeInfo.showObjectBounds = false;
        DrawWallSizeInfo.furnitureBounds.Clear();
		ShareMethods.CancelOverlapProductSuperstratum ();
    }
	/// <summary>
	/// 更新当前家具窗帘尺寸
	/// </summary>
    public void refreshWallSize(Vector2 fingerPos, bool changeArrow2D = true)
    {
        // Clearing before the try means a failure anywhere below leaves no stale lines.
        wallSizeLines.Clear();
        try
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 111");
            // The selection is re-applied on every update. That refreshes the arrow, the shared
            // bounds and parentWall from the current finger position before the probe ray is
            // built.
            setCurDrawLine2DObj(currentDrawLine2DProductObj, fingerPos, changeArrow2D);
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
            {
                FurnitureInfo3D fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
                // The shared helper now carries the selection's rotation and sets the probe ray's
                // direction below.
                Transform cubeTs = CHouse3D_Drag.tmpTransform.transform;
                cubeTs.rotation = currentDrawLine2DProductObj.transform.rotation;
                int wallIndex = -1;
                // The ray origin is the object's position pushed by half its collider depth in
                // world z.
                Vector3 origin = new Vector3(currentDrawLine2DProductObj.transform.position.x,
                    currentDrawLine2DProductObj.transform.position.y,
                    currentDrawLine2DProductObj.transform.position.z + currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.size.z / 2);
                // The ray starts 10 units in front of the item and points along the furniture's
                // rotated forward axis, into the plan, so it finds the floor under the item.
                Ray box = new Ray(origin + cubeTs.TransformDirection(Vector3.back * 10),
                                cubeTs.TransformDirection(Vector3.back * -10));
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 222");
                GameObject parentWallObj = null;
                // Every collider along the probe is collected, and the floor is recognised by
                // name, not by distance.
                RaycastHit[] hits = Physics.RaycastAll(box);
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 333");
                // A hit matches when the part of its name before the first underscore equals
                // parentWall's. "abc_1" matches "abc_2". The first match in array order wins, and
                // a null parentWall matches nothing.
                for (int i = 0; i < hits.Length; i++)
                {
                    if (parentWall != null && parentWall.name.Split('_')[0] == hits[i].collider.name.Split('_')[0])
                    {
                        parentWallObj = hits[i].transform.gameObject;
                        wallPoint = hits[i].point;
                        wallIndex = i;
                        break;
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 444");
                // With no matching floor hit, wallSizeLines stays empty and OnGUI has nothing to
                // show.
                if (wallIndex > -1)
                {
                    RoomProductDto curFurnitureProductDto = null;
                    if (fi != null && fi.GetMyProductDto() != null)
                    {
                        curFurnitureProductDto = fi.GetMyProductDto();
                    }
					HouseGroupProduct curHouseGroupProduct = null;
					HouseGroupProduct level1GroupPro = null;
					GameObject level1GroupProNodeObj = null;
					// Distances are measured from the selection itself unless it belongs to a
					// level-1 group, in which case the group's 2D node is used.
					GameObject proNodeObj = currentDrawLine2DProductObj;
                    if (curFurnitureProductDto != null)
                    {
						GroupController.Instance.GetProductInGroupAndLevel1Group (curFurnitureProductDto.gUID, out curHouseGroupProduct,out level1GroupPro);
						if (level1GroupPro != null) {
							level1GroupProNodeObj = GroupController.Instance.getGroupNodeObjIn2D (level1GroupPro.GUID);
							proNodeObj = level1GroupProNodeObj;
						}
                       
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 555");
                    // The tag tested is parentWall's, not the hit object's. Any tag other than
                    // Celling or Floor leaves the four joints null when they are passed to
                    // setValue.
                    Transform ts = parentWall.transform;
                    LineJoint ljup = null;
                    LineJoint ljdown = null;
                    LineJoint ljleft = null;
                    LineJoint ljright = null;
                    if (ts.CompareTag("Celling") || ts.CompareTag("Floor"))
                    {
                        wallLineJoint.onWall = false;
                        // The collider size is only a placeholder; one of the branches below
                        // replaces it.
                        Vector3 proSize = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size;
                        // The matched hit object's name is used as the room GUID. A null room
                        // makes CalculateIntersectionPoint return the start point, which produces
                        // zero-length lines.
                        RoomDto endCurRoom = ShareMethods.GetRoomDtoDataByGUID(parentWallObj.name);
                       
						// A group's footprint is read from its realSize as three
						// underscore-separated floats in x_y_z order.
						if (level1GroupProNodeObj != null && level1GroupPro != null)
						{
							string[] groupSize_xyz = level1GroupPro.realSize.Split('_');
							proSize = new Vector3(float.Parse(groupSize_xyz[0]), float.Parse(groupSize_xyz[1]), float.Parse(groupSize_xyz[2]));
						}
                        else
						{
							// For a single item the first estimate is its world bounds moved into
							// houseAnchor space. The product-data estimate below replaces it when
							// data exists.
							Vector3 _min = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min;
							Vector3 _max = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max;
							Vector3 minPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(_min);
							Vector3 maxPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(_max);
							float xNumChang = Mathf.Abs(minPos.x - maxPos.x);
							float yNumKuan = Mathf.Abs(minPos.y - maxPos.y);
							proSize = new Vector3(xNumChang, yNumKuan, 1);
							if (fi != null && fi.GetMyProductDto() != null)
							{
								RoomProductDto cFurnitureDto = fi.GetMyProductDto();
								int productW = 0;
								int productH = 0;
								int.TryParse(cFurnitureDto.realSize.Split('_')[0], out productW);
								int.TryParse(cFurnitureDto.realSize.Split('_')[1], out productH);
								// The product's coordinate field holds its plan centre as "x_y".
								Vector2 fCenterPoint = new Vector2(float.Parse(cFurnitureDto.coordinate.Split('_')[0]), float.Parse(cFurnitureDto.coordinate.Split('_')[1]));
								// Corners of the rotated product rectangle; their min/max gives
								// the axis-aligned footprint.
								List<Vector2> solveFourVertexList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(productW, productH,fCenterPoint, Mathf.Deg2Rad * (float)cFurnitureDto.angle);
								if (solveFourVertexList.Count == 4)
								{
									double xMin = solveFourVertexList[0].x;
									double yMin = solveFourVertexList[0].y;
									double xMax = solveFourVertexList[0].x;
									double yMax = solveFourVertexList[0].y;
									foreach (var item in solveFourVertexList)
									{
										if (xMin > item.x)
										{
											xMin = item.x;
										}
										if (yMin > item.y)
										{
											yMin = item.y;
										}
										if (xMax < item.x)
										{
											xMax = item.x;
										}
										if (yMax < item.y)
										{
											yMax = item.y;
										}
									}
									// Dividing by 10 moves the data units into plan units. A 2000
									// x 1000 product turned 90 degrees gives an extent of about
									// 1000 x 2000, so proSize becomes (100, 200, 1).
									xNumChang = Mathf.Abs((float)((xMax - xMin) / 10));
									yNumKuan = Mathf.Abs((float)((yMax - yMin) / 10));
									proSize = new Vector3(xNumChang, yNumKuan, 1);
								}
							}
						}
                        // Each probe runs 10000 units out from the centre, nudged 5 units
                        // sideways, so the up and down lines, and the left and right lines, do not
                        // overlap.
                        Vector3 proVecUp = proNodeObj.transform.localPosition + new Vector3(-5, 10000, 0);
                        Vector3 proVecDown = proNodeObj.transform.localPosition + new Vector3(5, -10000, 0);
                        Vector3 proVecLeft = proNodeObj.transform.localPosition + new Vector3(-10000, -5, 0);
                        Vector3 proVecRight = proNodeObj.transform.localPosition + new Vector3(10000, 5, 0);
                        // Visible lines start on the footprint's edges. With centre (0,0) and
                        // proSize (100,200), the up line starts at (-5,100) and the right line at
                        // (50,5).
                        Vector3 proP1 = proNodeObj.transform.localPosition + new Vector3(-5, proSize.y / 2, 0);
                        Vector3 proP2 = proNodeObj.transform.localPosition + new Vector3(5, -proSize.y / 2, 0);
                        Vector3 proP3 = proNodeObj.transform.localPosition + new Vector3(-proSize.x / 2, -5, 0);
                        Vector3 proP4 = proNodeObj.transform.localPosition + new Vector3(proSize.x / 2, 5, 0);
                        bool drawUp = false;
                        bool drawDown = false;
                        bool drawLeft = false;
                        bool drawRight = false;
                        // The probes start from the node's plan position at z 0; only x and y take
                        // part in the tests.
                        Vector3 curPro2DPosition = new Vector3(proNodeObj.transform.localPosition.x, proNodeObj.transform.localPosition.y, 0);
                        // Members of the selected item's own live level-1 group are excluded from
                        // the obstacle search so they cannot block its lines.
                        List<string> groupNoeObjGUIDList = new List<string>();
						if (level1GroupPro != null && level1GroupPro.DeleteStatus == (int)DeleteStatus._NoDelete)
                        {
							groupNoeObjGUIDList =  GroupController.Instance.GetGroupAllSubProduct (level1GroupPro);
                        }

                        // Obstacle tables for CalculateIntersectionPoint. The first maps product
                        // GUID to "up_down" or "left_right". The second holds that product's
                        // bounds, footprint size and position under the keys GUID plus _minSize,
                        // _maxSize, _proXntSize and _v3.
                        Dictionary<string, string> allExitProFangxiang = new Dictionary<string, string>();
                        Dictionary<string, Vector3> all2DProV3 = new Dictionary<string, Vector3>();
                        if (endCurRoom != null)
                        {
                            // GUIDs of every live group, used to recognise group nodes among
                            // houseAnchor's children.
                            List<string> allFurniturePureGUIDs = new List<string>();
                            foreach (var tmpAllGroup in ShareMethods.currentProgramData.groupProductList)
                            {
                                if (tmpAllGroup != null && tmpAllGroup.DeleteStatus != (int)DeleteStatus._IsDeleted)
                                {
                                    if (!allFurniturePureGUIDs.Contains(tmpAllGroup.GUID))
                                    {
                                        allFurniturePureGUIDs.Add(tmpAllGroup.GUID);
                                    }
                                }
                            }
                            Dictionary<string, GameObject> allFunitureName2Game = new Dictionary<string, GameObject>();

                            // Top-level Furniture children are mapped directly; group nodes
                            // contribute their active Furniture descendants. Dictionary.Add throws
                            // on a repeated name, and the outer catch then leaves wallSizeLines
                            // empty.
                            for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
                            {
                                GameObject twoProNodeChildObj = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
                                if (twoProNodeChildObj.CompareTag("Furniture"))
                                {
                                    allFunitureName2Game.Add(twoProNodeChildObj.name, twoProNodeChildObj);
                                }
                                else
                                {
                                    if (allFurniturePureGUIDs.Contains(twoProNodeChildObj.name))
                                    {
                                        foreach (var tmpTransCompoent in twoProNodeChildObj.GetComponentsInChildren<Transform>())
                                        {
                                            if (tmpTransCompoent.gameObject != null
                                                && tmpTransCompoent.gameObject.activeSelf
                                                && tmpTransCompoent.gameObject.CompareTag("Furniture"))
                                            {
                                                allFunitureName2Game.Add(tmpTransCompoent.gameObject.name, tmpTransCompoent.gameObject);
                                            }
                                        }
                                    }
                                }
                            }
                            // Only live products listed in the room, outside the selection's
                            // group, with a 2D object and a BoxCollider can block a line.
                            foreach (RoomProductDto tmpRoomPro in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                if (tmpRoomPro != null && tmpRoomPro.DeleteStatus != (int)DeleteStatus._IsDeleted)
                                {
                                    if (endCurRoom.RoomProductDtoGUIDList.Contains(tmpRoomPro.gUID))
                                    {
                                        if (groupNoeObjGUIDList != null && groupNoeObjGUIDList.Count > 0 && groupNoeObjGUIDList.Contains(tmpRoomPro.gUID))
                                        { }
                                        else
                                        {
                                            if (allFunitureName2Game.ContainsKey(tmpRoomPro.gUID))
                                            {
                                                GameObject tmpGObj = allFunitureName2Game[tmpRoomPro.gUID];
                                                if (tmpGObj == null || tmpGObj.GetComponent<BoxCollider>() == null)
                                                {
                                                    continue;
                                                }
                                                BoxCollider gObjcam = tmpGObj.GetComponent<BoxCollider>();

                                                Vector3 minSv3 = gObjcam.bounds.min;
                                                minSv3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(minSv3);
                                                Vector3 maxSv3 = gObjcam.bounds.max;
                                                maxSv3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxSv3);

                                                Vector3 xyLocalV3 = tmpGObj.transform.localPosition;
                                                bool canAdd = false;
                                                string fangxiangStr = "up_down";
                                                // An item overlapping the selection's centre in x
                                                // only can block the up and down lines, and one
                                                // overlapping in y only can block left and right.
                                                // With centre (50,0) and an item spanning x 0 to 100
                                                // and y 200 to 300, it is classed "up_down". Items
                                                // containing the centre in both axes, or in neither,
                                                // are ignored.
                                                if (curPro2DPosition.x > minSv3.x && curPro2DPosition.x < maxSv3.x)
                                                {
                                                    if (curPro2DPosition.y > minSv3.y && curPro2DPosition.y < maxSv3.y)
                                                    { }
                                                    else
                                                    {
                                                        canAdd = true;
                                                        fangxiangStr = "up_down";
                                                    }
                                                }
                                                else if (curPro2DPosition.y > minSv3.y && curPro2DPosition.y < maxSv3.y)
                                                {
                                                    if (curPro2DPosition.x > minSv3.x && curPro2DPosition.x < maxSv3.x)
                                                    { }
                                                    else
                                                    {
                                                        canAdd = true;
                                                        fangxiangStr = "left_right";
                                                    }
                                                }
                                                else
                                                { }
                                                // Each product is classified once; a later match for
                                                // the same GUID is skipped.
                                                if (canAdd && !allExitProFangxiang.ContainsKey(tmpRoomPro.gUID))
                                                {
                                                    int productW = 0;
                                                    int productH = 0;
                                                    int.TryParse(tmpRoomPro.realSize.Split('_')[0], out productW);
                                                    int.TryParse(tmpRoomPro.realSize.Split('_')[1], out productH);

                                                    Vector3 tmpProXntSize = Vector3.zero;
                                                    // The obstacle's footprint comes from its data, the
                                                    // same way as the selection's. If four corners do
                                                    // not come back, its size stays zero.
                                                    Vector2 fCenterPoint = new Vector2(float.Parse(tmpRoomPro.coordinate.Split('_')[0]), float.Parse(tmpRoomPro.coordinate.Split('_')[1]));
                                                    List<Vector2> solveFourVertexList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(productW, productH,
                                                        fCenterPoint, Mathf.Deg2Rad * (float)tmpRoomPro.angle);
                                                    if (solveFourVertexList.Count == 4)
                                                    {
                                                        double xMin = solveFourVertexList[0].x;
                                                        double yMin = solveFourVertexList[0].y;
                                                        double xMax = solveFourVertexList[0].x;
                                                        double yMax = solveFourVertexList[0].y;
                                                        foreach (var item in solveFourVertexList)
                                                        {
                                                            if (xMin > item.x)
                                                            {
                                                                xMin = item.x;
                                                            }
                                                            if (yMin > item.y)
                                                            {
                                                                yMin = item.y;
                                                            }
                                                            if (xMax < item.x)
                                                            {
                                                                xMax = item.x;
                                                            }
                                                            if (yMax < item.y)
                                                            {
                                                                yMax = item.y;
                                                            }
                                                        }
                                                        float xNumChang = Mathf.Abs((float)((xMax - xMin) / 10));
                                                        float yNumKuan = Mathf.Abs((float)((yMax - yMin) / 10));
                                                        tmpProXntSize = new Vector3(xNumChang, yNumKuan, 0);

                                                    }
                                                    // All four values are stored together, so a
                                                    // direction match always finds its bounds, size and
                                                    // position.
                                                    allExitProFangxiang.Add(tmpRoomPro.gUID, fangxiangStr);
                                                    all2DProV3.Add(tmpRoomPro.gUID + "_minSize", minSv3);
                                                    all2DProV3.Add(tmpRoomPro.gUID + "_maxSize", maxSv3);
                                                    all2DProV3.Add(tmpRoomPro.gUID + "_proXntSize", tmpProXntSize);
                                                    all2DProV3.Add(tmpRoomPro.gUID + "_v3", xyLocalV3);
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Each probe end is replaced by the first wall or nearer obstacle that
                        // CalculateIntersectionPoint finds, in plan coordinates. A direction with
                        // nothing found returns the start point.
                        proVecUp = CalculateIntersectionPoint(endCurRoom, curPro2DPosition, proVecUp, "up", proNodeObj, allExitProFangxiang, all2DProV3, out drawUp);
                        proVecDown = CalculateIntersectionPoint(endCurRoom, curPro2DPosition, proVecDown, "down", proNodeObj, allExitProFangxiang, all2DProV3, out drawDown);

                        proVecLeft = CalculateIntersectionPoint(endCurRoom, curPro2DPosition, proVecLeft, "left", proNodeObj, allExitProFangxiang, all2DProV3, out drawLeft);

                        proVecRight = CalculateIntersectionPoint(endCurRoom, curPro2DPosition, proVecRight, "right", proNodeObj, allExitProFangxiang, all2DProV3, out drawRight);

                        // Each line runs from the footprint's edge point to the clipped probe end,
                        // flagged visible.
                        ljup = new LineJoint(proP1, proVecUp, true);
                        ljdown = new LineJoint(proP2, proVecDown, true);
                        ljleft = new LineJoint(proP3, proVecLeft, true);
                        ljright = new LineJoint(proP4, proVecRight, true);
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 666");
                    // Joints are written by direction slot before being appended, giving the up,
                    // down, left, right order that OnGUI relies on.
                    wallLineJoint.up.setValue(ljup);
                    wallLineJoint.down.setValue(ljdown);
                    wallLineJoint.left.setValue(ljleft);
                    wallLineJoint.right.setValue(ljright);
                    wallSizeLines.Add(wallLineJoint.up);
                    wallSizeLines.Add(wallLineJoint.down);
                    wallSizeLines.Add(wallLineJoint.left);
                    wallSizeLines.Add(wallLineJoint.right);
                }
            }
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + ex.Message);
        }
    }
    /// <summary>
    /// 计算家具和墙面的交集
    /// </summary>
    /// <returns>The intersection point.</returns>
    /// <param name="proStartV3">Pro start v3.</param>
    /// <param name="proEndV3">Pro end v3.</param>
    /// <param name="fangxiang">Direction.</param>
    Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, GameObject drawLineObj, Dictionary<string, string> allProTypeDic, Dictionary<string, Vector3> all2DProV3,out bool haveIntersection)
    {
		// Returns where a probe from proStartV3 toward proEndV3 stops: first at a room wall, then
		// pulled back by any obstacle lying between. It returns the start point unchanged, with
		// haveIntersection false, when the room, the node or the selection is missing.
		haveIntersection = false;
		if (_room == null || _room.DeleteStatus == (int)DeleteStatus._IsDeleted || drawLineObj == null
		    || currentDrawLine2DProductObj == null)
		{
			return proStartV3;
		}
		// The selection's own data is needed so it can skip itself in the obstacle loop.
		RoomProductDto up = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
		Vector2 v2 = new Vector2(proStartV3.x, proStartV3.y);
		// Walls are tried in WallGUIDList order. The first suitable wall that GetIntersections
		// reports as 1 ends the search.
		foreach (var wallGUID in _room.WallGUIDList)
		{
			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
		    if (wallDto != null && wallDto.DeleteStatus != (int)DeleteStatus._IsDeleted)
		    {
		        RoomPointDto left = null, right = null;

		        // Walls with a missing or deleted endpoint are passed over.
		        ShareMethods.GetWallBeginAndEndPoint(wallDto, out left, out right);
		        if (left != null && right != null 
		            && left.DeleteStatus != (int)DeleteStatus._IsDeleted && right.DeleteStatus != (int)DeleteStatus._IsDeleted)
		        {
		            Vector2 wall_L1pos = new Vector2((float)left.x, (float)left.y);
		            Vector2 wall_R1pos = new Vector2((float)right.x, (float)right.y);
					Vector2 finalResult = Vector2.zero;
					int result = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections (wall_L1pos, wall_R1pos, new Vector2 (proStartV3.x, proStartV3.y), new Vector2 (proEndV3.x, proEndV3.y), out finalResult);
		
					// The wall's angle decides which probes may use it: near-horizontal walls
					// (under 45, 135 to 225, or over 315 degrees) serve only up and down, and the
					// rest serve only left and right.
					float axx = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (wall_L1pos, wall_R1pos);
					if (axx < 45f || (axx < 225f && axx > 135f) || axx > 315) {
						if (fangxiang == "left") {
							continue;
						} else if (fangxiang == "right") {
							continue;
						}
					} else {
						if (fangxiang == "up") {
							continue;
						} else if (fangxiang == "down") {
							continue;
						}
					}
					// Thickness correction. Left and right shift x by thickness / sin(angle); up
					// and down shift y by thickness / cos(angle). A 24-thick wall at 90 degrees
					// gives bmW 24; at 270 degrees sin is -1, so bmW is -24 and x grows by 24.
					float bmW = 0;
					float bmH = 0;
			
					if (fangxiang == "left" || fangxiang == "right") {
						bmW = (float)wallDto.thickness / Mathf.Sin(Mathf.Deg2Rad*axx);
					} else {
						bmH = (float)wallDto.thickness / Mathf.Cos (Mathf.Deg2Rad * axx);
					}
					// The corrected hit becomes the new end. Its z is dropped by the Vector2 cast
					// and put back on return.
					if (result == 1) 
					{
						haveIntersection = true;
						v2 = (Vector2)new Vector3 (finalResult.x - bmW, finalResult.y + bmH, ShareMethods.default2DZNum);
						break;
					}
		        }
		    }
		}
		// Obstacles are visited in dictionary order, and each may only pull the end closer,
		// because every test checks that the end lies beyond the obstacle's near edge.
		foreach (var proGUID in allProTypeDic.Keys)
		{
			if (up.gUID == proGUID)
			{
				continue;
			}
			// "up_down".Contains("up") and Contains("down") are both true, so one class serves two
			// directions.
			if (allProTypeDic[proGUID].Contains(fangxiang))
			{
				Vector3 minSize = all2DProV3 [proGUID + "_minSize"];
				Vector3 maxSize = all2DProV3 [proGUID + "_maxSize"];
				Vector3 cenXV3 = all2DProV3 [proGUID + "_v3"];
				Vector3 proXntSize = all2DProV3 [proGUID + "_proXntSize"];
				float xXntNum = proXntSize.x;
				float yXntNum = proXntSize.y;
				// Up and down need the start within the obstacle's x range and outside its y
				// range.
				if (fangxiang == "up" || fangxiang == "down")
				{
					if (proStartV3.x > minSize.x && proStartV3.x < maxSize.x)
					{
						if (proStartV3.y > minSize.y && proStartV3.y < maxSize.y)
						{ }
						else
						{
							// A down probe starting above the obstacle stops at its top edge:
							// centre y plus half the footprint height. With the obstacle centred
							// at y 300, height 100 and the end at y 100, the end becomes y 350.
							if (proStartV3.y > cenXV3.y && fangxiang == "down" && v2.y < cenXV3.y + yXntNum / 2)
							{
								v2 = new Vector3 (v2.x, cenXV3.y + yXntNum / 2, ShareMethods.default2DZNum);
								continue;
							}
							else if (proStartV3.y < cenXV3.y && fangxiang == "up" && v2.y > cenXV3.y - yXntNum / 2)
							{
								v2 = new Vector3 (v2.x, cenXV3.y - yXntNum / 2, ShareMethods.default2DZNum);
								continue;
							}
							else
							{ }
						}
					}
				}
				else
				{
					// Left and right mirror the vertical case, using the obstacle's left or right
					// edge at centre x plus or minus half its width.
					if (proStartV3.y > minSize.y && proStartV3.y < maxSize.y)
					{
						if (proStartV3.x > minSize.x && proStartV3.x < maxSize.x)
						{ }
						else
						{
							if (proStartV3.x > cenXV3.x && fangxiang == "left" && v2.x < cenXV3.x + xXntNum / 2)
							{
								v2 = new Vector3(cenXV3.x + xXntNum / 2, v2.y, ShareMethods.default2DZNum);
							}
							else if (proStartV3.x < cenXV3.x && fangxiang == "right" && v2.x > cenXV3.x - xXntNum / 2)
							{
								v2 = new Vector3(cenXV3.x - xXntNum / 2, v2.y, ShareMethods.default2DZNum);
							}
							else
							{ }
						}
					}
				}
			}
		}
		// Every result is placed at the shared 2D depth.
		return new Vector3(v2.x, v2.y, ShareMethods.default2DZNum);
    }
    /// <summary>
    /// 画墙线
    /// </summary>
    void drawWallSize()
    {
        // Draws the labelled sides of wallLineJoint as plain red lines through matGL.
        GL.PushMatrix();
		matGL.SetPass(0);
        // Mode 1 is Unity's GL.LINES, so each pair of vertices is one separate segment.
        GL.Begin(1);
        GL.Color (Color.red);
        if (wallLineJoint.up.showLabel)
        {
            GL.Vertex(wallLineJoint.up.begin);
            GL.Vertex(wallLineJoint.up.end);
        }
        if (wallLineJoint.down.showLabel)
        {
            GL.Vertex(wallLineJoint.down.begin);
            GL.Vertex(wallLineJoint.down.end);
        }
        if (wallLineJoint.left.showLabel)
        {
            GL.Vertex(wallLineJoint.left.begin);
            GL.Vertex(wallLineJoint.left.end);
        }
        if (wallLineJoint.right.showLabel)
        {
            GL.Vertex(wallLineJoint.right.begin);
            GL.Vertex(wallLineJoint.right.end);
        }
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Draws the object bounds.拿取家具真实尺寸
    /// </summary>
    void drawObjectBounds(Vector3 min, Vector3 max)
    {
        // Draws the twelve edges of the box from min to max as red line pairs, without the
        // flattening that drawLine applies.
        GL.PushMatrix();
		matGL.SetPass(0);
        GL.Begin(1);
        GL.Color(Color.red);
        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, max.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, min.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, min.z);

        GL.Vertex3(min.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(min.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, min.z);

        GL.Vertex3(max.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(max.x, max.y, min.z);
        GL.End();
        GL.PopMatrix();
    }
    public void fnSetCurrenXNT(GameObject gaObj)
    {
        // Sets the selection without the arrow, bounds and flag updates that setCurDrawLine2DObj
        // performs.
        currentDrawLine2DProductObj = gaObj;
    }
	/// <summary>
	/// 测距离
	/// </summary>
	public void measuringDistance(){

        // Pairs the newly tapped object with the previous target. A wall creates a wall
        // measurement and becomes the new lastGobj. Furniture after a wall is measured against
        // that wall. Otherwise the pending furniture name is turned back into lastGobj, and a line
        // is created between two products. For example, tapping sofa A then table B sets the name
        // to A, then recovers A as lastGobj, links A to B and clears the name.
        GameObject _tmpTapGObj = DrawRoomScript.drawRoomScript.ontapGObj;
        if (_tmpTapGObj == null)
        {
            return;
        }
        // A child named Sprite_B, when present, stands in for the tapped object in every check
        // below.
        if (_tmpTapGObj.transform.Find("Sprite_B"))
        {
            _tmpTapGObj = _tmpTapGObj.transform.Find("Sprite_B").gameObject;
        }
		// A wall is passed with the pending furniture name and the previous target, so
		// wall-to-furniture pairs work in either tap order.
		if (_tmpTapGObj.CompareTag("Wall"))
		{
			ShareMethods.shareMethods.distanceLineController.MeasureClickWall(_tmpTapGObj, measuringDistanceName, lastGobj);
			lastGobj = _tmpTapGObj;
			return;
		}
		else
		{
            // Furniture tapped right after a wall is measured against that wall, and the furniture
            // becomes the new lastGobj.
            if (lastGobj != null && lastGobj.CompareTag("Wall") && currentDrawLine2DProductObj != null)
			{//家具吸附墙
                measuringDistanceName = currentDrawLine2DProductObj.name;
                ShareMethods.shareMethods.distanceLineController.MeasureClickWall(lastGobj, measuringDistanceName, _tmpTapGObj);
                lastGobj = _tmpTapGObj;
                return;
            }
			else
			{
				// A pending name from a different object restores that object as lastGobj. An
				// empty name clears lastGobj. A pending name equal to the current object keeps
				// lastGobj as it is.
				if (!String.IsNullOrEmpty(measuringDistanceName) && currentDrawLine2DProductObj != null)
				{
					if (measuringDistanceName != currentDrawLine2DProductObj.name)
					{
						lastGobj = ShareMethods.GetProductGObj(measuringDistanceName);
					}
				}else if(String.IsNullOrEmpty(measuringDistanceName))
				{
					lastGobj = null;
				}
			}
		}

		// The current object is recorded as pending before the pair check, so a first tap waits
		// for a second.
		if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
		{// 家具吸附家具
            measuringDistanceName = currentDrawLine2DProductObj.name;
            if (currentDrawLine2DProductObj != null && lastGobj != null)
            {
                RoomProductDto selectpro = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
				RoomProductDto lastpro = ShareMethods.GetProductDataByGUID (lastGobj.name);
				// Both objects need product data. After the pair is made the pending name is
				// cleared, so the next tap starts a new pair.
				if (lastpro != null && selectpro != null)
				{
					//清除测距离名称
					measuringDistanceName = null;
					ShareMethods.shareMethods.distanceLineController.dragBeginCreateDistanceLine(lastGobj, currentDrawLine2DProductObj, lastpro, selectpro);
				}
			}
		}
	}

    /// <summary>
    /// 设置家具之间的自主输入距离
    /// </summary>
    /// <param name="jsonValue">Distance line data.</param>
    public void SetProductMeasureMent(string jsonValue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 11");
        // An empty payload stops with a toast before any parsing.
        if (string.IsNullOrEmpty(jsonValue))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入错误请重新设置间距", 0);
            return;
        }
        // The JSON carries the direction, the typed distance, the selected GUID and the two
        // LineData entries of the line.
        DistanceLineData dld = JsonConvert.DeserializeObject<DistanceLineData>(jsonValue);
        // Direction 2 moves the selected object left or right; any other value moves it up or
        // down.
        int direction = dld.Direction;
        // The typed distance is divided by furnitureScale into plan units, while the negative
        // check below uses the raw value.
        double distance = dld.Distance / ShareMethods.furnitureScale;
        if (dld.Distance < 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入的间距不能小于0", 0);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 22");
        GameObject curGameObject = ShareMethods.GetProductGObj(dld.SelectGUID);
        // The partner is the one LineData entry whose GUID differs from SelectGUID. Single throws
        // unless exactly one such entry exists, and nothing here catches it.
        string lastGUID = dld.LineData.Single(t => !t.GUID.Equals(dld.SelectGUID)).GUID;
        GameObject lastGameObject = ShareMethods.GetProductGObj(lastGUID);
        if (curGameObject == null || lastGameObject == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择家具设置间距", 0);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 33");
        RoomProductDto productInfo = ShareMethods.GetProductDataByGUID(curGameObject.name);
        RoomProductDto productInfo1 = ShareMethods.GetProductDataByGUID(lastGameObject.name);
		// Either object may be a grouped product instead of a plain one. Each side needs at least
		// one of the two records.
		HouseGroupProduct proInGroup = GroupController.Instance.GetHouseGroupProductByGUID (curGameObject.name, false);
		HouseGroupProduct proInGroup1 = GroupController.Instance.GetHouseGroupProductByGUID (lastGameObject.name, false);
		if ((productInfo == null && proInGroup == null) ||
			(productInfo1 == null && proInGroup1 == null))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择家具设置间距", 0);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 44");
        // 算家具实际尺寸
		float width = 0;
		float height = 0;
        // Both footprints come from ZFTools through out parameters; the partner's is width and
        // height, the selection's is width1 and height1.
        ZFTools.ReCaculateFurnitureSize(lastGameObject, out width,out height);
		float width1 = 0;
		float height1 = 0;
		ZFTools.ReCaculateFurnitureSize(curGameObject, out width1, out height1);
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 55");
        float middle = 0;//x
        float middle1 = 0;//y
        float f = curGameObject.transform.localPosition.x;
        float s = lastGameObject.transform.localPosition.x;
        float f1 = curGameObject.transform.localPosition.y;
        float s1 = lastGameObject.transform.localPosition.y;
        // Side by side, the selection keeps its y and is placed half of each width plus the
        // distance away from the partner, on its current side. With the partner at x 100 and width
        // 80, the selection width 40 and distance 20: data = 40 + 20 + 20 = 80, and a selection
        // right of the partner lands at x 180.
        if (2 == direction)//左右
        {
            middle1 = curGameObject.transform.localPosition.y;
            float data = (float)(width / 2 + distance + width1 / 2);
            if (f > s)
            {
                middle = lastGameObject.transform.localPosition.x + data;
            }
            else
            {
                middle = lastGameObject.transform.localPosition.x - data;
            }
        }
        else//上下
        {
            // Stacked, the selection keeps its x and is placed on its current side of the partner,
            // at half of each height plus the distance.
            middle = curGameObject.transform.localPosition.x;
            float data = (float)(height / 2 + distance + height1 / 2);
            if(f1 > s1)
            {
                middle1 = lastGameObject.transform.localPosition.y + data;
            }
            else
            {
                middle1 = lastGameObject.transform.localPosition.y - data;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 66");
        // The room comes from whichever record exists; a failed lookup leaves cRoom null, and the
        // outside check is skipped.
        RoomDto cRoom = new RoomDto();
		if (productInfo != null) {
			cRoom = ShareMethods.GetRoomDtoDataByGUID (productInfo.RoomDtoGuid);
		} else if (proInGroup != null) {
			cRoom = ShareMethods.GetRoomDtoDataByGUID (proInGroup.RoomDtoGUID);
		}
		// A target outside the room aborts with a toast and sends the original JSON back through
		// fnSendMeasureMentData, leaving the object where it was.
		if (cRoom != null && ShareMethods.TriangleInPolygonOuter(cRoom.WallGUIDList, new Vector2(middle, middle1)))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入距离过大，导致产品在房间外，请重新输入", 0);
            CSencesController.Instance.fnSendMeasureMentData(jsonValue);
            return;
        }
        // The object moves before its data is updated. Only the selection moves; the partner
        // stays.
        curGameObject.transform.localPosition = new Vector3(middle, middle1, curGameObject.transform.localPosition.z);
		if (productInfo != null) {
			// The stored coordinate is "x_y" from float.ToString, which formats with the current
			// culture.
			productInfo.coordinate = middle.ToString() + "_" + middle1.ToString ();
			if (curGameObject != null) 
			{
				FurnitureSize2D.Instance.SetFurnitureLabel (curGameObject.transform, true);
			}
			if (lastGUID != null) 
			{
				FurnitureSize2D.Instance.SetFurnitureLabel (lastGameObject.transform, true);
			}
		} else if (proInGroup != null) {
			// A grouped selection updates the group's coordinate and refreshes the group's labels
			// instead.
			proInGroup.coordinate = middle.ToString () + "_" + middle1.ToString ();
			FurnitureSize2D.Instance.GroupSetLabels (proInGroup, true);
		}
        // In measuring mode, the measuring line attached to the moved object is refreshed.
        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(curGameObject);
        }
        // After a successful move the input UI is closed, and the selection and arrow are cleared.
        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        current.currentDrawLine2DProductObj = null;
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent end");
    }
    
	public void fnSetMargineLineDistance(string jsonValue)
    {
        // Forwards the JSON payload to FurnitureMarginLine's furniture-distance setter.
        FurnitureMarginLine.Instance.SetFurnitureDistance(jsonValue);
    }
    public void fnSetWallLineDistance(string jsonValue)
    {
        // Forwards the JSON payload to FurnitureMarginLine's door and window distance setter.
        FurnitureMarginLine.Instance.SetDoorWinDistance(jsonValue);
    }
    public void fnSetFurniturAndWallDistance(string jsonValue)
    {
        // Forwards the JSON payload to FurnitureMarginLine.SureRaingingValue.
        FurnitureMarginLine.Instance.SureRaingingValue(jsonValue);
    }
}
