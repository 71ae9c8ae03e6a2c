/*
 * Tags a placed scene object with its kind and data ID, and resolves that ID to its stored DTO
 * through ShareMethods. It also turns trigger contacts with other tagged objects into a red
 * overlap highlight. myType picks which lookup CheckMyProDeleteStatus uses and, with dtoParms,
 * which surface tag parentTag reports. OnTriggerEnter and OnTriggerExit share the static
 * CHouse3D_Drag.isTriggerStay flag and the currentOverlapFurs list, so they must stay symmetric in
 * which colliders they ignore.
 */
using UnityEngine;
using System.Collections.Generic;
		
		/// <summary>
		/// 房间内家具信息脚本。在添加的模型上绑定这个脚本，挂载各个属性和trigger碰撞事件，用以实现碰撞检测功能
		/// </summary>
		public class FurnitureInfo3D : MonoBehaviour
		{
			public int myType;//1--door 2--windown 3--hole 0--product
			public string myProGUID;//可能是产品GUID或者是孔，窗洞的ID
			public ProduceSortList myProSort;
			/// <summary>
			/// When null, parentTag falls back to myType, and the trigger handlers skip their own
			/// sort checks.
			/// </summary>
			public Products dtoParms;
			public GameObject furniture;
			public GameObject parentWall;
			public bool isNewSolriRel = false;

			public YaoXianDto yaoXianDto;
			public BoDaXianDto boDaXianDto;

			// myType of a placed product.
			public enum FurnitureInfoType
			{
				isProducts = 0,
			}

			// Params.isBeFullOf value that stretches a ceiling to the room.
			public enum IsBeFullOfObjectState
			{
				isFitRoomSize = 1,
			}

			#region
			// ####################
			// 基本方法
			// ####################
			/// <summary>
			/// Checks my pro delete status.检查mypro 在不在 （通过检查mypro对应dto里的删除状态）
			/// </summary>
			/// <returns><c>true</c>, if my pro delete status was checked, <c>false</c> otherwise.</returns>
			public bool CheckMyProDeleteStatus() {
                bool result = false;
				// Each branch looks the DTO up twice through ShareMethods. The result is true only
				// when a DTO is found and its DeleteStatus is 1, and any myType outside 0 to 3
				// gives false.
				switch (myType){
				case 0:
					if(GetMyProductDto() != null && GetMyProductDto().DeleteStatus == 1) {
						result = true;
					}
					break;
				case 1:
					if(GetMyDoorDto() != null && GetMyDoorDto().DeleteStatus == 1) {
						result = true;
					}
					break;
				case 2:
					if(GetMyWinDto() != null && GetMyWinDto().DeleteStatus == 1) {
						result = true;
					}
					break;
				case 3:
					if(GetMyHoleDto() != null && GetMyHoleDto().DeleteStatus == 1) {
						result = true;
					}
					break;
				default:
					break;
				}
				return result;
			}

			public RoomProductDto GetMyProductDto() {
				return ShareMethods.GetProductDataByGUID(this.myProGUID);
			}
			/// <summary>
			/// searchDeleteWall defaults to false and is passed straight to ShareMethods;
			/// CheckMyProDeleteStatus always uses the default.
			/// </summary>
			public RoomWallDoorDto GetMyDoorDto(bool searchDeleteWall = false) {
				return ShareMethods.searchDoorFromData(this.myProGUID,searchDeleteWall);
			}
			public RoomWallWindowDto GetMyWinDto(bool searchDeleteWall = false) {
				return ShareMethods.searchWindowFromData(this.myProGUID,searchDeleteWall);
			}
			public RoomWallHoleDto GetMyHoleDto(bool searchDeleteWall = false) {
				return ShareMethods.searchHoleFromData(this.myProGUID,searchDeleteWall);
			}


			/// <summary>
			/// 对父物体的tag属性映射处理转换
			/// </summary>
			/// <value>The name of the parent tag.</value>
			public string parentTag{
				get{
					if(dtoParms!=null){
						return TypeManager.getTag(dtoParms.proSort);
					}else{
						// Doors, windows and holes (myType 1 to 3) without product parameters sit
						// on a wall; 0 or any negative value falls to floor.
						if(myType > 0){
							return "wall";
						}else{
							return "floor";
						}
					}
				}
			}



			void Start(){
			}
			#endregion



			#region
			// ############################################
			// #########上面添加碰撞检测代码，放到其它位置好像不行，需要在模型上
			// ############################################

			public List<GameObject> currentOverlapFurs =new List<GameObject>();//当前和本对象碰撞的所有物体
			void OnTriggerEnter(Collider other){
				// The name test is a case-sensitive substring match, so any collider whose name
				// contains Wall or Floor never counts as an overlap.
				if(other.name.Contains("Wall") || other.name.Contains("Floor"))return;
				if(dtoParms!=null){
					//判断类型不检测重合
					if(dtoParms.proSort == ProduceSortList.defaultShiPinID || dtoParms.proSort == ProduceSortList.defaultChuangLianID){
						return;
					}
				}
				//进入标红判断
				if (other != null && other.CompareTag("player")){
					FurnitureInfo3D cFurInfo = other.GetComponent<FurnitureInfo3D>();
					if(cFurInfo == null)return;
					if(cFurInfo.dtoParms!=null){
						if(cFurInfo.dtoParms.proSort == ProduceSortList.defaultShiPinID || 
							cFurInfo.dtoParms.proSort == ProduceSortList.defaultChuangLianID){
							return;
						}
					}
					// Static flag shared with the drag code; a later exit by any qualifying pair
					// sets it back to false.
					CHouse3D_Drag.isTriggerStay = true;
					// Items without product parameters are always marked as overlapping.
					if(dtoParms == null || dtoParms.proSort != ProduceSortList.defaultShiPinID){
						CHouse3D_Drag.setObjectColorWithChild(furniture,CHouse3D_Drag.overColor);
						// The other object's furniture GameObject is recorded, not its collider,
						// so OnTriggerExit must remove the same reference.
						currentOverlapFurs.Add(cFurInfo.furniture);
					}
				}
			}

			void OnTriggerExit(Collider other){
				if(other.name.Contains("Wall") || other.name.Contains("Floor"))return;
				if(dtoParms!=null){
					//判断类型不检测重合
					if(dtoParms.proSort == ProduceSortList.defaultShiPinID || dtoParms.proSort == ProduceSortList.defaultChuangLianID){
						return;
					}
				}
				//重合退出时
				if (other != null && other.CompareTag("player")){
					FurnitureInfo3D cFurInfo = other.GetComponent<FurnitureInfo3D>();
					if(cFurInfo == null)return;
					if(cFurInfo.dtoParms!=null){
						if(cFurInfo.dtoParms.proSort == ProduceSortList.defaultShiPinID || 
							cFurInfo.dtoParms.proSort == ProduceSortList.defaultChuangLianID){
							return;
						}
					}
					CHouse3D_Drag.isTriggerStay = false;
					CHouse3D_Drag.setObjectColorWithChild(furniture,CHouse3D_Drag.cWhite);
					// List.Remove drops only one matching entry, so a reference added by two
					// enters needs two exits to disappear.
					currentOverlapFurs.Remove(cFurInfo.furniture);
					cFurInfo.GetComponent<BoxCollider>().enabled = false;
				}
			}





			#endregion


			#region
			//浅拷贝
			public FurnitureInfo3D Clone()
			{
				// MemberwiseClone copies field values only, so the clone shares the same
				// currentOverlapFurs list and GameObject references as this component.
				return (FurnitureInfo3D)this.MemberwiseClone();
			}
			#endregion

		}
