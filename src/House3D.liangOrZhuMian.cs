/*
 * Collects beam and column data for the cloud render result. For one face of a beam or column, it
 * records the texture size and the face's width and height, chosen from the product's size string
 * by the face object's name. It also records the face's mesh vertices in world space. For a
 * column's waistlines, it records sample vertices of each waistline mesh and of its inner
 * wall-texture mesh. Alongside these go texture IDs, UV settings read with `GetTexDtoData` and
 * sizes. Waistline points are taken from `GetYaoXianOnColumnPoints`, and the inner band height
 * from `GetYaoXianOnColumnFenQuHeight`.
 */
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 渲染数据中关于梁和柱面信息赋值
    /// </summary>
    private void SetCloudRenderResultLiangOrZhuMianData(CloudRenderResult cloudRender,RoomProductDto _proData
        ,GameObject parentObj,GameObject mianGObj,CloudRenderProType proType,long textureID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData start", false);
        // With no parent or no face object, nothing is added.
        if (parentObj == null || mianGObj == null) { return; }
        CloudRenderLiangOrZhuMianDto _liangOrZhuMian = new CloudRenderLiangOrZhuMianDto();
        _liangOrZhuMian.Width = _proData.liangZhuTexProTexWidth;
        _liangOrZhuMian.Height = _proData.liangZhuTexProTexHeight;
        // `realSize` is read as width_length_high. If it does not have three fields, all three
        // stay 0. If a parse fails, that value and the ones after it stay 0, because `TryParse`
        // writes 0 on failure and `&&` stops at the first failure.
        string[] _sizes = _proData.realSize.Split('_');
        float _width = 0;
        float _length = 0;
        float _high = 0;
        if (_sizes.Length == 3) {
            if (float.TryParse(_sizes[0],out _width) && float.TryParse(_sizes[1], out _length)
                && float.TryParse(_sizes[2], out _high))
            {
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData 1", false);
        // A face's width and height depend on which pair of faces it belongs to. Beams map 01/02
        // to width×high, 03/04 to width×length and 05/06 to length×high. Columns map 03/04 to
        // length×high and 05/06 to width×length. Any other name leaves both values at their
        // defaults.
        if (proType == CloudRenderProType.Liang)
        {
            if (mianGObj.name.ToLower() == "furniture01" || mianGObj.name.ToLower() == "furniture02")
            {
                _liangOrZhuMian.mianWidth = _width;
                _liangOrZhuMian.mianHigh = _high;
            }
            else if (mianGObj.name.ToLower() == "furniture03" || mianGObj.name.ToLower() == "furniture04")
            {
                _liangOrZhuMian.mianWidth = _width;
                _liangOrZhuMian.mianHigh = _length;
            }
            else if (mianGObj.name.ToLower() == "furniture05" || mianGObj.name.ToLower() == "furniture06")
            {
                _liangOrZhuMian.mianWidth = _length;
                _liangOrZhuMian.mianHigh = _high;
            }
        }
        else if (proType == CloudRenderProType.ZhuZi) {
            if (mianGObj.name.ToLower() == "furniture01" || mianGObj.name.ToLower() == "furniture02")
            {
                _liangOrZhuMian.mianWidth = _width;
                _liangOrZhuMian.mianHigh = _high;
            }
            else if (mianGObj.name.ToLower() == "furniture03" || mianGObj.name.ToLower() == "furniture04")
            {
                _liangOrZhuMian.mianWidth = _length;
                _liangOrZhuMian.mianHigh = _high;
            }
            else if (mianGObj.name.ToLower() == "furniture05" || mianGObj.name.ToLower() == "furniture06")
            {
                _liangOrZhuMian.mianWidth = _width;
                _liangOrZhuMian.mianHigh = _length;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData 2", false);
        _liangOrZhuMian.textureID = textureID;
        // The face is detached here and attached again to `parentObj`, not necessarily to its
        // earlier parent, once its vertices are read.
        mianGObj.transform.parent = null;
        Mesh _m = mianGObj.GetComponent<MeshFilter>().mesh;
        // Vertices of the furniture04 face are stored in reverse order. Every other face keeps
        // mesh order.
        if (mianGObj.name.ToLower() == "furniture04")
        {
            for (int i = _m.vertices.Length - 1; i >= 0; i--)
            {
                Vector3 _v = _m.vertices[i];
                // `TransformPoint` turns each local vertex into a world-space point, X/Y/Z kept as
                // they are.
                Vector3 _vNew = mianGObj.transform.TransformPoint(_v);
                CloudRenderPointDto _pFloorV = new CloudRenderPointDto();
                _pFloorV.X = _vNew.x;
                _pFloorV.Y = _vNew.y;
                _pFloorV.Z = _vNew.z;
                _liangOrZhuMian.points.Add(_pFloorV);
            }
        }
        else
        {
            for (int i = 0; i < _m.vertices.Length; i++)
            {
                Vector3 _v = _m.vertices[i];
                Vector3 _vNew = mianGObj.transform.TransformPoint(_v);
                CloudRenderPointDto _pFloorV = new CloudRenderPointDto();
                _pFloorV.X = _vNew.x;
                _pFloorV.Y = _vNew.y;
                _pFloorV.Z = _vNew.z;
                _liangOrZhuMian.points.Add(_pFloorV);
            }
        }
        mianGObj.transform.parent = parentObj.transform;
        cloudRender.liangOrZhuMians.Add(_liangOrZhuMian);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData end", false);
    }
    /// <summary>
    /// 渲染数据中的关于柱子腰线信息
    /// </summary>
    private void SetCloudRenderResultYaoXianOnColumn(CloudRenderResult cloudRender, RoomProductDto _proData)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultYaoXianOnColumn start", false);
        // A product with no waistline list adds nothing. The output list is created on first use.
        if (_proData.zhuZiYaoXianList == null) { return; }
        if (cloudRender.YaoXiansOnColumn == null)
        {
            cloudRender.YaoXiansOnColumn = new List<CloudRenderYaoXianDto>();
        }
        foreach (YaoXianDto _y in _proData.zhuZiYaoXianList)
        {
            // A deleted waistline, or one with no waistline object or inner texture object under
            // `yaoXianParent`, is skipped.
            if (_y.DeleteStatus == 1) { continue; }
            GameObject _yxObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _y.GUID);
            if (_yxObj == null) { continue; }
            GameObject _yxObjInner = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _y.WallTex.GUID);
            if (_yxObjInner == null) { continue; }
            CloudRenderYaoXianDto _yxR = new CloudRenderYaoXianDto();
            _yxR.points = GetYaoXianOnColumnPoints(_yxObj);
            _yxR.SelfTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_y.YaoXianTex.ProductID);
            // The band width is divided by `exceptNum` and `furnitureScale`. Its length is fixed
            // at 0.
            _yxR.YaoXianWidth = _y.Width / ShareMethods.exceptNum/ShareMethods.furnitureScale;
            _yxR.YaoXianLength = 0;
            _yxR.InnerPoints = GetYaoXianOnColumnPoints(_yxObjInner);
            // The inner texture ID and UV data are filled only when the wall texture's `ProductID`
            // is non-empty, not the text "null", and parses to a nonzero integer. `int.Parse`
            // throws on other text.
            if (_y.WallTex.ProductID != null && _y.WallTex.ProductID != "" && _y.WallTex.ProductID.ToLower() != "null"
                && _y.WallTex.ProductID.Length > 0 && int.Parse(_y.WallTex.ProductID) != 0)
            {
                _yxR.InnerTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_y.WallTex.ProductID);
                double WallTextureLength = 0;
                double WallTextureWidth = 0;
                double WallTextureUVRotate = 0;
                double WallTextureUVX = 0;
                double WallTextureUVY = 0;
                GetTexDtoData(_y.WallTex, out WallTextureLength, out WallTextureWidth, out WallTextureUVRotate, out WallTextureUVX, out WallTextureUVY);
                _yxR.InnerWallTextureLength = WallTextureLength;
                _yxR.InnerWallTextureWidth = WallTextureWidth;
                _yxR.InnerWallTextureUVRotate = WallTextureUVRotate;
                _yxR.InnerWallTextureUVX = WallTextureUVX;
                _yxR.InnerWallTextureUVY = WallTextureUVY;
            }
            // The first two `realSize` fields are divided by 1000. For example, "600_400_2800"
            // gives an inner length of 0.6 and an inner width of 0.4. `float.Parse` throws if
            // either field is missing or not a number.
            float _width = float.Parse(_proData.realSize.Split('_')[0]);
            float _high = float.Parse(_proData.realSize.Split('_')[1]);
            _yxR.InnerLength = _width / 1000f;
            _yxR.InnerWidth = _high / 1000f;
            _yxR.InnerHeight = GetYaoXianOnColumnFenQuHeight(_yxObjInner);

            cloudRender.YaoXiansOnColumn.Add(_yxR);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultYaoXianOnColumn end", false);
    }

    /// <summary>
    /// Returns vertices 0, 4, 8 and so on, so a 16-vertex mesh yields 4 points. The points are in
    /// the mesh's local space, not transformed.
    /// </summary>
    private List<CloudRenderPointDto> GetYaoXianOnColumnPoints(GameObject gObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnPoints start", false);
        List<CloudRenderPointDto> _points = new List<CloudRenderPointDto>();
        for (int i = 0; i < gObj.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
        {
            if (i % 4 == 0)
            {
                CloudRenderPointDto _v = new CloudRenderPointDto();
                Vector3 _vOld = gObj.GetComponent<MeshFilter>().mesh.vertices[i];
                _v.X = _vOld.x;
                _v.Y = _vOld.y;
                _v.Z = _vOld.z;
                _points.Add(_v);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnPoints end", false);
        return _points;
    }
    /// <summary>
    /// Returns the distance between the mesh's first two vertices, so the mesh needs at least two
    /// vertices.
    /// </summary>
    private double GetYaoXianOnColumnFenQuHeight(GameObject gObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnFenQuHeight start", false);
        Vector3 _v0 = gObj.GetComponent<MeshFilter>().mesh.vertices[0];
        Vector3 _v1 = gObj.GetComponent<MeshFilter>().mesh.vertices[1];
        double _haight = (double)Vector3.Distance(_v0, _v1);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnFenQuHeight end", false);
        return _haight;
    }
}
