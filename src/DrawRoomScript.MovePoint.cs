/*
 * Handles dragging a corner point of a 2D floor plan, where walls join points by GUID.
 * WallWithJudgementRightAngle finds neighbours forming near-right corners and fills
 * rightAnglePoints, which MovePoint reads to carry those neighbours along. On each drag step,
 * MovePoint snaps the point onto another point, aligns it to horizontal or vertical guide lines
 * and redraws the touched walls, storing overlapPoint and isOverlapPoint. MovePointEnd reads those
 * on release to merge the point into another or to split a wall it lands on. MovePointBegin and
 * MoveWallBegin fill customImageDic with custom-image distances for the walls about to move.
 */
using LantaviaUnityShare;
using System;
using System.Collections.Generic;
using UnityEngine;
using DORBERIX;

public partial class DrawRoomScript : MonoBehaviour
{

    /// <summary>
    /// Fills rightAnglePoints with the far endpoints of walls meeting at the given point whenever
    /// two consecutive walls form a corner measured strictly between 89 and 91. It also marks
    /// whether each such neighbour should copy the point's x or its y. The list is passed to the
    /// point-edit helper only when the point is found; both early returns leave it empty and skip
    /// that call.
    /// </summary>
    public void WallWithJudgementRightAngle(GameObject curMovePointGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle start ");
        // Cleared before the null check so a failed lookup never leaves neighbours from an earlier
        // drag for MovePoint to move.
        rightAnglePoints.Clear();

        if (curMovePointGObj == null)
        {
            return;
        }

        RoomPointDto curPoint = null;
        // Points are matched by GUID against the GameObject name; soft-deleted entries
        // (DeleteStatus 1) are skipped so they can never be picked.
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p.DeleteStatus == 1)
            {
                continue;
            }

            if (p.gUID == curMovePointGObj.name)
            {
                curPoint = p;
                break;
            }
        }
        if (curPoint == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle 1 ");

        List<RoomWallDto> _curWalls;
        List<RoomWallDto> _othWalls;
        ShareMethods.GetWallsByPoint(curPoint, out _curWalls, out _othWalls);
        // Each wall in this order is paired with the next one, and the last wraps to the first, so
        // three walls give the pairs (0,1), (1,2) and (2,0).
        List<RoomWallDto> _sortWalls = ShareMethods.GetOrderlyArrange(curPoint, _curWalls, _othWalls, null);

        // A single wall has no corner to test; two walls give the pairs (0,1) and (1,0), the same
        // corner twice, and the Contains checks below stop duplicates.
        if (_sortWalls.Count != 1)
        {
            for (int i = 0; i < _sortWalls.Count; i++)
            {
                RoomWallDto _curWall = _sortWalls[i];
                RoomWallDto _nextWall;
                if (i + 1 == _sortWalls.Count)
                {
                    _nextWall = _sortWalls[0];
                }
                else
                {
                    _nextWall = _sortWalls[i + 1];
                }
                RoomPointDto m_curPoint = null;
                RoomPointDto m_nextPoint = null;
                RoomPointDto _p = curPoint;
                RoomPointDto _c1 = ShareMethods.GetPointDataByGUID(_curWall.BeginPointGUID);
                RoomPointDto _c2 = ShareMethods.GetPointDataByGUID(_curWall.EndPointGUID);
                // Compared by reference, so this picks the far endpoint only when
                // GetPointDataByGUID returns the same object that PointList holds.
                if (curPoint == _c1)
                {
                    m_curPoint = _c2;
                }
                else
                {
                    m_curPoint = _c1;
                }

                RoomPointDto _n1 = ShareMethods.GetPointDataByGUID(_nextWall.BeginPointGUID);
                RoomPointDto _n2 = ShareMethods.GetPointDataByGUID(_nextWall.EndPointGUID);
                if (curPoint == _n1)
                {
                    m_nextPoint = _n2;
                }
                else
                {
                    m_nextPoint = _n1;
                }

                // The moved point is passed first with the two far endpoints after it, and the
                // returned value is taken as the corner angle at the moved point.
                float cornerAngle = shareMathD.GetThreePointAngel(new Vector2((float)_p.x, (float)_p.y), new Vector2((float)m_curPoint.x, (float)m_curPoint.y), new Vector2((float)m_nextPoint.x, (float)m_nextPoint.y));
                // Both bounds are exclusive: 89.5 qualifies, while exactly 89 or 91 does not.
                if (89f < cornerAngle && cornerAngle < 91f)
                {
                    // Flags are reset first so a neighbour keeps nothing from an earlier drag.
                    // changeXnum is set when the neighbour's x is within 1 unit of the point's x,
                    // otherwise changeYnum when y is. For example, point (100,200) with neighbour
                    // (100.4,500) gives |dx| = 0.4 and sets changeXnum. A right corner with no
                    // near-axis wall leaves both false, so MovePoint will not shift that
                    // neighbour.
                    m_curPoint.changeXnum = false;
                    m_curPoint.changeYnum = false;
                    if (Mathf.Abs((float)(m_curPoint.x - curPoint.x )) < 1f )
                    {
                        m_curPoint.changeXnum = true;
                    }
                    else if (Mathf.Abs((float)(m_curPoint.y - curPoint.y)) < 1f)
                    {
                        m_curPoint.changeYnum = true;
                    }

                    // The same neighbour can come from two corner pairs, so Contains keeps each
                    // point in the list once.
                    if (!rightAnglePoints.Contains(m_curPoint))
                    {
                        rightAnglePoints.Add(m_curPoint);
                    }

                    // The second neighbour gets the same x-then-y test against the moved point as
                    // the first.
                    m_nextPoint.changeXnum = false;
                    m_nextPoint.changeYnum = false;
                    if (Mathf.Abs((float)(m_nextPoint.x - curPoint.x)) < 1f)
                    {
                        m_nextPoint.changeXnum = true;
                    }
                    else if (Mathf.Abs((float)(m_nextPoint.y - curPoint.y)) < 1f)
                    {
                        m_nextPoint.changeYnum = true;
                    }

                    if (!rightAnglePoints.Contains(m_nextPoint))
                    {
                        rightAnglePoints.Add(m_nextPoint);
                    }
                }

            }
        }

        // The helper receives the list even when it is empty, which replaces any relation points
        // set by an earlier drag.
        DragPoingOrWall.current.athena2DPointEdit.SetdragCurPointRelationPoints(rightAnglePoints);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle end ");
    }


    /// <summary>
    /// Applies one drag step. It works on the GameObject's localPosition throughout: first snapping
    /// onto a nearby point, then, unless replaying undo/redo, aligning to guide lines from other
    /// points. An alignment is undone when it lands too close to a neighbour or on another wall.
    /// Only at the end is the position copied into the point data. Right-angle neighbours are moved
    /// along during drag calls, and every wall touching a moved point is refreshed and reloaded.
    /// </summary>
    public void MovePoint(GameObject curMovePointGObj, bool isUndoOrReDo, bool isDragCall, bool isDragUpDateWallCall = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint begin");
        RoomPointDto _currPoint = null;
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p == null)
            {
                continue;
            }
            if (p.DeleteStatus == 1)
            {
                continue;
            }

            if (curMovePointGObj != null)
            {
                if (p.gUID == curMovePointGObj.name)
                {
                    _currPoint = p;
                    break;
                }
            }
        }
        // Without a matching live point nothing moves, no guide line is updated and no wall is
        // reloaded.
        if (_currPoint == null)
        {
            return;
        } 

        // 点吸附

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint PointList");
        // Snap search. It stops at the first accepted point and skips the moved point itself and
        // the right-angle neighbours, which move with it. isOverlapPoint is rewritten on every
        // candidate, so after the loop it holds true only when a snap happened.
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p == null)
            {
                continue;
            }
            if (p.DeleteStatus == 1)
            {
                continue;
            }
            if (curMovePointGObj == null)
            {
                continue;
            }
            if (p.gUID == curMovePointGObj.name)
            {
                continue;
            }
            if (rightAnglePoints != null && rightAnglePoints.Contains(p) == true)
            {
                continue;
            }

            bool _isOverlay = false;
            // The overlap result can still be vetoed below, depending on the walls of both points.
            CheckPointIsOverlap(new Vector2((float)p.x, (float)p.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out _isOverlay);

            List<RoomWallDto> _Walls = new List<RoomWallDto>();
            List<RoomWallDto> _endWalls = new List<RoomWallDto>();
            if (_currPoint != null)
            {
                //起点墙数量大于列表数量允许拖拽到临时ponit上
                ShareMethods.GetWallsByPoint(_currPoint, out _Walls, out _endWalls);
                // A point with more than one wall never snaps onto another point. A corner with
                // two walls gives Count 2, which forces _isOverlay false, so only a free wall end
                // or a wall-less point can merge.
                if (_Walls.Count + _endWalls.Count > 1)
                {
                    _isOverlay = false;
                }
                else
                {
                    List<RoomWallDto> _temp3Walls = null;
                    List<RoomWallDto> _temp4Walls = null;
                    // For a single-wall end, each wall of the candidate is tested against each
                    // neighbour of the moved point, with the neighbour passed as the middle
                    // argument to shareMathD.Angle. Any angle below twolineAngle refuses the snap.
                    // A NaN angle is treated as 0 and compared like any small angle.
                    ShareMethods.GetWallsByPoint(p, out _temp3Walls, out _temp4Walls);
                    List<RoomPointDto> dragPoints4 = new List<RoomPointDto>();
                    ShareMethods.GetDragPointObtainOtherPoint(_currPoint, out dragPoints4);

                    foreach (RoomWallDto wallDt in _temp3Walls)
                    {
                        if (wallDt == null)
                        {
                            continue;
                        }
                        if (wallDt.DeleteStatus == 1)
                        {
                            continue;
                        }
                        RoomPointDto _beginPoint = null;
                        RoomPointDto _endPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDt, out _beginPoint, out _endPoint);
                        if (_beginPoint == null || _endPoint == null)
                        {
                            continue;
                        }

                        foreach (RoomPointDto p1 in dragPoints4)
                        {
                            if (p1 == null)
                            {
                                continue;
                            }
                            if (p1.DeleteStatus == 1)
                            {
                                continue;
                            }
                            float _tempAngle = shareMathD.Angle(new Vector2((float)_beginPoint.x, (float)_beginPoint.y), new Vector2((float)p1.x, (float)p1.y), new Vector2((float)_endPoint.x, (float)_endPoint.y));
                            if (float.IsNaN(_tempAngle))
                            {
                                _tempAngle = 0;
                            }
                            if (_tempAngle < shareMathD.twolineAngle)
                            {
                                _isOverlay = false;
                                break;
                            }
                        }
                        // Once the snap is refused, the remaining walls are not tested.
                        if (!_isOverlay)
                        {
                            break;
                        }
                    }

                    // The same test runs for walls on the candidate's second list, with the two
                    // wall endpoints swapped in the Angle call.
                    foreach (RoomWallDto wallDt in _temp4Walls)
                    {
                        if (wallDt == null)
                        {
                            continue;
                        }
                        if (wallDt.DeleteStatus == 1)
                        {
                            continue;
                        }
                        RoomPointDto _beginPoint = null;
                        RoomPointDto _endPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDt, out _beginPoint, out _endPoint);
                        if (_beginPoint == null || _endPoint == null)
                        {
                            continue;
                        }

                        foreach (RoomPointDto p1 in dragPoints4)
                        {
                            if (p1 == null)
                            {
                                continue;
                            }
                            if (p1.DeleteStatus == 1)
                            {
                                continue;
                            }
                         
                            float _tempAngle = shareMathD.Angle(new Vector2((float)_endPoint.x, (float)_endPoint.y), new Vector2((float)p1.x, (float)p1.y), new Vector2((float)_beginPoint.x, (float)_beginPoint.y));
                            if (float.IsNaN(_tempAngle) == true)
                            {
                                _tempAngle = 0;
                            }
                            if (_tempAngle < shareMathD.twolineAngle)
                            {
                                _isOverlay = false;
                                break;
                            }
                        }
                        if (!_isOverlay)
                        {
                            break;
                        }
                    }



                }


            }


            // On a snap the GameObject is placed exactly on the candidate, keeping its z.
            // overlapPoint is remembered for MovePointEnd to merge into, and the search ends.
            if (_isOverlay)
            {
                isOverlapPoint = true;
                overlapPoint = p;
                curMovePointGObj.transform.localPosition = new Vector3((float)p.x, (float)p.y, curMovePointGObj.transform.localPosition.z);
                break;
            }
            else
            {
                // overlapPoint is not cleared here, so it can keep a point from an earlier step.
                // MovePointEnd therefore also checks isOverlapPoint and the distance before
                // merging.
                isOverlapPoint = false;
            }

        }

        // 线辅助
        if (!isUndoOrReDo && curMovePointGObj != null)
        {
            // Guide-line alignment is skipped on undo/redo so that replayed positions are not
            // shifted again.
            ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo");
            RaycastHit hit;
            Vector3 mousePos = Vector3.zero;
            // If the ray hits nothing, mousePos stays at zero and that zero is what the alignment
            // checks receive.
            if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
            {
                mousePos = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }
            ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo aaaa");

            Vector3 _hLinePos = Vector3.zero;
            Vector3 _vLinePos = Vector3.zero;

            Vector3 curPos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, curMovePointGObj.transform.localPosition.z);
            // curPos2 keeps the position after snapping but before alignment; the rejections below
            // restore it.
            Vector3 curPos2 = curPos;

            List<RoomPointDto> dragPoints2 = null;
            ShareMethods.GetDragPointObtainOtherPoint(_currPoint, out dragPoints2);
            ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo bbbb");

            bool _hChanged = false;
            bool _vChanged = false;
            bool _tempHChanged = false;
            bool _tempVChanged = false;
            RoomPointDto _hPoint = null;
            RoomPointDto _vPoint = null;

            // First pass over the moved point's neighbours. A horizontal match takes the matched
            // point's y and a vertical match takes its x. The guide lines are placed at the
            // object's pre-alignment position with z -15.
            myCheckPointOverlapPoints(dragPoints2, mousePos, false, false, out _hChanged, out _vChanged, out _hPoint, out _vPoint);
            if (_hPoint != null && _hChanged == true)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo _hPoint != null && hChanged");
                curPos = new Vector3(curPos.x, (float)_hPoint.y, curPos.z);
                _hLinePos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15);
            }
            if (_vPoint != null && _vChanged == true)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo _vPoint != null && vChanged");
                curPos = new Vector3((float)_vPoint.x, curPos.y, curPos.z);
                _vLinePos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15);
            }


            // A second pass over all other live points runs only while at least one axis is still
            // free. Its results go into the _temp flags, so a line below shows if either pass
            // aligned that axis.
            if (_hChanged == false || _vChanged == false)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo !hChanged || !vChanged");
                List<RoomPointDto> dragPoints1 = new List<RoomPointDto>();
                foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
                {
                    if (p == null)
                    {
                        continue;
                    }
                    if (p.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (p.gUID == curMovePointGObj.name)
                    {
                        continue;
                    }
                    if(dragPoints2.Contains(p) == true)
                    {
                        continue;
                    }
                    dragPoints1.Add(p);
                }
                _hPoint = null;
                _vPoint = null;
                myCheckPointOverlapPoints(dragPoints1, mousePos, _hChanged, _vChanged, out _tempHChanged, out _tempVChanged, out _hPoint, out _vPoint);
                if (_hPoint != null && _tempHChanged == true)
                {
                    curPos = new Vector3(curPos.x, (float)_hPoint.y, curPos.z);
                    _hLinePos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15);
                }
                if (_vPoint != null && _tempVChanged == true)
                {
                    curPos = new Vector3((float)_vPoint.x, curPos.y, curPos.z);
                    _vLinePos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15);
                }
                dragPoints1.Clear();
                dragPoints1 = null;
            }


            ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo 222");
            // pointPos keeps the aligned position. Any neighbour closer than 25 reverts the whole
            // alignment: a neighbour at (0,0) against an aligned position of (10,20) is about 22.4
            // away, so it reverts.
            Vector2 pointPos = new Vector2(curPos.x, curPos.y);
            if (dragPoints2 != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo 222 000");
                foreach (RoomPointDto otherPoint in dragPoints2)
                {
                    if(otherPoint == null)
                    {
                        continue;
                    }

                    if (Vector2.Distance(otherPoint.MyV2(), pointPos) < 25)
                    {
                        curPos = curPos2;
                        break;
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo 222 aaa");
            // Walls touching the moved point are skipped. For the others, pointPos counts as on
            // the wall when the wall length minus both end distances is within 3. That difference
            // is 0 only on the segment. For wall (0,0)-(100,0) and point (50,1): 100 - 50.01 -
            // 50.01 = -0.02, so the alignment reverts. pointPos is still the aligned spot even
            // after the neighbour check reverted it.
            foreach (RoomWallDto otherWall in ShareMethods.currentProgramData.WallList)
            {
                if (otherWall == null)
                {
                    continue;
                }
                if (otherWall.DeleteStatus == 1)
                {
                    continue;
                }
                if (_currPoint != null)
                {
                    if (_currPoint.gUID == otherWall.BeginPointGUID || _currPoint.gUID == otherWall.EndPointGUID)
                    {
                        continue;
                    }
                }

                RoomPointDto _wBPoint = null;
                RoomPointDto _wEPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(otherWall, out _wBPoint, out _wEPoint);
                if (_wBPoint == null || _wEPoint == null)
                {
                    continue;
                }

                Vector2 _wbPos = new Vector2((float)_wBPoint.x, (float)_wBPoint.y);
                Vector2 _wePos = new Vector2((float)_wEPoint.x, (float)_wEPoint.y);

                if (Mathf.Abs(Vector2.Distance(_wbPos, _wePos) - Vector2.Distance(_wbPos, pointPos) - Vector2.Distance(_wePos, pointPos)) < 3)
                {
                    curPos = curPos2;
                    break;
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo 333");
            // z is always forced to -15 here, whatever the snapped position carried.
            curMovePointGObj.transform.localPosition = new Vector3(curPos.x, curPos.y, -15);

            // A guide line is shown when either pass aligned its axis, even if the alignment was
            // reverted. Otherwise it is parked far away at (100000,100000,-100000).
            if (_hChanged || _tempHChanged == true)
            {
                horizontalLine.transform.localPosition = _hLinePos;
            }
            else
            {
                horizontalLine.transform.localPosition = new Vector3(100000, 100000, -100000);
            }
            if (_vChanged || _tempVChanged == true)
            {
                verticalLine.transform.localPosition = _vLinePos;
            }
            else
            {
                verticalLine.transform.localPosition = new Vector3(100000, 100000, -100000);
            }

            dragPoints2.Clear();
            dragPoints2 = null;
        }

        // 改变墙线
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint changeWalls");
        // Collects every wall whose drawing must change. A wall between two moved points is added
        // once per endpoint, so it can appear twice.
        List<RoomWallDto> _wallListT = new List<RoomWallDto>();
        // Right-angle neighbours move only during drag calls, and only when they have no relations
        // or are related to the moved point.
        if (0 < rightAnglePoints.Count & isDragCall == true)
        {
            foreach (RoomPointDto point in rightAnglePoints)
            {
                List<string> _points = point.GetAllRelationPointGUIDs();
                if (_points == null || _points.Count <= 0 || _points.Contains(_currPoint.gUID) )
                {
                    // Copies one axis so the connecting wall stays axis-aligned. If the point is
                    // dragged to (150,200), a neighbour at (100,500) with changeXnum becomes
                    // (150,500), and the wall stays vertical.
                    if (point.changeXnum)
                    {
                        point.x = curMovePointGObj.transform.localPosition.x;
                    }
                    else if (point.changeYnum)
                    {
                        point.y = curMovePointGObj.transform.localPosition.y;
                    }

                    GameObject _pointGObj = ShareMethods.GetPointGObj(point);
                    if (_pointGObj != null)
                    {
                        _pointGObj.transform.localPosition = new Vector3((float)point.x, (float)point.y, -15);
                    }

                    List<RoomWallDto> _beginWalls =null;
                    List<RoomWallDto> _endWalls= null; 
                    ShareMethods.GetWallsByPoint(point, out _beginWalls, out _endWalls);
                    _wallListT.AddRange(_beginWalls);
                    _wallListT.AddRange(_endWalls);
                }
                
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint _currPoint");
        // The data point takes the final object position, after snapping and alignment; z is not
        // stored.
        _currPoint.x = curMovePointGObj.transform.localPosition.x;
        _currPoint.y = curMovePointGObj.transform.localPosition.y;
        List<RoomWallDto> _curBeginWalls = null;
        List<RoomWallDto> _curEndWalls = null;
        ShareMethods.GetWallsByPoint(_currPoint, out _curBeginWalls, out _curEndWalls);
        _wallListT.AddRange(_curBeginWalls);
        _wallListT.AddRange(_curEndWalls);
        // Door and window placement is refreshed per wall before the reload, so openings follow
        // the new wall geometry.
        foreach (RoomWallDto _wall in _wallListT)
        {
            ShareMethods.RefreshDoorAndWinLocationTo2D(_wall);
        }

        DrawHouseImage.current.ReloadAllWall(false, false, _wallListT, isDragUpDateWallCall);

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint end");

    }


    /// <summary>
    /// Finishes a drag on release. It collects the walls around the moved point's neighbours for
    /// redrawing. A point on exactly one wall is then either merged into the point it overlaps, or,
    /// if it rests on another wall, inserted into that wall by splitting it in two. Afterwards the
    /// collected walls are reloaded, custom image scales are updated and the closing-path
    /// suggestions are repainted.
    /// </summary>
    public void MovePointEnd(GameObject curMovePointGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd start ");
        if (curMovePointGObj == null)
        {
            return;
        }

        List<RoomWallDto> _tempWalls = new List<RoomWallDto>();

        RoomPointDto _currPoint = null;
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p == null)
            {
                continue;
            }
            if (p.DeleteStatus == 1)
            {
                continue;
            }
            if (p.gUID == curMovePointGObj.name)
            {
                _currPoint = p;
                break;
            }
        }
        if (_currPoint == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 1 ");

        List<RoomWallDto> _curWalls;
        List<RoomWallDto> _othWalls;
        // The merge below rewrites BeginPointGUID for the first list and EndPointGUID for the
        // second. It therefore treats them as walls that start and end at this point.
        ShareMethods.GetWallsByPoint(_currPoint, out _curWalls, out _othWalls);

        bool wallCanCalculateArea = true;
        // For each wall, the walls of the far endpoint are added. This also brings in the moved
        // point's own walls, since they touch that endpoint too.
        foreach (RoomWallDto _curWall in _curWalls)
        {
            RoomPointDto _tempPoint = null;
            if (_curWall.BeginPointGUID == _currPoint.gUID)
            {
                _tempPoint = ShareMethods.GetPointDataByGUID(_curWall.EndPointGUID);
            }
            else
            {
                _tempPoint = ShareMethods.GetPointDataByGUID(_curWall.BeginPointGUID);
            }

            if (_tempPoint != null)
            {
                List<RoomWallDto> _beginWalls = null;
                List<RoomWallDto> _endWalls = null;
                ShareMethods.GetWallsByPoint(_tempPoint, out _beginWalls, out _endWalls);
                _tempWalls.AddRange(_beginWalls);
                _tempWalls.AddRange(_endWalls);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 2 ");
        foreach (RoomWallDto _curWall in _othWalls)
        {
            RoomPointDto _tempPoint = null;
            if (_curWall.BeginPointGUID == _currPoint.gUID)
            {
                _tempPoint = ShareMethods.GetPointDataByGUID(_curWall.EndPointGUID);
            }
            else
            {
                _tempPoint = ShareMethods.GetPointDataByGUID(_curWall.BeginPointGUID);
            }

            if (_tempPoint != null)
            {
                List<RoomWallDto> _beginWalls = null;
                List<RoomWallDto> _endWalls = null;
                ShareMethods.GetWallsByPoint(_tempPoint, out _beginWalls, out _endWalls);
                _tempWalls.AddRange(_beginWalls);
                _tempWalls.AddRange(_endWalls);
            }

        }

        if (overlapPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 3 ");
            float disOverlapPointAndCurPoint = Vector2.Distance(new Vector2((float)overlapPoint.x, (float)overlapPoint.y), new Vector2((float)_currPoint.x, (float)_currPoint.y));
            // Merging needs isOverlapPoint from the last MovePoint, a distance under twoPointDis,
            // a different point and exactly one wall. With a single wall A-P and P dropped on Q,
            // the wall becomes A-Q.
            if (isOverlapPoint && disOverlapPointAndCurPoint < shareMathD.twoPointDis && overlapPoint.gUID != _currPoint.gUID && _currPoint != null && _curWalls.Count + _othWalls.Count == 1)
            {
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null)
                    {
                        continue;
                    }
                    if (wall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    foreach (RoomWallDto _curWall in _curWalls)
                    {
                        if (wall.gUID == _curWall.gUID)
                        {
                            // Walls are matched by GUID against the live WallList, so the stored
                            // entries are the ones rewired.
                            wall.BeginPointGUID = overlapPoint.gUID;
                        }
                    }

                    foreach (RoomWallDto _curWall in _othWalls)
                    {
                        if (wall.gUID == _curWall.gUID)
                        {
                            wall.EndPointGUID = overlapPoint.gUID;
                        }
                    }
                }
                // The merged point is soft-deleted and its object hidden, not destroyed, so it
                // stays in PointList with DeleteStatus 1.
                foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
                {
                    if (point == null)
                    {
                        continue;
                    }
                    if (point.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (point.gUID == curMovePointGObj.name)
                    {
                        point.DeleteStatus = 1;
                        curMovePointGObj.SetActive(false);
                        break;
                    }
                }
                // Setting this false stops the split branch, so a merged point is not also
                // inserted into another wall.
                wallCanCalculateArea = false;
            }
        }

        // Splitting applies only to a free wall end, meaning a point with exactly one wall.
        if (wallCanCalculateArea == true && _curWalls.Count + _othWalls.Count == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 4 ");
            // The point's screen position is cast into the scene, and every collider tagged Wall
            // along the ray is considered. Children named with Sprite_ or BOX are resolved to
            // their parent, whose name is compared with wall GUIDs.
            Vector3 _screenPos = UICamera.mainCamera.WorldToScreenPoint(curMovePointGObj.transform.position);
            GameObject newWall = null;
            RaycastHit[] allWallHit = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(_screenPos, UICamera.mainCamera), Mathf.Infinity);
            foreach (var childMark in allWallHit)
            {
                if (childMark.collider != null && childMark.collider.CompareTag("Wall"))
                {
                    GameObject _tempObj = null;
                    if (childMark.collider.name.Contains("Sprite_") || childMark.collider.name.Contains("BOX"))
                    {
                        _tempObj = childMark.collider.transform.parent.gameObject;
                    }
                    else
                    {
                        _tempObj = childMark.collider.gameObject;
                    }
                    // newWall is taken whenever the hit object's name differs from a wall of the
                    // moved point; the last such hit wins.
                    foreach (RoomWallDto _curWall in _curWalls)
                    {
                        if (_tempObj.name != _curWall.gUID)
                        {
                            newWall = _tempObj;
                        }
                    }
                    foreach (RoomWallDto _curWall in _othWalls)
                    {
                        if (_tempObj.name != _curWall.gUID)
                        {
                            newWall = _tempObj;
                        }
                    }
                }
            }

            // Fallback when no collider matched. _screenPos is passed with each live wall's
            // endpoints to GetVerticalIntersectionPoint, and the first wall where isV is true and
            // the result lies within 20 of _screenPos is taken.
            if (newWall == null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 5 ");
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null)
                    {
                        continue;
                    }
                    if (wall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    RoomPointDto _beginPoint = null;
                    RoomPointDto _endPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(wall, out _beginPoint, out _endPoint);
                    if (_beginPoint == null)
                    {
                        continue;
                    }
                    bool isV = false;
                    Vector2 confluenceResult = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)_beginPoint.x, (float)_beginPoint.y), new Vector2((float)_endPoint.x, (float)_endPoint.y), new Vector2(_screenPos.x, _screenPos.y), out isV);
                    if (isV && Vector2.Distance(confluenceResult, new Vector2(_screenPos.x, _screenPos.y)) < 20)
                    {
                        newWall = ShareMethods.GetWallGObj(wall);
                        break;
                    }
                }
            }

            // 防假死 bug:7460
            if ( newWall != null && !isDrawRoom)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 6 ");
                // Splitting is skipped while isDrawRoom is set. Before walls change, the last
                // drawn point is cleared both here and in DrawRoom.
                _lastPoint = null;
                DrawRoom.ClearLastPoint();
                RoomPointDto _newWallP1 = null;
                RoomPointDto _newWallP2 = null;
                // The hit wall is found by GUID, soft-deleted and its object destroyed. Its
                // endpoints are kept for the two replacement walls, and it is added to the reload
                // list so its drawing updates.
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null)
                    {
                        continue;
                    }
                    if (wall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (wall.gUID == newWall.name)
                    {
                        ShareMethods.GetWallBeginAndEndPoint(wall, out _newWallP1, out _newWallP2);
                        wall.DeleteStatus = 1;
                        MonoBehaviour.Destroy(newWall);
                        _tempWalls.Add(wall);
                        break;
                    }
                }

                // If no live wall matched newWall, _newWallP1 stays null and every iteration
                // continues, so no wall is created.
                for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
                {
                    if (ShareMethods.currentProgramData.PointList[i] == null)
                    {
                        continue;
                    }
                    if (ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
                    {
                        continue;
                    }
                    //断口
                    if (_newWallP1 == null)
                    {
                        continue;
                    }

                    if (ShareMethods.currentProgramData.PointList[i].gUID == curMovePointGObj.name)
                    {
                        bool isV = false;
                        // The moved point and its object take the result of
                        // GetVerticalIntersectionPoint on the old wall's line. Two walls then
                        // replace the old one: P1 to the point and the point to P2. An old wall
                        // from (0,0) to (200,0) therefore becomes two walls meeting at the moved
                        // point.
                        Vector2 confluenceResult = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)_newWallP1.x, (float)_newWallP1.y), new Vector2((float)_newWallP2.x, (float)_newWallP2.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isV);
                        ShareMethods.currentProgramData.PointList[i].x = confluenceResult.x;
                        ShareMethods.currentProgramData.PointList[i].y = confluenceResult.y;
                        curMovePointGObj.transform.localPosition = new Vector3(confluenceResult.x, confluenceResult.y, curMovePointGObj.transform.localPosition.z);
                        RoomWallDto _wallDt = new RoomWallDto();
                        _wallDt.gUID = Guid.NewGuid().ToString();
                        _wallDt.BeginPointGUID = _newWallP1.gUID;
                        _wallDt.EndPointGUID = ShareMethods.currentProgramData.PointList[i].gUID;
                        _wallDt.DeleteStatus = 0;
                        // Both new walls take ShareMethods.lineWidth, not the thickness of the
                        // wall they replace.
                        _wallDt.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(_wallDt);
                        _tempWalls.Add(_wallDt);
                        RoomWallDto _wallDt2 = new RoomWallDto();
                        _wallDt2.gUID = Guid.NewGuid().ToString();
                        _wallDt2.BeginPointGUID = ShareMethods.currentProgramData.PointList[i].gUID;
                        _wallDt2.EndPointGUID = _newWallP2.gUID;
                        _wallDt2.DeleteStatus = 0;
                        _wallDt2.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(_wallDt2);
                        _tempWalls.Add(_wallDt2);
                        break;
                    }
                }
            }
        }
        
        // The reload covers the neighbours' walls plus, after a split, the deleted wall and both
        // new ones.
        DrawHouseImage.current.ReloadAllWall(true, true, _tempWalls, false);

        ChangeWallCustomImageScale();
        // 智能提示框 闭合路径规划  添加
        if (DrawHouseImage.current.ClosePaths != null)
        {
            // Closing-path suggestions are repainted only when the reload left a ClosePaths list.
            CustomDrawCreateObj.instance.repaintSuggestionClosingPath(DrawHouseImage.current.ClosePaths);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd end ");
    }

    /// <summary>
    /// Rebuilds customImageDic before a wall drag. For each active custom image (State not 1) whose
    /// WallGUID appears in the wall object's name, it stores the XZ distance between the image
    /// mesh's bounds minimum and the image's stored coordinate. Add throws if the same image gUID
    /// is reached twice.
    /// </summary>
    public void MoveWallBegin(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWallBegin start ");
        customImageDic.Clear();

        foreach (var _imageDto in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (_imageDto.State == 1)
            {
                continue;
            }
            if (curMoverWallGObj.name.Contains(_imageDto.WallGUID))
            {
                //计算自定义模型到拖拽墙体的距离
                GameObject _imageGobj = CHouse3D_DragObject.current.returnWallChildObj(_imageDto.WallGUID, _imageDto.WallMeshName);
                if (_imageGobj != null)
                {
                    // mesh.bounds is in the mesh's local space; only its x and z are used as a 2D
                    // point.
                    Vector2 _tempPoint = new Vector2(_imageGobj.GetComponent<MeshFilter>().mesh.bounds.min.x, _imageGobj.GetComponent<MeshFilter>().mesh.bounds.min.z);

                    // The coordinate is split on '_' and parts 0 and 2 are used, so "1.5_0_3"
                    // gives (1.5,3). float.Parse throws on a missing or malformed part.
                    string[] _coord = _imageDto.coordinate.Split('_');
                    float xCoord = float.Parse(_coord[0]);
                    float.Parse(_coord[1]);
                    float zCoord = float.Parse(_coord[2]);
                    Vector2 _tempPoint2 = new Vector2(xCoord, zCoord);

                    float dis = Vector2.Distance(_tempPoint, _tempPoint2);
                    customImageDic.Add(_imageDto.gUID, dis);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWallBegin end ");
    }

    /// <summary>
    /// Rebuilds customImageDic before a point drag, for custom images on every wall that touches
    /// the point, using the same distance as MoveWallBegin.
    /// </summary>
    public void MovePointBegin(GameObject curMoverPointGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin start ");
        if (curMoverPointGObj == null)
        {
            return;
        }
        customImageDic.Clear();

        RoomPointDto point = ShareMethods.GetPointDataByGUID(curMoverPointGObj.name);
        List<RoomWallDto> _curWalls;
        List<RoomWallDto> _othWalls;
        ShareMethods.GetWallsByPoint(point, out _curWalls, out _othWalls);

        // When the point or either wall list is missing, it returns with the dictionary already
        // cleared.
        if (point == null || _curWalls == null || _othWalls == null)
        {
            return;
        }
        // Both wall lists are combined because an image on any wall touching the point is affected
        // by the drag.
        List<RoomWallDto> _sortWalls = new List<RoomWallDto>();
        _sortWalls.AddRange(_curWalls);
        _sortWalls.AddRange(_othWalls);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin 1 ");

        foreach (RoomWallDto wall in _sortWalls)
        {
            foreach (var _imageDto in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (_imageDto.State == 1)
                {
                    continue;
                }
                // This is a substring test, not equality, so a wall GUID containing the image's
                // WallGUID also matches.
                if (wall.gUID.Contains(_imageDto.WallGUID))
                {
                    //计算自定义模型到拖拽墙体的距离
                    GameObject _imageGobj = CHouse3D_DragObject.current.returnWallChildObj(_imageDto.WallGUID, _imageDto.WallMeshName);
                    if (_imageGobj == null)
                    {
                        continue;
                    }

                    Vector2 _tempPoint = new Vector2(_imageGobj.GetComponent<MeshFilter>().mesh.bounds.min.x, _imageGobj.GetComponent<MeshFilter>().mesh.bounds.min.z);

                    string[] _coord = _imageDto.coordinate.Split('_');
                    float xCoord = float.Parse(_coord[0]);
                    float.Parse(_coord[1]);
                    float zCoord = float.Parse(_coord[2]);
                    Vector2 _tempPoint2 = new Vector2(xCoord, zCoord);

                    float dis = Vector2.Distance(_tempPoint, _tempPoint2);
                    // Add throws if the same image gUID is reached twice, for example when its
                    // WallGUID is contained in two wall GUIDs.
                    customImageDic.Add(_imageDto.gUID, dis);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin end ");
    }

}
