/*
 * Sizes and places the NGUI top-view icons for wall openings from an opening's length, width and
 * thickness, and starts the wall-hole mesh build for a placed furniture object. The four
 * Set…TopImage methods each receive the icon by ref. When the caller passes null, they instantiate
 * the matching prefab under GlobalObject.houseAnchor, so the caller's variable holds the new
 * instance on later calls. Sprite sizes come from integer division of length and width, and each
 * method ensures a BoxCollider on the icon. Inside each method, a branch on
 * ShareMethods.currentProgramData.ProviderVersion picks the layout: value 2 positions children
 * from width, and any other value scales or offsets them by thickness.
 */
using UnityEngine;
using LantaviaUnityShare;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Bay-window icon: one sprite sized from length (and from width under version 2), a collider
    /// sized from a clamped thickness, and a child named "PiaoChuang" moved or stretched by
    /// thickness.
    /// </summary>
    void SetPiaoChuangTopImage(ref GameObject ActualObj, int length, int width, double thickness)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetPiaoChuangTopImage 1");
        if (ActualObj == null)
        {
            ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.PiaoChuangObj);
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetPiaoChuangTopImage 2");
        // GetComponentInChildren returns the first UISprite on the object or its children. Its
        // width is length / 10 in integer division, so a length of 1205 gives 120.
        var Sprite = ActualObj.GetComponentInChildren<UISprite>();
        if (Sprite != null)
        {
            Sprite.width = length / 10;
        }
        if (ActualObj.GetComponent<BoxCollider>() == null)
        {
            ActualObj.AddComponent<BoxCollider>();
        }
        // Caps thickness at 10 for this method only, which bounds the collider height, the
        // collider centre and the child's Y scale below.
        if (thickness > 10)
        {
            thickness = 10;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetPiaoChuangTopImage 3");
        // With length 1205 and thickness 6, the size is (125, 64, -10).
        ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 5, ((float)thickness + 10) * 4, -10);//center on top hole
        // Because 10 * 2 binds first, the centre Y is thickness + 20, so thickness 6 gives 26.
        ActualObj.GetComponent<BoxCollider>().center = new Vector3(0, (float)thickness + 10 * 2, 0);
        var Piaochuang = ShareMethods.GetSubGameObjectBySubName(ActualObj, "PiaoChuang");
        if (Piaochuang != null)
        {
            // Under version 2 the child sits at the origin and the sprite height follows width
            // (240 gives 24); the thickness values are then used only by the collider.
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                Piaochuang.transform.localPosition = new Vector3(0, 0, 0);
                if (Sprite != null)
                {
                    Sprite.height = width / 10;
                }
            }
            else
            {
                Piaochuang.transform.localPosition = new Vector3(0, (float)thickness + 10 * 2, 0);
                // Y scale grows by a tenth per unit of thickness, so the clamped maximum of 10
                // gives a scale of 2.
                Piaochuang.transform.localScale = new Vector3(1, 1 + ((float)thickness) / 10, 1);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetPiaoChuangTopImage end");
    }
    /// <summary>
    /// Single-door icon built from three children: "MenBan" (the leaf), "MenKuang" (the frame) and
    /// "Men".
    /// </summary>
    void SetDanKaiMenTopImage(ref GameObject ActualObj, int length, int width, double thickness)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetDanKaiMenTopImage 1");
        if (ActualObj == null)
        {
            ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.DanKaiMenObj);
        }
        var databan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "MenBan");
        var dataKuang = ShareMethods.GetSubGameObjectBySubName(ActualObj, "MenKuang");
        var dataMenShan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "Men");
        ShareMethods.shareMethods.AddLogStrMessage("SetDanKaiMenTopImage 2");
        // All three children must exist and carry a UISprite. If any is missing, only the creation
        // and the log calls run and no collider is added.
        if (databan != null && dataKuang != null && dataMenShan != null && databan.GetComponent<UISprite>() && dataKuang.GetComponent<UISprite>() && dataMenShan.GetComponent<UISprite>())
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetDanKaiMenTopImage 3");
            var Sprite = databan.GetComponent<UISprite>();
            var MenKuang = dataKuang.GetComponent<UISprite>();
            var MenShan = dataMenShan.GetComponent<UISprite>();
            // With length 900 and width 240, the leaf is 90 high and 18 wide, the frame is 98 by
            // 99, and "Men" is 90 by 12.
            Sprite.height = length / 10;//bigger
            Sprite.width = length / 50;//litter

            MenKuang.width = length / 10 + 8;
            MenKuang.height = length / 10 + length / 100;
            MenShan.width = length / 10;
            MenShan.height = width / 10 / 2;//bigger

            // Shifts the leaf left by half the icon width (45 for length 900) and raises it by
            // thickness.
            databan.transform.localPosition = new Vector3(-(length / 10 / 2), (float)thickness, 0);
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                dataKuang.transform.localPosition = new Vector3(0, -(width / 10 / 2), 0);
            }
            else
            {
                // In the non-2 layout, "Men" is stretched to thickness / 5 in Y. Its sprite height
                // is fixed at 10, which overrides the width-based height set above.
                dataMenShan.transform.localScale = new Vector3(1, (float)thickness /5, 1);
                dataKuang.transform.localPosition = new Vector3(0, (float)thickness, 0);
                MenShan.height = 10;
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetDanKaiMenTopImage 4");
            if (ActualObj != null)
            {
                // The collider gets size (length/10 + 20, 100 + 2·thickness, 1) and centre (0, 50,
                // -10). For length 900 and thickness 6, that is (110, 112, 1).
                if (ActualObj.GetComponent<BoxCollider>() == null)
                {
                    ActualObj.AddComponent<BoxCollider>();
                }
                //on top hole
                ActualObj.GetComponent<BoxCollider>().size = new Vector3((length / 10 + 20), 100 + (float)thickness * 2, 1);
                ActualObj.GetComponent<BoxCollider>().center = new Vector3(0, 50, -10);
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    // Under version 2 the thickness-based height is replaced by one from length:
                    // 900 gives 120 + doorWinBoxFixNum. The centre stays at (0, 50, -10).
                    ActualObj.GetComponent<BoxCollider>().size = new Vector3((length / 10 + 20), length / 10 + 10 + 20 + doorWinBoxFixNum, 1);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetDanKaiMenTopImage 5");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetDanKaiMenTopImage end");
    }
    /// <summary>
    /// Double-door icon: two leaves, "LeftMenBan" and "RightMenBan", each half the size of the
    /// single-door leaf and placed symmetrically, plus the same frame and "Men" children.
    /// </summary>
    void SetShuangKaiMenTopImage(ref GameObject ActualObj, int length, int width, double thickness)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetShuangKaiMenTopImage 1");
        if (ActualObj == null)
        {
            ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.ShuangKaiMenObj);
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetShuangKaiMenTopImage 2");
        var dataLeft = ShareMethods.GetSubGameObjectBySubName(ActualObj, "LeftMenBan");
        var dataRight = ShareMethods.GetSubGameObjectBySubName(ActualObj, "RightMenBan");
        var dataKuang = ShareMethods.GetSubGameObjectBySubName(ActualObj, "MenKuang");
        var dataMenShan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "Men");
        // Only the four children need to exist here. Sprite sizing also needs all four UISprites,
        // but the version branch and the collider run whenever the four children are found.
        if (dataLeft != null && dataRight != null && dataKuang != null && dataMenShan != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetShuangKaiMenTopImage 3");
            var MenShan = dataMenShan.GetComponent<UISprite>();
            var LeftSprite = dataLeft.GetComponent<UISprite>();
            var RightSprite = dataRight.GetComponent<UISprite>();
            var MenKuang = dataKuang.GetComponent<UISprite>();
            if (MenShan != null && LeftSprite != null && RightSprite != null && MenKuang != null)
            {
                MenKuang.width = length / 10 + 8;
                // The frame height uses half the length term: length 900 gives 45 + 9 = 54.
                MenKuang.height = length / 10 / 2 + length / 100;
                MenShan.width = length / 10;
                MenShan.height = width / 10 / 2;
                // Each leaf is length/20 high and length/100 wide: 45 by 9 for length 900. The
                // leaves sit at x = -45 and x = +45.
                LeftSprite.height = length / 10 / 2;
                LeftSprite.width = length / 50 / 2;
                RightSprite.height = length / 10 / 2;
                RightSprite.width = length / 50 / 2;
                dataLeft.transform.localPosition = new Vector3(-(length / 10 / 2), (float)thickness, 0);
                dataRight.transform.localPosition = new Vector3((length / 10 / 2), (float)thickness, 0);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetShuangKaiMenTopImage 4");
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                dataKuang.transform.localPosition = new Vector3(0, -(width / 10 / 2), 0);
            }
            else
            {
                dataMenShan.transform.localScale = new Vector3(1, (float)thickness /5, 1);
                dataKuang.transform.localPosition = new Vector3(0, (float)thickness, 0);
                // MenShan may be null at this point, because the sprite checks above guarded only
                // the sizing block.
                if (MenShan != null)
                {
                    MenShan.height = 10;
                }
            }
            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            //on top hole
            ActualObj.GetComponent<BoxCollider>().size = new Vector3((length / 10 + 20), 100 + (float)thickness * 2, 1);
            ActualObj.GetComponent<BoxCollider>().center = new Vector3(0, 50, -10);
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                // Under version 2 the collider height is length/20 + 30 + doorWinBoxFixNum, so 900
                // gives 75 + doorWinBoxFixNum.
                ActualObj.GetComponent<BoxCollider>().size = new Vector3((length / 10 + 20), length / 10 / 2 +10+20+doorWinBoxFixNum, 1);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetShuangKaiMenTopImage 5");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetShuangKaiMenTopImage end");
    }
    /// <summary>
    /// Sliding-door icon: one sprite sized from length, and a child named "TuiLaMen" placed or
    /// scaled by thickness.
    /// </summary>
    void SetTuiLaMenTopImage(ref GameObject ActualObj, int length, int width, double thickness)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetTuiLaMenTopImage 1");
        if (ActualObj == null)
        {
            ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.TuiLaMenObj);
        }
        if (ActualObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetTuiLaMenTopImage 2");
            var Sprite = ActualObj.GetComponentInChildren<UISprite>();
            if (Sprite != null)
            {
                Sprite.width = length / 10;
            }
            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetTuiLaMenTopImage 3");
            // Only the size is set, so the collider centre keeps whatever value it has. Thickness
            // is not clamped here, and thickness 0 yields a zero-height collider.
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 5, (float)thickness * 2, -10);//center on top hole
            var data = ShareMethods.GetSubGameObjectBySubName(ActualObj, "TuiLaMen");
            if (data != null)
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    data.transform.localPosition = new Vector3(0, 0, 0);
                    if (Sprite != null)
                    {
                        Sprite.height = width / 10;
                    }
                }
                else
                {
                    // Y scale is thickness / 10 with no clamp: thickness 5 gives 0.5, and
                    // thickness 25 gives 2.5.
                    data.transform.localScale = new Vector3(1, (float)thickness /10, 1);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetTuiLaMenTopImage 4");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetTuiLaMenTopImage end");
    }
    /// <summary>
    /// Finds the child named "Furniture_XNT" and starts the MakeWallHoleMeshCreateGObj coroutine
    /// with it. The bool argument records which search found it.
    /// </summary>
    public void MakeWallHoleMesh(GameObject SetFurnture)
    {
        if (SetFurnture != null && SetFurnture.transform.GetChild(0) != null)
        {
            {
                // The first child is searched first; a match there passes false.
                GameObject mesh = ShareMethods.GetSubGameObjectBySubName(SetFurnture.transform.GetChild(0).gameObject, "Furniture_XNT");
                if (mesh != null)
                {
                    StartCoroutine(MakeWallHoleMeshCreateGObj(SetFurnture, mesh, false));
                    // Returning here keeps the fallback search below from starting a second
                    // coroutine for the same object.
                    return;
                }
            }
            {
                // The fallback searches from SetFurnture itself and passes true. If neither search
                // finds a match, no coroutine starts.
                GameObject mesh = ShareMethods.GetSubGameObjectBySubName(SetFurnture, "Furniture_XNT");
                if (mesh != null)
                {
                    StartCoroutine(MakeWallHoleMeshCreateGObj(SetFurnture, mesh, true));
                }
            }
        }
    }
}
