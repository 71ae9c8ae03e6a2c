/*
 * Builds the flat outline of a wall's baseboard line for the render data as X/Z points along one
 * edge of the wall mesh. The outline starts at `wmi.points[3]` and ends at `wmi.points[2]`.
 * Between them it puts a left and a right edge point for each door, window or hole that sits low
 * enough to cut the line. Openings come from `GetDoorWinListByWall`, and the mesh side is chosen
 * by `isMeshA`. Inserted points keep the order of that list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Drawing.Imaging;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;
using Ionic.Zip;

public partial class CHouse3D : MonoBehaviour
{
    private System.Collections.Generic.List<CloudRenderPointDto> GetWallTiJiaoXianPoint(RoomWallDto wallDto ,WallMeshInfo wmi,bool isMeshA,float jiaoXianHeight)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint start", false);
        System.Collections.Generic.List<CloudRenderPointDto> _points = new System.Collections.Generic.List<CloudRenderPointDto>();
        CloudRenderPointDto _p = new CloudRenderPointDto();
        // The render point's Y takes the mesh point's z, so the outline lies in the floor plane.
        _p.X = wmi.points[3].x;
        _p.Y = wmi.points[3].z;
        _points.Add(_p);
        // Without any door, window or hole the result is just the two end points.
        if(wallDto.WallDoorList != null && wallDto.WallDoorList.Count>0
            || wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0
            || wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint 1", false);

            List<MyDoorWinInWall> _allList = null;
            if (isMeshA)
            {
                GetDoorWinListByWall(wallDto, out _allList, true);
            }
            else {
                GetDoorWinListByWall(wallDto, out _allList, false);
            }
            // Walks backwards so that `Remove` inside the loop does not skip the next element.
            for (int _i = _allList.Count - 1; _i >= 0; _i--)
            {
                MyDoorWinInWall _d = _allList[_i];
                float _marginFloor = 0f;
                if (_d._myDoor != null)
                {
                    _marginFloor = (float)_d._myDoor.marginFloor / ShareMethods.exceptNum;
                }
                else if (_d._myWin != null)
                {
                    _marginFloor = (float)_d._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (_d._myHole != null)
                {
                    _marginFloor = (float)_d._myHole.marginFloor / ShareMethods.exceptNum;
                }
                // `jiaoXianHeight` is divided by `exceptNum` here, so it is given in the same raw
                // units as `marginFloor`. An opening whose bottom is above that height leaves the
                // baseboard whole and is dropped.
                if (_marginFloor > jiaoXianHeight /ShareMethods.exceptNum) {
                    _allList.Remove(_d);
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint 2", false);

            // Only entries 0 and 1 of this list, the two wall ends, are read. Every margin is
            // measured from the `points[3]` end toward `points[2]`.
            List<Vector3> _dPointsT = new List<Vector3>();
            _dPointsT.Add(wmi.points[3]);
            _dPointsT.Add(wmi.points[2]);
            for (int i = 0; i < _allList.Count; i++)
            {
                MyDoorWinInWall _d = _allList[i];
                float _width = 0f;
                if (_d._myDoor != null)
                {
                    // The first `_`-separated field of `realSize` is the opening's width, scaled
                    // down by `furnitureScale` and `exceptNum`.
                    string[] _sizes = _d._myDoor.realSize.Split('_');
                    _width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_sizes[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (_d._myWin != null)
                {
                    string[] _sizes = _d._myWin.realSize.Split('_');
                    _width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_sizes[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (_d._myHole != null)
                {
                    string[] _sizes = _d._myHole.realSize.Split('_');
                    _width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_sizes[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                // `marginLeft` locates the opening's centre, so the edges are half a width either
                // side. For example, a centre at 2.0 and a width of 0.8 put the edges at 1.6 and
                // 2.4 along the wall.
                float _leftMargin = (float)_d.marginLeft / ShareMethods.exceptNum - _width / 2;
                float _rightMargin = (float)_d.marginLeft / ShareMethods.exceptNum + _width / 2;
                Vector3 _pointLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_dPointsT[0], _dPointsT[1], _leftMargin);
                _dPointsT.Add(_pointLeft);
                CloudRenderPointDto _pLeft = new CloudRenderPointDto();
                _pLeft.X = _pointLeft.x;
                _pLeft.Y = _pointLeft.z;
                _points.Add(_pLeft);
                Vector3 _pointRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_dPointsT[0], _dPointsT[1], _rightMargin);
                _dPointsT.Add(_pointRight);
                CloudRenderPointDto _pRight = new CloudRenderPointDto();
                _pRight.X = _pointRight.x;
                _pRight.Y = _pointRight.z;
                _points.Add(_pRight);
            }
        }
        CloudRenderPointDto _pFourth = new CloudRenderPointDto();
        _pFourth.X = wmi.points[2].x;
        _pFourth.Y = wmi.points[2].z;
        _points.Add(_pFourth);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint end", false);
        return _points;
    }
}
