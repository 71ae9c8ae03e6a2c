/*
 * Builds a flat mask mesh over the opening that a furniture piece's meshes outline, then gives the
 * wall, its trim lines and the mask matching stencil values and render queues. The coroutine first
 * adds temporary MeshColliders to the furniture's child meshes. It then casts 360 rays inward from
 * a circle toward a centre point and fans the nearest hit points into a double-sided mesh. That
 * mesh and flattened copies of the Furniture children go under a new GetMeshPar object that uses
 * the Custom/Glass shader. A wall whose _Stencil reads 1 takes the class-wide Stencil and
 * RenderQueen counters and advances them, while any other wall keeps its own values. The method
 * ends by calling createWallHoleBorder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Runs as a coroutine, so it must be started with StartCoroutine, and it yields end-of-frame
    /// waits between stages. SetFurnture is dereferenced at once, so it must not be null.
    /// isDefModel decides which transform holds the meshes and how far up the hierarchy the walls
    /// are searched for.
    /// </summary>
    private IEnumerator MakeWallHoleMeshCreateGObj(GameObject SetFurnture, GameObject XNTGObj, bool isDefModel)
    {
        if (isDefModel)
        {
            yield return new WaitForEndOfFrame();
        }

        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj start isDefModel = " + isDefModel, false);

        // Non-default models keep their meshes under SetFurnture's first child. For default models
        // this is replaced just below by SetFurnture itself. In both cases Parent.parent (default)
        // or Parent.parent.parent (non-default) is SetFurnture's parent, which is where the wall
        // and trim lookups further down search.
        Transform Parent = SetFurnture.transform.GetChild(0);
        // For default models the XNT object is activated and Parent becomes SetFurnture, and one
        // more frame passes before any collider is read.
        if (isDefModel)
        {
            if (XNTGObj != null)
                XNTGObj.SetActive(true);
            if (SetFurnture != null)
                Parent = SetFurnture.transform;

            yield return new WaitForEndOfFrame();
        }

        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj start 222 ", false);

        if (Parent != null && XNTGObj != null)
        {
            // Default models get a BoxCollider added when they lack one. Non-default models must
            // already carry one, because its size is read a few lines below.
            BoxCollider BoxCollider = XNTGObj.GetComponent<BoxCollider>();
            if (isDefModel && BoxCollider == null)
            {
                BoxCollider = XNTGObj.AddComponent<BoxCollider>();
            }

            ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj start 333 ", false);

            // BoundsSize is the collider size in its own local units. Its z extent sets the height
            // of the ray target, and the larger of x and z sets the first height of the ray
            // origin.
            Vector3 BoundsSize = BoxCollider.size;

            // The mask is built only when Parent has no child named GetMeshPar. The
            // createWallHoleBorder call at the end runs either way.
            if (Parent.Find("GetMeshPar") == null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj start 444 ", false);
                // Each qualifying child mesh gets a temporary MeshCollider so the rays below have
                // surfaces to hit. Children whose names contain _xnt (in any case) and the
                // Furniture01_BL and Furniture02_BL pieces are left out.
                for (int i = 0; i < Parent.childCount; i++)
                {
                    if (Parent.GetChild(i) == null || !Parent.GetChild(i).name.ToLower().Contains("_xnt"))
                    {
                        if (Parent.GetChild(i) != null && (Parent.GetChild(i).name.Contains("Furniture02_BL") || Parent.GetChild(i).name.Contains("Furniture01_BL")))
                        {

                        }
                        else
                        {
                            // A mesh needs more than three triangle indices, so more than one
                            // triangle, to get a collider. A null mesh also passes this test.
                            if (Parent.GetChild(i).GetComponent<MeshFilter>().mesh == null || Parent.GetChild(i).GetComponent<MeshFilter>().mesh.triangles.Length > 3)
                            {
                                // The collider is added before its bounds are read, so the size
                                // test uses the collider's world-space bounding box.
                                MeshCollider meshCollider = Parent.GetChild(i).gameObject.AddComponent<MeshCollider>();
                                float xleng = Mathf.Abs(meshCollider.bounds.min.x - meshCollider.bounds.max.x);
                                float yleng = Mathf.Abs(meshCollider.bounds.min.y - meshCollider.bounds.max.y);
                                float zleng = Mathf.Abs(meshCollider.bounds.min.z - meshCollider.bounds.max.z);
                                // Tiny, thin pieces keep a plain non-convex collider: all three
                                // extents must be under 0.02 and at least one under 0.01. For
                                // example, 0.015 x 0.005 x 0.015 stays non-convex, while 0.015 x
                                // 0.015 x 0.015 becomes convex with inflateMesh set.
                                if (xleng < 0.02f && yleng < 0.02f && zleng < 0.02f && (xleng < 0.01f || yleng < 0.01f || zleng < 0.01f))
                                {

                                }
                                else
                                {
                                    meshCollider.inflateMesh = true;
                                    meshCollider.convex = true;
                                }
                            }
                        }
                    }
                }

                // One frame passes between adding the colliders and placing the helpers and
                // casting rays against those colliders.
                yield return new WaitForEndOfFrame();

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj start 555 ", false);

                // CenterToRay is both the ray target and the centre of the fan. It is placed at
                // SetFurnture's world position before it is parented, and parenting keeps that
                // world position. It is then raised along Parent's local y by half the collider's
                // z size, so a z size of 1.2 lifts it 0.6 local units.
                GameObject CenterToRay = new GameObject("CenterToRay");
                if (SetFurnture != null)
                    CenterToRay.transform.position = SetFurnture.transform.position;
                CenterToRay.transform.parent = Parent;
                CenterToRay.transform.localPosition = new Vector3(CenterToRay.transform.localPosition.x,
                    CenterToRay.transform.localPosition.y + BoundsSize.z / 2, CenterToRay.transform.localPosition.z);
                // centerPos is fixed here as a world position and becomes vertex 0 of the mask. It
                // does not follow the later shift of Parent.
                Vector3 centerPos = CenterToRay.transform.position;

                // RotationToRay is the moving ray origin. The local position set for it here is
                // overwritten on every pass of the 360-step loop.
                GameObject RotationToRay = new GameObject("RotationToRay");
                if (SetFurnture != null)
                    RotationToRay.transform.position = SetFurnture.transform.position;
                RotationToRay.transform.parent = Parent;
                float bigBounds = BoundsSize.z;
                if (BoundsSize.x > bigBounds)
                    bigBounds = BoundsSize.x;
                RotationToRay.transform.localPosition = new Vector3(RotationToRay.transform.localPosition.x,
                    RotationToRay.transform.localPosition.y + bigBounds, RotationToRay.transform.localPosition.z);

                List<Vector3> vecList = new List<Vector3>();
                vecList.Add(centerPos);

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj start 666 ", false);

                // For non-default models, Parent is pushed to local z 0.05 while the rays are
                // cast. The two helpers are Parent's children and move with it, but the stored
                // centerPos stays where it was.
                if (!isDefModel && Parent != null)
                    Parent.transform.localPosition = new Vector3(0, 0, 0.05f);

                // Both values fall back to 1 when the XNT object has no BoxCollider.
                float xntBoundsX = 1, xntBoundsZ = 1;
                if (XNTGObj != null && XNTGObj.GetComponent<BoxCollider>() != null)
                {
                    xntBoundsX = XNTGObj.GetComponent<BoxCollider>().size.x;
                    xntBoundsZ = XNTGObj.GetComponent<BoxCollider>().size.z;
                }
                // minRayDis is half the diagonal of the XNT box's x-z footprint. With size x 2 and
                // z 1 it is sqrt(1 + 0.25) ≈ 1.118, so the origin circle below has radius 2.118.
                float minRayDis = Mathf.Sqrt(Mathf.Pow(xntBoundsX / 2, 2) + Mathf.Pow(xntBoundsZ / 2, 2));

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for", false);

                // Casts one ray per whole degree, 0 to 359. Vertex 0 is the centre, and hits are
                // appended after it in increasing angle order, which the triangle fan below relies
                // on.
                for (int j = 0; j < 360; j++)
                {
                    float x = (minRayDis + 1f) * Mathf.Cos(j * Mathf.PI / 180);
                    float y = (minRayDis + 1f) * Mathf.Sin(j * Mathf.PI / 180);
                    // The origin lies on a circle of radius minRayDis + 1 in Parent's local x-y
                    // plane, centred at local y = xntBoundsZ / 2. At j = 90, with radius 2.118 and
                    // xntBoundsZ 1, it is at (0, 2.618, 0).
                    RotationToRay.transform.localPosition = new Vector3(x, y + xntBoundsZ / 2, 0);

                    // Every ray aims from the current origin at centerPos and keeps going past it,
                    // so hits beyond the centre can also be returned. Only the range check below
                    // filters them.
                    Vector3 dir = centerPos - RotationToRay.transform.position;
                    dir = dir.normalized;
                    // RaycastAll returns every hit along the ray up to 10000 units, in no
                    // guaranteed order. For that reason the loops below search for the nearest hit
                    // themselves.
                    RaycastHit[] hits = Physics.RaycastAll(new Ray(RotationToRay.transform.position, dir), 10000f);
                    // Hits farther than maxRayDis from the origin are ignored. maxRayDis is
                    // measured to CenterToRay's localPosition, and dis starts at the same value
                    // until a hit replaces it.
                    float maxRayDis = Vector3.Distance(RotationToRay.transform.position, CenterToRay.transform.localPosition);
                    float dis = Vector3.Distance(RotationToRay.transform.position, CenterToRay.transform.localPosition);
                    Vector3 pos = Vector3.zero;
                    if (hits.Length != 0)
                    {
                        // kong stays true until some hit has been accepted for this ray.
                        bool kong = true;
                        RaycastHit hit;
                        foreach (RaycastHit item in hits)
                        {
                            // The first pass accepts only surfaces that are direct children of
                            // Parent and not _xnt pieces, such as the meshes that were given
                            // colliders above.
                            if (item.transform.parent != Parent)
                                continue;

                            if (item.transform.name.ToLower().Contains("_xnt"))
                                continue;

                            // Vector2.Distance drops z from both points, so the range check and
                            // the nearest-hit comparison are made in the world x-y plane only.
                            if (Vector2.Distance(RotationToRay.transform.position, item.point) > maxRayDis)
                                continue;

                            // The loop keeps the closest accepted hit. The first one sets pos and
                            // dis, and later ones replace it only when strictly nearer.
                            if (kong == true)
                            {
                                dis = Vector2.Distance(RotationToRay.transform.position, item.point);
                                pos = item.point;
                                hit = item;
                                kong = false;
                            }
                            else if (Vector2.Distance(RotationToRay.transform.position, item.point) < dis)
                            {
                                dis = Vector2.Distance(RotationToRay.transform.position, item.point);
                                pos = item.point;
                                hit = item;
                            }
                        }
                        // The second pass runs only when the first accepted nothing. It takes
                        // _xnt-named hits that are children of Parent or have no parent at all,
                        // using the same range and nearest-hit rules. A ray that misses the
                        // furniture meshes can therefore still add a point on an _xnt surface.
                        if (kong == true)
                        {
                            foreach (RaycastHit item in hits)
                            {
                                if (item.transform.parent != null)
                                {
                                    if (item.transform.parent != Parent)
                                        continue;
                                }

                                if (!item.transform.name.ToLower().Contains("_xnt"))
                                    continue;

                                if (Vector2.Distance(RotationToRay.transform.position, item.point) > maxRayDis)
                                    continue;

                                if (kong == true)
                                {
                                    dis = Vector2.Distance(RotationToRay.transform.position, item.point);
                                    pos = item.point;
                                    hit = item;
                                    kong = false;
                                }
                                else if (Vector2.Distance(RotationToRay.transform.position, item.point) < dis)
                                {
                                    dis = Vector2.Distance(RotationToRay.transform.position, item.point);
                                    pos = item.point;
                                    hit = item;
                                }
                            }
                        }
                        // Each ray adds at most one vertex, and a ray with no accepted hit adds
                        // none. Vertex indices therefore do not map back to angles.
                        if (kong == false)
                            vecList.Add(pos);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 00", false);

                // For non-default models, Parent returns to local position zero now that the rays
                // are done.
                if (!isDefModel && Parent != null)
                    Parent.transform.localPosition = Vector3.zero;

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 11", false);

                if (Parent != null)
                {
                    // Removes every MeshCollider from non-_xnt children, including any that
                    // existed before this method ran. DestroyImmediate removes them at once rather
                    // than at the end of the frame.
                    for (int k = 0; k < Parent.childCount; k++)
                    {
                        if (!Parent.GetChild(k).name.ToLower().Contains("_xnt"))
                        {
                            if (Parent.GetChild(k).gameObject.GetComponent<MeshCollider>() != null)
                            {
                                GameObject.DestroyImmediate(Parent.GetChild(k).gameObject.GetComponent<MeshCollider>());
                            }
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22", false);

                // Builds a fan around vertex 0 and lists each triangle in both windings, so the
                // mask shows from either side. With five vertices (the centre plus four hits) the
                // loop gives (0,1,2), (0,2,3) and (0,3,4), each twice. The closing pair below adds
                // (0,4,1), giving 8 triangles and 24 indices.
                List<int> triangles = new List<int>();
                for (int m = 0; m < vecList.Count - 2; m++)
                {
                    triangles.Add(0);
                    triangles.Add(m + 1);
                    triangles.Add(m + 2);

                    triangles.Add(0);
                    triangles.Add(m + 2);
                    triangles.Add(m + 1);
                }
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 aa 000", false);

                // This closing triangle joins index Count-1 back to index 1 around the centre.
                triangles.Add(0);
                triangles.Add(vecList.Count - 1);
                triangles.Add(1);

                triangles.Add(0);
                triangles.Add(1);
                triangles.Add(vecList.Count - 1);


                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 aa 111", false);
                int[] triangles0 = triangles.ToArray();


                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 aa 222", false);
                Mesh mesh = new Mesh();
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 aa 333", false);

                // If no ray hit anything, vecList holds only the centre and the mesh is left
                // empty, because the closing triangle refers to index 1, which does not exist.
                // With a single hit every triangle is (0,1,1) and has no area.
                if (vecList.Count > 1)
                {
                    // The vertices are world positions, not positions local to any object.
                    mesh.SetVertices(vecList);
                    mesh.triangles = triangles0;
                    mesh.RecalculateNormals();
                    mesh.RecalculateBounds();
                }

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 aa", false);

                // GetMeshPar goes under Parent.parent, which is SetFurnture's parent for default
                // models and SetFurnture itself otherwise.
                GameObject getMeshPar = new GameObject("GetMeshPar");
                if (Parent != null && Parent.parent != null)
                    getMeshPar.transform.parent = Parent.parent;
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 bb", false);

                // Zeroing the local position and setting unit local scale after parenting puts
                // GetMeshPar at its parent's origin. With no parent, these are world values.
                getMeshPar.transform.localPosition = Vector3.zero;
                getMeshPar.transform.localScale = Vector3.one;

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 cc", false);

                // MaskMesh is created at the world origin with no rotation. Setting its parent
                // keeps that world position and rotation, so the world-space vertices appear where
                // the rays hit.
                GameObject MaskMesh = new GameObject("MaskMesh");
                MaskMesh.AddComponent<MeshFilter>();
                MaskMesh.GetComponent<MeshFilter>().mesh = mesh;
                MaskMesh.AddComponent<MeshRenderer>();
                MaskMesh.transform.parent = getMeshPar.transform;

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd Parent = " + Parent, false);

                // The child count is read before any clones are made. Each clone is created under
                // Parent and then moved to GetMeshPar.
                int ParentChildCount = 0;
                if (Parent != null)
                    ParentChildCount = Parent.childCount;

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 11", false);

                // WallMesh_A and WallMesh_B are looked up in SetFurnture's parent in both branches
                // below, reached as Parent.parent or Parent.parent.parent depending on isDefModel.
                GameObject WallA = null;
                GameObject WallB = null;
                // stencil stays 1 unless WallMesh_A's material has a _Stencil property, in which
                // case that value is read. WallMesh_A alone decides the branch for both wall
                // meshes.
                int stencil = 1;

                if (isDefModel && Parent != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 22", false);
                    if (Parent.parent != null && Parent.parent.Find("WallMesh_A") != null)
                    {
                        WallA = Parent.parent.Find("WallMesh_A").gameObject;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 33", false);
                    if (Parent.parent != null && Parent.parent.Find("WallMesh_B"))
                    {
                        WallB = Parent.parent.Find("WallMesh_B").gameObject;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 44", false);
                }
                else if (Parent != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 55", false);
                    if (Parent.parent != null && Parent.parent.parent != null && Parent.parent.parent.Find("WallMesh_A"))
                    {
                        WallA = Parent.parent.parent.Find("WallMesh_A").gameObject;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 66", false);
                    if (Parent.parent != null && Parent.parent.parent != null && Parent.parent.parent.Find("WallMesh_B"))
                    {
                        WallB = Parent.parent.parent.Find("WallMesh_B").gameObject;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 dd 77", false);
                }

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 ee", false);

                if (WallA != null && WallA.GetComponent<Renderer>() != null && WallA.GetComponent<Renderer>().material != null && WallA.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                {
                    stencil = WallA.GetComponent<Renderer>().material.GetInt("_Stencil");
                }

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj for 22 ff", false);

                // A wall still at 1 takes the class-wide Stencil and RenderQueen values. The wall
                // meshes, the trim lines on sides a and b, the YaoXian lines, the furniture and
                // the mask all share them, and then the counters advance. This branch also runs,
                // and also advances the counters, when WallMesh_A is missing.
                if (stencil == 1)
                {
                    if (WallA != null && WallA.GetComponent<Renderer>() != null && WallA.GetComponent<Renderer>().material != null && WallA.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        // Renderer.material gives this renderer its own material instance, so the
                        // change affects only this wall and not other objects that share the
                        // material asset.
                        WallA.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        WallA.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa aa", false);

                    if (WallB != null && WallB.GetComponent<Renderer>() != null && WallB.GetComponent<Renderer>().material != null && WallB.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        WallB.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        WallB.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    // These six trim slots are filled by GetWallTiJiaoXianAndDingXian from the
                    // name of SetFurnture's parent and a side letter. Any slot left null is
                    // skipped.
                    GameObject DefaultDianBianA1 = null;
                    GameObject DefaultDianBianA2 = null;
                    GameObject DefaultDianBianA3 = null;
                    GameObject DefaultDianBianA4 = null;
                    GameObject DefaultDianBianA5 = null;
                    GameObject DefaultDianBianA6 = null;

                    if (isDefModel)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj a isDefModel", false);
                        if (Parent != null && Parent.parent != null)
                        {
                            ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.name, "a", out DefaultDianBianA1, out DefaultDianBianA2, out DefaultDianBianA3,
                            out DefaultDianBianA4, out DefaultDianBianA5, out DefaultDianBianA6);
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj a !! isDefModel", false);

                        if (Parent != null && Parent.parent != null && Parent.parent.parent != null)
                        {
                            ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.parent.name, "a", out DefaultDianBianA1, out DefaultDianBianA2, out DefaultDianBianA3,
                            out DefaultDianBianA4, out DefaultDianBianA5, out DefaultDianBianA6);
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj a end", false);

                    // Each of the six objects is updated only if it has a renderer whose material
                    // has a _Stencil property. They are independent, so the A1, A3, A5, A2, A4, A6
                    // order does not affect the result.
                    if (DefaultDianBianA1 != null && DefaultDianBianA1.GetComponent<Renderer>() != null && DefaultDianBianA1.GetComponent<Renderer>().material != null && DefaultDianBianA1.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA1.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA1.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA3 != null && DefaultDianBianA3.GetComponent<Renderer>() != null && DefaultDianBianA3.GetComponent<Renderer>().material != null && DefaultDianBianA3.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA3.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA3.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA5 != null && DefaultDianBianA5.GetComponent<Renderer>() != null && DefaultDianBianA5.GetComponent<Renderer>().material != null && DefaultDianBianA5.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA5.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA5.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa ff", false);

                    if (DefaultDianBianA2 != null && DefaultDianBianA2.GetComponent<Renderer>() != null && DefaultDianBianA2.GetComponent<Renderer>().material != null && DefaultDianBianA2.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA2.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA2.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA4 != null && DefaultDianBianA4.GetComponent<Renderer>() != null && DefaultDianBianA4.GetComponent<Renderer>().material != null && DefaultDianBianA4.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA4.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA4.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA6 != null && DefaultDianBianA6.GetComponent<Renderer>() != null && DefaultDianBianA6.GetComponent<Renderer>().material != null && DefaultDianBianA6.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA6.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA6.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    // The slots are cleared so that, if the side b lookup is skipped for lack of a
                    // parent, the checks below see nulls rather than the side a objects.
                    DefaultDianBianA1 = null;
                    DefaultDianBianA2 = null;
                    DefaultDianBianA3 = null;
                    DefaultDianBianA4 = null;
                    DefaultDianBianA5 = null;
                    DefaultDianBianA6 = null;

                    if (isDefModel)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b isDefModel", false);
                        if (Parent != null && Parent.parent != null)
                        {
                            ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.name, "b", out DefaultDianBianA1, out DefaultDianBianA2, out DefaultDianBianA3,
                            out DefaultDianBianA4, out DefaultDianBianA5, out DefaultDianBianA6);
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b !! isDefModel", false);
                        if (Parent != null && Parent.parent != null && Parent.parent.parent != null)
                        {
                            ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.parent.name, "b", out DefaultDianBianA1, out DefaultDianBianA2, out DefaultDianBianA3,
                                out DefaultDianBianA4, out DefaultDianBianA5, out DefaultDianBianA6);
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b end", false);

                    if (DefaultDianBianA1 != null && DefaultDianBianA1.GetComponent<Renderer>() != null && DefaultDianBianA1.GetComponent<Renderer>().material != null && DefaultDianBianA1.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA1.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA1.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA3 != null && DefaultDianBianA3.GetComponent<Renderer>() != null && DefaultDianBianA3.GetComponent<Renderer>().material != null && DefaultDianBianA3.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA3.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA3.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA5 != null && DefaultDianBianA5.GetComponent<Renderer>() != null && DefaultDianBianA5.GetComponent<Renderer>().material != null && DefaultDianBianA5.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA5.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA5.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b end 22", false);

                    if (DefaultDianBianA2 != null && DefaultDianBianA2.GetComponent<Renderer>() != null && DefaultDianBianA2.GetComponent<Renderer>().material != null && DefaultDianBianA2.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA2.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA2.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA4 != null && DefaultDianBianA4.GetComponent<Renderer>() != null && DefaultDianBianA4.GetComponent<Renderer>().material != null && DefaultDianBianA4.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA4.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA4.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (DefaultDianBianA6 != null && DefaultDianBianA6.GetComponent<Renderer>() != null && DefaultDianBianA6.GetComponent<Renderer>().material != null && DefaultDianBianA6.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                    {
                        DefaultDianBianA6.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        DefaultDianBianA6.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b end 33", false);

                    // The wall record is looked up by the name of SetFurnture's parent, the same
                    // key used for the trim lines.
                    RoomWallDto wallData = null;
                    if (isDefModel)
                    {
                        if (Parent != null && Parent.parent != null)
                        {
                            wallData = ShareMethods.GetWallDataByGUID(Parent.parent.name);
                        }
                    }
                    else
                    {
                        if (Parent != null && Parent.parent != null && Parent.parent.parent != null)
                        {
                            wallData = ShareMethods.GetWallDataByGUID(Parent.parent.parent.name);
                        }
                    }

                    if (wallData != null)
                    {
                        // For each YaoXian entry, the line object is found under
                        // GlobalObject.yaoXianParent by GUID, along with its WallTex object when
                        // WallTex is set. Both get the same stencil and queue. An exception
                        // anywhere in the loop ends this pass without stopping the method.
                        try
                        {
                            foreach (YaoXianDto wallYaoX in wallData.YaoXianList)
                            {
                                GameObject wallXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, wallYaoX.GUID);
                                if (wallXianGObj != null && wallXianGObj.GetComponent<Renderer>() != null)
                                {
                                    wallXianGObj.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                                    wallXianGObj.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                                }

                                GameObject wallXianTexGObj = wallYaoX.WallTex == null ? null : ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, wallYaoX.WallTex.GUID);
                                if (wallXianTexGObj != null && wallXianTexGObj.GetComponent<Renderer>() != null)
                                {
                                    wallXianTexGObj.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                                    wallXianTexGObj.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b end 33 111", false);
                    if (Parent != null)
                    {
                        for (int fc = 0; fc < ParentChildCount; fc++)
                        {
                            // Children whose names contain Furniture (case-sensitive) but not _xnt
                            // get RenderQueen on all their materials, and a copy of each is added
                            // to the mask.
                            if (!Parent.GetChild(fc).name.ToLower().Contains("_xnt") && Parent.GetChild(fc).name.Contains("Furniture"))
                            {
                                foreach (Material item in Parent.GetChild(fc).GetComponent<Renderer>().materials)
                                {
                                    item.renderQueue = RenderQueen;
                                }

                                // The clone is made under Parent, given y scale 0 so it flattens
                                // along Parent's local y, and then moved to GetMeshPar as a flat
                                // copy of the furniture piece.
                                GameObject originMeshObj = Instantiate(Parent.GetChild(fc).gameObject, Parent);
                                originMeshObj.name = "OrginMeshObj";
                                originMeshObj.transform.localScale = new Vector3(1, 0, 1);
                                originMeshObj.transform.parent = getMeshPar.transform;
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b end 44", false);

                    // Every MeshRenderer under GetMeshPar, both MaskMesh and the flattened clones,
                    // is enabled and switched to Custom/Glass with the new stencil. Its queue is
                    // one below the wall's, so it draws earlier. With Stencil 5 and RenderQueen
                    // 3000, the wall gets 5/3000, the mask 5/2999, and the counters then become 6
                    // and 3002.
                    foreach (MeshRenderer item in getMeshPar.GetComponentsInChildren<MeshRenderer>())
                    {
                        item.enabled = true;
                        foreach (Material item1 in item.materials)
                        {
                            item1.shader = Shader.Find("Custom/Glass");
                            item1.SetInt("_Stencil", Stencil);
                            item1.renderQueue = RenderQueen - 1;
                        }
                    }

                    // RenderQueen moves by 2, so the next wall's mask at RenderQueen - 1 (3001 in
                    // the example above) still draws after this wall's 3000.
                    Stencil++;
                    RenderQueen += 2;
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj tijiaoxianGObj b end 55", false);
                }
                else
                {
                    // A wall whose _Stencil is not 1 keeps its values. The furniture and the mask
                    // reuse that stencil and take their queues from WallMesh_A, with the mask one
                    // below. The shared counters are left unchanged.
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 bb", false);
                    if (Parent != null)
                    {
                        for (int fc = 0; fc < ParentChildCount; fc++)
                        {
                            if (!Parent.GetChild(fc).name.ToLower().Contains("_xnt") && Parent.GetChild(fc).name.Contains("Furniture"))
                            {
                                foreach (Material item in Parent.GetChild(fc).GetComponent<Renderer>().materials)
                                {
                                    // If WallMesh_A or its renderer or material is missing, the
                                    // furniture materials keep their current queue. The mask
                                    // materials below do the same.
                                    if (WallA != null && WallA.GetComponent<Renderer>() != null && WallA.GetComponent<Renderer>().material != null)
                                        item.renderQueue = WallA.GetComponent<Renderer>().material.renderQueue;
                                }
                                GameObject originMeshObj = Instantiate(Parent.GetChild(fc).gameObject, Parent);
                                originMeshObj.name = "OrginMeshObj";
                                originMeshObj.transform.localScale = new Vector3(1, 0, 1);
                                originMeshObj.transform.parent = getMeshPar.transform;
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 bb 11", false);

                    foreach (MeshRenderer item in getMeshPar.GetComponentsInChildren<MeshRenderer>())
                    {
                        item.enabled = true;
                        foreach (Material item1 in item.materials)
                        {
                            item1.shader = Shader.Find("Custom/Glass");
                            // This is the stencil read from WallMesh_A, not the class-wide
                            // counter.
                            item1.SetInt("_Stencil", stencil);

                            if (WallA != null && WallA.GetComponent<Renderer>() != null && WallA.GetComponent<Renderer>().material != null)
                                item1.renderQueue = WallA.GetComponent<Renderer>().material.renderQueue - 1;
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 bb end", false);
                }

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 77 ", false);
                if (XNTGObj != null && XNTGObj.GetComponent<MeshCollider>() != null)
                {
                    XNTGObj.GetComponent<MeshCollider>().inflateMesh = true;
                    XNTGObj.GetComponent<MeshCollider>().convex = true;
                    XNTGObj.GetComponent<MeshCollider>().skinWidth = 0.05f;
                }

                // Destroy removes the two helper objects at the end of the frame, after all of
                // their uses above.
                GameObject.Destroy(CenterToRay);
                GameObject.Destroy(RotationToRay);
            }

            // Runs whenever Parent and XNTGObj exist, including when GetMeshPar was already
            // present and the mask build was skipped.
            createWallHoleBorder(Parent, SetFurnture, XNTGObj, isDefModel, true);
        }

        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 88 ", false);
    }

}
