/*
 * Adds pillars and wall beams that have no real product behind them to the cloud render data as
 * default models. Floor marks of type Pillar and wall marks of type WallBeam are read from the
 * drawing engine's data context. They can be limited to one room. Each mark that passes goes to
 * `addFloorMarkOrWallMarkToCloudRenderData`. That method finds the mark's 3D object by GUID and
 * records its position, rotation and scale relative to the default model size.
 */
using UnityEngine;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 渲染数据中关于结构地板信息赋值
    /// </summary>
    private void SetCloudRenderResultFloorMarkAndWallMarkData(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultFloorMarkAndWallMarkData start", false);
        // With a null `_room`, marks from every room are taken.
        foreach (RoomFloorMark _floorMark in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks())
        {
            if (_floorMark.RoomFloorMarkType == RoomFloorMarkType.Pillar)
            {
                if (_room != null && _floorMark.Room.GUID != _room.gUID) { continue; }
                RoomProductDto _hasMarkData = ShareMethods.GetProductDataByGUID(_floorMark.GUID);
                // A mark already backed by a product with a nonzero `productID` is left for the
                // product path. `int.Parse` throws if `productID` is not a whole number.
                if (_hasMarkData == null || int.Parse(_hasMarkData.productID) == 0)
                {
                    addFloorMarkOrWallMarkToCloudRenderData(_floorMark, null, cloudRender);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultFloorMarkAndWallMarkData 1", false);
        foreach (WallMark _wallMark in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks())
        {
            if (_wallMark.WallMarkType == WallMarkType.WallBeam)
            {
                // A beam belongs to the room when its wall's GUID is in the room's wall list.
                if (_room != null && !_room.WallGUIDList.Contains(_wallMark.Wall.GUID)) { continue; }
                RoomProductDto _hasMarkData = ShareMethods.GetProductDataByGUID(_wallMark.GUID);
                if (_hasMarkData == null || int.Parse(_hasMarkData.productID) == 0)
                {
                    addFloorMarkOrWallMarkToCloudRenderData(null, _wallMark, cloudRender);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultFloorMarkAndWallMarkData end", false);
    }

    /// <summary>
    /// Takes exactly one of the two marks. With both null it logs and returns, adding nothing.
    /// </summary>
    private void addFloorMarkOrWallMarkToCloudRenderData(RoomFloorMark _floorMark, WallMark _wallMark, CloudRenderResult cloudRender) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData start", false);
        string _guid = null;
        GaiaDrawingEnginee.Specification3 _spec = null;
        float _refLength;
        float _refWidth;
        float _refHigh;
        if (_floorMark != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 1", false);
            // The scene object's name is the mark GUID plus a suffix that tells floor marks from
            // wall marks.
            _guid = _floorMark.GUID + "_3DFloorMark";
            _spec = _floorMark.Specification;
            // The reference sizes are the default model's dimensions, used below to turn the spec
            // size into a scale factor.
            _refLength = AccurateDrawCreateGObj.current.floorMarkDefaultLength;
            _refWidth = AccurateDrawCreateGObj.current.floorMarkDefaultWidth;
            _refHigh = AccurateDrawCreateGObj.current.floorMarkDefaultHeight;
        }
        else if (_wallMark != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 2", false);
            _guid = _wallMark.GUID + "_3DWallMark";
            _spec = _wallMark.Specification;
            _refLength = AccurateDrawCreateGObj.current.wallMarkDefaultLength;
            _refWidth = (float)AccurateDrawCreateGObj.current.wallMarkDefaultWidth;
            _refHigh = AccurateDrawCreateGObj.current.wallMarkDefaultHeight;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 3", false);
            return;
        }
        GameObject _fMarkObj = GameObject.Find(_guid);
        GameObject _parentGObj = null;
        if (_fMarkObj != null && _fMarkObj.transform.parent != null)
        {
            _parentGObj = _fMarkObj.transform.parent.gameObject;
            // The object is detached from its parent here, so the `localPosition` read below is
            // its world position.
            _fMarkObj.transform.parent = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 4", false);
        CloudRenderProductDto _pd = new CloudRenderProductDto();
        _pd.isMiniVersion = false;
        _pd.ProductID = 0;
        _pd.isDefModel = 1;
        _pd.Length = _spec.Length;
        _pd.Width = _spec.Width;
        _pd.Height = _spec.Height;
        // A product is added only when the object exists and has at least one child. Otherwise
        // nothing reaches `cloudRender.Products`.
        if (_fMarkObj != null && _fMarkObj.transform.childCount > 0  
            && _fMarkObj.transform.GetChild(0) != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 5", false);
            _pd.Coordinate = new CloudRenderPointDto();
            _pd.Coordinate.X = _fMarkObj.transform.localPosition.x;
            _pd.Coordinate.Y = _fMarkObj.transform.localPosition.y;
            _pd.Coordinate.Z = _fMarkObj.transform.localPosition.z;
            _pd.RotateAngle = new CloudRenderRotateAngle();
            if (_floorMark != null)
            {
                _pd.defModelType = 6;
                _pd.RotateAngle.X = 0;
                // A floor mark takes its turn from its first child, and a wall mark from the
                // object itself. In both cases the angle is negated and 180 is added, so a Y of
                // 30° becomes 150°.
                _pd.RotateAngle.Y = -_fMarkObj.transform.GetChild(0).localRotation.eulerAngles.y + 180;
                _pd.RotateAngle.Z = 0;
            }
            else if (_wallMark != null) {
                _pd.defModelType = 7;
                _pd.RotateAngle.X = 0;
                _pd.RotateAngle.Y = -_fMarkObj.transform.localRotation.eulerAngles.y + 180;
                _pd.RotateAngle.Z = 0;
            }
            // The spec size is divided by the default size per axis. For example, a spec length of
            // 600 over a default length of 400 gives 1.5. Height goes to Y and width to Z, and X
            // is stored negated.
            float x = _spec.Length / _refLength ;
            float y = _spec.Height / _refHigh ;
            float z = _spec.Width / _refWidth;
            _pd.Scale = new CloudRenderScale();
            _pd.Scale.X = -x;
            _pd.Scale.Y = y;
            _pd.Scale.Z = z;
            _pd.standardModelScale = new CloudRenderScale();
            _pd.standardModelScale.X = -x;
            _pd.standardModelScale.Y = y;
            _pd.standardModelScale.Z = z;
            _pd.u3dIsStandardModel = false;
            _pd.TextureID = 0;
            cloudRender.Products.Add(_pd);

            // Puts the object back under the parent it was detached from.
            if (_parentGObj != null)
            {
                _fMarkObj.transform.parent = _parentGObj.transform;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData end", false);
    }
}
