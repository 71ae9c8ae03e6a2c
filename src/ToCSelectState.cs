/*
 * Makes the currently selected object pulse through shades of grey so the selection stands out,
 * either in the 2D plan (NGUI sprites and textures of doors, windows, holes, walls, floors and
 * their points) or in 3D (mesh material colours of floors, walls and ceilings). Both pulse methods
 * share greyLevel and isAdd: each call moves greyLevel by fixNum, builds an equal-channel grey,
 * paints the targets, then flips direction once a bound is passed. For the 3D path,
 * recordChangeColorGObj caches the selected object and its colour before pulsing, and
 * recoveryChangeColorGObj writes that colour back afterwards, so record must come first. Awake
 * publishes the instance through the static current field.
 */
using UnityEngine;

public class ToCSelectState : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static ToCSelectState current;


    /// <summary>
    /// Colour captured by recordChangeColorGObj and written back by recoveryChangeColorGObj; it is
    /// white when the recorded object was not a wall, ceiling or floor.
    /// </summary>
    private Color oldColor = Color.white;
    /// <summary>
    /// Same value as Color.white; referenced only by is3DFurnitureSetCloor.
    /// </summary>
    private Color white = new Color(1,1,1);

    [HideInInspector]
    public GameObject Producte;
    /// <summary>
    /// Grey intensity on a 0–255 scale, divided by 255 when the colour is built; shared by the 2D
    /// and 3D pulses.
    /// </summary>
    private int greyLevel = 150;
    /// <summary>
    /// Amount greyLevel moves on each pulse call.
    /// </summary>
    private int fixNum = 10;

    /// <summary>
    /// Direction of the pulse. It flips only after greyLevel has passed a bound, so each extreme
    /// overshoots by one step.
    /// </summary>
    private bool isAdd = true;

    void Start()
    {

    }
    void Awake()
    {
        // Other scripts reach this component through the static field rather than by searching the
        // scene.
        current = this;
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// The object whose colour was cached; recovery clears it, so a second recovery call does
    /// nothing.
    /// </summary>
    private GameObject lastGObj;


    bool isBeginChangeColor;

    private GameObject _new;
    ///<summary>
    ///缓存被选中的物体的颜色信息
    ///</summary>
    void recordChangeColorGObj()
    {
        Debug.Log("recordChangeColorGObj aaaa");
        // Stored for every tag, so an untagged object is later restored to white.
        lastGObj = DrawWallSizeInfo.current.currentObj;
        if (DrawWallSizeInfo.current.currentObj.CompareTag("Wall"))
        {
            oldColor = DrawWallSizeInfo.current.currentObj.gameObject.GetComponent<MeshRenderer>().material.color;
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Celling"))
        {
            oldColor = DrawWallSizeInfo.current.currentObj.gameObject.GetComponent<MeshRenderer>().material.color;
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Floor"))
        {
            oldColor = DrawWallSizeInfo.current.currentObj.gameObject.GetComponent<MeshRenderer>().material.color;
        }
        else
        {
            oldColor = Color.white;
        }
    }

    ///<summary>
    ///恢复被选中的物体的颜色信息
    ///</summary>
    void recoveryChangeColorGObj()
    {
        // Without a MeshRenderer nothing is restored and lastGObj is kept.
        if (lastGObj != null && lastGObj.GetComponent<MeshRenderer>() != null)
        {
            // Ceiling partition objects keep whatever colour they have when recovery runs.
            if (!lastGObj.CompareTag("CeilingPartition") && !lastGObj.CompareTag("CeilingPartitionFloor"))
            {
                lastGObj.GetComponent<MeshRenderer>().material.color = oldColor;

            }
            // Cleared only after a restore attempt on an object with a renderer.
            lastGObj = null;
        }
    }

    /// <summary>
    /// Chooses targets by the tag of DrawLineTo2D's current object and gives each the same grey for
    /// this step.
    /// </summary>
    void changeSpriteIs2D()
    {
        // The step comes before the colour is built, so the first call from 150 paints 160.
        if (isAdd)
        {
            greyLevel += fixNum;
        }
        else
        {
            greyLevel -= fixNum;
        }
        // Equal red, green and blue give a grey. At greyLevel 150 each channel is 150/255, about 0.59.
        Color heibai = new Color(greyLevel / 255f, greyLevel / 255f, greyLevel / 255f);
        // A door is coloured through named child objects found by
        // ShareMethods.GetSubGameObjectBySubName.
        if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Door")
        {
            GameObject luodichuangGObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "TuiLaMen");
            GameObject checkPointLeftObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "LeftMenBan");
            GameObject checkPointRightObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "RightMenBan");
            GameObject checkPointObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "MenBan");
            GameObject DIYMenKuangObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "MenKuang");
            GameObject DIYMenObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "Men");
            // Single-panel layout; the two-panel block below is checked separately, so both can
            // run when all children exist.
            if (DIYMenObj != null && DIYMenKuangObj != null && checkPointObj != null)
            {
                DIYMenObj.GetComponent<UISprite>().color = heibai;
                DIYMenKuangObj.GetComponent<UISprite>().color = heibai;
                checkPointObj.GetComponent<UISprite>().color = heibai;
            }

            if (DIYMenObj != null && DIYMenKuangObj != null && checkPointLeftObj != null && checkPointRightObj != null)
            {
                DIYMenObj.GetComponent<UISprite>().color = heibai;
                DIYMenKuangObj.GetComponent<UISprite>().color = heibai;
                checkPointLeftObj.GetComponent<UISprite>().color = heibai;
                checkPointRightObj.GetComponent<UISprite>().color = heibai;

            }
            // The TuiLaMen child is tinted whenever present, independent of the panel checks.
            if (luodichuangGObj != null)
            {
                luodichuangGObj.GetComponent<UISprite>().color = heibai;
            }

        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Floor")
        {
            // The room is looked up by using the floor object's name as its GUID; if none is
            // found, pulsing goes ahead.
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(DrawLineTo2D.current.currentDrawLine2DProductObj.name);
            if (currentRoomDto != null)
            {
                // A room with no floor texture, or texture "0", is not pulsed. Returning here also
                // skips the bound check, so greyLevel keeps moving the same way.
                if (currentRoomDto.floorTextureID == null || currentRoomDto.floorTextureID == "0")
                {
                    return;
                }
            }

            // The floor mesh itself is tinted, then the walls of each room whose GUID appears in
            // the floor name.
            DrawLineTo2D.current.currentDrawLine2DProductObj.GetComponent<MeshRenderer>().material.color = heibai;

            string floorName = DrawLineTo2D.current.currentDrawLine2DProductObj.name;
            System.Collections.Generic.List<GaiaDrawingEnginee.GaiaRoom> roomList = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
            if (roomList != null && roomList.Count > 0)
            {
                foreach (GaiaDrawingEnginee.GaiaRoom aRoom in roomList)
                {
                    // A substring match, so every room whose GUID occurs in the name is handled
                    // and currentClickRoomGUID ends as the last one matched.
                    if (floorName.Contains(aRoom.GUID))
                    {
                        ShareMethods.currentClickRoomGUID = aRoom.GUID;
                        foreach (GaiaDrawingEnginee.GaiaWall aWall in aRoom.GetWalls())
                        {
                            // Each wall's texture and both of its endpoint sprites receive the
                            // same grey.
                            AccurateDrawShareMathods.current.get2DWallGObjByName(aWall.GUID).transform.GetComponent<UITexture>().color = heibai;
                            GameObject StartingPoint = AccurateDrawShareMathods.current.get2DWallPoint(aWall.StartingPoint.GUID);
                            GameObject EndingPoint = AccurateDrawShareMathods.current.get2DWallPoint(aWall.EndingPoint.GUID);
                            StartingPoint.GetComponent<UISprite>().color = heibai;
                            EndingPoint.GetComponent<UISprite>().color = heibai;
                        }
                    }
                }
            }

        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Wall")
        {
            GameObject currentWallGObj = null;////当前选中的墙壁对象
            GameObject currentWallOldPointObj = null;////当前选中的墙壁的一个墙壁点
            GameObject currentWallNewPointObj = null;////当前选中的墙壁的另一个墙壁点
            currentWallGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;//获取当前墙壁对象
            string wallGObjName = DrawLineTo2D.current.currentDrawLine2DProductObj.name;
            // The wall object's name serves as the GUID of its engine wall; if no wall matches,
            // nothing is tinted but greyLevel has still moved.
            GaiaDrawingEnginee.GaiaWall currentWallGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGObjName);
            if (currentWallGaiaWall != null)
            {
                currentWallOldPointObj = AccurateDrawShareMathods.current.get2DWallPoint(currentWallGaiaWall.StartingPoint.GUID);
                currentWallNewPointObj = AccurateDrawShareMathods.current.get2DWallPoint(currentWallGaiaWall.EndingPoint.GUID);

                // All three objects must be found, otherwise none of them is tinted.
                if (currentWallGObj != null && currentWallOldPointObj != null && currentWallNewPointObj != null)
                {
                    currentWallGObj.transform.GetComponent<UITexture>().color = heibai;
                    currentWallOldPointObj.GetComponent<UISprite>().color = heibai;
                    currentWallNewPointObj.GetComponent<UISprite>().color = heibai;

                }
            }

        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Window")
        {
            GameObject LuoDiCuangObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "LuoDiChuang");
            GameObject ChuangHuObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "ChuangHu");
            GameObject PiaoChuangObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "PiaoChuang");
            // Only the first child found, checked in the order LuoDiChuang, ChuangHu, PiaoChuang,
            // is tinted.
            if (LuoDiCuangObj != null)
            {
                LuoDiCuangObj.GetComponent<UISprite>().color = heibai;

            }
            else if (ChuangHuObj != null)
            {
                ChuangHuObj.GetComponent<UISprite>().color = heibai;
            }
            else if (PiaoChuangObj != null)
            {
                PiaoChuangObj.GetComponent<UISprite>().color = heibai;

            }

        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Hole")
        {
            // A hole is tinted through its TuiLaMen child, if it has one.
            GameObject LuoDiChuangObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "TuiLaMen");
            if (LuoDiChuangObj != null)
            {
                LuoDiChuangObj.GetComponent<UISprite>().color = heibai;
            }


        }
        else
        {
            // Any other tag tints DrawRoomScript's tapped object, not DrawLineTo2D's object.
            Producte = DrawRoomScript.drawRoomScript.ontapGObj;
            Producte.GetComponent<UITexture>().color = heibai;
        }
        // From 150 going up: 160 … 210, where 210 > 200 turns it down; then 200 … 140, where 140 <
        // 150 turns it up. The 2D pulse thus runs between 140 and 210.
        if (greyLevel > 200)
        {
            isAdd = false;
        }
        if (greyLevel < 150)
        {

            isAdd = true;

        }

    }
    /// <summary>
    /// Tints DrawWallSizeInfo's current object, the same object recordChangeColorGObj caches.
    /// </summary>
    void changeSpriteIs3D()
    {
        if (isAdd)
        {
            greyLevel += fixNum;

        }
        else
        {
            greyLevel -= fixNum;
        }
        Color heibai = new Color(greyLevel / 255f, greyLevel / 255f, greyLevel / 255f);


        // Furniture and light branches do nothing, yet greyLevel still steps for them.
        if (DrawWallSizeInfo.current.currentObj.CompareTag("Furniture"))
        {
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Floor"))
        {
            is3DFloorSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, heibai);


        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Wall"))
        {
            is3DWallSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, heibai);

        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Celling"))
        {
            is3DCellingSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, heibai);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("MyLightTag"))
        {
        }

        // Up to 260 before turning, since only values above 255 flip; down to 140 as in the 2D
        // pulse.
        if (greyLevel > 255)
            isAdd = false;
        if (greyLevel < 150)
            isAdd = true;
    }


    /// <summary>
    /// Walks the children of the first child from last to first, leaving any whose lower-cased name
    /// contains "_xnt".
    /// </summary>
    void is3DFurnitureSetCloor(GameObject obj, Color heibai)
    {
        GameObject jiaJuMesh = obj.transform.GetChild(0).transform.gameObject;
        for (int j = jiaJuMesh.transform.childCount - 1; j >= 0; j--)
        {
            if (jiaJuMesh.transform.GetChild(j).gameObject.name.ToLower().Contains("_xnt"))
            {

            }
            else
            {
                // Children with a MeshRenderer receive the pulse grey.
                if (jiaJuMesh.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>() != null)
                {
                    jiaJuMesh.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>().material.color = heibai;
                }
                else
                {
                    jiaJuMesh.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>().material.color = white;
                }
            }
        }
    }

    /// <summary>
    /// Tints the floor's material when it has a MeshRenderer; otherwise does nothing.
    /// </summary>
    void is3DFloorSetCloor(GameObject obj, Color heibai)
    {
        
        if (obj.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            obj.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
    /// <summary>
    /// Same behaviour as the floor method, for walls.
    /// </summary>
    void is3DWallSetCloor(GameObject obj, Color heibai)
    {
        
        if (obj.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            obj.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
    /// <summary>
    /// Same behaviour as the floor method, for ceilings tagged "Celling".
    /// </summary>
    void is3DCellingSetCloor(GameObject obj, Color heibai)
    {
        
        if (obj.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            obj.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
}
