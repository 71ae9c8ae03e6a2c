/*
 * Moves one wall of a 2D floor plan while the user drags it, keeping it attached to its
 * neighbouring walls. MarkCurrentWall must run first: it finds the wall whose GameObject name
 * contains its GUID, and caches the wall's endpoints, its line normal and constant, and the
 * pointer's starting position. On each pointer move, Intersect shifts the wall's line through the
 * pointer and intersects it with neighbouring walls, storing the proposed endpoints in
 * DragStartPoint and DragEndPoint. EndDragWall then applies them to the layout by moving,
 * splitting or creating points and walls, merges walls, and clears the cached wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DORBERIX;

/// <summary>
/// Every step of a drag lives in instance fields, so one instance handles one drag at a time. The
/// static reference gives other scripts access to the instance.
/// </summary>
public class Athena2DFingerScript : MonoBehaviour {
	/// <summary>
	/// Unit normal of the dragged wall, (start.y - end.y, end.x - start.x) normalised. Together
	/// with d it describes the wall line as P·VectorN + d = 0. Only MarkCurrentWall sets it, and
	/// every Intersect call for that drag reuses it.
	/// </summary>
	private UnityEngine.Vector2 VectorN = UnityEngine.Vector2.zero;
	/// <summary>
	/// Proposed new positions of the dragged wall's start and end in plan coordinates.
	/// MarkCurrentWall seeds them with the wall's current endpoints. Intersect or
	/// setDragStartAndEndPoint overwrite them, and dragTestingPointAndWall reads them when the drag
	/// ends.
	/// </summary>
	private UnityEngine.Vector2 DragStartPoint = UnityEngine.Vector2.zero;
	private UnityEngine.Vector2 DragEndPoint = UnityEngine.Vector2.zero;
	/// <summary>
	/// Pointer position at drag start, in the local space of GlobalObject.lines. It stays (0,0)
	/// when the raycast in MarkCurrentWall hits nothing. Free-standing walls are moved by the
	/// pointer's offset from this point.
	/// </summary>
	public UnityEngine.Vector2 beginDragUIPoint = UnityEngine.Vector2.zero;
	/// <summary>
	/// Tolerance for the near-collinear tests in this class. An angle whose value mod 180 lies
	/// within 5 of 0 or of 180 counts as a straight continuation. Example: 178 gives 180 - 178 = 2,
	/// which is at most 5, so it passes; 30 gives 30 and 150, so it fails.
	/// </summary>
	private float minAngle = 5f;

	/// <summary>
	/// Set to the component in Start, so it stays null until that has run and afterwards refers to
	/// whichever instance started last.
	/// </summary>
	public static Athena2DFingerScript athena2DFingerScript;

	// Use this for initialization
	void Start () {
		athena2DFingerScript = this;
	}

	AthenaPoint startPoint;
	AthenaPoint endPoint;

	/// <summary>
	/// Overwrites the proposed endpoints directly, bypassing Intersect. EndDragWall still needs a
	/// wall marked by MarkCurrentWall to apply them.
	/// </summary>
	public void setDragStartAndEndPoint(UnityEngine.Vector2 sp, UnityEngine.Vector2 ep) {
		this.DragStartPoint = sp;
		this.DragEndPoint = ep;
	}

	/// <summary>
	/// The wall being dragged. It is null before MarkCurrentWall finds a match and after
	/// EndDragWall, and Intersect, Intersect_backup and renderWall return early while it is null.
	/// </summary>
	AthenaWall _thisWall;
	/// <summary>
	/// Walls ending at the dragged wall's start point plus walls starting at its end point, taken
	/// before the endpoint relations are refreshed. The list is created once and then cleared on
	/// each MarkCurrentWall.
	/// </summary>
	List<AthenaWall> _thisLinkWallGUID;
	AthenaPoint _thisStartPoint;
	AthenaPoint _thisEndPoint;

	/// <summary>
	/// Constant term of the dragged wall's line, -(start·VectorN). Example: a wall from (2,3) to
	/// (2,8) gives VectorN (-1,0) and d = -(2·-1 + 3·0) = 2, that is, the line -x + 2 = 0, or x =
	/// 2.
	/// </summary>
	float d;
	/// <summary>
	/// Candidate position for the endpoint solved by intersection, usually the new start.
	/// GetCrossPoint writes it through out arguments, and the final block of Intersect copies it
	/// into DragStartPoint or DragEndPoint.
	/// </summary>
	float x;
	float y;

	/// <summary>
	/// Candidate position for the opposite endpoint. MarkCurrentWall seeds it with the end point's
	/// X and Z. Intersect replaces it with the crossing on a fuse wall, with getNewEndPoint's
	/// result, or with the end point shifted by the start's offset.
	/// </summary>
	float otherX;
	float otherY;
	/// <summary>
	/// Last crossing GetCrossPoint found for the new start or end, kept even when that candidate is
	/// later rejected.
	/// </summary>
	float CrossX;
	float CrossY;

	/// <summary>
	/// Walls attached to each endpoint of the dragged wall, split by whether they start or end
	/// there, plus the far points of those walls. MarkCurrentWall fills them through the DORBERIX
	/// helpers after ClearRelatedWallsAndPoint has emptied them.
	/// </summary>
	List<AthenaWall> _thisStartPointStartWall;
	List<AthenaWall> _thisStartPointEndWall;	
	List<AthenaWall> _thisEndPointStartWall;
	List<AthenaWall> _thisEndPointEndWall;
	List<AthenaPoint> _StartPointWallOtherPoint;
	List<AthenaPoint> _EndPointWallOtherPoint;

	private AthenaWall tempFuseWall;

    /// <summary>
    /// Selects the wall that the dragged GameObject represents and caches what Intersect and
    /// EndDragWall need. It must run once at the start of each drag, before any other drag call.
    /// </summary>
    public void MarkCurrentWall(GameObject currentObj) {
		// Resetting first means a failed match leaves no wall from an earlier drag selected.
		_thisWall = null;
		if (_thisLinkWallGUID == null) {
			_thisLinkWallGUID = new List<AthenaWall>();
		}
		else {
			_thisLinkWallGUID.Clear();
		}
		// The match is a substring test on the object's name, and the first wall in the solution's
		// Walls list whose GUID appears in it is chosen.
		foreach (var aw in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
		{
			if (currentObj.name.Contains(aw.GUID))
            {
				_thisWall = aw;
				break;
			}
		}
		// With no match, nothing else is prepared, and the later drag calls return early because
		// _thisWall is null.
		if (_thisWall == null) {
			return;
		}
		_thisStartPoint = _thisWall.StartingPointData;
		_thisEndPoint = _thisWall.EndingPointData;
		// The proposed endpoints start at the current geometry, so ending a drag without any
		// Intersect call reapplies the wall's own positions.
		DragStartPoint = _thisStartPoint.toVector2();
		DragEndPoint = _thisEndPoint.toVector2();

		// Link walls are collected from the relation lists as they stood before the refresh below,
		// each only when its list exists.
		if (_thisStartPoint.endPointWall != null) {
			_thisLinkWallGUID.AddRange(_thisStartPoint.endPointWall);
		}
		if (_thisEndPoint.startPointWall != null) {
			_thisLinkWallGUID.AddRange(_thisEndPoint.startPointWall);
		}
		// Cached relation lists are emptied before the DORBERIX helpers refill them, so entries
		// for a previously marked wall do not mix with the new ones.
		ClearRelatedWallsAndPoint ();

		// Each endpoint is handed the solution's full wall list for both its start-side and
		// end-side relations before GetWallsByPoint reads those relations.
		_thisStartPoint.setStartPointWall (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
		_thisStartPoint.setEndPointWall (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
		_thisEndPoint.setStartPointWall (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
		_thisEndPoint.setEndPointWall (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);

		DORBERIX.FromPointToDo.GetWallsByPoint (_thisStartPoint, _thisWall, out _thisStartPointStartWall, out _thisStartPointEndWall);
		DORBERIX.FromPointToDo.GetWallsByPoint (_thisEndPoint,  _thisWall, out _thisEndPointStartWall, out _thisEndPointEndWall);
		DORBERIX.FromWallAndRoomToDo.GetWallsOtherPoints (_thisStartPointStartWall, _thisStartPointEndWall, ref _StartPointWallOtherPoint);	
		DORBERIX.FromWallAndRoomToDo.GetWallsOtherPoints (_thisEndPointStartWall, _thisEndPointEndWall, ref _EndPointWallOtherPoint);

		// Same normal-and-constant form as GetLineABC. Example: start (0,0) and end (10,0) give (0
		// - 0, 10 - 0) = (0,10), which normalises to (0,1), and d = 0, the line y = 0.
		VectorN = new Vector2 (_thisStartPoint.toVector2 ().y - _thisEndPoint.toVector2 ().y, _thisEndPoint.toVector2 ().x - _thisStartPoint.toVector2 ().x);
		VectorN.Normalize ();
		this.d = -(_thisStartPoint.toVector2 ().x * VectorN.x + _thisStartPoint.toVector2 ().y * VectorN.y);
		// The end point is read through X and Z, the plan's horizontal axes;
		// dragCreatePointAndWall builds points from plan (x, y) as (x, 0, y) in the same way.
		this.otherX = _thisEndPoint.X;
		this.otherY = _thisEndPoint.Z;
		// Reset for each drag; once Intersect sets it, later crossings in that search loop break
		// out immediately.
		pointTOPoint0 = false;
		UnityEngine.Vector3 hitPoint = new UnityEngine.Vector3 ();
		UnityEngine.RaycastHit outHit = new UnityEngine.RaycastHit ();
		// The drag origin comes from a physics raycast at the mouse. Only on a hit are
		// followMouseGObj and hitPoint updated; without one, beginDragUIPoint becomes (0,0).
		if (UnityEngine.Physics.Raycast (ShareMethods.DiliScreenPointToRay (Input.mousePosition, UICamera.mainCamera), out outHit)) {
			// Converted to the local space of GlobalObject.lines. Intersect's rigid-move branch
			// subtracts its X, Y arguments from this point, so callers have to pass pointer
			// positions in that same space.
			hitPoint = GlobalObject.lines.transform.InverseTransformPoint (outHit.point);
			DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = outHit.point;
		}
		this.beginDragUIPoint = new Vector2 (hitPoint.x, hitPoint.y);
	}

	/// <summary>
	/// Distance between newV2 (the new start) and the end found on the fuse wall in the latest fuse
	/// step.
	/// </summary>
	private float wallAndOtherWallDis;

    /// <summary>
    /// Computes new endpoints for the dragged wall with the pointer at (X, Y) and writes them to
    /// DragStartPoint and DragEndPoint as well as to the outputs. Both outputs stay (0,0) when no
    /// wall is marked or when no branch produces a result.
    /// </summary>
    public void Intersect(float X, float Y, out Vector2 _returnStartV2, out Vector2 _returnEndV2) {
		_returnStartV2 = UnityEngine.Vector2.zero;
		_returnEndV2 = UnityEngine.Vector2.zero;
		// True while the start is the endpoint solved by intersection. The branch that works from
		// the end point clears it, and the final block then derives the start from the new end.
		bool isFormStart = true;
		if (_thisWall == null || _thisStartPoint == null || _thisEndPoint == null) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("Intersect 1", false);
		UnityEngine.Vector2 eventdata = new UnityEngine.Vector2 (X, Y);
		bool IsCross = true; //Flag - Whether to merge walls, default merger.
		this.VectorN.Normalize ();
		// Because VectorN has unit length, sc is the signed distance from the pointer to the wall
		// line, and _c = d - sc = -(pointer·VectorN) is the constant of the parallel line through
		// the pointer. Example: wall y = 0 with VectorN (0,1) and d = 0, pointer (4,7): sc = 7 and
		// _c = -7, giving the line y = 7.
		float sc = eventdata.x * VectorN .x + eventdata.y * VectorN.y + this.d; //eventdata to wall 距离值 C1.
		float _c = this.d - sc;
		// Stays zero unless a branch finds a result, and the final block writes endpoints only
		// when it is non-zero.
		UnityEngine.Vector2 newV2 = UnityEngine.Vector2.zero;

		// A wall whose two endpoints each touch only this wall moves rigidly: both endpoints shift
		// by the pointer's offset from beginDragUIPoint. Example: begin (0,0), pointer (3,-2),
		// start (10,10) give rX = -3 and rY = 2, so the new start is (13,8).
		if (_thisStartPoint.getRelationWalls (false).Count == 1 && _thisEndPoint.getRelationWalls (false).Count == 1) {
			float rX = beginDragUIPoint.x - X;
			float rY = beginDragUIPoint.y - Y;
			x = _thisStartPoint.toVector2 ().x - rX;
			y = _thisStartPoint.toVector2 ().y - rY;
			this.otherX = _thisEndPoint.toVector2 ().x - rX;
			this.otherY = _thisEndPoint.toVector2 ().y - rY;

			// (1,1) only serves as a non-zero marker, so the final block applies x, y and otherX,
			// otherY.
			newV2 = new UnityEngine.Vector2 (1,1);
		} else {
			// Otherwise the start slides along a neighbouring wall: the line through the pointer,
			// parallel to the wall, is intersected with each neighbour that meets the start point.
			float tempMaxDis = 0; //Record the ray point to other point distance, empower to have the shortest distance.
			// The dragged wall is taken out of the start point's start-wall and end-wall lists so
			// only neighbours are tested. Each loop breaks right after Remove, so enumeration
			// never continues over the changed list.
			List<AthenaWall> tempThisStartPointStartWall = _thisStartPoint.startPointWall;
			foreach (var w in tempThisStartPointStartWall) {
				if (w != null && w.GUID.Equals (_thisWall.GUID)) {
					tempThisStartPointStartWall.Remove (w);
					break;
				}
			}
			List<AthenaWall> tempThisStartPointEndWall = _thisStartPoint.endPointWall;
			foreach (var w in tempThisStartPointEndWall) {
				if (w != null && w.GUID.Equals (_thisWall.GUID)) {
					tempThisStartPointEndWall.Remove (w);
					break;
				}
			}

			// Each usable neighbour gets otherWallAngle from GetThreePointAngel. The shared start
			// point is always the first argument, which is why walls ending there pass their
			// endpoints reversed. Neighbours with missing endpoint data are skipped.
			List<AthenaWall> tempStartPointRelationWall = new List<AthenaWall>();
			foreach (var w in tempThisStartPointStartWall) {
				if (w == null || w.StartingPointData == null || w.EndingPointData == null) {
					continue;
				}
				w.otherWallAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (w.StartingPointData.toVector2 (), w.EndingPointData.toVector2 (), _thisEndPoint.toVector2 ());
				tempStartPointRelationWall.Add (w);
			}
			foreach (var w in tempThisStartPointEndWall) {
				if (w == null || w.StartingPointData == null || w.EndingPointData == null) {
					continue;
				}
				w.otherWallAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (w.EndingPointData.toVector2 (), w.StartingPointData.toVector2 (), _thisEndPoint.toVector2 ());
				tempStartPointRelationWall.Add (w);
			}
			List<AthenaWall> newAthenaWalls = null;
			// Neighbours are tried in ascending otherWallAngle order. OrderBy is a stable sort, so
			// equal angles keep their original list order.
			if (tempStartPointRelationWall.Count > 1) {
				newAthenaWalls = tempStartPointRelationWall.OrderBy (p => p.otherWallAngle).ToList ();
			} else {
				newAthenaWalls = tempStartPointRelationWall;
			}
			ShareMethods.shareMethods.AddLogStrMessage ("Intersect 2", false);
			if (newAthenaWalls.Count > 0) {
				ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3", false);
				bool isFuseFinished = false;
				// Each neighbour either yields a complete result and breaks the loop, or leaves x,
				// y and otherX, otherY from its attempt and lets the next neighbour try.
				foreach (var w in newAthenaWalls) {
					if (w == null || _thisStartPoint == null || w.StartingPointData == null || w.EndingPointData == null) {
						continue;
					}
					bool isThisStartPointStartWall = true;
					AthenaPoint otherPointA = null;
					AthenaPoint otherPointB = null;
					// otherPointA is the dragged wall's endpoint opposite the neighbour's shared
					// point, and otherPointB is the shared one. The wall later fused at
					// otherPointA supplies the new far end.
					if (w.StartingPoint == _thisStartPoint.GUID || w.EndingPoint == _thisStartPoint.GUID) {
						otherPointA = _thisEndPoint;
						otherPointB = _thisStartPoint;
						isThisStartPointStartWall = true;
					}
					else {
						otherPointA = _thisStartPoint;
						otherPointB = _thisEndPoint;
						isThisStartPointStartWall = false;
					}
					// A neighbour nearly in line with the dragged wall is skipped only when its
					// own list holds more than one wall. A lone neighbour is still intersected,
					// even when it is nearly straight.
					if (((w.otherWallAngle % 180f <= minAngle || (180f - w.otherWallAngle % 180f <= minAngle)) 
						&& ((isThisStartPointStartWall && tempThisStartPointStartWall.Count > 1)
						|| (!isThisStartPointStartWall && tempThisStartPointEndWall.Count > 1)))) {
						//angle close to 0 or 180, Don't have to set the ray point to the current wall's other wall.
						//do nothing
					}
					else {
						Vector2 _Vector2N;
						float _wallC;
						this.GetLineABC (w.StartingPointData.toVector2(), w.EndingPointData.toVector2 (), out _Vector2N, out _wallC);
						ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 aa", false);
						// The new start is where the shifted line meets the neighbour's line.
						// otherPointB supplies any coordinate GetCrossPoint takes from a point
						// instead of solving the equations.
						if (this.GetCrossPoint (VectorN, _Vector2N, _c, this.d, _wallC, out this.x, out this.y, otherPointB)) { // C2 means wall's ABC paramter.
							CrossX = this.x;
							CrossY = this.y;
							// Once pointTOPoint0 is set, the loop ends here without replacing
							// newV2.
							if (pointTOPoint0) {
								break;
							}
							if (Vector2.Distance(new Vector2(x, y), otherPointA.toVector2()) < tempMaxDis) {
								if (!pointTOPoint0) {
									pointTOPoint0 = true;
									break;
								}
								pointTOPoint0 = false;
								//Do not merge walls if the point too small.
								break;
							}
							newV2 = new Vector2(this.x, this.y);

							// GetTheRoomFromWall runs for the dragged wall and this neighbour
							// before roomDto is read in the second fuse search below.
							DORBERIX.FromWallAndRoomToDo.GetTheRoomFromWall (_thisWall, w);
							AthenaWall tempFuseWall = null;
							// The fuse wall carries the dragged wall's far end. First choice: when
							// otherPointA joins exactly two walls, the other one that shares the
							// dragged wall's EndingPoint GUID.
							if (otherPointA.getRelationWalls(false).Count == 2) {
								foreach (var _testWall in otherPointA.getRelationWalls(false)) {
									if (_testWall == null) {
										continue;
                                    }
									if (_testWall.GUID == _thisWall.GUID) {
										continue;
                                    }
									if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
										tempFuseWall = _testWall;
										break;
                                    }
                                }
                            }
							ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 bb", false);
							// Second choice, tried only when the first finds nothing: a wall in
							// roomDto's WallGUIDList, other than the dragged wall and this
							// neighbour, that is attached at otherPointA and passes the
							// straightness test below.
							if (DORBERIX.FromWallAndRoomToDo.roomDto != null && tempFuseWall == null) {
								foreach (var _testWallGUID in DORBERIX.FromWallAndRoomToDo.roomDto.WallGUIDList) {
									if (_thisWall != null && _thisWall.GUID == _testWallGUID) {
										continue;
									}
									if (w != null && w.GUID == _testWallGUID) {
										continue;
                                    }
									AthenaWall _testWall = AthenaWall.GetAthenaWallByGUID (_testWallGUID);
									if (_testWall == null || _testWall.StartingPointData == null || _testWall.EndingPointData == null) {
										continue;
									}
									if (otherPointA.GUID == _testWall.StartingPoint) {
										// The angle is measured at otherPointA, between the
										// candidate's far end and otherPointB. A value within
										// minAngle of 0 or 180, or a ThreePointInLine result,
										// means the candidate just continues the dragged wall, so
										// it is rejected.
										float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (otherPointA.toVector2 (), _testWall.EndingPointData.toVector2 (), otherPointB.toVector2 ());
										if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (otherPointA.toVector2 (), _testWall.EndingPointData.toVector2 (), otherPointB.toVector2 ())) {
											continue;
										}
										tempFuseWall = _testWall;
										break;
                                        }
									if (otherPointA.GUID == _testWall.EndingPoint) {
										float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (otherPointA.toVector2 (), _testWall.StartingPointData.toVector2 (), otherPointB.toVector2 ());
										if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (otherPointA.toVector2 (), _testWall.StartingPointData.toVector2 (), otherPointB.toVector2 ())) {
											continue;
										}
										tempFuseWall = _testWall;
										break;
									}
                                }
                            }
							ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 bb 111", false);
							// Last choice: the same test over every wall in the solution, in list
							// order.
							if (tempFuseWall == null) {
								foreach (var _testWall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls) {
									if (_thisWall != null && _thisWall.GUID == _testWall.GUID) {
										continue;
									}
									if (w != null && w.GUID == _testWall.GUID) {
										continue;
                                    }
									if (_testWall.StartingPointData == null || _testWall.EndingPointData == null) {
										continue;
                                    }
									if (otherPointA.GUID == _testWall.StartingPoint) {
										float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (otherPointA.toVector2 (), _testWall.EndingPointData.toVector2 (), otherPointB.toVector2 ());
										if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (otherPointA.toVector2 (), _testWall.EndingPointData.toVector2 (), otherPointB.toVector2 ())) {
											continue;
										}
										tempFuseWall = _testWall;
										break;
									}
									if (otherPointA.GUID == _testWall.EndingPoint && _testWall.StartingPointData != null) {
										float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (otherPointA.toVector2 (), _testWall.StartingPointData.toVector2 (), otherPointB.toVector2 ());
										if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (otherPointA.toVector2 (), _testWall.StartingPointData.toVector2 (), otherPointB.toVector2 ())) {
											continue;
										}
										tempFuseWall = _testWall;
										break;
									}
                                }
                            }
							ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 bb 222", false);
							// With a fuse wall, the new end is where the shifted line crosses it,
							// written into otherX and otherY. The fuse wall's start point is the
							// fallback coordinate.
							if (tempFuseWall != null && tempFuseWall.StartingPointData != null && tempFuseWall.EndingPointData != null) {
								Vector2 __Vector2N;
								float __c;
								this.GetLineABC (tempFuseWall.StartingPointData.toVector2 (), tempFuseWall.EndingPointData.toVector2 (), out __Vector2N, out __c);
								if (this.GetCrossPoint (VectorN, __Vector2N, _c, this.d, __c, out this.otherX, out this.otherY, tempFuseWall.StartingPointData)) { // C2 means wall's ABC paramter.
									if (pointTOPoint0) {
										break;
									}
									if (otherPointA == tempFuseWall.StartingPointData) {
										if (Vector2.Distance (new Vector2 (this.otherX, this.otherY), tempFuseWall.EndingPointData.toVector2 ()) < tempMaxDis) {
											if (!pointTOPoint0) {
												pointTOPoint0 = true;
												break;
											}
											pointTOPoint0 = false;
											//Do not merge walls if the point too small.
											break;
										}
									}
									else {
										if (Vector2.Distance (new Vector2 (this.otherX, this.otherY), tempFuseWall.StartingPointData.toVector2 ()) < tempMaxDis) {
											if (!pointTOPoint0) {
												pointTOPoint0 = true;
												break;
											}
											pointTOPoint0 = false;
											//Do not merge walls if the point too small.
											break;
										}
									}
									this.wallAndOtherWallDis = Vector2.Distance (newV2, new Vector2(this.otherX, this.otherY));
								}
								// If the fuse wall is nearly collinear with the dragged wall at
								// otherPointA, the crossing is replaced by getNewEndPoint,
								// computed from the dragged wall and the new start (x, y).
								if (otherPointA.GUID == tempFuseWall.StartingPoint) {
									float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (otherPointA.toVector2 (), tempFuseWall.EndingPointData.toVector2 (), otherPointB.toVector2 ());
									if (tempAngle % 180f <= minAngle || 180f - tempAngle % 180f <= minAngle) {
										Vector2 _tempXY;
										DORBERIX.FromPointToDo.getNewEndPoint (out _tempXY, _thisWall, new UnityEngine.Vector3 (x, y));
										this.otherX = _tempXY.x;
										this.otherY = _tempXY.y;
                                    }
                                } 
								else if (otherPointA.GUID == tempFuseWall.EndingPoint)
								{
									float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(otherPointA.toVector2(), tempFuseWall.StartingPointData.toVector2(), otherPointB.toVector2());
									if (tempAngle % 180f <= minAngle || 180f - tempAngle % 180f <= minAngle)
									{
										Vector2 _tempXY;
										DORBERIX.FromPointToDo.getNewEndPoint(out _tempXY, _thisWall, new UnityEngine.Vector3(x, y));
										this.otherX = _tempXY.x;
										this.otherY = _tempXY.y;
									}
								}

								// Rejects this neighbour when the new segment (x, y)-(otherX,
								// otherY) meets another wall at the start point and all four
								// segment ends lie within 0.01 of that intersection. In that case
								// the loop continues with the next neighbour.
								bool isAdd = true;
								if (isThisStartPointStartWall) {
									if (tempThisStartPointStartWall.Count > 1) {
										foreach (var _testWall in _thisStartPoint.getRelationWalls(false)) {
											if (_testWall == null) {
												continue;
											}
											if (_testWall.GUID == _thisWall.GUID) {
												continue;
											}
											if (_testWall.GUID == tempFuseWall.GUID) {
												continue;
											}
											if (_testWall.StartingPointData == null || _testWall.EndingPointData == null) {
												continue;
											}
											Vector2 _tempV2_1 = new UnityEngine.Vector2(x, y);
											Vector2 _tempV2_2= new UnityEngine.Vector2(otherX, otherY);
											Vector2 _tempV2_3 = _testWall.StartingPointData.toVector2();
											Vector2 _tempV2_4 = _testWall.EndingPointData.toVector2();
											Vector2 _tempV2_5 = Vector2.zero;
											if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(_tempV2_1, _tempV2_2, _tempV2_3, _tempV2_4, out _tempV2_5) != 0) {
												if (Vector2.Distance(_tempV2_1, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_2, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_3, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_4, _tempV2_5) < 1e-2f) {
													isAdd = false;
													break;
                                                }
                                            }
										}
									}
								}
								else {
									// For a neighbour that came from the end-wall side, the same
									// check is gated on the start point's end-wall count instead.
									if (_thisStartPoint.endPointWall.Count > 1) {
										foreach (var _testWall in _thisStartPoint.getRelationWalls(false)) {
											if (_testWall == null) {
												continue;
											}
											if (_testWall.GUID == _thisWall.GUID) {
												continue;
											}
											if (_testWall.GUID == tempFuseWall.GUID) {
												continue;
											}
											if (_testWall.StartingPointData == null || _testWall.EndingPointData == null) {
												continue;
											}
											Vector2 _tempV2_1 = new UnityEngine.Vector2(x, y);
											Vector2 _tempV2_2 = new UnityEngine.Vector2(otherX, otherY);
											Vector2 _tempV2_3 = _testWall.StartingPointData.toVector2();
											Vector2 _tempV2_4 = _testWall.EndingPointData.toVector2();
											Vector2 _tempV2_5 = Vector2.zero;
											if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(_tempV2_1, _tempV2_2, _tempV2_3, _tempV2_4, out _tempV2_5) != 0)
											{
												if (Vector2.Distance(_tempV2_1, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_2, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_3, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_4, _tempV2_5) < 1e-2f)
												{
													isAdd = false;
													break;
												}
											}
										}
									}
								}
								if (!isAdd) {
									ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 bb 333", false);
									continue;
                                }
								// A fuse that passes the check ends the neighbour loop with both
								// endpoints solved.
								isFuseFinished = true;
								break;
							}

							// Without a fuse wall, an end point that touches only the dragged wall
							// moves by the same offset as the start, keeping the wall's length and
							// direction. Example: old start (0,0), new start (0,5), end (10,0)
							// give otherX = 10 - 0 = 10 and otherY = 0 - (0 - 5) = 5.
							if (_thisWall.EndingPointData.getRelationWalls(false).Count == 1) {
								this.otherX = _thisWall.EndingPointData.toVector2().x - (_thisWall.StartingPointData.toVector2 ().x - x);
								this.otherY = _thisWall.EndingPointData.toVector2 ().y - (_thisWall.StartingPointData.toVector2 ().y - y);
                            }
							ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 bb 333", false);
                        }
                    }
                }
				if (!isFuseFinished) {
					ShareMethods.shareMethods.AddLogStrMessage ("Intersect 3 cc", false);
				}
			} else if (_thisStartPoint.getRelationWalls (false).Count == 1) {
				// Reached when the start point offers no neighbour but touches only the dragged
				// wall. The same crossing search then runs at the end point, and its x, y become
				// the new end.
				ShareMethods.shareMethods.AddLogStrMessage ("Intersect 4", false);
				isFormStart = false;
				// As at the start point, the dragged wall is first taken out of the end point's
				// two lists, breaking right after each Remove.
				List<AthenaWall> tempthisEndPointStartWall = _thisEndPoint.startPointWall;
				foreach (var w in tempthisEndPointStartWall) {
					if (w.GUID.Equals (_thisWall.GUID)) {
						tempthisEndPointStartWall.Remove (w);
						break;
					}
				}
				List<AthenaWall> tempthisEndPointEndWall = _thisEndPoint.endPointWall;
				foreach (var w in tempthisEndPointEndWall) {
					if (w.GUID.Equals (_thisWall.GUID)) {
						tempthisEndPointEndWall.Remove (w);
						break;
					}
				}
				List<AthenaWall> tempEndPointRelationWall = new List<AthenaWall>();
				foreach (var w in tempthisEndPointStartWall) {
					w.otherWallAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (w.StartingPointData.toVector2 (), w.EndingPointData.toVector2 (), _thisEndPoint.toVector2 ());
					tempEndPointRelationWall.Add (w);
				}
				foreach (var w in tempthisEndPointEndWall) {
					w.otherWallAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (w.EndingPointData.toVector2 (), w.StartingPointData.toVector2 (), _thisEndPoint.toVector2 ());
					tempEndPointRelationWall.Add (w);
				}
				List<AthenaWall> newEndAthenaWalls = null;
				if (tempEndPointRelationWall.Count > 1) {
					newEndAthenaWalls = tempEndPointRelationWall.OrderBy (p => p.otherWallAngle).ToList ();
				} else {
					newEndAthenaWalls = tempEndPointRelationWall;
				}
				if (newEndAthenaWalls.Count > 0) {
					// Here otherPointA is always the start point and otherPointB the end point.
					// The first neighbour that yields a crossing ends the loop.
					foreach (var w in newEndAthenaWalls) {
						bool isThisStartPointStartWall = false;
						AthenaPoint otherPointA = _thisStartPoint;
						AthenaPoint otherPointB = _thisEndPoint;
						if (((w.otherWallAngle % 180f <= minAngle || (180f - w.otherWallAngle % 180f <= minAngle))
							&& ((isThisStartPointStartWall && tempthisEndPointStartWall.Count > 1)
							|| (!isThisStartPointStartWall && tempthisEndPointEndWall.Count > 1)))) {
							//angle close to 0 or 180, Don't have to set the ray point to the current wall's other wall.
							//do nothing
						}
						else {
							Vector2 _Vector2N;
							float _wallC;
							this.GetLineABC (w.StartingPointData.toVector2(), w.EndingPointData.toVector2 (), out _Vector2N, out _wallC);
							if (this.GetCrossPoint (VectorN, _Vector2N, _c, this.d, _wallC, out this.x, out this.y, otherPointB)) { // C2 means wall's ABC paramter.
								CrossX = this.x;
								CrossY = this.y;
								if (pointTOPoint0) {
									break;
								}
								if (Vector2.Distance(new Vector2(x, y), otherPointA.toVector2 ()) < tempMaxDis) {
									if (!pointTOPoint0) {
										pointTOPoint0 = true;
										break;
									}
									pointTOPoint0 = false;
									//Do not merge walls if the point too small.
									break;
								}
								newV2 = new Vector2(this.x, this.y);
								break;
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("Intersect ddd", false);
		// From the start side, the end is (otherX, otherY). If either coordinate is exactly 0,
		// getNewEndPoint's result is used instead; GetCrossPoint writes (0,0) when it finds no
		// crossing.
		if (IsCross && newV2 != UnityEngine.Vector2.zero) {
			if (isFormStart) {
				ShareMethods.shareMethods.AddLogStrMessage ("Intersect 5", false);
				this.DragStartPoint = new UnityEngine.Vector2 (x, y);
				Vector2 _DragEndPoint;
				DORBERIX.FromPointToDo.getNewEndPoint (out _DragEndPoint, _thisWall, DragStartPoint);
				this.DragEndPoint = new UnityEngine.Vector2 (this.otherX, this.otherY);
				if (otherX == 0 || otherY == 0) {
					DragEndPoint = _DragEndPoint;
				}
				_returnStartV2 = DragStartPoint;
				_returnEndV2 = DragEndPoint;
				return;
			}
			// From the end side, only the end was solved, so the start comes from getNewStartPoint
			// for the dragged wall and that end.
			ShareMethods.shareMethods.AddLogStrMessage ("Intersect 6", false);
			this.DragEndPoint = new UnityEngine.Vector2 (x, y);
			Vector2 _DragStartPoint;
			DORBERIX.FromPointToDo.getNewStartPoint (out _DragStartPoint, _thisWall, DragEndPoint);
			this.DragStartPoint = _DragStartPoint;
			_returnStartV2 = DragStartPoint;
			_returnEndV2 = DragEndPoint;
		}
	}

	/// <summary>
	/// Alternative to Intersect with the same outputs. It moves the wall rigidly when either
	/// endpoint touches only this wall, and tries the start point's start walls before its end
	/// walls. It anchors the fuse search at the dragged wall's EndingPoint and always treats the
	/// result as a new start.
	/// </summary>
	public void Intersect_backup (float X, float Y, out UnityEngine.Vector2 _returnStartV2, out UnityEngine.Vector2 _returnEndV2) {
		_returnStartV2 = UnityEngine.Vector2.zero;
		_returnEndV2 = UnityEngine.Vector2.zero;
		if (_thisWall == null) {
			return;
		}
		UnityEngine.Vector2 eventdata = new UnityEngine.Vector2 (X, Y);
		bool IsCross = true; //Flag - Whether to merge walls, default merger.
		this.VectorN.Normalize ();
		float sc = eventdata.x * VectorN .x + eventdata.y * VectorN.y + this.d; //eventdata to wall 距离值 C1.
		float _c = this.d - sc;
		UnityEngine.Vector2 newV2 = UnityEngine.Vector2.zero;

		// A single free endpoint is enough for the rigid move here, whereas Intersect requires
		// both endpoints to be free.
		if (_thisStartPoint.getRelationWalls (false).Count == 1 || _thisEndPoint.getRelationWalls (false).Count == 1) {
			float rX = beginDragUIPoint.x - X;
			float rY = beginDragUIPoint.y - Y;
			x = _thisStartPoint.toVector2 ().x - rX;
			y = _thisStartPoint.toVector2 ().y - rY;
			this.otherX = _thisEndPoint.toVector2 ().x - rX;
			this.otherY = _thisEndPoint.toVector2 ().y - rY;

			newV2 = new Vector2 (1,1);
		} else {
			float tempMaxDis = 0; //Record the ray point to other point distance, empower to have the shortest distance.
			List<AthenaWall> tempThisStartPointStartWall = _thisStartPoint.startPointWall;
			foreach (var w in tempThisStartPointStartWall) {
				if (w.GUID.Equals (_thisWall.GUID)) {
					tempThisStartPointStartWall.Remove (w);
					break;
				}
			}
			// Controls whether the start point's end walls are tried after the start-wall pass.
			bool isFuseFinished = false;
			foreach (var w in tempThisStartPointStartWall) {
				if (!w.GUID.Equals (_thisWall.GUID)) {
					float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (w.StartingPointData.toVector2 (), w.EndingPointData.toVector2 (), _thisEndPoint.toVector2 ());
					if ((tempAngle % 180f <= minAngle || (180f - tempAngle % 180f <= minAngle)) && tempThisStartPointStartWall.Count > 1) {
						//angle close to 0 or 180, Don't have to set the ray point to the current wall's other wall.
						//do nothing
					} else {
						Vector2 _Vector2N;
						float _wallC;
						this.GetLineABC (w.StartingPointData.toVector2(), w.EndingPointData.toVector2 (), out _Vector2N, out _wallC);
						if (this.GetCrossPoint (VectorN, _Vector2N, _c, this.d, _wallC, out this.x, out this.y, w.StartingPointData)) { // C2 means wall's ABC paramter.
							CrossX = this.x;
							CrossY = this.y;
							if (pointTOPoint0) {
								break;
							}
							if (Vector2.Distance(new Vector2(x, y), w.EndingPointData.toVector2 ()) < tempMaxDis) {
								if (!pointTOPoint0) {
									pointTOPoint0 = true;
									break;
								}
								pointTOPoint0 = false;
								//Do not merge walls if the point too small.
								break;
							}
							newV2 = new Vector2(this.x, this.y);

							DORBERIX.FromWallAndRoomToDo.GetTheRoomFromWall (_thisWall, w);
							AthenaWall tempFuseWall = null;
							// The fuse candidates here are always taken at the dragged wall's own
							// EndingPoint, not at a point chosen per neighbour.
							if (_thisWall.EndingPointData.getRelationWalls(false).Count == 2) {
								foreach (var _testWall in _thisWall.EndingPointData.getRelationWalls(false)) {
									if (_testWall == null) {
										continue;
                                    }
									if (_testWall.GUID == _thisWall.GUID) {
										continue;
                                    }
									if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
										tempFuseWall = _testWall;
										break;
                                    }
                                }
                            }
							if (DORBERIX.FromWallAndRoomToDo.roomDto != null && tempFuseWall == null) {
								foreach (var _testWallGUID in DORBERIX.FromWallAndRoomToDo.roomDto.WallGUIDList) {
									if (_thisWall.GUID == _testWallGUID) {
										continue;
                                    }
									if (w.GUID == _testWallGUID) {
										continue;
                                    }
									AthenaWall _testWall = AthenaWall.GetAthenaWallByGUID (_testWallGUID);
									if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
										// The straightness test uses the dragged wall's start as
										// the first point and the candidate's two endpoints as the
										// others.
										float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2());
										if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2())) {
											continue;
										}
										tempFuseWall = _testWall;
										break;
                                        }
                                    }
                                }
							if (tempFuseWall == null) {
								foreach (var _testWall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls) {
									if (_thisWall.GUID == _testWall.GUID) {
										continue;
                                    }
									if (w.GUID == _testWall.GUID) {
										continue;
                                    }
									if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
										float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2());
										if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2())) {
											continue;
										}
										tempFuseWall = _testWall;
										break;
                                        }
                                    }
                                }
							if (tempFuseWall != null) {
								Vector2 __Vector2N;
								float __c;
								this.GetLineABC (tempFuseWall.StartingPointData.toVector2(), tempFuseWall.EndingPointData.toVector2 (), out __Vector2N, out __c);
								if (this.GetCrossPoint (VectorN, __Vector2N, _c, this.d, __c, out this.otherX, out this.otherY, tempFuseWall.StartingPointData)) { // C2 means wall's ABC paramter.
									if (pointTOPoint0) {
										break;
									}
									if (_thisWall.EndingPointData == tempFuseWall.StartingPointData) {
										if (Vector2.Distance (new Vector2 (this.otherX, this.otherY), tempFuseWall.EndingPointData.toVector2()) < tempMaxDis) {
											if (!pointTOPoint0) {
												pointTOPoint0 = true;
												break;
											}
											pointTOPoint0 = false;
											break;
										}
									} else {
										if (Vector2.Distance (new Vector2 (this.otherX, this.otherY), tempFuseWall.StartingPointData.toVector2()) < tempMaxDis) {
											if (!pointTOPoint0) {
												pointTOPoint0 = true;
												break;
											}
											pointTOPoint0 = false;
											break;
										}
									}
									this.wallAndOtherWallDis = Vector2.Distance (newV2, new Vector2(this.otherX, this.otherY));
								}
								float _tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), tempFuseWall.StartingPointData.toVector2(), tempFuseWall.EndingPointData.toVector2());
								if (_tempAngle % 180f <= minAngle || 180f - _tempAngle % 180f <= minAngle) {
									Vector2 _tempXY;
									DORBERIX.FromPointToDo.getNewEndPoint (out _tempXY, _thisWall, new UnityEngine.Vector3 (x, y));
									this.otherX = _tempXY.x;
									this.otherY = _tempXY.y;
								}
								bool isAdd = true;
								if (tempThisStartPointStartWall.Count > 1) {
									foreach (var _testWall in _thisStartPoint.getRelationWalls(false)) {
										if (_testWall == null) {
											continue;
                                        }
										if (_testWall.GUID == _thisWall.GUID) {
											continue;
                                        }
										if (_testWall.GUID == tempFuseWall.GUID) {
											continue;
										}
										Vector2 _tempV2_1 = new UnityEngine.Vector2(x, y);
										Vector2 _tempV2_2 = new UnityEngine.Vector2(otherX, otherY);
										Vector2 _tempV2_3 = _testWall.StartingPointData.toVector2();
										Vector2 _tempV2_4 = _testWall.EndingPointData.toVector2();
										Vector2 _tempV2_5 = Vector2.zero;
										if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(_tempV2_1, _tempV2_2, _tempV2_3, _tempV2_4, out _tempV2_5) != 0)
										{
											if (Vector2.Distance(_tempV2_1, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_2, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_3, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_4, _tempV2_5) < 1e-2f)
											{
												isAdd = false;
												break;
											}
										}
                                    }
                                }
								if (!isAdd) {
									continue;
                                }
								isFuseFinished = true;
								break;
							}

							if (_thisWall.EndingPointData.getRelationWalls(false).Count == 1) {
								this.otherX = _thisWall.EndingPointData.toVector2().x - (_thisWall.StartingPointData.toVector2 ().x - x);
								this.otherY = _thisWall.EndingPointData.toVector2 ().y - (_thisWall.StartingPointData.toVector2 ().y - y);
                            }
                        }
                    }
                }
            }
			// The start point's end walls are tried only when the start-wall pass completed no
			// fuse.
			if (!isFuseFinished) {
				List<AthenaWall> tempThisStartPointEndWall = _thisStartPoint.endPointWall;
				foreach (var w in tempThisStartPointEndWall) {
					if (w.GUID.Equals (_thisWall.GUID)) {
						tempThisStartPointEndWall.Remove (w);
						break;
					}
				}
				foreach (var w in tempThisStartPointEndWall) {
					if (!w.GUID.Equals (_thisWall.GUID)) {
						float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (w.StartingPointData.toVector2 (), w.EndingPointData.toVector2 (), _thisEndPoint.toVector2 ());
						if ((tempAngle % 180f <= minAngle || (180f - tempAngle % 180f <= minAngle)) && tempThisStartPointEndWall.Count > 1) {

						} else {
							Vector2 _Vector2N;
							float _wallC;
							this.GetLineABC (w.StartingPointData.toVector2(), w.EndingPointData.toVector2 (), out _Vector2N, out _wallC);
							if (this.GetCrossPoint (VectorN, _Vector2N, _c, this.d, _wallC, out this.x, out this.y, w.EndingPointData)) { // C2 means wall's ABC paramter.
								CrossX = this.x;
								CrossY = this.y;
								if (pointTOPoint0) {
									break;
								}
								if (Vector2.Distance(new Vector2(x, y), w.StartingPointData.toVector2 ()) < tempMaxDis) {
									if (!pointTOPoint0) {
										pointTOPoint0 = true;
										break;
									}
									pointTOPoint0 = false;
									break;
								}
								newV2 = new Vector2(this.x, this.y);

								DORBERIX.FromWallAndRoomToDo.GetTheRoomFromWall (_thisWall, w);
								AthenaWall tempFuseWall = null;
								if (_thisWall.EndingPointData.getRelationWalls(false).Count == 2) {
									foreach (var _testWall in _thisWall.EndingPointData.getRelationWalls(false)) {
										if (_testWall == null) {
											continue;
										}
										if (_testWall.GUID == _thisWall.GUID) {
											continue;
										}
										if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
											tempFuseWall = _testWall;
											break;
										}
									}
								}
								if (DORBERIX.FromWallAndRoomToDo.roomDto != null && tempFuseWall == null) {
									foreach (var _testWallGUID in DORBERIX.FromWallAndRoomToDo.roomDto.WallGUIDList) {
										if (_thisWall.GUID == _testWallGUID) {
											continue;
										}
										if (w.GUID == _testWallGUID) {
											continue;
										}
										AthenaWall _testWall = AthenaWall.GetAthenaWallByGUID (_testWallGUID);
										if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
											float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2());
											if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2())) {
												continue;
											}
											tempFuseWall = _testWall;
											break;
										}
									}
								}
								if (tempFuseWall == null) {
									foreach (var _testWall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls) {
										if (_thisWall.GUID == _testWall.GUID) {
											continue;
										}
										if (w.GUID == _testWall.GUID) {
											continue;
										}
										if (_thisWall.EndingPoint == _testWall.StartingPoint || _thisWall.EndingPoint == _testWall.EndingPoint) {
											float _testAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2());
											if (_testAngle % 180f <= minAngle || 180f - _testAngle % 180f <= minAngle || DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (_thisWall.StartingPointData.toVector2(), _testWall.StartingPointData.toVector2(), _testWall.EndingPointData.toVector2())) {
												continue;
											}
											tempFuseWall = _testWall;
											break;
										}
									}
								}
								if (tempFuseWall != null) {
									Vector2 __Vector2N;
									float __c;
									this.GetLineABC (tempFuseWall.StartingPointData.toVector2(), tempFuseWall.EndingPointData.toVector2 (), out __Vector2N, out __c);
									if (this.GetCrossPoint (VectorN, __Vector2N, _c, this.d, __c, out this.otherX, out this.otherY, tempFuseWall.StartingPointData)) { // C2 means wall's ABC paramter.
										if (pointTOPoint0) {
											break;
										}
										if (_thisWall.EndingPointData == tempFuseWall.StartingPointData) {
											if (Vector2.Distance (new Vector2 (this.otherX, this.otherY), tempFuseWall.EndingPointData.toVector2()) < tempMaxDis) {
												if (!pointTOPoint0) {
													pointTOPoint0 = true;
													break;
												}
												pointTOPoint0 = false;
												break;
											}
										} else {
											if (Vector2.Distance (new Vector2 (this.otherX, this.otherY), tempFuseWall.StartingPointData.toVector2()) < tempMaxDis) {
												if (!pointTOPoint0) {
													pointTOPoint0 = true;
													break;
												}
												pointTOPoint0 = false;
												break;
											}
										}
										this.wallAndOtherWallDis = Vector2.Distance (newV2, new Vector2(this.otherX, this.otherY));
									}
									float _tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), tempFuseWall.StartingPointData.toVector2(), tempFuseWall.EndingPointData.toVector2());
									if (_tempAngle % 180f <= minAngle || 180f - _tempAngle % 180f <= minAngle) {
										Vector2 _tempXY;
										DORBERIX.FromPointToDo.getNewEndPoint (out _tempXY, _thisWall, new UnityEngine.Vector3 (x, y));
										this.otherX = _tempXY.x;
										this.otherY = _tempXY.y;
									}
									bool isAdd = true;
									if (_thisStartPoint.endPointWall.Count > 1) {
										foreach (var _testWall in _thisStartPoint.getRelationWalls(false)) {
											if (_testWall == null) {
												continue;
											}
											if (_testWall.GUID == _thisWall.GUID) {
												continue;
											}
											if (_testWall.GUID == tempFuseWall.GUID) {
												continue;
											}
											Vector2 _tempV2_1 = new UnityEngine.Vector2(x, y);
											Vector2 _tempV2_2 = new UnityEngine.Vector2(otherX, otherY);
											Vector2 _tempV2_3 = _testWall.StartingPointData.toVector2();
											Vector2 _tempV2_4 = _testWall.EndingPointData.toVector2();
											Vector2 _tempV2_5 = Vector2.zero;
											if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(_tempV2_1, _tempV2_2, _tempV2_3, _tempV2_4, out _tempV2_5) != 0)
											{
												if (Vector2.Distance(_tempV2_1, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_2, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_3, _tempV2_5) < 1e-2f && Vector2.Distance(_tempV2_4, _tempV2_5) < 1e-2f)
												{
													isAdd = false;
													break;
												}
											}
										}
									}
									if (!isAdd) {
										continue;
									}
									// A fuse that passes the check ends this loop directly.
									break;
								}
								if (_thisWall.EndingPointData.getRelationWalls(false).Count == 1) {
									this.otherX = _thisWall.EndingPointData.toVector2().x - (_thisWall.StartingPointData.toVector2 ().x - x);
									this.otherY = _thisWall.EndingPointData.toVector2 ().y - (_thisWall.StartingPointData.toVector2 ().y - y);
								}
							}
						}
					}
				}
			}
        }
		// Always writes the start from x, y and the end from otherX, otherY. A zero coordinate in
		// the end falls back to getNewEndPoint.
		if (IsCross && newV2 != UnityEngine.Vector2.zero) {
			this.DragStartPoint = new UnityEngine.Vector2 (x, y);
			Vector2 _DragEndPoint;
			DORBERIX.FromPointToDo.getNewEndPoint (out _DragEndPoint, _thisWall, DragStartPoint);
			this.DragEndPoint = new UnityEngine.Vector2 (this.otherX, this.otherY);
			if (otherX == 0 || otherY == 0) {
				DragEndPoint = _DragEndPoint;
			}
			_returnStartV2 = DragStartPoint;
			_returnEndV2 = DragEndPoint;
		}
	}


	/// <summary>
	/// Commits the drag: renderWall applies DragStartPoint and DragEndPoint to the layout. The
	/// cached wall and endpoints are then cleared, so the other drag calls do nothing until
	/// MarkCurrentWall runs again.
	/// </summary>
	public void EndDragWall(bool checkPointToPoint){
		renderWall (checkPointToPoint);
		this._thisWall = null;
		this._thisStartPoint = null;
		this._thisEndPoint = null;
	}

	/// <summary>
	/// Returns the far endpoints of the first two walls at p, other than the dragged wall. With
	/// three or more such walls, otherPointB ends up as the far end of the last one; with fewer,
	/// the missing outputs stay null.
	/// </summary>
	private void getRelationPointV2(AthenaPoint p, out AthenaPoint otherPointA, out AthenaPoint otherPointB) {
		otherPointA = null;
		otherPointB = null;
		bool t = true;
		foreach (var wall in p.getRelationWalls(false)) {
			if (wall == null) {
				continue;
            }
			if (wall.GUID == _thisWall.GUID) {
				continue;
            }
			if (t)
            {
				t = false;
				// Which end is far depends on whether the wall starts at p, compared by GUID.
				if (wall.StartingPoint == p.GUID)
				{
					otherPointA = wall.EndingPointData;
				}
				else
				{
					otherPointA = wall.StartingPointData;
				}
			}
			else {
				if (wall.StartingPoint == p.GUID)
				{
					otherPointB = wall.EndingPointData;
				}
				else
				{
					otherPointB = wall.StartingPointData;
				}
			}
        }
    }

	/// <summary>
	/// Creates a point at plan position v2, registers it, and connects it to the layout, returning
	/// the new point. A wall under the point is split at it; otherwise a link wall to otherPoint is
	/// created.
	/// </summary>
	private AthenaPoint dragCreatePointAndWall(Vector2 v2, AthenaPoint otherPoint, bool createIsWallStartPoint, bool checkPointInWall, List<AthenaWall> checkWalls) {
		// Plan (x, y) becomes the 3D point (x, 0, y). The point is added to the solution's Points,
		// added as a DTO to currentProgramData's PointList, and drawn at (X, Z, -15).
		AthenaPoint _AP = AthenaPoint.CreatePoint (new Vector3(v2.x, 0f, v2.y));	
		DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add (_AP);
		var newpointDto = DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint (_AP);
		ShareMethods.currentProgramData.PointList.Add(newpointDto);
		DrawHouseImage.current.CreatePointGObj (newpointDto, new Vector3 (_AP.X, _AP.Z, -15), true);
		bool isCreateNewWall = true; //If the point create in other wall, this flag is false.
		// When asked, the new point is tested against checkWalls, except the dragged wall. The
		// first wall it lies on is removed and replaced by two walls meeting at the new point, and
		// then no link wall is made.
		if (checkPointInWall && checkWalls != null) {
			foreach (var check_wall in checkWalls) {
				if (check_wall == null) {
					continue;
                }
				if (check_wall.GUID == _thisWall.GUID) {
					continue;
				}
				if (check_wall.StartingPointData == null || check_wall.EndingPointData == null) {
					continue;
                }
				if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(check_wall.StartingPointData.toVector2(), check_wall.EndingPointData.toVector2 (), v2)) {
					isCreateNewWall = false;
					var tempStartingPoint = check_wall.StartingPointData;
					var tempEndingPoint = check_wall.EndingPointData;
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove (check_wall);
					AthenaWall _tempWallA = AthenaWall.CreateWall (tempStartingPoint, _AP);
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_tempWallA);
					AthenaWall _tempWallB = AthenaWall.CreateWall (_AP, tempEndingPoint);
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_tempWallB);
					break;
				}
            }
        }
		// The link wall's direction follows createIsWallStartPoint: the new point first when true,
		// otherPoint first when false.
		if (isCreateNewWall)
        {
			if (createIsWallStartPoint) {
				AthenaWall _AW = AthenaWall.CreateWall (_AP, otherPoint);
				DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_AW);
			} else {
				AthenaWall _AW = AthenaWall.CreateWall (otherPoint, _AP);
				DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_AW);
			}
        }
		return _AP;
	}

	/// <summary>
	/// Applies DragStartPoint and DragEndPoint to the layout one endpoint at a time, choosing by
	/// how many walls meet there. More than three keeps the junction and branches a new point off
	/// it; three moves the point only if it sat in a straight run. Two or fewer moves the point
	/// itself unless its two walls are straight. The outputs report, for an endpoint moved in
	/// place, the other wall's far point when that far point joins exactly two walls.
	/// </summary>
	private void dragTestingPointAndWall(out AthenaPoint startPointRealtionPoint, out AthenaPoint endPointRealtionPoint) {
		ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 1", false);
		startPointRealtionPoint = null;
		endPointRealtionPoint = null;
		if (_thisWall == null) {
			return;
		}
		AthenaPoint _thisStartWallStartP = _thisWall.StartingPointData;
		AthenaPoint _thisStartWallEndP = _thisWall.EndingPointData;
		if (_thisStartWallStartP == null || _thisStartWallEndP == null) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 2", false);
		AthenaPoint newStartAP = null;
		AthenaPoint newEndAP = null;

		// Relation lists are read once, before any change, so the counts below describe the layout
		// as it was when the drag ended.
		List<AthenaWall> _startPointRelationWalls = _thisStartWallStartP.getRelationWalls (false);
		List<AthenaWall> _endPointRelationWalls = _thisStartWallEndP.getRelationWalls (false);

		bool _thisStartPointIsInLine = false;
		// The straight-run test is only run when exactly two walls meet, and a point with any
		// other count is treated as not straight.
		if (_startPointRelationWalls.Count == 2) {
			_thisStartPointIsInLine = checkTwoWallIsInLine (_startPointRelationWalls [0], _startPointRelationWalls [1]);
		}
		bool _thisEndPointIsInLine = false;
		if (_endPointRelationWalls.Count == 2) {
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 3", false);
			_thisEndPointIsInLine = checkTwoWallIsInLine (_endPointRelationWalls [0], _endPointRelationWalls [1]);
		}

		// More than three walls: the junction stays where it is, and a new point at DragStartPoint
		// links to it or splits a wall it lands on.
		if (_startPointRelationWalls.Count > 3) {
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 4", false);
			newStartAP = dragCreatePointAndWall (DragStartPoint, _thisStartWallStartP, false, true, _startPointRelationWalls);
		} else if (_startPointRelationWalls.Count > 2) {
			// Exactly three walls: the other two neighbours' far points are found, and the angle
			// they form with the start point decides whether the start lay in a straight run
			// between them.
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 5", false);
			// clearPointWall runs on the start point before its relations are read again by
			// getRelationPointV2.
			_thisStartWallStartP.clearPointWall ();
			AthenaPoint tempStartAP;
			AthenaPoint tempEndAP;
			getRelationPointV2 (_thisStartWallStartP, out tempStartAP, out tempEndAP);

			float StartPointIsInLineDistance = 0f;
			if (tempStartAP != null && tempEndAP != null && _thisStartWallStartP != null) {
				StartPointIsInLineDistance = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (tempStartAP.toVector2 (), tempEndAP.toVector2 (), _thisStartWallStartP.toVector2 ());
			}
			bool isStartPointMoved = false;
			if (tempStartAP != null && tempEndAP != null && _thisStartWallStartP != null) {
				if (StartPointIsInLineDistance % 180f <= minAngle || 180f - StartPointIsInLineDistance % 180f <= minAngle) {
					ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 6", false);
					isStartPointMoved = true;
					// Membership of the segment between the two neighbours is checked before and
					// after the move. Walls change only for a point that was on it and no longer
					// is.
					bool isStartPointInOldPointA_AND_B = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (tempStartAP.toVector2 (), tempEndAP.toVector2 (), _thisStartWallStartP.toVector2 ());
					_thisStartWallStartP.SetPointByXY (DragStartPoint.x, DragStartPoint.y);
					_thisStartWallStartP.clearPointWall ();
					bool isStartPointInNewPointA_AND_B = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (tempStartAP.toVector2 (), tempEndAP.toVector2 (), _thisStartWallStartP.toVector2 ());
					// In that case, both walls from the neighbours to the moved point are deleted
					// and one wall joins the neighbours directly.
					if (isStartPointInOldPointA_AND_B && !isStartPointInNewPointA_AND_B) {
						AthenaWall tempAWallA = AthenaWall.GetWallByPoints (tempStartAP.GUID, _thisStartWallStartP.GUID);
						if (tempAWallA != null) {
							AthenaWall.deleteAthenaWallByGUID (tempAWallA.GUID);
						}
						AthenaWall tempAWallB = AthenaWall.GetWallByPoints (tempEndAP.GUID, _thisStartWallStartP.GUID);
						if (tempAWallB != null) {
							AthenaWall.deleteAthenaWallByGUID (tempAWallB.GUID);
						}
						AthenaWall _AW = AthenaWall.CreateWall (tempStartAP, tempEndAP);
						DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_AW);
						// 2019.08.26 This operation is calculated before the room's walls list is merged.
						// Therefore, when creating a point, you need to recalculate the wall that was generated in the second position that moved the starting point.
						// In order to accommodate changes in the room.
						bool isCheckWallsIntersectPoint = false;
						// The moved point then splits the first other wall it lies on; if none, it
						// links to the nearer neighbour. Example: distances of 4 to tempStartAP
						// and 9 to tempEndAP make 4 > 9 false, so it links to tempStartAP.
						foreach (var _testWall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls) {
							if (_testWall == null) {
								continue;
                            }
							if (_testWall.GUID == _thisWall.GUID) {
								continue;
                            }
							if (_testWall.pointInWall (_thisStartWallStartP.toVector2 ())) {
								_testWall.SplitWallByPoint (_thisStartWallStartP);
								isCheckWallsIntersectPoint = true;
								break;
							}
                        }
						if (!isCheckWallsIntersectPoint) {
							if (Vector2.Distance (_thisStartWallStartP.toVector2 (), tempStartAP.toVector2 ()) > Vector2.Distance (_thisStartWallStartP.toVector2 (), tempEndAP.toVector2 ())) {
								AthenaWall _TempAW = AthenaWall.CreateWall (_thisStartWallStartP, tempEndAP);
								DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_TempAW);
							}
							else {
								AthenaWall _TempAW = AthenaWall.CreateWall (_thisStartWallStartP, tempStartAP);
								DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_TempAW);
							}
						}
					}
				}
			}
			// Not in a straight run: a new point is created at DragStartPoint, except when
			// DragStartPoint is within 5 units of the current point, in which case nothing happens
			// at this end.
			if (!isStartPointMoved) {
				ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 7", false);
				if (!(Vector2.Distance (DragStartPoint, _thisStartWallStartP.toVector2 ()) < 5)) {
					newStartAP = dragCreatePointAndWall (DragStartPoint, _thisStartWallStartP, false, true, _startPointRelationWalls);
				}
			}
		}
		else {
			// Two or fewer walls: with exactly two in a straight line, a new point branches off;
			// otherwise the point itself moves.
			bool _isCreate = false;
			if (_startPointRelationWalls.Count == 2 && _thisStartPointIsInLine ) {
				_isCreate = true;
			}
			if (_isCreate) {
				ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 8", false);
				newStartAP = dragCreatePointAndWall (DragStartPoint, _thisStartWallStartP, false, true, _startPointRelationWalls);
			} else {
				ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall 9", false);
				// Before the move, with exactly two walls, the other wall's far end is reported
				// when it joins exactly two walls; renderWall uses it for its dangling-point
				// check.
				if (_startPointRelationWalls.Count == 2) {
					AthenaWall tempWall = _thisStartWallStartP.getOtherRelationWall (_thisWall);
					if (tempWall != null) {
						if (tempWall.StartingPoint == _thisStartWallStartP.GUID && tempWall.EndingPointData != null && tempWall.EndingPointData.getRelationWalls (false).Count == 2) {
							startPointRealtionPoint = tempWall.EndingPointData;
						} else if (tempWall.EndingPoint == _thisStartWallStartP.GUID && tempWall.StartingPointData != null && tempWall.StartingPointData.getRelationWalls (false).Count == 2) {
							startPointRealtionPoint = tempWall.StartingPointData;
						}
					}
				}

				_thisStartWallStartP.SetPointByXY (DragStartPoint.x, DragStartPoint.y);
				_thisStartWallStartP.clearPointWall ();
			}
		}
		// The end point follows the same rules with DragEndPoint. New points here are linked with
		// createIsWallStartPoint true, so the link wall runs from the new point to the old end.
		if (_endPointRelationWalls.Count > 3) {
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall a", false);
			newEndAP = dragCreatePointAndWall (DragEndPoint, _thisStartWallEndP, true, true, _endPointRelationWalls);
		} else if (_endPointRelationWalls.Count > 2) {
			// Exactly three walls at the end point: the same straight-run test, move, rewiring and
			// 5-unit rule as for the start point.
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall b", false);
			_thisStartWallEndP.clearPointWall ();

			AthenaPoint tempStartAP;
			AthenaPoint tempEndAP;
			getRelationPointV2 (_thisStartWallEndP, out tempStartAP, out tempEndAP);
			float EndPointIsInLineDistance = 0f;
			if (tempStartAP != null && tempEndAP != null && _thisStartWallEndP != null) {
				EndPointIsInLineDistance = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (tempStartAP.toVector2 (), tempEndAP.toVector2 (), _thisStartWallEndP.toVector2 ());
			}
			bool isEndPointMoved = false;
			if (tempStartAP != null && tempEndAP != null && _thisStartWallEndP != null) {
				if (EndPointIsInLineDistance % 180f <= minAngle || 180f - EndPointIsInLineDistance % 180f <= minAngle) {
					isEndPointMoved = true;
					bool isEndPointInOldPointA_AND_B = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (tempStartAP.toVector2 (), tempEndAP.toVector2 (), _thisStartWallEndP.toVector2 ());
					_thisStartWallEndP.SetPointByXY (DragEndPoint.x, DragEndPoint.y);
					_thisStartWallEndP.clearPointWall ();
					bool isEndPointInNewPointA_AND_B = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (tempStartAP.toVector2 (), tempEndAP.toVector2 (), _thisStartWallEndP.toVector2 ());
					if (isEndPointInOldPointA_AND_B && !isEndPointInNewPointA_AND_B) {
						AthenaWall tempAWallA = AthenaWall.GetWallByPoints (tempStartAP.GUID, _thisStartWallEndP.GUID);
						if (tempAWallA != null) {
							AthenaWall.deleteAthenaWallByGUID (tempAWallA.GUID);
						}
						AthenaWall tempAWallB = AthenaWall.GetWallByPoints (tempEndAP.GUID, _thisStartWallEndP.GUID);
						if (tempAWallB != null) {
							AthenaWall.deleteAthenaWallByGUID (tempAWallB.GUID);
						}
						AthenaWall _AW = AthenaWall.CreateWall (tempStartAP, tempEndAP);
						DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_AW);
						// 2019.08.26 This operation is calculated before the room's walls list is merged.
						// Therefore, when creating a point, you need to recalculate the wall that was generated in the second position that moved the starting point.
						// In order to accommodate changes in the room.
						bool isCheckWallsIntersectPoint = false;
						foreach (var _testWall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls) {
							if (_testWall == null) {
								continue;
							}
							if (_testWall.GUID == _thisWall.GUID) {
								continue;
							}
							if (_testWall.pointInWall (_thisStartWallEndP.toVector2 ())) {
								_testWall.SplitWallByPoint (_thisStartWallEndP);
								isCheckWallsIntersectPoint = true;
								break;
							}
						}
						if (!isCheckWallsIntersectPoint) {
							if (Vector2.Distance (_thisStartWallEndP.toVector2 (), tempStartAP.toVector2 ()) > Vector2.Distance (_thisStartWallEndP.toVector2 (), tempEndAP.toVector2 ())) {
								AthenaWall _TempAW = AthenaWall.CreateWall (_thisStartWallEndP, tempEndAP);
								DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_TempAW);
							}
							else {
								AthenaWall _TempAW = AthenaWall.CreateWall (_thisStartWallEndP, tempStartAP);
								DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_TempAW);
							}
						}
					}
				}
			}
			if (!isEndPointMoved) {
				if (!(Vector2.Distance (DragEndPoint, _thisStartWallEndP.toVector2 ()) < 5)) {
					newEndAP = dragCreatePointAndWall (DragEndPoint, _thisStartWallEndP, true, true, _endPointRelationWalls);
				}
			}
		} 
		else {
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall c", false);
			bool _isCreate = false;

			// On the end side, a straight pair is still moved in place when DragEndPoint lies on
			// the line of the other wall.
			if (_endPointRelationWalls.Count == 2 && _thisEndPointIsInLine) {
				_isCreate = true;
				AthenaWall tempWall = _thisStartWallEndP.getOtherRelationWall (_thisWall);
				if (tempWall != null && tempWall.StartingPointData != null && tempWall.EndingPointData != null) {
					if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (DragEndPoint, tempWall.StartingPointData.toVector2 (), tempWall.EndingPointData.toVector2 ())) {
						_isCreate = false;
                    }
                }
			}
			if (_isCreate) {
				newEndAP = dragCreatePointAndWall (DragEndPoint, _thisStartWallEndP, true, true, _endPointRelationWalls);
			} else {
				if (_endPointRelationWalls.Count == 2) {
					AthenaWall tempWall = _thisStartWallEndP.getOtherRelationWall (_thisWall);
					if (tempWall != null) {
						if (tempWall.StartingPoint == _thisStartWallEndP.GUID && tempWall.EndingPointData != null && tempWall.EndingPointData.getRelationWalls (false).Count == 2) {
							endPointRealtionPoint = tempWall.EndingPointData;
						} else if (tempWall.EndingPoint == _thisStartWallEndP.GUID && tempWall.StartingPointData != null && tempWall.StartingPointData.getRelationWalls (false).Count == 2) {
							endPointRealtionPoint = tempWall.StartingPointData;
						}
					}
				}

				_thisStartWallEndP.SetPointByXY (DragEndPoint.x, DragEndPoint.y);
				_thisStartWallEndP.clearPointWall ();
			}
		} 

		// Final rewiring: with new points at both ends, a new wall joins them and the dragged wall
		// is deleted. With one new point, the existing wall is re-pointed between it and the other
		// current endpoint, and any exception from that is swallowed.
		if (_thisWall != null) {
			if (newStartAP != null && newEndAP != null) {
				ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall d", false);
				AthenaWall _AW = AthenaWall.CreateWall (newStartAP, newEndAP);
				if (_AW != null) {
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add (_AW);
				}
				AthenaWall.deleteAthenaWallByGUID (_thisWall.GUID);
			} else if (newStartAP != null) {
				ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall e", false);
				try
                {
					AthenaWall _AW = AthenaWall.GetAthenaWallByGUID(_thisWall.GUID);
					if (_AW != null) {
						_AW.setStartAndEndPoint (newStartAP, _thisStartWallEndP);
					}
                }
				catch (System.Exception){
                }
			} else if (newEndAP != null) {
				ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall f", false);
				try {
					AthenaWall _AW = AthenaWall.GetAthenaWallByGUID(_thisWall.GUID);
					if (_AW != null) {
						_AW.setStartAndEndPoint (_thisStartWallStartP, newEndAP);
					}
				}
				catch (System.Exception) {
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage ("dragTestingPointAndWall _thisWall != null end", false);
		}
	}


	/// <summary>
	/// Tests whether two walls form one straight line, using w1's endpoints and the endpoint of w2
	/// not shared with w1. It checks ThreePointInLine first and the minAngle tolerance second, and
	/// returns false when any wall or endpoint is null.
	/// </summary>
	private bool checkTwoWallIsInLine(AthenaWall _w1, AthenaWall _w2)
    {
		bool thisStartPointIsInLine = false;
		if (_w1 == null || _w2 == null || _w1.StartingPointData == null || _w1.EndingPointData == null || _w2.StartingPointData == null || _w2.EndingPointData == null) {
			return thisStartPointIsInLine;
		}
		Vector2 _startPoint = _w1.StartingPointData.toVector2 ();
		Vector2 _endPoint = _w1.EndingPointData.toVector2 ();
		Vector2 _otherPoint = Vector2.zero;
		// If w2 starts at either end of w1, its end is the third point; otherwise its start is.
		if (_w2.StartingPoint == _w1.StartingPoint || _w2.StartingPoint == _w1.EndingPoint) {
			_otherPoint = _w2.EndingPointData.toVector2 ();
		} else {
			_otherPoint = _w2.StartingPointData.toVector2 ();
        }
		if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_startPoint, _endPoint, _otherPoint)) {
			thisStartPointIsInLine = true;
        }
		if (!thisStartPointIsInLine) {
			float _tempAngleDis = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (_startPoint, _endPoint, _otherPoint);
			if (_tempAngleDis % 180f <= minAngle || 180f - _tempAngleDis % 180f <= minAngle) {
				thisStartPointIsInLine = true;
            }
        }
		return thisStartPointIsInLine;
    }

    /// <summary>
    /// Applies the drag to the layout, merges the affected walls, and then removes any endpoint the
    /// merge left dangling.
    /// </summary>
    private void renderWall(bool checkPointToPoint) {
		if (_thisWall == null) {
			return;
		}
		AthenaPoint tempStartAP;
		int sRelationC = 0;
		int eRelationC = 0;
		AthenaPoint tempEndAP;
		this.dragTestingPointAndWall (out tempStartAP, out tempEndAP);
		// Relation counts of the reported far points are taken right after the points change and
		// before merging, so they can be compared with the counts after WallToWall and
		// PointToPoint.
		if (tempStartAP != null) {
			sRelationC = tempStartAP.getRelationWalls (false).Count;
		}
		if (tempEndAP != null) {
			eRelationC = tempEndAP.getRelationWalls (false).Count;
		}
		// Merge candidates come from TestFuseWalls for the dragged wall in its current state,
		// falling back to the dragged wall alone when that returns null or an empty list.
		List<AthenaWall> canCheckFuseWalls = DORBERIX.FromWallAndRoomToDo.TestFuseWalls (AthenaWall.GetAthenaWallByGUID (_thisWall.GUID));

		if (canCheckFuseWalls == null || canCheckFuseWalls.Count <= 0) {
			canCheckFuseWalls = new List<AthenaWall> ();
			canCheckFuseWalls.Add (_thisWall);
		}
		List<AthenaWall> _testRelationWall = new List<AthenaWall> ();
		List<string> relatedWallsGUID = new List<string> ();
		// The candidate list grows by every wall touching a candidate's endpoints. Deduplication
		// by GUID passes each wall once, and null candidates are skipped.
		foreach (var _wall in canCheckFuseWalls) {
			if (_wall == null) {
				continue;
            }
			if (!relatedWallsGUID.Contains (_wall.GUID)) {
				relatedWallsGUID.Add (_wall.GUID);
            }
			if (_wall.StartingPointData != null) {
				_testRelationWall.AddRange (_wall.StartingPointData.getRelationWalls (false));
            }
			if (_wall.EndingPointData != null) {
				_testRelationWall.AddRange (_wall.EndingPointData.getRelationWalls (false));
            }
        }
		foreach (var _wall in _testRelationWall) {
			if (!relatedWallsGUID.Contains (_wall.GUID)) {
				relatedWallsGUID.Add (_wall.GUID);
				canCheckFuseWalls.Add (_wall);
            }
        }
		// Walls are merged first. PointToPoint then runs with 5, the same distance below which a
		// drag does not create a new point.
		DORBERIX.DrawRect.WallToWall (canCheckFuseWalls);
		DORBERIX.DrawRoom.PointToPoint (5f);
		// A reported far point that had more than one wall before merging and has exactly one
		// afterwards is a dangling end. It is looked up again by GUID and removed together with
		// its single wall. Example: two walls before and one after triggers removal.
		if (tempStartAP != null && tempStartAP.getRelationWalls (false).Count == 1 && sRelationC > 1) {
			AthenaPoint currentStartP = AthenaPoint.getAthenaPointByGUID (tempStartAP.GUID);
			if (currentStartP != null) {
				List<AthenaWall> tempWall = currentStartP.getRelationWalls (false);
				if (tempWall.Count == 1) {
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove (currentStartP);
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove (tempWall [0]);
				}
			}
		}
		if (tempEndAP != null && tempEndAP.getRelationWalls (false).Count == 1 && eRelationC > 1) {
			AthenaPoint currentEndP = AthenaPoint.getAthenaPointByGUID (tempEndAP.GUID);
			if (currentEndP != null) {
				List<AthenaWall> tempWall = currentEndP.getRelationWalls (false);
				if (tempWall.Count == 1) {
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove (currentEndP);
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove (tempWall [0]);
				}
			}
		}
	}

	/// <summary>
	/// Moves every wall that starts at endPoint over to newEndPoint: a wall from newEndPoint to
	/// each old far end is added through addAthenaWalls, and the old wall is removed from the
	/// solution's Walls.
	/// </summary>
	private void createNextWall(AthenaPoint endPoint, AthenaPoint newEndPoint) {
		for(int j = 0; j < endPoint.startPointWall.Count;j++)
		{
			AthenaPoint _AP = endPoint.startPointWall[j].EndingPointData;
			DORBERIX.FromPointToDo.addAthenaWalls(newEndPoint, _AP);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(endPoint.startPointWall[j]);
		}
	}

	/// <summary>
	/// Mirror of createNextWall for walls ending at startPoint: each one's start gets a wall to
	/// newStartPoint, and the old wall is removed.
	/// </summary>
	private void createNextWall2(AthenaPoint startPoint, AthenaPoint newStartPoint) {
		for(int j = 0; j < startPoint.endPointWall.Count;j++)
		{
			DORBERIX.FromPointToDo.addAthenaWalls(startPoint.endPointWall[j].StartingPointData, newStartPoint);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(startPoint.endPointWall[j]);
		}
	}

	/// <summary>
	/// Builds the line through two points as N·P + c = 0 with unit normal N. Example: (2,3) to
	/// (2,8) gives N = (3 - 8, 2 - 2) = (-5,0), normalised to (-1,0), and c = -(2·-1 + 3·0) = 2,
	/// the line x = 2.
	/// </summary>
	private void GetLineABC(UnityEngine.Vector2 startPoint, UnityEngine.Vector2 endPoint, out UnityEngine.Vector2 _Vector2N, out float c) {
		_Vector2N = new UnityEngine.Vector2 (startPoint.y - endPoint.y, endPoint.x - startPoint.x);
		_Vector2N.Normalize ();
		c = -(startPoint.x * _Vector2N.x + startPoint.y * _Vector2N.y);
	}

	/// <summary>
	/// Solves the two line equations by Cramer's rule. It returns false with (0,0) only when the
	/// determinant is exactly zero. The normals are Vector2 structs passed by value, so normalising
	/// them does not affect the caller.
	/// </summary>
	private bool GetCrossPoint(Vector2 N1, Vector2 N2, float c1, float c2, out float _x, out float _y, AthenaPoint fromPoint) {
		//二元一次方程组
		/* 
		 * N1.x * x + N1.y * y + c1 = 0	
		 * N2.x * x + N2.y * y + c2 = 0
		 * 
		 * x  = -((c1 * N2.y - c2 * N1.y)/(N1.x * N2.y - N2.x * N1.y))
		 * y = (-c1 - N1.x * x)/N1.y
		*/	
		float x;
		float y;
		// The parallel test runs on the vectors as passed, before normalisation, and uses exact
		// float equality.
		if (N1.x * N2.y == N2.x * N1.y) {
			_x = 0f;
			_y = 0f;
			return false;
		}
		N1.Normalize ();
		N2.Normalize ();
		float c = N1.x * N2.y - N2.x * N1.y;
		x = -((c1 * N2.y - c2 * N1.y)/c);
        if (Math.Abs (N1.y) > 0.00001f) {
			y = (-c1 - N1.x * x)/N1.y;
		} else {
			// When N1 is almost horizontal, y cannot be divided out of the first equation, so
			// fromPoint's y is used.
			y = fromPoint.toVector2().y;
		}
        _x = x;
        _y = y;
        return true;
	}

	/// <summary>
	/// Set when a crossing lands too close to the far point; once set, Intersect's search loops
	/// break at the next crossing.
	/// </summary>
	private bool pointTOPoint0 = false;
	/// <summary>
	/// Intersect's solver. c1 and c2 are the constants in the equations: the line through the
	/// pointer and the other wall. _c1, the dragged wall's own constant, only steers edge cases.
	/// Parallel lines return false only when _c1 differs from c2.
	/// </summary>
	private bool GetCrossPoint(Vector2 N1, Vector2 N2, float c1, float _c1, float c2, out float _x, out float _y, AthenaPoint fromPoint) {
		//二元一次方程组
		/* 
		 * N1.x * x + N1.y * y + c1 = 0	
		 * N2.x * x + N2.y * y + c2 = 0
		 * 
		 * x  = -((c1 * N2.y - c2 * N1.y)/(N1.x * N2.y - N2.x * N1.y))
		 * y = (-c1 - N1.x * x)/N1.y
		*/	
		float x;
		float y;
		if (N1.x * N2.y == N2.x * N1.y && _c1 != c2) {
			_x = 0f;
			_y = 0f;
			return false;
		}
		N1.Normalize ();
		N2.Normalize ();
		// For nearly parallel lines whose constants differ in magnitude by less than 1, the
		// determinant is forced to 1, so a point is still produced instead of dividing by almost
		// zero.
		float c = N1.x * N2.y - N2.x * N1.y;
		//当誊还有墙时，由于存在墙是平行的，导致运行时c测试为0，从而不能让射线对宇其他的墙线进行探测，因此下面的判断时增加了对墙测试的判断.2019.08.2
		if (Mathf.Abs (c) < 0.0001f && Mathf.Abs (Mathf.Abs (_c1) - Mathf.Abs (c2)) < 1) {
			c = 1;
		}
		// Example: N1 = (0,1) with c1 = -7 (line y = 7) and N2 = (-1,0) with c2 = 2 (line x = 2).
		// The determinant is 0·0 - (-1)·1 = 1, and x = -((-7·0 - 2·1) / 1) = 2.
		x = -((c1 * N2.y - c2 * N1.y)/c);
		// y comes from the first equation when |N1.y| > 0.1, otherwise from fromPoint. In the
		// example, y = (7 - 0·2) / 1 = 7, and since |N1.x| = 0 and ||0| - |2|| = 2 is not below 1,
		// x stays 2, giving (2,7).
		if (Math.Abs (N1.y) > 0.1f) {
			y = (-c1 - N1.x * x)/N1.y;
		} else {
			y = fromPoint.toVector2().y;
		}
		// x is recomputed from the first equation when |N1.x| > 0.1, so the result lies on the
		// shifted line. If N1.x is small and the constants are close, x is taken from fromPoint
		// instead.
		if (Math.Abs(N1.x) > 0.1f) {
			x = (-c1 - N1.y * y) / N1.x;
		}
		else if (Mathf.Abs(Mathf.Abs(_c1) - Mathf.Abs(c2)) < 1)
        {
			x = fromPoint.toVector2().x;
		}
        _x = x;
        _y = y;
        return true;
	}

    /// <summary>
    /// Empties the six cached relation lists, skipping any not yet created, so MarkCurrentWall
    /// refills them for the newly marked wall only.
    /// </summary>
    private void ClearRelatedWallsAndPoint() {
		if (_thisStartPointStartWall!= null) {
			_thisStartPointStartWall.Clear ();
		}
		if (_thisStartPointEndWall != null) {
			_thisStartPointEndWall.Clear ();
		}
		if (_thisEndPointStartWall != null) {
			_thisEndPointStartWall.Clear ();
		}
		if (_thisEndPointEndWall != null) {
			_thisEndPointEndWall.Clear ();
		}
		if (_StartPointWallOtherPoint != null) {
			_StartPointWallOtherPoint.Clear ();
		}
		if (_EndPointWallOtherPoint != null) {
			_EndPointWallOtherPoint.Clear ();
		}
	}
}
