/*
 * Builds meshes for arc-shaped walls and floor pieces. It samples arc curves into point lists,
 * turns those points into 2D and 3D wall strips and fan-triangulated floor patches, and computes
 * tiled UVs. Floor patches are built on temporary GameObjects only so their vertices and triangles
 * can be cached in floorVer2D/floorTriangles2D or floorVer3D/floorTriangles3D. The Refresh methods
 * later append those caches to an existing floor mesh and rebuild its UVs, so each Create call
 * must come before its matching Refresh. Other scripts reach the one instance through the static
 * drawCastingBase field, and arc-wall sizes can be sent as JSON to CSencesController.
 */
using GaiaDrawingEnginee;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
//绘制两点是弧线基础类
public class DrawCastingBase : MonoBehaviour
{
    /// <summary>
    /// Shared access point for this component; it stays null until Awake has run on the instance in
    /// the scene.
    /// </summary>
    public static DrawCastingBase drawCastingBase;

    /// <summary>
    /// Overwritten with a new Bezier on every GetCastingPointList call, so it only ever holds the
    /// most recent curve.
    /// </summary>
    private Bezier CastingBase;
    /// <summary>
    /// Number of curve segments per arc; GetCastingPointList samples density + 1 points, so the
    /// default 100 gives 101 points.
    /// </summary>
    public int m_density = 100;                   //密度


    /// <summary>
    /// Triangle indices of the last 2D floor patch, refilled by CreateArcFloorMesh2D and read by
    /// ArcAndFloorRefresh2DMesh.
    /// </summary>
    [SerializeField]
    private List<int> floorTriangles2D = null;
    /// <summary>
    /// Triangle indices of the last 3D floor patch, refilled by CreateArcFloorMesh3D and merged by
    /// ArcAndFloorRefresh3DMesh.
    /// </summary>
    private List<int> floorTriangles3D = null;

    /// <summary>
    /// Vertices of the last 3D floor patch, already scaled down by ShareMethods.exceptNum and
    /// flattened to y = 0.
    /// </summary>
    private List<Vector3> floorVer3D = null;
    /// <summary>
    /// Vertices of the last 2D floor patch in the 2D drawing plane (x, y).
    /// </summary>
    private List<Vector3> floorVer2D = null;

    /// <summary>
    /// 存储地板元素
    /// </summary>
    List<Vector3> meshResultList;
    //int2D墙体宽度
    private int _2DWallWidth = 8;


    private void Awake()
    {
        // Lists are created and the static instance is registered here, so nothing may call the
        // Create or Refresh methods before this Awake.
        Init();
    }
    private void Init()
    {
        floorVer3D = new List<Vector3>();
        floorTriangles3D = new List<int>();
        floorVer2D = new List<Vector3>();
        floorTriangles2D = new List<int>();
        meshResultList = new List<Vector3>();
        // Later instances overwrite this reference, so the last component to wake is the one other
        // scripts use.
        drawCastingBase = this;
    }

    /// <summary>
    /// 3D视图下 地板铺贴 包含空开部分
    /// </summary>
    /// <param name="wall"></param>
    public void CreateArcFloorMesh3D(GaiaDrawingEnginee.GaiaWall _wall, float _depth, List<Vector3> _originalPoints)
    {
        if (_wall == null)
        {
            return;
        }
        // Copy so the caller's point list is never changed; DrawFloorMeshWith3D adds a point to
        // the list it receives.
        List<Vector3> newPointList = new List<Vector3>(_originalPoints);


        Vector3 sp = _wall.StartingPoint.ToVector3();
        Vector3 ep = _wall.EndingPoint.ToVector3();

        //绘制区域
        GameObject g = new GameObject();
        Vector3 depth = g.transform.InverseTransformPoint(_wall.EndingPoint.ToVector3());
        float endDistance = (Vector3.Distance(sp, ep) / 2);

        if (newPointList.Count < 0)
        {
            return;
        }
        // The fresh GameObject has no MeshFilter yet; DrawFloorMeshWith3D adds the MeshFilter and
        // MeshRenderer it reads back below.
        g = DrawFloorMeshWith3D(g, newPointList);
        MeshFilter floorMeshFil = g.GetComponent<MeshFilter>();

        if (floorVer3D != null)
        {
            floorVer3D.Clear();
        }
        if (floorTriangles3D != null)
        {
            floorTriangles3D.Clear();
        }
        // ToList makes new lists, so the cache holds its own copies of the mesh data and survives
        // the Destroy below.
        floorVer3D = floorMeshFil.mesh.vertices.ToList();
        floorTriangles3D = floorMeshFil.mesh.triangles.ToList();


        // The GameObject only existed to produce the cached data; Destroy runs at the end of the
        // frame, after the arrays have been copied.
        Destroy(g);
    }

    /// <summary>
    /// 创建3D地板
    /// </summary>
    /// <param name="_g"></param>
    /// <param name="meshPointList"></param>
    /// <returns></returns>
    public GameObject DrawFloorMeshWith3D(GameObject _ArdWall3D, List<Vector3> _originalPoints)
    {
        // Works on a copy, so the midpoint added below never reaches the caller's list.
        List<Vector3> newPointList = new List<Vector3>(_originalPoints);
        // The object must not already carry a MeshFilter, since this adds one rather than reusing
        // it.
        Mesh functionalzoneMesh = _ArdWall3D.AddComponent<MeshFilter>().mesh;

        int sourceNum = newPointList.Count;

        // Adds the midpoint of the first and last points, which lies on the chord closing the arc.
        // Every triangle below meets there, so the fan fills the area between the arc polyline and
        // its chord. At least one point is needed, because index 0 on an empty list throws.
        newPointList.Add(new Vector3(
            (newPointList[0].x + newPointList[sourceNum - 1].x) * 0.5f,
            (newPointList[0].y + newPointList[sourceNum - 1].y) * 0.5f,
           (newPointList[0].z + newPointList[sourceNum - 1].z) * 0.5f));


        MeshRenderer functionalZoneMesRender = _ArdWall3D.AddComponent<MeshRenderer>();


        for (int i = 0; i < newPointList.Count; i++)
        {
            // Maps drawing coordinates to world space: source y becomes z, height is set to 0, and
            // both are divided by exceptNum. With exceptNum 100, the point (250, 400, 0) becomes
            // (2.5, 0, 4).
            newPointList[i] = new Vector3(newPointList[i].x / ShareMethods.exceptNum, 0, newPointList[i].y / ShareMethods.exceptNum);

        }
        functionalzoneMesh.vertices = newPointList.ToArray();
        Vector2 v2 = new Vector2();
        List<Vector2> aaa = new List<Vector2>();
        // Planar UVs taken straight from world x and z; ArcAndFloorRefresh3DMesh later replaces
        // them with tiled values.
        foreach (Vector3 vindex in newPointList)
        {
            v2 = new Vector2(vindex.x, vindex.z);
            aaa.Add(v2);
        }
        Vector2[] ita = aaa.ToArray();
        functionalzoneMesh.uv = ita;
        List<int> trianglesList = new List<int>();
        // Fan triangles (i, i+1, centre). With 4 source points plus the midpoint (index 4), this
        // makes (0,1,4), (1,2,4), (2,3,4). Fewer than 2 source points yield no triangles.
        for (int i = 0; i < newPointList.Count - 2; i++)
        {
            trianglesList.Add(i);
            trianglesList.Add(i + 1);
            trianglesList.Add(newPointList.Count - 1);
        }
        functionalzoneMesh.triangles = trianglesList.ToArray();
        functionalzoneMesh.RecalculateNormals();
        functionalzoneMesh.RecalculateBounds();
        return _ArdWall3D;
    }

    /// <summary>
    /// 获取2D弧墙地板坐标
    /// </summary>
    public void CreateArcFloorMesh2D(GaiaDrawingEnginee.GaiaWall wall, GameObject floor, List<Vector3> _originalPoints)
    {
        // Copy keeps the caller's list intact, since DrawFloorMeshWith2D appends the midpoint to
        // the list it gets.
        List<Vector3> newPointList = new List<Vector3>(_originalPoints);
        // The temporary patch is a floorPrefab child under the room's floors parent, so it has the
        // MeshFilter that DrawFloorMeshWith2D reads.
        GameObject ardWall2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
        // With an empty list nothing is drawn, and the cache below is filled from whatever mesh
        // the prefab already carries.
        if (newPointList.Count > 0)
        {
            ardWall2D = DrawFloorMeshWith2D(ardWall2D, newPointList);
        }

        MeshFilter floorMeshFil = ardWall2D.GetComponent<MeshFilter>();
        // These copies are what ArcAndFloorRefresh2DMesh appends to the real floor mesh.
        floorVer2D = floorMeshFil.mesh.vertices.ToList();
        floorTriangles2D = floorMeshFil.mesh.triangles.ToList();
        // Only the cached arrays are needed; the helper object is removed at the end of the frame.
        Destroy(ardWall2D);
    }

    /// <summary>
    /// 2D地板面绘制
    /// </summary>   
    public GameObject DrawFloorMeshWith2D(GameObject _ArdWall2D, List<Vector3> _meshPointList)
    {
        // Both caches are emptied first; CreateArcFloorMesh2D refills them from the finished mesh.
        if (floorVer2D != null)
        {
            floorVer2D.Clear();
        }
        if (floorTriangles2D != null)
        {
            floorTriangles2D.Clear();
        }
        int sourceNum = _meshPointList.Count;
        // Same chord-midpoint trick as the 3D version. The passed list itself grows by one, and
        // the list must not be empty.
        _meshPointList.Add(new Vector3(
            (_meshPointList[0].x + _meshPointList[sourceNum - 1].x) * 0.5f,
            (_meshPointList[0].y + _meshPointList[sourceNum - 1].y) * 0.5f,
           (_meshPointList[0].z + _meshPointList[sourceNum - 1].z) * 0.5f));
        Mesh arcFunZoneMesh = _ArdWall2D.GetComponent<MeshFilter>().mesh;
        arcFunZoneMesh.Clear();

        // Runs after the mesh is cleared but before the new vertices are assigned.
        ChangeFloorMaterial.changeFloorMaterial(_ArdWall2D, true);//修正uv
        arcFunZoneMesh.vertices = _meshPointList.ToArray();
        Vector2 v2 = new Vector2();
        List<Vector2> aaa = new List<Vector2>();
        foreach (Vector3 vindex in _meshPointList)
        {
            v2 = new Vector2(vindex.x, vindex.y);
            aaa.Add(v2);
        }
        Vector2[] ita = aaa.ToArray();
        arcFunZoneMesh.uv = ita;
        List<int> trianglesList = new List<int>();
        // The appended midpoint is the last vertex and the shared corner of every triangle.
        int endID = _meshPointList.Count - 1;
        // Winding is (centre, i, i+1), the reverse corner order of the 3D fan, because this mesh
        // lies in the x-y plane instead of x-z.
        for (int i = 0; i < _meshPointList.Count - 2; i++)
        {
            trianglesList.Add(endID);
            trianglesList.Add(i);
            trianglesList.Add(i + 1);
        }
        arcFunZoneMesh.triangles = trianglesList.ToArray();
        arcFunZoneMesh.RecalculateNormals();
        arcFunZoneMesh.RecalculateBounds();

        return _ArdWall2D;
    }


    /// <summary>
    /// 绘制墙
    /// </summary>
    /// <param name="_outLinePointList"></param>
    /// <param name="meshPointList"></param>
    /// <returns></returns>
    public GameObject DrawWallMeshWith2D(GaiaWall _wall, GameObject _ArdWall2D, List<Vector3> _meshPointList)
    {
        // Any UITexture image on the object is cleared so only the mesh material set below is
        // drawn.
        if (null != _ArdWall2D.GetComponent<UITexture>())
        {
            _ArdWall2D.GetComponent<UITexture>().mainTexture = null;
        }
        // Reuses an existing MeshFilter and MeshRenderer where present, so the same object can be
        // redrawn repeatedly.
        MeshFilter arcWallMeshFiter = _ArdWall2D.GetComponent<MeshFilter>();
        if (arcWallMeshFiter == null)
        {
            arcWallMeshFiter = _ArdWall2D.AddComponent<MeshFilter>();
        }
        Mesh functionalzoneMesh = arcWallMeshFiter.mesh;
        functionalzoneMesh.Clear();

        MeshRenderer arcWallMeshRend = _ArdWall2D.GetComponent<MeshRenderer>();
        if (arcWallMeshRend == null)
        {
            arcWallMeshRend = _ArdWall2D.AddComponent<MeshRenderer>();
        }
        // The shared material is assigned, so every 2D arc wall uses the one ArcWall2DMat asset.
        arcWallMeshRend.sharedMaterial = AccurateDrawCreateGObj.current.ArcWall2DMat;
        functionalzoneMesh.vertices = _meshPointList.ToArray();
        Vector2 v2 = new Vector2();
        List<Vector2> aaa = new List<Vector2>();
        foreach (Vector3 vindex in _meshPointList)
        {
            v2 = new Vector2(vindex.x, vindex.y);
            aaa.Add(v2);
        }
        Vector2[] ita = aaa.ToArray();
        functionalzoneMesh.uv = ita;
        List<int> trianglesList = new List<int>();

        // Points must come in interleaved pairs (outer, inner), as GetRadWallWithPointList2D
        // builds them. Pair k sits at indices 2k and 2k+1, and each step joins pair k to pair k+1
        // with two triangles.
        int BundleCount = 0;
        // The two branches differ only in winding. When arcOrientation is 1 the outer curve is
        // offset to the other side, so the corner order is reversed to keep the quads facing the
        // same way.
        if (1 == _wall.arcOrientation)
        {
            // 202 points (101 pairs) give 100 quads, or 200 triangles; an odd final point is
            // ignored.
            for (int i = 0; i < _meshPointList.Count / 2 - 1; i++)
            {
                trianglesList.Add(BundleCount);
                trianglesList.Add(BundleCount + 1);
                trianglesList.Add(BundleCount + 3);
                trianglesList.Add(BundleCount);
                trianglesList.Add(BundleCount + 3);
                trianglesList.Add(BundleCount + 2);
                BundleCount = BundleCount + 2;
            }
        }
        else
        {
            for (int i = 0; i < _meshPointList.Count / 2 - 1; i++)
            {
                trianglesList.Add(BundleCount);
                trianglesList.Add(BundleCount + 3);
                trianglesList.Add(BundleCount + 1);
                trianglesList.Add(BundleCount);
                trianglesList.Add(BundleCount + 2);
                trianglesList.Add(BundleCount + 3);
                BundleCount = BundleCount + 2;
            }
        }
        functionalzoneMesh.triangles = trianglesList.ToArray();
        functionalzoneMesh.RecalculateNormals();
        functionalzoneMesh.RecalculateBounds();
        // A collider is added only when missing; an existing one is left as it is.
        if (_ArdWall2D.GetComponent<MeshCollider>() == null)
        {
            _ArdWall2D.AddComponent<MeshCollider>();
        }
        return _ArdWall2D;
    }


    /// <summary>
    /// 3D视图墙体AB包加载
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="_wall3D"></param>
    /// <param name="_meshPointList"></param>
    /// <returns></returns>
    public GameObject DrawCastingMeshWithAB(GaiaDrawingEnginee.GaiaWall _wall, GameObject _ArdWall3D, List<Vector3> _meshPointList)
    {
        // Any null argument returns null without touching the scene.
        if (_wall == null)
        {
            return null;
        }
        if (_ArdWall3D == null)
        {
            return null;
        }
        if (_meshPointList == null)
        {
            return null;
        }


        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_wall.Room.GUID);


        List<Vector3> vexArr = new List<Vector3>();
        // Each arc point becomes two vertices, top then floor, so vertex 2k is at room height and
        // 2k+1 is on the ground. Drawing (x, y) maps to world (x / exceptNum, height, y /
        // exceptNum).
        foreach (Vector3 item in _meshPointList)
        {
            Vector3 wallstartpos = _wall.StartingPoint.ToVector3() / ShareMethods.exceptNum;
            Vector3 floorPoint = new Vector3(item.x / ShareMethods.exceptNum, 0, item.y / ShareMethods.exceptNum);
            // Height comes from the wall's room data, so every top vertex shares one height.
            Vector3 topPoint = new Vector3(item.x / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(roomDto), item.y / ShareMethods.exceptNum);
            vexArr.Add(topPoint);
            vexArr.Add(floorPoint);
        }

        // The mesh goes on the child named WallMesh_A, not on the passed root.
        _ArdWall3D = ShareMethods.GetSubGameObjectBySubName(_ArdWall3D, "WallMesh_A");
        // The old collider is removed and a new one is added after the mesh is replaced, so the
        // collider is built from the new mesh.
        if (_ArdWall3D.GetComponent<MeshCollider>() != null)
        {
            MonoBehaviour.Destroy(_ArdWall3D.GetComponent<MeshCollider>());
        }

        List<Vector2> yV2 = new List<Vector2>();
        // Two UVs per point of _wall.unityArcPoints: u steps by 0.05 and v is 1 on top and 0 on
        // the floor, so 101 points reach u = 5. The counts only line up when unityArcPoints has as
        // many entries as _meshPointList.
        for (int i = 0; i < _wall.unityArcPoints.Count; i++)
        {
            yV2.Add(new Vector2(i * 0.05f, 0));
            yV2.Add(new Vector2(i * 0.05f, 1));
        }
        List<int> trianglesList = new List<int>();

        int vertexStep = 2;
        int BundleCount = 0;
        // Quads are built between neighbouring top/floor pairs, with the same winding as the non-1
        // branch of DrawWallMeshWith2D.
        for (int i = 0; i < vexArr.Count / 2 - 1; i++)
        {
            trianglesList.Add(BundleCount);
            trianglesList.Add(BundleCount + 3);
            trianglesList.Add(BundleCount + 1);
            trianglesList.Add(BundleCount);
            trianglesList.Add(BundleCount + 2);
            trianglesList.Add(BundleCount + 3);

            BundleCount = BundleCount + vertexStep;
        }
        // ShareMethods.DrawMesh makes the new mesh from these arrays and puts it in place of the
        // filter's current mesh.
        _ArdWall3D.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(vexArr.ToArray(), yV2.ToArray(), trianglesList.ToArray());
        _ArdWall3D.AddComponent<MeshCollider>();
        return _ArdWall3D;
    }
    /// <summary>
    /// 获取2Ddao弧墙坐标
    /// </summary>
    /// <param name="_startPos">起点（这里的参数不用操作，里面已经是按规定规则走的了。直接传墙的端点起始与结束位置）</param>
    /// <param name="_endPos">终点（这里的参数不用操作，里面已经是按规定规则走的了。直接传墙的端点起始与结束位置）</param>
    /// <param name="_depthPos">三角形的第三个点 深度点 墙厚度为（0,150，0）边框厚度-+2的偏移 效果和原来一样</param>
    /// <returns> 返回中间墙的坐标</returns>
    public void GetRadWallWithPointList(Vector3 _startPos, Vector3 _endPos, Vector3 _depthPos, out List<Vector3> _arcWallPoists)
    {
        // Thin wrapper that samples with the component-wide m_density.
        _arcWallPoists = GetCastingPointList(_startPos, _endPos, _depthPos, m_density);
        return;
    }
    /// <summary>
    /// 创建2DDao墙弧形点
    /// </summary>
    /// <param name="_startPos">起点（这里的参数不用操作，里面已经是按规定规则走的了。直接传墙的端点起始与结束位置）</param>
    /// <param name="_endPos">终点（这里的参数不用操作，里面已经是按规定规则走的了。直接传墙的端点起始与结束位置）</param>
    /// <param name="_depthPos">三角形的第三个点 深度点 墙厚度为（0,150，0）边框厚度-+2的偏移 效果和原来一样</param>
    /// <returns> 返回中间墙的坐标</returns>
    public List<Vector3> GetCastingPointList(Vector3 _startPos, Vector3 _endPos, Vector3 _depthPos, int _density)
    {
        List<Vector3> pointsList = new List<Vector3>();
        // The depth point is passed as both middle arguments, so the curve is pulled toward it
        // from both ends.
        CastingBase = new Bezier(_startPos, _depthPos, _depthPos, _endPos);
        // The loop is inclusive, so the first and last samples are at times 0 and 1 exactly. A
        // density of 100 gives times 0, 0.01 ... 1. A density of 0 passes 0f/0, which is NaN.
        for (int i = 0; i <= _density; i++)
        {
            Vector3 newPoints = CastingBase.GetPointAtTime((i * 1.0f) / _density);
            pointsList.Add(newPoints);
        }
        return pointsList;
    }
    /// <summary>
    /// 创建2D弧墙点
    /// </summary>
    public List<Vector3> GetRadWallWithPointList2D(float _dia, float _depth, out List<Vector3> arcPoints, int _arcOrientation)
    {
        //计算弧墙的点
        Vector3 startPoint = new Vector3(0, 0, 0);
        // The arc is built in a local frame: the chord runs along x from 0 to _dia, and the depth
        // point sits above the origin at height _depth.
        Vector3 endPoint = new Vector3(_dia, 0, 0);
        Vector3 depThPoint = new Vector3(0, _depth, 0);
        List<Vector3> outLinePointList = new List<Vector3>();
        // The inner curve; this list is also the return value.
        List<Vector3> _arcWallPoists = GetCastingPointList(startPoint, endPoint, depThPoint, m_density);

        List<Vector3> tempArcWallPoints = null;
        // The outer curve extends each end by _2DWallWidth (8) and moves the depth point 8 down
        // when arcOrientation is 1, or 8 up otherwise. With _dia 300, _depth 150 and orientation
        // 1, the outer curve runs from -8 to 308 with its depth point at (0, 142).
        if (_arcOrientation == 1)
        {
            tempArcWallPoints = GetCastingPointList(new Vector3(startPoint.x - _2DWallWidth, startPoint.y, startPoint.z), new Vector3(endPoint.x + _2DWallWidth, endPoint.y, endPoint.z),
           new Vector3(depThPoint.x, depThPoint.y - _2DWallWidth, depThPoint.z), m_density);
        }
        else
        {
            tempArcWallPoints = GetCastingPointList(new Vector3(startPoint.x - _2DWallWidth, startPoint.y, startPoint.z), new Vector3(endPoint.x + _2DWallWidth, endPoint.y, endPoint.z),
           new Vector3(depThPoint.x, depThPoint.y + _2DWallWidth, depThPoint.z), m_density);
        }
        // Both curves use m_density, so they have the same count. Points are interleaved outer,
        // inner for DrawWallMeshWith2D.
        for (int i = 0; i < tempArcWallPoints.Count; i++)
        {
            outLinePointList.Add(tempArcWallPoints[i]);
            outLinePointList.Add(_arcWallPoists[i]);
        }
        arcPoints = outLinePointList;
        // The caller receives the inner curve as the return value and the interleaved outline
        // through arcPoints.
        return _arcWallPoists;
    }
    /// <summary>
    /// 梯形 闲鱼弧墙
    /// </summary>
    /// <param name="_dia"></param>
    /// <param name="_depth"></param>
    /// <param name="arcPoints"></param>
    /// <param name="_arcOrientation"></param>
    /// <returns></returns>
    public List<Vector3> GetTiJiaoXianDingXianWallWithPointList2D(float _dia, float _depth, out List<Vector3> arcPoints, int _arcOrientation)
    {
        //计算弧墙的点
        Vector3 startPoint = new Vector3(1, 0, 0);
        // Same as GetRadWallWithPointList2D, but the inner curve is inset by 1 at both ends and at
        // depth. For _dia 300 it runs from 1 to 299, and the outer curve from -7 to 307.
        Vector3 endPoint = new Vector3(_dia - 1, 0, 0);
        Vector3 depThPoint = new Vector3(0, _depth - 1, 0);
        List<Vector3> outLinePointList = new List<Vector3>();
        List<Vector3> _arcWallPoists = GetCastingPointList(startPoint, endPoint, depThPoint, m_density);

        List<Vector3> tempArcWallPoints = null;
        if (_arcOrientation == 1)
        {
            tempArcWallPoints = GetCastingPointList(new Vector3(startPoint.x - _2DWallWidth, startPoint.y, startPoint.z), new Vector3(endPoint.x + _2DWallWidth, endPoint.y, endPoint.z),
           new Vector3(depThPoint.x, depThPoint.y - _2DWallWidth, depThPoint.z), m_density);
        }
        else
        {
            tempArcWallPoints = GetCastingPointList(new Vector3(startPoint.x - _2DWallWidth, startPoint.y, startPoint.z), new Vector3(endPoint.x + _2DWallWidth, endPoint.y, endPoint.z),
           new Vector3(depThPoint.x, depThPoint.y + _2DWallWidth, depThPoint.z), m_density);
        }
        // Interleaved outer, inner, in the same layout DrawWallMeshWith2D expects.
        for (int i = 0; i < tempArcWallPoints.Count; i++)
        {
            outLinePointList.Add(tempArcWallPoints[i]);
            outLinePointList.Add(_arcWallPoists[i]);
        }
        arcPoints = outLinePointList;
        return _arcWallPoists;
    }

    /// <summary>
    /// 根据三个点 求出其中一个点的角度
    /// </summary>
    public float GetThreePointAngel(Vector2 _angleOP, Vector2 _angleBP, Vector2 _angleEP)
    {
        //求出OB OE 向量 ，用夹角公式：（OB.OE）/概率OP 乘概率OP  概率OP  和反cos 得出角度
        //获得 概率OP
        return Vector2.Angle(_angleOP - _angleBP, _angleOP - _angleEP);
    }

    /// <summary>
    /// Arc3D地板 3D刷新UV
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void ArcAndFloorRefresh3DMesh(GameObject _meshGObj, float _width, float _height, bool _isOld)
    {
        // Scale × tiling = 1000 converts the world-space extent into the same units as _width and
        // _height.
        float Scale = 100;
        float tiling = 10;
        // The TexSize update is written only for objects tagged Floor or boDaXianFenQu, and only
        // when _isOld is false. Width 60.7 and height 30 are stored as "60_30".
        if (_meshGObj.CompareTag("Floor"))
        {
            RoomDto room3DVertices = ShareMethods.GetRoomDtoDataByGUID(_meshGObj.name);
            if (!_isOld)
            {
                room3DVertices.FloorTex.TexSize = ((int)_width).ToString() + "_" + ((int)_height).ToString();
            }
        }
        else if (_meshGObj.CompareTag("boDaXianFenQu"))
        {            
            FurnitureInfo3D furIn3DVer = _meshGObj.GetComponent<FurnitureInfo3D>();
            if (!_isOld)
            {
                furIn3DVer.boDaXianDto.FloorTex.TexSize = ((int)_width).ToString() + "_" + ((int)_height).ToString();
            }
        }
        MeshFilter finalObjMeshFil = _meshGObj.GetComponent<MeshFilter>();
        List<Vector3> currentArdVertices = finalObjMeshFil.mesh.vertices.ToList();
        // Existing vertices keep their indices; the cached patch vertices are appended after them,
        // so the cached triangle indices are shifted by this count below.
        int beforeIndex = currentArdVertices.Count;
        if (floorVer3D.Count > 0)
        {
            foreach (Vector3 vi in floorVer3D)
            {
                currentArdVertices.Add(vi);
            }
        }
        // Requires CreateArcFloorMesh3D to have filled floorVer3D first; otherwise only the
        // existing vertices are re-mapped.
        Vector3[] ardVertices = currentArdVertices.ToArray();
        Vector2[] uvs = new Vector2[ardVertices.Length];

        //floorMesh.mesh.vertices中y取z  的形式可能贴图会顺时针旋转90度，在这把坐标系转到x，y平面上
        //得出每个顶点xy最大值

        if (ardVertices.Length == 0 || uvs.Length == 0)
        {
            // An empty merged mesh is left unchanged.
            return;
        }

        //坐标系x,y最大值
        float x_min = ardVertices[0].x;
        // The world z axis serves as the UV v axis, since the floor lies in x-z.
        float y_min = ardVertices[0].z;
        float x_max = ardVertices[0].x;
        float y_max = ardVertices[0].z;
        for (int i = 0; i < ardVertices.Length; i++)
        {
            if (ardVertices[i].x < x_min)
            {
                x_min = ardVertices[i].x;
            }
            if (ardVertices[i].z < y_min)
            {
                y_min = ardVertices[i].z;
            }
            if (ardVertices[i].x > x_max)
            {
                x_max = ardVertices[i].x;
            }
            if (ardVertices[i].z > y_max)
            {
                y_max = ardVertices[i].z;
            }
        }

        //获取模型在x和z轴上对应的坐标长
        float dif_x = (x_max - x_min) * Scale * tiling;
        // Example: an extent of 3 world units gives 3 × 1000 = 3000.
        float dif_y = (y_max - y_min) * Scale * tiling;

        //需要铺贴次数：x轴方向上的长除以规定的铺贴大小
        int disp_num_x = (int)_width;
        int disp_num_y = (int)_height;
        //计算铺贴值
        float per_value_x = dif_x / (disp_num_x);
        // Repeat counts per axis. A 3000 extent with a _width of 600 gives 5, so the texture
        // repeats five times across.
        float per_value_y = dif_y / (disp_num_y);


        //把所有坐标系都平移到和y轴相交
        for (int j = 0; j < ardVertices.Length; j++)
        {
            // The UVs start as the vertex x-z positions, shifted below so the minimum corner sits
            // at (0, 0).
            uvs[j] = new Vector2(ardVertices[j].x, ardVertices[j].z);
        }
        x_min = uvs[0].x;
        float newY_min = uvs[0].y;
        x_max = uvs[0].x;
        float newY_max = uvs[0].y;

        for (int j = 0; j < uvs.Length; j++)
        {
            if (uvs[j].x < x_min)
            {
                x_min = uvs[j].x;
            }
            if (uvs[j].y < newY_min)
            {
                newY_min = uvs[j].y;
            }
        }
        //平移到和y轴相交
        for (int j = 0; j < uvs.Length; j++)
        {
            // After shifting, every UV coordinate is between 0 and that axis's extent.
            uvs[j] = new Vector2(uvs[j].x - x_min, uvs[j].y - newY_min);
        }
        //重新获取坐标系x,y值
        x_max = uvs[0].x;
        newY_max = uvs[0].y;
        for (int j = 0; j < uvs.Length; j++)
        {
            if (uvs[j].x > x_max)
            {
                x_max = uvs[j].x;
            }
            if (uvs[j].y > newY_max)
            {
                newY_max = uvs[j].y;
            }
        }
        //按比例计算铺贴值                    
        for (int i = 0; i < uvs.Length; i++)
        {
            // Each coordinate is normalised to 0..1 and then multiplied by the repeat count, so
            // the far edge reaches per_value_x. A flat extent of 0 on an axis makes this divide by
            // zero.
            uvs[i] = new Vector2(uvs[i].x / x_max * per_value_x, uvs[i].y / newY_max * per_value_y);
        }
        List<int> trianglesList = finalObjMeshFil.mesh.triangles.ToList();
        // Cached patch triangle indices are offset by beforeIndex. With 10 existing vertices, the
        // cached (0,1,4) becomes (10,11,14).
        if (floorTriangles3D.Count > 0)
        {
            foreach (int ti in floorTriangles3D)
            {
                trianglesList.Add(ti + beforeIndex);
            }
        }
        // The whole mesh is rebuilt, so the patch merges into this floor object and the UVs of the
        // older parts are recalculated as well.
        finalObjMeshFil.mesh = ShareMethods.DrawMesh(ardVertices, uvs, trianglesList.ToArray());
    }


    /// <summary>
    /// Arc3D地板 2D刷新UV
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void ArcAndFloorRefresh2DMesh(GameObject meshGObj, float width, float height)
    {
        // Unlike the 3D version there is no Scale factor, and tiling divides the width and height
        // instead of multiplying the extent.
        float tiling = 10;
        MeshFilter finalObjMeshFil = null;
        // A null object does nothing; otherwise it needs a MeshFilter and at least one merged
        // vertex, since index 0 is read directly.
        if (meshGObj != null)
        {
            finalObjMeshFil = meshGObj.GetComponent<MeshFilter>();

            //获取到已铺贴地板的顶点
            List<Vector3> currentArdVertices = finalObjMeshFil.mesh.vertices.ToList();
            // The cached 2D patch vertices go after this index, so floorTriangles2D entries are
            // shifted by this count.
            int beforeIndex = currentArdVertices.Count;


            //获取到当前正在绘制中的地板顶点
            if (floorVer2D.Count > 0)
            {
                foreach (Vector3 vi in floorVer2D)
                {
                    currentArdVertices.Add(vi);
                }
            }

            //合并顶点信息
            Vector3[] ardVertices = currentArdVertices.ToArray();
            // Appends what CreateArcFloorMesh2D cached; if nothing was cached, only the existing
            // mesh is re-mapped.
            Vector2[] uvs = new Vector2[ardVertices.Length];

            //得出每个顶点xy最大值
            float x_min = ardVertices[0].x;
            // Bounds are taken in x-y, the 2D drawing plane.
            float y_min = ardVertices[0].y;
            float x_max = ardVertices[0].x;
            float y_max = ardVertices[0].y;
            for (int i = 0; i < ardVertices.Length; i++)
            {
                if (ardVertices[i].x < x_min)
                {
                    x_min = ardVertices[i].x;
                }
                if (ardVertices[i].y < y_min)
                {
                    y_min = ardVertices[i].y;
                }
                if (ardVertices[i].x > x_max)
                {
                    x_max = ardVertices[i].x;
                }
                if (ardVertices[i].y > y_max)
                {
                    y_max = ardVertices[i].y;
                }
            }

            //获取模型在x和z轴上对应的坐标长
            float dif_x = (x_max - x_min);
            // Extents stay in drawing units.
            float dif_y = (y_max - y_min);

            //需要铺贴次数：x轴方向上的长除以规定的铺贴大小
            int disp_num_x = (int)width;
            int disp_num_y = (int)height;
            //计算铺贴值
            float per_value_x = dif_x / (disp_num_x / tiling);
            // Repeat count is extent / (size / 10). An extent of 600 with a width of 600 gives 600
            // / 60 = 10 repeats.
            float per_value_y = dif_y / (disp_num_y / tiling);


            for (int i = 0; i < ardVertices.Length; i++)
            {
                uvs[i] = new Vector2(ardVertices[i].x, ardVertices[i].y);
            }
            x_min = uvs[0].x;
            float newY_min = uvs[0].y;
            x_max = uvs[0].x;
            float newY_max = uvs[0].y;
            for (int i = 0; i < uvs.Length; i++)
            {
                if (uvs[i].x < x_min)
                {
                    x_min = uvs[i].x;
                }
                if (uvs[i].y < newY_min)
                {
                    newY_min = uvs[i].y;
                }

            }

            for (int i = 0; i < uvs.Length; i++)
            {
                // Shifts the UVs so the minimum corner is at (0, 0) before normalising.
                uvs[i] = new Vector2(uvs[i].x - x_min, uvs[i].y - newY_min);
            }

            x_max = uvs[0].x;
            newY_max = uvs[0].y;
            for (int i = 0; i < uvs.Length; i++)
            {
                if (uvs[i].x > x_max)
                {
                    x_max = uvs[i].x;
                }
                if (uvs[i].y > newY_max)
                {
                    newY_max = uvs[i].y;
                }
            }

            for (int i = 0; i < uvs.Length; i++)
            {
                // Normalises to 0..1 and scales by the repeat count, as in the 3D refresh.
                uvs[i] = new Vector2(uvs[i].x / x_max * per_value_x, uvs[i].y / newY_max * per_value_y);
            }
            //合并三角形
            List<int> trianglesList = finalObjMeshFil.mesh.triangles.ToList();
            // Each cached triangle index is shifted past the existing vertices so it points into
            // the appended block.
            foreach (int ti in floorTriangles2D)
            {
                trianglesList.Add(ti + beforeIndex);
            }
            // Rebuilds the mesh from the merged lists, combining old and new floor parts into one
            // mesh.
            finalObjMeshFil.mesh = ShareMethods.DrawMesh(currentArdVertices.ToArray(), uvs, trianglesList.ToArray());
        }
    }


    /// <summary>
    /// 弧墙 2D 传fnChangeFloorMarkOrWallMarkSize给安卓固件
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="_Go"></param>
    public void ArcWallDataToIos(GaiaDrawingEnginee.GaiaWall _wall)
    {
        // A null wall sends nothing and changes nothing.
        if (_wall != null)
        {
            GameObject currentEditObj = AccurateDrawShareMathods.current.get2DWallGObjByName(_wall.GUID);

            //修改线段颜色
            if (null != currentEditObj && null != currentEditObj.transform.GetComponent<Renderer>())
            {
                // The 2D wall object found by the wall's GUID is coloured green. This uses
                // .material, which gives the renderer its own material instance.
                currentEditObj.transform.GetComponent<Renderer>().material.color = Color.green;
            }
            //精确绘制创建物体
            AccurateDrawCreateGObj.current.curGaiaWall = _wall;


            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_wall.Room.GUID);
            string sendData;
            // Sizes are sent as whole numbers scaled by 10. The length is cast before multiplying,
            // so a distance of 123.7 becomes 123 and is sent as 1230. quxiang carries
            // arcOrientation unchanged.
            sendData = Newtonsoft.Json.JsonConvert.SerializeObject(new ChangeFloorMarkOrWallMarkData()
            {
                name = "huxingqiang",
                length = (int)Vector3.Distance(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3()) * 10,
                height = (int)ShareMethods.returnRoomHeight(roomDto),
                shendu = _wall.arcDepth * 10,
                quxiang = _wall.arcOrientation
            });
            // Hands the JSON string to CSencesController; what is done with it there is not shown
            // in this file.
            CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(sendData);
        }
    }


}
