/*
 * Turns a screen point into the scene object the user means to pick, by casting a ray through the
 * 3D camera and ranking every hit. Hits are sorted nearest first, then a drag arrow wins outright.
 * At drag start a hit on the currently selected object's group is preferred. Otherwise furniture
 * hits are checked against their own meshes with checkSegmentIntersectionFurnitureGObj, and the
 * one whose mesh crossing lies nearest the camera-side world point is chosen. With no hits both
 * outputs stay null and zero.
 */
using UnityEngine;
using System.Collections.Generic;
using Dest.Math;
	
public class OnTap3DSelectGameObject{

    /// <summary>
    /// 传入一段线段，检查是否在家具网格内
    /// </summary>
    /// <returns><c>true</c>, if segment intersection furniture GO bj was checked, <c>false</c> otherwise.</returns>
    /// <param name="MeshFilters">Mesh filters.</param>
    /// <param name="sermentA">Serment a.</param>
    /// <param name="segmentB">Segment b.</param>
    /// <param name="intersectionV3">Intersection V3.</param>
    static bool checkSegmentIntersectionFurnitureGObj(MeshFilter[] MeshFilters, Vector3 sermentA, Vector3 segmentB, out Vector3 intersectionV3) {
        // Walks every triangle of each mesh in world space and tests it against the segment from
        // sermentA to segmentB; null entries and meshes whose lower-cased name contains _xnt are
        // skipped.
        intersectionV3 = Vector3.zero;
        try
        {
            Segment3 segment = new Segment3(sermentA, segmentB);
            bool isHit = false;
        
            foreach(MeshFilter mf in MeshFilters) {
                if (mf == null || mf.name.ToLower().Contains("_xnt"))
                {
                    continue;
                }

                int[] triangles = mf.mesh.triangles;
                Vector3[] vertices = mf.mesh.vertices; //每个点的位置
                for (int i = 0; i < triangles.Length; i += 3){
                    Vector3 v1 = vertices[triangles[i]];
                    Vector3 v2 = vertices[triangles[i + 1]];
                    Vector3 v3 = vertices[triangles[i + 2]];
                    //转换为世界坐标点
                    v1 = mf.transform.TransformPoint(v1);
                    v2 = mf.transform.TransformPoint(v2);
                    v3 = mf.transform.TransformPoint(v3);
                    Triangle3 cTrangle = new Triangle3(v1, v2, v3);
                    IntersectionTypes intrType;
                    Intersection.TestSegment3Triangle3(ref segment, ref cTrangle, out intrType);
                    if (intrType == IntersectionTypes.Point) {
                        Segment3Triangle3Intr intrResult;
                        Intersection.FindSegment3Triangle3(ref segment, ref cTrangle, out intrResult);
                        intersectionV3 = intrResult.Point;
                        isHit = true;
                        // Stops at a hit that lies clearly before the far end. With a 2.0 long
                        // segment, a hit 1.2 from sermentA differs by 0.8 and ends the scan, while
                        // one at 1.998 differs by 0.002, so later triangles of the same mesh may
                        // replace intersectionV3.
                        if (Mathf.Abs(Vector3.Distance(sermentA, segmentB) - Vector3.Distance(intersectionV3, sermentA)) > 0.005f)
                        {
                            break;
                        }
                    }
                }

                // Once any triangle of a mesh is hit, the remaining mesh filters are not examined.
                if (isHit)
                {
                    break;
                }
            }
            return isHit;
        }
        catch {
            return true;
        }
    }



	static public void Get3DHitGameObject(Vector3 v3,out GameObject hitGObj,out Vector3 curHitPoint,bool isdragBegin = false){
		//定义全局变量
		hitGObj = null;
		curHitPoint = Vector3.zero;

		//转换当前屏幕点为世界坐标
		Ray ray = new Ray();
        ray = ShareMethods.DiliScreenPointToRay(v3, GlobalObject.camera3D);

        //定义raycast用于存储所有射入的碰撞物体
        RaycastHit[] raycastHits;

        // While drawing a ceiling partition only the mask below is cast against; otherwise every
        // layer except 15 is.
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            LayerMask maskAsk3 = 4194304;
            raycastHits = Physics.RaycastAll(ray, 10000f, maskAsk3);
        }
        else {
            LayerMask maskAsk2 = ~(1 << 15);
            raycastHits = Physics.RaycastAll(ray, 10000f, maskAsk2);
        }

        //默认取raycast列表里的第一个
        if (raycastHits.Length >= 1) {
            RaycastHit one = raycastHits[0];
            hitGObj = one.collider.gameObject;
            curHitPoint = one.point;
        }

        //如果打击的点超过2个及以上
        if (raycastHits.Length > 1) {
			//根据射线打出的距离来简单排序,距离从小到大
			for (int i = 0; i < raycastHits.Length; i++) {
				for (int j = i + 1; j < raycastHits.Length; j++) {
					if(raycastHits[i].distance > raycastHits[j].distance) {
						RaycastHit rh = raycastHits[i];
						raycastHits[i] = raycastHits[j];
						raycastHits[j] = rh;
					}
				}
			}

            //重新取第一个最近的物体
			hitGObj = raycastHits[0].collider.gameObject;
			curHitPoint = raycastHits[0].point;
			//优先选择tag为拖拉不规则安排的箭头
			bool dragArrow = false;
			// nHits collects non-layer-15 hits in distance order for the furniture check. It is
			// left partial when a drag arrow ends the loop, but that path returns at once.
			List<RaycastHit> nHits = new List<RaycastHit> ();
			for (int i = 0; i < raycastHits.Length; i++) {
				RaycastHit one = raycastHits[i];
				if(one.transform.gameObject.layer != 15 ){
					nHits.Add(one);
				}
				if(one.transform.CompareTag("3DDragArrow")){
					dragArrow = true;
					hitGObj = one.collider.gameObject;
					curHitPoint = one.point;
					break;
				}
			}
			if(dragArrow){
				return;
			}
			//拖动开始
			if(isdragBegin){
                if (DrawWallSizeInfo.current.currentObj != null)
                {
                    if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                    {
                        if (DrawWallSizeInfo.current.currentObj.name != hitGObj.transform.parent.parent.name)
                        {
                            //检查是否是优先选择墙
                            for (int i = 0; i < raycastHits.Length; i++)
                            {
                                if (raycastHits[i].transform.parent != null && raycastHits[i].transform.parent.parent != null)
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                                    {
                                        if (DrawWallSizeInfo.current.currentObj.name == raycastHits[i].transform.parent.parent.name)
                                        {
                                            hitGObj = raycastHits[i].collider.gameObject;
                                            curHitPoint = raycastHits[i].point;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (DrawWallSizeInfo.current.currentObj.transform.parent != null && DrawWallSizeInfo.current.currentObj.transform.parent.parent != null)
                                        {
                                            if (DrawWallSizeInfo.current.currentObj.transform.parent.parent.name == raycastHits[i].transform.parent.parent.name)
                                            {
                                                hitGObj = raycastHits[i].collider.gameObject;
                                                curHitPoint = raycastHits[i].point;
                                                break;
                                            }
                                        }
                                        else if (DrawWallSizeInfo.current.currentObj.transform.parent == null || DrawWallSizeInfo.current.currentObj.transform.parent.parent == null)
                                        {
                                            if (DrawWallSizeInfo.current.currentObj.name == raycastHits[i].transform.parent.parent.name)
                                            {
                                                hitGObj = raycastHits[i].collider.gameObject;
                                                curHitPoint = raycastHits[i].point;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                    
                        }
                    }
                }
				return;
			}

			// Reference point for distances: the screen point mapped into the world by the same
			// camera.
			Vector3 maincamPoint = ShareMethods.DiliScreenToWorldPoint(v3, GlobalObject.camera3D);
			float selectDist = 1000000;
			// Scans hits nearest first and stops at the first one not tagged Furniture or at the
			// last entry, so furniture behind a non-furniture hit is never considered.
			for (int i = 0; i < nHits.Count; i++) {
                bool findResult = false;
				RaycastHit one = nHits[i];
				if(one.transform.gameObject != null && !one.transform.gameObject.CompareTag("Furniture")){
                    findResult = true;
				}
				else if(i+ 1 < nHits.Count){
					RaycastHit two = nHits[i+1];
					if(one.transform.gameObject != null && two.transform.gameObject != null){
						if(one.transform.gameObject.CompareTag("Furniture") ){
							if(one.collider.gameObject.transform.parent != null){
								MeshFilter[] selectInnerGObjMeshFilters = one.collider.transform.parent.gameObject.GetComponentsInChildren<MeshFilter>();
								
								Vector3 intersectPoint = Vector3.zero;
								// The segment runs from this hit point to the farthest remaining
								// hit point, and all meshes under the collider's parent are tested
								// against it.
								bool ts = checkSegmentIntersectionFurnitureGObj(selectInnerGObjMeshFilters, one.point, nHits[nHits.Count-1].point, out intersectPoint);
								if(ts){
									float compareDist = Vector3.Distance(maincamPoint,intersectPoint);
									// Of all furniture whose meshes the segment crosses, the one
									// whose crossing is nearest maincamPoint wins; selectDist
									// starts at 1000000 so the first crossing always qualifies.
									if(selectDist > compareDist){
										selectDist = compareDist;
										hitGObj = one.collider.gameObject;
										curHitPoint = one.point;
									}
								}
							}
						}else{
                            findResult = true;
                        }
					}else{
                        findResult = true;
                    }
				}else{
                    findResult = true;
                }

                if (findResult)
                {
                    break;
                }
			}
		}
	}
}
