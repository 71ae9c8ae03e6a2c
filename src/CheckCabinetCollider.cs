/*
 * Finds overlapping custom cabinets in the clicked room of the 3D view, highlights them by
 * swapping their materials to an outline shader, and shows a conflict tip while any overlap
 * remains. checkAllCabinetCollider tests every pair in the room, while checkCurDragCabinetCollider
 * tests one dragged cabinet against the rest. Both pass their list to checkCabinetCollider, which
 * restores cabinets that no longer overlap and replaces the shared changeMatPro list. closeCabinet
 * and openCabinet reuse that list to undo or reapply the highlight without recomputing collisions.
 */
using System.Collections.Generic;
using UnityEngine;
using Dest.Math;

public class CheckCabinetCollider {
    /// <summary>
    /// 恢复原来材质
    /// </summary>
    public static void closeCabinet(bool clearData = false) {
        // Only the curCompanyIsSolriTia check gates this; when it fails nothing is restored and
        // the alert is left as it is.
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia()) return;

        // Each recorded product's object is looked up again by gUID; if that gives null,
        // set3DGobjDefTex does nothing for it.
        if (changeMatPro != null) {
            foreach (var pro in changeMatPro) {
                if (pro != null) {
                    set3DGobjDefTex(ShareMethods.GetProduct3DGObj(pro.gUID));
                }
            }

            // Without clearData the list is kept, so a later openCabinet can highlight the same
            // cabinets again.
            if (clearData) {
                changeMatPro.Clear();
            }
        }

        setAlertStatus(false);
    }

    public static void openCabinet() {
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia()) return;
        if (changeMatPro != null) {
            foreach (var pro in changeMatPro) {
                if (pro != null) {
                    set3DGobjHighlightTex(ShareMethods.GetProduct3DGObj(pro.gUID));
                }
            }

            // An empty list leaves the alert untouched rather than closing it.
            if (changeMatPro.Count > 0) {
                setAlertStatus(true);
            }
        }
    }

    /// <summary>
    /// 在控制区域内，检查all定制柜碰撞情况
    /// </summary>
    public static void checkAllCabinetCollider() {
        if (!ShareMethods.is3D) return;
        
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia()) return;

        // A cabinet counts only if it is not deleted (DeleteStatus 1), passes checkCustomCabinet
        // and has its gUID in the current room's product list.
        var allCustomCabinetPros = new List<RoomProductDto>();
        var curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        // A missing or deleted room leaves the list empty, so checkCabinetCollider restores every
        // earlier highlight and closes the alert.
        if (curRoom != null && curRoom.DeleteStatus == 0) {
            foreach (var pro in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (pro != null && pro.DeleteStatus != 1 && pro.checkCustomCabinet() && curRoom.RoomProductDtoGUIDList.Contains(pro.gUID)) {
                    allCustomCabinetPros.Add(pro);
                }
            }
        }

        checkCabinetCollider(allCustomCabinetPros, null);
    }

    /// <summary>
    /// 单个定制柜检查碰撞情况
    /// </summary>
    public static void checkCurDragCabinetCollider(RoomProductDto curDragPro) {
        if (!ShareMethods.is3D) return;
        
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia()) return;

        var allCustomCabinetPros = new List<RoomProductDto>();
        // A null or non-cabinet dragged product leaves the list empty, so the call below only
        // clears earlier highlights.
        if (curDragPro != null && curDragPro.checkCustomCabinet()) {
            var curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (curRoom != null && curRoom.DeleteStatus == 0 && curRoom != null && curRoom.DeleteStatus == 0) {
                foreach (var pro in ShareMethods.currentProgramData.RoomProductDtoList) {
                    if (pro != null && pro.DeleteStatus != 1 && pro.checkCustomCabinet() && curRoom.RoomProductDtoGUIDList.Contains(pro.gUID)) {
                        allCustomCabinetPros.Add(pro);
                    }
                }
            }
        }

        // When the dragged cabinet belongs to the room it is also in the list;
        // checkCabinetCollider skips comparing it with itself by gUID.
        checkCabinetCollider(allCustomCabinetPros, curDragPro);
    }


    /// <summary>
    /// 检查定制柜碰撞情况
    /// </summary>
    /// <param name="allCustomCabinetPros"></param>
    /// <param name="curPro"></param>
    private static void checkCabinetCollider(List<RoomProductDto> allCustomCabinetPros, RoomProductDto curPro) {
        // Collects the gUIDs found overlapping in this pass, each once, and each is highlighted as
        // soon as it is first added.
        var changePros = new List<string>();
        GameObject curGobj = null;
        Box3 curBox3 = new Box3();
        if (curPro != null) {
            curGobj = ShareMethods.GetProduct3DGObj(curPro.gUID);
            curBox3 = getBox3By3DGobj(curGobj);
        }
        for (int i = 0; i < allCustomCabinetPros.Count; i++) {
            var curCompPro = allCustomCabinetPros[i];
            var curCompProGobj = ShareMethods.GetProduct3DGObj(curCompPro.gUID);
            // Cabinets without a 3D object are skipped, both as the outer and the inner item.
            if (curCompProGobj == null) continue;
            Box3 curCompProBox3 = getBox3By3DGobj(curCompProGobj);
            //检查当前拖动的定制柜与区域内所有其他定制柜碰撞情况
            if (curPro != null) {
                // In this mode only overlaps involving the dragged cabinet are found, so two other
                // cabinets overlapping each other lose their highlight below. Example: list A, B,
                // C with A dragged and overlapping B gives changePros [A, B].
                if (curGobj != null && curPro.gUID != curCompPro.gUID && Intersection.TestBox3Box3(ref curBox3, ref curCompProBox3)) {
                    if (!changePros.Contains(curPro.gUID)) {
                        changePros.Add(curPro.gUID);
                        set3DGobjHighlightTex(curGobj);
                    }

                    if (!changePros.Contains(curCompPro.gUID)) {
                        changePros.Add(curCompPro.gUID);
                        set3DGobjHighlightTex(curCompProGobj);
                    }
                }
            }
            //检查区域内所有定制柜碰撞情况
            else {
                // Starting j at i + 1 tests each unordered pair once. For A, B, C where only A and
                // C overlap, the hit comes at i = 0, j = 2 and changePros becomes [C, A].
                for (int j = i + 1; j < allCustomCabinetPros.Count; j++) {
                    var compCompPro = allCustomCabinetPros[j];
                    var compCompProGobj = ShareMethods.GetProduct3DGObj(compCompPro.gUID);
                    if (compCompProGobj == null) continue;
                    Box3 compCompProBox3 = getBox3By3DGobj(compCompProGobj);
                    if (Intersection.TestBox3Box3(ref compCompProBox3, ref curCompProBox3)) {
                        if (!changePros.Contains(compCompPro.gUID)) {
                            changePros.Add(compCompPro.gUID);
                            set3DGobjHighlightTex(compCompProGobj);
                        }

                        if (!changePros.Contains(curCompPro.gUID)) {
                            changePros.Add(curCompPro.gUID);
                            set3DGobjHighlightTex(curCompProGobj);
                        }
                    }
                }
            }
        }

        // Products highlighted by the previous pass but absent from changePros get their default
        // materials back; those still overlapping keep the highlight already applied.
        foreach (var pro in changeMatPro) {
            if (pro != null && !changePros.Contains(pro.gUID)) {
                set3DGobjDefTex(ShareMethods.GetProduct3DGObj(pro.gUID));
            }
        }

        // The list is rebuilt from product data looked up by gUID, so it holds this pass's
        // overlaps only, minus any gUID whose lookup returns null.
        changeMatPro.Clear();
        foreach (var gUID in changePros) {
            var pro = ShareMethods.GetProductDataByGUID(gUID);
            if (pro != null && !changeMatPro.Contains(pro)) {
                changeMatPro.Add(pro);
            }
        }

        // The tip is shown whenever an overlap remains and closed otherwise, so it follows the
        // latest check.
        if (changeMatPro.Count > 0) {
            setAlertStatus(true);
        }
        else {
            setAlertStatus(false);
        }
    }

    /// <summary>
    /// 显示警告
    /// </summary>
    /// <param name="isShow"></param>
    private static void setAlertStatus(bool isShow) {
        if (isShow) {
            UIBaseManger.GetWindow<AlertFailTipPanel>().ShowTipsMessgae("模型位置冲突", 0f);
        }
        else {
            UIBaseManger.GetWindow<AlertFailTipPanel>().Close();
        }
    }

    /// <summary>
    /// 设置高亮碰撞产品
    /// </summary>
    /// <param name="_3DGobj"></param>
    public static void set3DGobjHighlightTex(GameObject _3DGobj) {
        // Objects with no children, or whose first child has no children, are left unchanged.
        if (_3DGobj != null && _3DGobj.transform.childCount > 0 && _3DGobj.transform.GetChild(0)) {
            if (_3DGobj.transform.GetChild(0) == null) return;
            if (_3DGobj.transform.GetChild(0).childCount == 0) return;
            var renders = _3DGobj.GetComponentsInChildren<Renderer>();
            foreach (var render in renders) {
                // 判断挂载GetMeshPar下面的不能做纹理转换
                if (render.transform != null && render.transform.parent != null && render.transform.parent.name == "GetMeshPar") {
                    continue;
                }

                foreach (var material in render.materials) {
                    // The render queue is saved first and written back at the end, because
                    // assigning a new shader can reset it to that shader's default.
                    int queue = material.renderQueue;
                    // For the transparent shader, _Alpha is read before the swap and set again
                    // after, so the outline version keeps the same transparency.
                    if (material.shader == Shader.Find("Custom/RotateUVs_Alpha")) {
                        float curAlpha = material.GetFloat("_Alpha");
                        if (material.mainTexture != null) {
                            // Textured materials get a platform-specific outline shader, Windows
                            // or mobile; untextured ones get the no-texture variant on every
                            // platform.
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                                material.shader = Shader.Find("Unlit/ModelOutLine");
                            else material.shader = Shader.Find("Unlit/ModelOutLine_Mobile");
                        }
                        else {
                            material.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                        }

                        material.SetFloat("_Alpha", curAlpha);
                    }
                    else {
                        if (material.mainTexture != null) {
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                                material.shader = Shader.Find("Unlit/ModelOutLine");
                            else material.shader = Shader.Find("Unlit/ModelOutLine_Mobile");
                        }
                        else {
                            material.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                        }
                    }

                    // Both colours are the same tint, about (0.78, 0.35, 0.35) in 0..1 RGB, since
                    // 200 / 255 ≈ 0.784.
                    material.SetColor("_AddColor", new Color(200.0F / 255, 90.0F / 255, 90.0F / 255));
                    material.SetColor("_OutlineColor", new Color(200.0F / 255, 90.0F / 255, 90.0F / 255));
                    if (material.HasProperty("_OutlineWidth")) {
                        material.SetFloat("_OutlineWidth", 0.01f);
                    }

                    material.renderQueue = queue;
                }
            }
        }
    }

    /// <summary>
    /// 设置默认产品
    /// </summary>
    /// <param name="_3DGobj"></param>
    public static void set3DGobjDefTex(GameObject _3DGobj) {
        if (_3DGobj != null && _3DGobj.transform.childCount > 0 && _3DGobj.transform.GetChild(0)) {
            if (_3DGobj.transform.GetChild(0) == null) return;
            if (_3DGobj.transform.GetChild(0).childCount == 0) return;
            var renders = _3DGobj.GetComponentsInChildren<Renderer>();
            foreach (var render in renders) {
                // 判断挂载GetMeshPar下面的不能做纹理转换
                if (render.transform != null && render.transform.parent != null && render.transform.parent.name == "GetMeshPar") {
                    continue;
                }
                // The branches run in order: colour alpha below 1 goes to the transparent shader
                // with that alpha; a material already on it is left as is; an outline material
                // returns to transparent if its _Alpha is below 1, else to RotateUVsV2; anything
                // else goes to RotateUVsV2. Example: an outline material with _Alpha 0.5 returns
                // to the transparent shader at 0.5.
                foreach (var material in render.materials) {
                    int queue = material.renderQueue;
                    if (material.HasProperty("_Color") && material.color.a < 1) {
                        material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                        material.SetFloat("_Alpha", material.color.a);
                    }
                    else if (material.shader == Shader.Find("Custom/RotateUVs_Alpha")) {
                        continue;
                    }
                    else if (material.shader == Shader.Find("Unlit/ModelOutLine") ||
                             material.shader == Shader.Find("Unlit/ModelOutLineNoTexture") ||
                             material.shader == Shader.Find("Unlit/ModelOutLine_Mobile")) {
                        float curAlpha = material.GetFloat("_Alpha");
                        if (curAlpha < 1) {
                            material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            material.SetFloat("_Alpha", curAlpha);
                        }
                        else {
                            material.shader = Shader.Find("Custom/RotateUVsV2");
                        }
                    }
                    else {
                        material.shader = Shader.Find("Custom/RotateUVsV2");
                    }

                    material.renderQueue = queue;
                }
            }
        }
    }

    /// <summary>
    /// Builds an axis-aligned box from the world-space bounds of the MeshCollider on the object
    /// from CHouse3D_Drag.getXNT, so a rotated cabinet is tested by its enclosing box, which can
    /// report overlaps its mesh does not have.
    /// </summary>
    private static Box3 getBox3By3DGobj(GameObject _3DGobj) {
        var xnt = CHouse3D_Drag.getXNT(_3DGobj);
        if (xnt != null && xnt.GetComponent<MeshCollider>() != null) {
            var meshBounds = xnt.GetComponent<MeshCollider>().bounds;
            var aab3 = new AAB3(xnt.GetComponent<MeshCollider>().bounds.min,
                xnt.GetComponent<MeshCollider>().bounds.max);
            return new Box3(aab3);
        }

        return new Box3();
    }


    /// <summary>当前做过纹理转换（_3DGobj）的产品</summary>
    public static List<RoomProductDto> changeMatPro = new List<RoomProductDto>();
}
