/*
 * Describes one placed product: catalogue and pricing references, size and position strings, wall
 * and column attachment, lighting and material settings, and a parent-child stacking link. A
 * product lists its children by GUID in OnProductGUIDList, and each child names its parent in
 * UpProductGUID. The add and delete methods update both sides together, and
 * setOldOnProductsGUIDToList moves the older comma-separated OnProductsGUID into the list.
 * Category checks compare categoryID with fixed numbers or with category lists held by
 * DrawRoomScript. setTempSizeAndCoordinate parses the size and position strings into float fields
 * that are left out of JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class RoomProductDto
{ 
    public string id { get; set; }

    public string gUID { get; set; }

    /// <summary>
    /// 户型ID
    /// </summary>
    public string RoomDtoGuid { get; set; }

    /// <summary>
    /// 货品主键ID
    /// </summary>
    public string productID { get; set; }

    /// <summary>
    /// 商品类别
    /// </summary>
    public int categoryID { get; set; }

    /// <summary>
    /// 产品公司ID
    /// </summary>
    public string productCompanyID { get; set; }

    /// <summary>
    /// 产品定价方案ID
    /// </summary>
    public string productPriceID { get; set; }

    /// <summary>
    /// 产品价格
    /// </summary>
    public double price { get; set; }

    /// <summary>
    /// 初始尺寸
    /// </summary>
    public string originalSize { get; set; }

    /// <summary>
    /// 实际尺寸
    /// </summary>
    public string realSize { get; set; }

    /// <summary>
    /// 坐标
    /// </summary>
    public string coordinate { get; set; }

    /// <summary>
    /// 组合状态：X,Y,Z使用“_”分隔 0为正常，1为翻转
    /// </summary>
    public string FlipStatus { get; set; }

    /// <summary>
    /// 1.是挂在天花板上的商品
    /// </summary>
    public int isPendant { get; set; }

    /// <summary>
    /// 墙体GUID
    /// </summary>
    public string wallGUID { get; set; }

    /// <summary>
    /// 聚光灯时的光范围
    /// </summary>
    public double lightRange { get; set; }

    /// <summary>
    /// 聚光灯时的光强度
    /// </summary>
    public double lightness { get; set; }

    /// <summary>
    /// 1.是贴片
    /// </summary>
    public int isMaterial { get; set; }

    /// <summary>
    /// 1.是软装
    /// </summary>
    public int isInSaling { get; set; }

    /// <summary>
    /// 旋转角度
    /// </summary>
    public double angle { get; set; }

    /// <summary>
    /// 距离模型底线距离
    /// </summary>
    public double marginFloor { get; set; }

    /// <summary>
    /// 距离墙左侧距离
    /// </summary>
    public double marginLeft { get; set; }

    /// <summary>
    /// 登录接口返回的产品时间戳
    /// </summary>
    public string productTimeStamp { get; set; }

    /// <summary>
    /// 商品是否过期：1 - 是，0 - 否
    /// </summary>
    public int productOverdue { get; set; }

    /// <summary>
    /// 商品根ID
    /// </summary>
    public string productRootID { get; set; }

    /// <summary>
    /// 商品材质地址
    /// </summary>
    public string ProductDtoTextureURL { get; set; }

    /// <summary>
    /// 删除状态 0正常1删除
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 模型ID
    /// </summary>
    public string ModelID { get; set; }

    /// <summary>
    /// 产品贴图ID
    /// </summary>
    public string MakeupID { get; set; }

    /// <summary>
    /// 上层商品GUID
    /// </summary>
    public string UpProductGUID { get; set; }

    /// <summary>
    /// 上面商品GUID
    /// </summary>
    public string OnProductsGUID { get; set; }

    /// <summary>
    /// 上面商品GUID
    /// </summary>
    public List<string> OnProductGUIDList { get; set; }

    /// <summary>
    /// 床品ID
    /// </summary>
    public string BeddingGUID { get; set; }

    /// <summary>
    /// 定价库可选项明细ID
    /// </summary>
    public string PriceOptionalDetailGUID { get; set; }

    /// <summary>
    /// 定价库明细ID
    /// </summary>
    public string PriceOptionDetailID { get; set; }

    /// <summary>
    /// 货品的成组ID
    /// </summary>
    public string GroupGUID { get; set; }

    /// <summary>
    /// 是否用户自建 0：否 1：是
    /// </summary>
    public int isUserCreate { get; set; }

    /// <summary>
    /// Most string references start as empty strings rather than null. id, RoomDtoGuid,
    /// OnProductsGUID, OnProductGUIDList and the string properties declared after the constructor
    /// stay null.
    /// </summary>
    public RoomProductDto()
    {
        this.gUID = "";
        this.productID = "";
        this.categoryID = 0;
        this.productCompanyID = "";
        this.productPriceID = "";
        this.originalSize = "";
        this.realSize = "";
        this.coordinate = "";
        this.FlipStatus = "";
        this.wallGUID = "";
        this.productRootID = "";
        this.ProductDtoTextureURL = "";
        this.MakeupID = "";
        this.ModelID = "";
        this.UpProductGUID = "";
        this.BeddingGUID = "";
        this.PriceOptionalDetailGUID = "";
        this.PriceOptionDetailID = "";
        this.GroupGUID = "";
    }
    
    /// <summary>
    /// Created non-null along with zhuZiYaoXianList and miniModelChangeMat, so these can be used
    /// without null checks.
    /// </summary>
    public ProductFloorDto ProductFloor = new ProductFloorDto();
    /// <summary>
    /// 如果是主灯，主灯引线数据
    /// </summary>
    public List<YaoXianDto> zhuZiYaoXianList = new List<YaoXianDto>();

    public List<RoomProductMiniModelChangeMat> miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();

    /// <summary>
    /// 是否关联产品(存储在关联数据库中的产品关联关系ID)
    /// </summary>
    public int RelationProductID { get; set; }
    /// <summary>
    /// 梁柱包空间保存材质
    /// </summary>
    public string liangZhuTexProID { get; set; }
    /// <summary>
    /// 梁柱包空间保存材质地址
    /// </summary>
    public string liangZhuTexProImgDownloadURL { get; set; }

    public int liangZhuTexProTexWidth { get; set; }

    public int liangZhuTexProTexHeight { get; set; }

    public int canDelete { get; set; }

    /// <summary>
    /// 产品挂在的柱子GUID
    /// </summary>
    public string onZhuZiGUID { get; set; }
    /// <summary>
    /// 梁柱包空间保存材质
    /// </summary>
    public string onZhuZiMeshName { get; set; }

    public string zhuZiTiJiaoXianID { get; set; }
    public int zhuZiTiJiaoXianHeight { get; set; }
    public string zhuZiDingXianID { get; set; }
    public int zhuZiDingXianHeight { get; set; }

    /// <summary>
    /// 规则柜调色板
    /// </summary>
    public string guiZaoNiSuCaiColor { get; set; }
    /// <summary>
    /// 规则柜层数
    /// </summary>
    public int GuiZaoNiLayer { get; set; }
    public double GuiZaoNiAngel { get; set; }
    
    /// <summary>
    /// 当前是否是简要模式，塑料材质以及碰撞方式可变为简要
    /// </summary>
    public bool isMiniVersion { get; set; }

    public bool RenderCanPassLight { get; set; }
    /// <summary>
    /// Working values filled by setTempSizeAndCoordinate. JsonIgnore keeps them out of Newtonsoft
    /// serialization, so after deserialization they hold 0 until recomputed.
    /// </summary>
    [JsonIgnore]
    public float _tempProlength;
    [JsonIgnore]
    public float _tempProWidth;
    [JsonIgnore]
    public float _tempProHeight;
    [JsonIgnore]
    public float _tempX;
    [JsonIgnore]
    public float _tempY;

    public bool IsChangeHeight { get; set; }

    /// <summary>
    /// 是否可以查看该材质应用到相同材质的其他部分的菜单
    /// </summary>
    public bool ShowMatSameAs { get; set; }

    public bool ShowReplaceBtn { get; set; }

    public ShowMenuControllerPointDto MenuLocation { get; set; }

    /// <summary>
    /// True for five fixed categoryID values; no other data is consulted.
    /// </summary>
    public bool checkHangCeilling() {
        if (this.categoryID == 7333 || this.categoryID == 3305 ||
            this.categoryID == 10110 || this.categoryID == 7396 || this.categoryID == 22300) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Wall categories are held as strings, so categoryID is converted with ToString before the
    /// lookup; 10130 also qualifies.
    /// </summary>
    public bool checkOnTheWall() {
        if (DrawRoomScript.drawRoomScript.wallCategorys.Contains(this.categoryID.ToString()) ||
            this.categoryID == 10130) {
            return true;
        }
        return false;
    }

    public bool checkIsModelingWall() {
        if(DrawRoomScript.drawRoomScript.modelingWallCategorys.Contains(this.categoryID.ToString())) {
            return true;
        }
        return false;
    }

    public bool IsNullOrDeleted()
    {
        if (this == null || this.DeleteStatus == 1) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shallow copy: the lists and reference members such as ProductFloor and MenuLocation are
    /// shared with the original. For example, changing the copy's OnProductGUIDList also changes
    /// this one's.
    /// </summary>
    public RoomProductDto Clone()
    {
        return (RoomProductDto) this.MemberwiseClone();
    }

    /// <summary>
    /// Moves the old comma-separated OnProductsGUID into OnProductGUIDList, then empties the string
    /// so the conversion runs only once per product. Example: "a,b,,a" splits into a, b, an empty
    /// entry and a again; the empty entry and the second a are skipped, giving [a, b].
    /// </summary>
    public void setOldOnProductsGUIDToList() {
        if (this!=null && OnProductGUIDList == null) {
            OnProductGUIDList = new List<string>();
        }
        if (this!=null && !string.IsNullOrEmpty(this.OnProductsGUID)) {
            HouseGroupProduct hp = null;
            HouseGroupProduct parentHp = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(this.gUID,out hp,out parentHp);
            // When GetProductInGroupAndLevel1Group reports both a group and a level-1 parent
            // group, the old children are not adopted. Each found child not already in the list
            // goes through delProToOnProductGUIDList. There its only effect is to set the child's
            // UpProductGUID to null, since its GUID is not in the list to remove.
            if (hp != null && parentHp!=null) {
                //成组了 暂时不管了 直接删除
                string[] guids = this.OnProductsGUID.Split(',');
                if (guids.Length > 0) {
                    foreach (string guid in guids) {
                        if (!string.IsNullOrEmpty(guid) && !OnProductGUIDList.Contains(guid)) {
                            RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid);
                            if (pro != null) {
                                this.delProToOnProductGUIDList(pro);
                            }
                        }
                    }
                }
                this.OnProductsGUID = "";
            }
            else {
                //没有成组的 正常转换数据
                string[] guids = this.OnProductsGUID.Split(',');
                if (guids.Length > 0) {
                    foreach (string guid in guids) {
                        if (!string.IsNullOrEmpty(guid) && !OnProductGUIDList.Contains(guid)) {
                            OnProductGUIDList.Add(guid);
                        }
                    }
                }
                this.OnProductsGUID = "";
            }
        }
    }
    /// <summary>
    /// Makes _pro a child of this product. It is first detached from the product named by its
    /// current UpProductGUID, so a child sits in only one parent's list. Its GUID is then added
    /// once and UpProductGUID is pointed here. Re-adding a child to its own parent removes and
    /// re-adds it, leaving the same end state.
    /// </summary>
    public void addProToOnProductGUIDList(RoomProductDto _pro) {
        RoomProductDto upPro = ShareMethods.GetProductDataByGUID(_pro.UpProductGUID);
        if (upPro != null) {
            upPro.delProToOnProductGUIDList(_pro);
        }
        if (this != null) {
            if (OnProductGUIDList == null) {
                OnProductGUIDList = new List<string>();
            }
            if (_pro!=null) {
                if (!OnProductGUIDList.Contains(_pro.gUID)) {
                    OnProductGUIDList.Add(_pro.gUID);
                }
                _pro.UpProductGUID = this.gUID;
            }
        }
    }
    /// <summary>
    /// Detaches _pro from this product's list and sets its UpProductGUID to null; a GUID not in the
    /// list is ignored but the parent link is still cleared.
    /// </summary>
    public void delProToOnProductGUIDList(RoomProductDto _pro) {
        if (this != null) {
            if (OnProductGUIDList == null) {
                OnProductGUIDList = new List<string>();
            }
            if (_pro != null) {
                if (OnProductGUIDList.Contains(_pro.gUID)) {
                    OnProductGUIDList.Remove(_pro.gUID);
                }
                _pro.UpProductGUID = null;
            }
        }
    }

    /// <summary>
    /// Swaps oldGUID for newGUID in the child list. Nothing changes when oldGUID is absent, and the
    /// add is skipped when newGUID is already present; children's UpProductGUID values are not
    /// touched.
    /// </summary>
    public void replaceOnProductGUIDList(string oldGUID,string newGUID) {
        if (this != null) {
            if (OnProductGUIDList == null) {
                OnProductGUIDList = new List<string>();
            }
            if (OnProductGUIDList.Contains(oldGUID)) {
                OnProductGUIDList.Remove(oldGUID);
                if (!OnProductGUIDList.Contains(newGUID)) {
                    OnProductGUIDList.Add(newGUID);
                }
            }
        }
    }

    /// <summary>
    /// Clears the legacy string and every child link, setting each found child's UpProductGUID to
    /// an empty string before the list is emptied.
    /// </summary>
    public void clearOnProductGUIDList() {
        if (this != null) {
            this.OnProductsGUID = "";
            if (OnProductGUIDList == null) {
                OnProductGUIDList = new List<string>();
            }
            foreach (string guid in OnProductGUIDList) {
                RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid);
                if (pro != null) {
                    pro.UpProductGUID = "";
                }
            }
            OnProductGUIDList.Clear();
        }
    }
    /// <summary>
    /// 设置阴影 参数  安装高度数值  不改变碰撞状态
    /// </summary>
    /// <param name="height"></param>
    public void setProMarginFloor(float height) {
        if (this != null) {
            // Only marginFloor changes, and IsChangeHeight is left as it is. The float overload
            // widens the value to double before comparing and storing.
            if (this.marginFloor != height) { 
                this.marginFloor = height;
            }
        }
    }
    public void setProMarginFloor(double height) {
        if (this != null) {
            if (this.marginFloor != height) {
                this.marginFloor = height;
            }
        }
    }

    /// <summary>
    /// 调整高度 参数  安装高度数值  改变碰撞状态 限制条件5厘米内  优化性能不再调用该接口
    /// </summary>
    /// <param name="height"></param>
    public void HandleSetProMarginFloor(double height) {
        // Sets IsChangeHeight to true alongside the height, which the setProMarginFloor overloads
        // do not.
        if (this != null) {
            this.IsChangeHeight = true;
            this.marginFloor = height;
        }
    }

    /// <summary>
    /// True for a fixed set of eleven categoryID values.
    /// </summary>
    public bool checkCustomCabinet() {
        bool isCustom = false;
        if (this != null) {
            if (this.categoryID == 1025 || this.categoryID == 7341 || this.categoryID == 1080 ||
                this.categoryID == 1075 || this.categoryID == 1085 || this.categoryID == 1120 || 
                this.categoryID == 23020 || this.categoryID == 23250 || this.categoryID == 23230 ||
                this.categoryID == 23240 || this.categoryID == 23190) {
                isCustom = true;
            }
        }
        return isCustom;
    }
    /// <summary>
    /// Parses realSize as length_width_height and the first two parts of coordinate as x_y,
    /// underscore-separated, into the temporary float fields. Example: realSize "120_60_75" with
    /// coordinate "10_20" gives 120, 60, 75, 10 and 20. If either string is null or empty, the
    /// fields keep their previous values.
    /// </summary>
    public void setTempSizeAndCoordinate() {
        if (!string.IsNullOrEmpty(this.realSize) && !string.IsNullOrEmpty(this.coordinate)) {
            string[] realSizeArr = this.realSize.Split('_');
            string[] coordinateArr = this.coordinate.Split('_');
            if (float.TryParse(realSizeArr[0], out this._tempProlength) && float.TryParse(realSizeArr[1], out this._tempProWidth) && float.TryParse(realSizeArr[2], out this._tempProHeight) &&
                 float.TryParse(coordinateArr[0], out this._tempX) && float.TryParse(coordinateArr[1], out this._tempY)) {

            } else {
                // TryParse writes as it goes, so a failure partway could leave some fields parsed;
                // zeroing all five keeps them consistent. Example: "120_x_75" leaves every field
                // 0.
                this._tempProlength = 0;
                this._tempProWidth = 0;
                this._tempProHeight = 0;
                this._tempX = 0;
                this._tempY = 0;
            }
        }
    }
}
/// <summary>
/// Material override for one sub-model part: library and category ids, diffuse texture URL and
/// colour, default and current texture size, offset and angle.
/// </summary>
public class RoomProductMiniModelChangeMat
{
    public string subModelMatName { get; set; }
    public int matLibraryID { get; set; }
    public int matCategoryID { get; set; }
    public string DiffuseUrl { get; set; }
    public string RGBColor { get; set; }      //can not be empty
    public int deffaultSizeWidth { get; set; }
    public int deffaultSizeHeight { get; set; }
    public int sizeWidth { get; set; }
    public int sizeHeight { get; set; }
    public double texOffsetX { get; set; }
    public double texOffsetY { get; set; }
    public double TexAngle { get; set; }
    /// <summary>
    /// All members are strings and numbers, so the memberwise copy is fully independent.
    /// </summary>
    public RoomProductMiniModelChangeMat Clone() {
        return (RoomProductMiniModelChangeMat)this.MemberwiseClone();
    }
}
