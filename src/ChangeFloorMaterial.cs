/*
 * Gives a floor object a default material and tile size when no product texture has been chosen
 * for a room or for a BoDaXianDto region. It also reports stored tile sizes and default texture
 * IDs. The public changeFloorMaterial overloads check for a missing FloorTex ProductID and, where
 * needed, find the owning RoomDto through ShareMethods.GetRoomDtoDataByGUID. They then call
 * setMaterialByRoomType, which sets the Renderer material and writes a "width_height" string into
 * FloorTex.TexSize. getFloorWidthAndHeight parses that string back into numbers. Every choice
 * depends on the shared DrawRoomScript.drawRoomScript.UserCompanyRange value and, for "民用", on the
 * room's parsed romeTypeCode.
 */
using UnityEngine;
using GaiaDrawingEnginee;
using Newtonsoft.Json;
using UnityEngine.Networking;
using System;
using System.Linq;
using Mono.Data.Sqlite;

/// <summary>
/// Holds no state of its own; every member is static and reads shared state from DrawRoomScript,
/// ShareMethods and GlobalObject.
/// </summary>
public class ChangeFloorMaterial 
{
    
    /// <summary>
    /// 更换地面地砖材质
    /// </summary>
    public static void changeFloorMaterial(GameObject floorGObj,GaiaRoom gaiaRoom) {
        if (floorGObj == null) {
            return;
        }
        if (gaiaRoom != null) {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
            if (room != null) {
                // A room whose FloorTex already has a ProductID keeps its texture. Passing null as
                // the region makes setMaterialByRoomType write the size into the room's own
                // FloorTex.
                if (room.FloorTex == null || string.IsNullOrEmpty(room.FloorTex.ProductID)) {
                    setMaterialByRoomType(floorGObj, room,null);
                }
            }
        }
    }
    /// <summary>
    /// 更换地面地砖材质
    /// </summary>
    public static void changeFloorMaterial(GameObject floorGObj, RoomDto roomDto) {
        if (floorGObj == null) {
            return;
        }
        if (roomDto != null) {
            if (roomDto.FloorTex == null || string.IsNullOrEmpty(roomDto.FloorTex.ProductID)) {
                setMaterialByRoomType(floorGObj, roomDto,null);
            }
        }
    }
    /// <summary>
    /// 更换地面地砖材质
    /// </summary>
    public static void changeFloorMaterial(GameObject floorGObj, BoDaXianDto bodaxianDto) {
        if (floorGObj == null) {
            return;
        }
        if (bodaxianDto != null) {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(bodaxianDto.RoomGUID);
            if (room != null) {
                // The test is on the region's own FloorTex, not the room's. The room is still
                // passed so that its type code drives the material choice.
                if (bodaxianDto.FloorTex == null || string.IsNullOrEmpty(bodaxianDto.FloorTex.ProductID)) {
                    setMaterialByRoomType(floorGObj, room, bodaxianDto);
                }
            }
        }
    }
    /// <summary>
    /// 设置地砖样式
    /// </summary>
    private static void setMaterialByRoomType(GameObject floorGObj, RoomDto _room,BoDaXianDto _boDaXian) {
        // Creates an empty MyTextureDto so the TexSize assignment below has an object to write to.
        // When a region is passed, the room's FloorTex may be created here even though only the
        // region's size is written.
        if (_room != null) {
            if (_room.FloorTex == null) {
                _room.FloorTex = new MyTextureDto();
            }
        }
        if (_boDaXian != null) {
            if (_boDaXian.FloorTex == null) {
                _boDaXian.FloorTex = new MyTextureDto();
            }
        }
        // An empty range goes to the else branch. A non-empty value other than "办公" or "民用"
        // assigns no material and leaves str_texsize empty, so TexSize is overwritten with "".
        if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange)) {
            string str_texsize = "";
            if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公") {
                floorGObj.GetComponent<Renderer>().material = GlobalObject.floor68455;
                // The size string is one value repeated around an underscore; for example, a
                // defFloorTileSIze of 800 gives "800_800".
                str_texsize = ShareMethods.defFloorTileSIze.ToString() + "_" + ShareMethods.defFloorTileSIze.ToString();
            } else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用") {
                //判断是否是厨房，客厅，餐厅，走道。
                int typeCode = 0;
                // TryParse leaves typeCode at 0 when romeTypeCode is null or not numeric, which
                // falls into the default case.
                int.TryParse(_room.romeTypeCode, out typeCode);
                switch (typeCode) {
                    case 103:
                    case 120:
                    case 200:
                    case 210:
                    case 230:
                    case 240:
                        floorGObj.GetComponent<Renderer>().material = GlobalObject.floor127113;
                        str_texsize = ShareMethods.defFloorTileSIze.ToString() + "_" + ShareMethods.defFloorTileSIze.ToString();
                        break;
                    default:
                        floorGObj.GetComponent<Renderer>().material = GlobalObject.floor124396;
                        str_texsize = ShareMethods.defFloorSize.ToString() + "_" + ShareMethods.defFloorSize.ToString();
                        break;
                }
            }
            if (_boDaXian != null) {
                bool canSetBoDaXianFloorTexSize = true;
                // The scan stops at the first custom image that has State other than 1, category
                // "bodaxianfenqu" (compared in lower case), a WallGUID containing this region's
                // GUID and a ShowType other than JuZhong. Such an image leaves the region's
                // TexSize untouched.
                foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                    if (item != null) {
                        if (item.State != 1 && item.BelongCategory.ToLower() == "bodaxianfenqu" && item.WallGUID.Contains(_boDaXian.GUID) && item.ShowType != CustomImageType.JuZhong) {
                            canSetBoDaXianFloorTexSize = false;
                            break;
                        }
                    }
                }
                if (canSetBoDaXianFloorTexSize) {
                    _boDaXian.FloorTex.TexSize = str_texsize;
                }
            } else {
                // Without a region, the room's TexSize is overwritten on every call.
                _room.FloorTex.TexSize = str_texsize;
            }
        } else {
            // Follows the same region check as above, but always uses floor124396 with
            // defFloorSize, whatever the room type.
            string str_texsize = "";
            floorGObj.GetComponent<Renderer>().material = GlobalObject.floor124396;
            str_texsize = ShareMethods.defFloorSize.ToString() + "_" + ShareMethods.defFloorSize.ToString();
            if (_boDaXian != null) {
                bool canSetBoDaXianFloorTexSize = true;
                foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                    if (item != null) {
                        if (item.State != 1 && item.BelongCategory.ToLower() == "bodaxianfenqu" && item.WallGUID.Contains(_boDaXian.GUID) && item.ShowType != CustomImageType.JuZhong) {
                            canSetBoDaXianFloorTexSize = false;
                            break;
                        }
                    }
                }
                if (canSetBoDaXianFloorTexSize) {
                    _boDaXian.FloorTex.TexSize = str_texsize;
                }
            } else {
                _room.FloorTex.TexSize = str_texsize;
            }
        }
    }
    /// <summary>
    /// 更改地面默认材质来加载平面材质
    /// </summary>
    public static void changeFloorMaterial(GameObject floorGObj,bool is2DFloor = false) {
        if (floorGObj == null) {
            return;
        }
        // This overload ignores room type and TexSize: "办公" gets floor68455, and any other value,
        // including an empty one, gets defWallMat.
        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公") {
            floorGObj.GetComponent<Renderer>().material = GlobalObject.floor68455;
        } else {
            floorGObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        }
        if (is2DFloor) {//只有加载2D平面时，才会使用UV平面
            // The shader is looked up by name at runtime, so "Custom/RotateUVs" must be available
            // to Shader.Find for the 2D view.
            floorGObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
            return;
        }
    }

    /// <summary>
    /// 获取地砖的宽高
    /// </summary>
    public static void getFloorWidthAndHeight(RoomDto _room, out float width, out float height) {
        // Returns 2048 by 2048 when the room, FloorTex or TexSize is missing, or when the string
        // does not split into exactly two non-empty parts. "800_800" yields 800 and 800, while
        // "800" keeps 2048 for both. A part that fails float.TryParse becomes 0, so "abc_800"
        // gives width 0 and height 800.
        width = 2048;
        height = 2048;
        if (_room != null) {
            if (_room.FloorTex != null) {
                if (!string.IsNullOrEmpty(_room.FloorTex.TexSize)) {
                    string[] texStr = _room.FloorTex.TexSize.Split(new char[] { '_' });
                    if (texStr.Length == 2 && !string.IsNullOrEmpty(texStr[0]) && !string.IsNullOrEmpty(texStr[1])) {
                        float.TryParse(texStr[0], out width);
                        float.TryParse(texStr[1], out height);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same parsing, applied to the region's own FloorTex; it does not fall back to the owning
    /// room's size.
    /// </summary>
    public static void getFloorWidthAndHeight(BoDaXianDto _boDaXian, out float width, out float height) {
        width = 2048;
        height = 2048;
        if (_boDaXian != null) {
            if (_boDaXian.FloorTex != null) {
                if (!string.IsNullOrEmpty(_boDaXian.FloorTex.TexSize)) {
                    string[] texStr = _boDaXian.FloorTex.TexSize.Split(new char[] { '_' });
                    if (texStr.Length == 2 && !string.IsNullOrEmpty(texStr[0]) && !string.IsNullOrEmpty(texStr[1])) {
                        float.TryParse(texStr[0], out width);
                        float.TryParse(texStr[1], out height);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取房间的默认地面纹理ID
    /// </summary>
    public static long getDefaultFloorTextureID(RoomDto _room) {
        // Follows the same range and type-code rules as setMaterialByRoomType, but returns an ID
        // instead of setting a material. An empty or unrecognised range keeps this initial value.
        long defFloorTextureID = 930848;
        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公") {
            defFloorTextureID = 862219;
        } else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用") {
            defFloorTextureID = 930848;
            // A null room keeps the "民用" default ID.
            if (_room != null) {
                //判断是否是厨房，客厅，餐厅，走道。
                int typeCode = 0;
                int.TryParse(_room.romeTypeCode, out typeCode);
                switch (typeCode) {
                    case 103:
                    case 120:
                    case 200:
                    case 210:
                    case 230:
                    case 240:
                        defFloorTextureID = 938248;
                        break;
                    default:
                        defFloorTextureID = 930848;
                        break;
                }
            }
        }
        return defFloorTextureID;
    }

    /// <summary>
    /// 获取房间的默认地面纹理ID
    /// </summary>
    public static long getDefaultFloorTextureID(BoDaXianDto bodaxianDto) {
        long defFloorTextureID = 930848;
        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公") {
            defFloorTextureID = 862219;
        } else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用") {
            defFloorTextureID = 930848;
            if (bodaxianDto != null) {
                // The region's type code comes from its owning room; if that room cannot be found,
                // the "民用" default ID is kept.
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(bodaxianDto.RoomGUID);
                if (_room != null) {
                    //判断是否是厨房，客厅，餐厅，走道。
                    int typeCode = 0;
                    int.TryParse(_room.romeTypeCode, out typeCode);
                    switch (typeCode) {
                        case 103:
                        case 120:
                        case 200:
                        case 210:
                        case 230:
                        case 240:
                            defFloorTextureID = 938248;
                            break;
                        default:
                            defFloorTextureID = 930848;
                            break;
                    }
                }
            }
        }
        return defFloorTextureID;
    }
}
