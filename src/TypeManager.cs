/// <summary>
/// Maps product sorts to the surface tags they belong on and answers whether a sort may be placed
/// on a given surface. getTag gives the lower-case tag for a sort (wallparent, wall, floor or
/// celling), which FurnitureInfo3D.parentTag uses. checkType compares a sort against a hit object's
/// tag and, for furniture, against the tag of what that furniture sits on. Both are pure lookups
/// with no shared state.
/// </summary>
public class TypeManager{

	/// <summary>
	/// Both tags are lower-cased first, so the caller's casing does not matter, but neither may be
	/// null. tag2 matters only in the furniture and customimage branches. For example,
	/// checkType(defaultChuangLianID, "Furniture", "Wall") reaches the furniture branch, then the
	/// wall case, and returns true.
	/// </summary>
	public static bool checkType(ProduceSortList typeParms , string tag,string tag2){
		tag = tag.ToLower();
		tag2 = tag2.ToLower();
		// These four tags share one list of accepted sorts. defaultZhengQiang is also in the floor
		// and celling lists, so it is accepted on all three surfaces.
		if (tag == "wall" || tag == "wallparent" || tag == "customimage" || tag == "yaoxianfenqu") {
			if (typeParms == (ProduceSortList.default3DWallParentID)
				|| typeParms == (ProduceSortList.defaultWallDengID) || typeParms == (ProduceSortList.defaultGuaHuaID) || typeParms == (ProduceSortList.defaultQiangZhiID)
				|| typeParms == (ProduceSortList.defaultQiangZhuanID) || typeParms == (ProduceSortList.defaultMenID)
				|| typeParms == (ProduceSortList.defaultChuangID) || typeParms == (ProduceSortList.defaultChuangLianID)
				|| typeParms == (ProduceSortList.defaultLuoDiChuangID) || typeParms == (ProduceSortList.defultYangTai)
				|| typeParms == (ProduceSortList.defaultWallHole) || typeParms == (ProduceSortList.defaultZhengQiang)
				|| typeParms == (ProduceSortList.defaultZaoXinQiang) || typeParms == (ProduceSortList.defaultJiaYing)
				|| typeParms == (ProduceSortList.defaultTiJiaoXian) || typeParms == (ProduceSortList.defaultDingXian)
                || typeParms == (ProduceSortList.defaultYaoXian) || typeParms == (ProduceSortList.defaultShiGaoXian)
                || typeParms == (ProduceSortList.defaultShiGaoXian) || typeParms == (ProduceSortList.defaultGuiZaoNiSuCai)
                || typeParms == (ProduceSortList.defaultGuiZaoNiChanPin))
			{
				return true;
			} else {
				return false;
			}
		} else if (tag == "sgxfloor"){
			// sgxfloor accepts only defaultQiangZhiID and defaultQiangZhuanID.
			if (typeParms == (ProduceSortList.defaultQiangZhiID) 
				|| typeParms == (ProduceSortList.defaultQiangZhuanID)) {
				return true;
			} else {
				return false;
			}
		}else if (tag == "floor" || tag == "bodaxianfenqu") {
			if (typeParms == (ProduceSortList.defaultShiPinID) || typeParms == ProduceSortList.defaultDiBanID || typeParms == ProduceSortList.defaultDiZhuanID
					|| typeParms == ProduceSortList.defaultTaiDengID || typeParms == ProduceSortList.defaultLuoDiDengID || typeParms == ProduceSortList.defaultDiDengID
					|| typeParms == ProduceSortList.defaultDiTanID || typeParms == ProduceSortList.defaultSolriRel
					|| typeParms == ProduceSortList.defaultBedID || typeParms == ProduceSortList.defaultHuanRaoZhuo || typeParms == ProduceSortList.defaultHuanRaoYi
					|| typeParms == ProduceSortList.defaultBeddingID || typeParms == ProduceSortList.defaultCommon || typeParms == ProduceSortList.defaultBoDaXian
					|| typeParms == ProduceSortList.defaultZhengQiang || typeParms == ProduceSortList.defaultZhuZi || typeParms == ProduceSortList.defaultDiTai) {
				return true;
			} else {
				return false;
			}
		}else if (tag == "celling") {
			if (typeParms == (ProduceSortList.defaultTianHuaBanID) || typeParms == (ProduceSortList.defaultXiDingDengID) 
				|| typeParms == (ProduceSortList.defaultDiaoDengID) || typeParms == (ProduceSortList.defaultDiaoDing) 
				|| typeParms == (ProduceSortList.defaultZhengQiang) || typeParms == (ProduceSortList.defaultLiang) 
				|| typeParms == (ProduceSortList.defaultDingQi) || typeParms == (ProduceSortList.defaultKouBan)) {
				return true;
			} else {
				return false;
			}
		} else if (tag == "ceilingpartitionfloor") {
			if (typeParms == (ProduceSortList.defaultDiaoDing)) {
				return true;
			} else {
				return false;
			}
		}else if (tag == "furniture") {
			// Placement onto furniture depends on where that furniture sits. A wall piece accepts
			// default3DWallParentID, defaultWallDengID and defaultChuangLianID, and a floor piece
			// accepts only defaultShiPinID. A celling piece accepts defaultTianHuaBanID,
			// defaultDiaoDengID and defaultXiDingDengID, and any other tag2 falls through to
			// false.
			if (tag2 == "wall" || tag2 == "wallparent") {
				if (typeParms == (ProduceSortList.default3DWallParentID) || typeParms == (ProduceSortList.defaultWallDengID) || typeParms == (ProduceSortList.defaultChuangLianID)) {
					return true;
				} else {
					return false;
				}
			} else if (tag2 == "floor") {
				if (typeParms == (ProduceSortList.defaultShiPinID)) {
					return true;
				} else {
					return false;
				}
			} else if (tag2 == "celling") {
				if (typeParms == (ProduceSortList.defaultTianHuaBanID) || typeParms == (ProduceSortList.defaultDiaoDengID) || typeParms == (ProduceSortList.defaultXiDingDengID)) {
					return true;
				} else {
					return false;
				}
			}
		}else if (tag == "customimage"){
			if(tag2 == "customimage"){
				if (typeParms == (ProduceSortList.default3DWallParentID) || typeParms == (ProduceSortList.defaultWallDengID)) {
					return true;
				} else {
					return false;
				}
			}else{
				return false;
			}
		}
		// Unknown tags, and furniture with an unlisted tag2, end here as false.
		return false;
	}


	public static string getTag(ProduceSortList type){
		// Sorts with no case fall to floor, the same as the explicit floor group; e.g.
		// defaultMenID gives wallparent and defaultLiang gives celling.
		switch (type) {
		case ProduceSortList.defaultMenID:
		case ProduceSortList.defaultChuangID:
		case ProduceSortList.defaultLuoDiChuangID:
		case ProduceSortList.defultYangTai:
		case ProduceSortList.defaultWallHole:
                // The sorts above get wallparent rather than wall; checkType's first branch
                // accepts both tags alike.
                return "wallparent";
		case ProduceSortList.defaultQiangZhiID:
		case ProduceSortList.defaultWallDengID:
		case ProduceSortList.default3DWallParentID:
		case ProduceSortList.defaultGuaHuaID:
		case ProduceSortList.defaultChuangLianID:
		case ProduceSortList.defaultZaoXinQiang:
		// defaultZhengQiang maps to wall here, although checkType also accepts it on floor and
		// celling.
		case ProduceSortList.defaultZhengQiang:
		case ProduceSortList.defaultJiaYing:
		case ProduceSortList.defaultQiangZhuanID:
        case ProduceSortList.defaultShiGaoXian:
        case ProduceSortList.defaultGuiZaoNiChanPin:
        case ProduceSortList.defaultGuiZaoNiSuCai:
			return "wall";
		case ProduceSortList.defaultBedID:
		case ProduceSortList.defaultDiBanID:
		case ProduceSortList.defaultDiZhuanID:
		case ProduceSortList.defaultShiPinID:
		case ProduceSortList.defaultDiTanID:
		case ProduceSortList.defaultBeddingID:
		case ProduceSortList.defaultTaiDengID:
		case ProduceSortList.defaultLuoDiDengID:
		case ProduceSortList.defaultDiDengID:
		case ProduceSortList.defaultSolriRel:
		case ProduceSortList.defaultHuanRaoZhuo:
		case ProduceSortList.defaultHuanRaoYi:
		case ProduceSortList.defaultCommon:
		case ProduceSortList.defaultZhuZi:
			return "floor";
		case ProduceSortList.defaultTianHuaBanID:
		case ProduceSortList.defaultDiaoDengID:
		case ProduceSortList.defaultDiaoDing:
		case ProduceSortList.defaultLiang:
		case ProduceSortList.defaultDingQi:
		case ProduceSortList.defaultXiDingDengID:
		case ProduceSortList.defaultKouBan:
			return "celling";
		default:
			return "floor";
		}
	}
}
