/*
 * Builds the scene records created when a dragged catalog product is dropped. It makes either a
 * generic room product, or a door, window or wall hole that replaces an existing opening or is
 * added new to the hit wall. Each public method reads the hit GameObject's tag and parent names to
 * find the wall, room, beam, column or attachment records through ShareMethods. It fills the
 * record from the product's first model entry, falling back to the passed sizes, and registers it
 * in the shared program data or wall lists. The door, window and hole methods also push an undo
 * entry to the 3D or 2D undo system depending on is3D, and the replace variants then delete the
 * old scene object by GUID. In 2D, createRoomProductData and the three new-data methods move the
 * shared _tempGobj helper under houseParent to turn a world hit point into house-local plan
 * coordinates, so that helper's transform changes as a side effect.
 */
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

/// <summary>
/// Holds only static methods and no fields of its own. Every piece of state it touches lives in
/// singletons such as ShareMethods, DownloadAndCreateAssect, DrawRoomScript, AccurateDrawCreateGObj
/// and the undo managers, so calls change shared scene data as well as returning a record.
/// </summary>
public class DragEndCreateData
{

    /// <summary>
    /// Builds a RoomProductDto for a product dropped on curHitObj at curHitPoint, appends it to
    /// currentProgramData.RoomProductDtoList and returns it. The hit object's tag and parent decide
    /// the id, angle, floor margin and coordinate; the product sort and category decide the size
    /// strings. lenghtStr, widthStr and heightStr only count when proDto.ModelList is null or
    /// empty, because a first model entry overwrites all three. Sizes are stored as
    /// "length_width_height" strings and coordinates as "x_y".
    /// </summary>
    public static RoomProductDto createRoomProductData(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, RoomDto currentRoom, string lenghtStr = null, string widthStr = null,
        string heightStr = null)
    {
        RoomProductDto curProduct = new RoomProductDto();
        curProduct.isMiniVersion = proDto.isMiniVersion;
        curProduct.RenderCanPassLight = proDto.RenderCanPassLight;
        // Products of this sort start with a color string of three 255 components, joined with
        // underscores like the size strings.
        if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
        {
            curProduct.guiZaoNiSuCaiColor = "255_255_255";
        }

        {
            // A beam dropped on a 3D beam marker, or a column on a 3D floor mark, takes over the
            // id of the marker's parent: the part of its name before the first underscore, so a
            // parent named "abc_beam" gives gUID "abc". Every other drop gets a fresh GUID. The
            // coordinate and realSize steps below repeat this same tag-and-sort test, so changing
            // it here means changing it there too.
            if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
            {
                curProduct.gUID = curHitObj.transform.parent.name.Split('_')[0];
            }
            else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
            {
                curProduct.gUID = curHitObj.transform.parent.name.Split('_')[0];
            }
            else
            {
                curProduct.gUID = Guid.NewGuid().ToString();
            }
        }

        curProduct.productID = proDto.ID;
        curProduct.isUserCreate = proDto.CanUseIn3D;
        // A zero DefaultPriceID is stored as "0"; any other value is stored as its decimal text.
        if (proDto.DefaultPriceID != 0)
        {
            curProduct.productPriceID = proDto.DefaultPriceID.ToString();
        }
        else
        {
            curProduct.productPriceID = "0";
        }

        curProduct.categoryID = proDto.CategoryID;
        curProduct.price = proDto.DefaultFinallyPrice;
        // Products of this sort are also listed by GUID in the shared _2DModifyPro list.
        if (proDto.proSort == ProduceSortList.defaultShiPinID)
        {
            ShareMethods.shareMethods._2DModifyPro.Add(curProduct.gUID);
        }

        // Dropped on a wall mesh, whose parent is tagged WallParent and named with the wall GUID:
        // the product is queued by GUID in checkPointWallProList, bound to that wall, and turned
        // to the wall's direction using the angle of the line from wall start to wall end. The
        // angle stays 0 when either wall end point is missing. The hit mesh name is kept in
        // hitWallMeshName.
        if (curHitObj.transform.parent != null && curHitObj.transform.parent.CompareTag("WallParent"))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.checkPointWallProList.Add(curProduct.gUID);
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj.transform.parent tag WallParent");
            curProduct.wallGUID = curHitObj.transform.parent.name;
            RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curProduct.wallGUID);
            RoomPointDto wallSPoint = null;
            RoomPointDto wallEPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(curWall, out wallSPoint, out wallEPoint);
            curProduct.angle = 0;
            if (wallSPoint != null && wallEPoint != null)
            {
                Vector2 tempBegin = new Vector2((float) wallSPoint.x, (float) wallSPoint.y);
                Vector2 tempEnd = new Vector2((float) wallEPoint.x, (float) wallEPoint.y);
                float tempAngel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempBegin, tempEnd);
                curProduct.angle = tempAngel;
            }

            // The defaultZaoXinQiang and defaultGuiZaoNiChanPin sorts start at margin 0; all
            // others take the hit height times exceptNum, so a hit at y = 1.2 gives 1.2 ×
            // exceptNum.
            if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
            {
                curProduct.setProMarginFloor(0);
            }
            else if (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
            {
                curProduct.setProMarginFloor(0);
                // Only this sort is also added to the shared allWallGuiZaoNiChanPin list, which
                // holds the product record itself rather than its GUID.
                DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(curProduct);
            }
            else
            {
                curProduct.setProMarginFloor(curHitPoint.y * ShareMethods.exceptNum);
            }

            DownloadAndCreateAssect.downloadAndCreateAssect.hitWallMeshName = curHitObj.name;
        }
        else if (curHitObj.transform.parent != null && curHitObj.transform.parent.CompareTag("Furniture") &&
                 curHitObj.transform.parent.name == "zhuzi_M")
        {
            // Dropped on a child mesh of the container named zhuzi_M: onZhuZiGUID is the part
            // before the first underscore of the container's parent name. The angle comes from
            // GetHitMeshAngel, which also writes the matched child name onto curProduct and
            // returns 0 when the hit lies on none of the child meshes.
            curProduct.onZhuZiGUID = curHitObj.transform.parent.parent.name.Split('_')[0];
            curProduct.angle = 0;
            float tempAngel2 = GetHitMeshAngel(curHitObj.gameObject, curHitPoint, curProduct);
            curProduct.angle = tempAngel2;
            if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
            {
                curProduct.setProMarginFloor(0);
            }
            else
            {
                curProduct.setProMarginFloor(curHitPoint.y * ShareMethods.exceptNum);
            }
        }
        else if (curHitObj.transform.CompareTag("Celling") || curHitObj.transform.CompareTag("CeilingPartitionFloor"))
        {
            // Products dropped on a ceiling or ceiling partition get a margin of
            // returnRoomHeight(currentRoom) × exceptNum. The tag is read from curHitObj itself
            // here, not from its parent.
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj.transform.parent tag Celling");
            curProduct.setProMarginFloor(ShareMethods.returnRoomHeight(currentRoom) * ShareMethods.exceptNum);
        }
        else
        {
            // Any other target starts at margin 0 and angle 0; the defaultSolriRel and
            // ceiling-partition steps below may still change the margin or size.
            curProduct.setProMarginFloor(0);
            curProduct.angle = 0;
        }

        // curCoord is a Vector3 but only receives Vector2 values, which convert with z = 0, so
        // only x and y reach the coordinate string. In 3D the plan position is x and z times
        // exceptNum: the marker parent's local position for a beam or column on its marker,
        // otherwise the world hit point. A hit at (1.5, 0, 2) becomes (1.5 × exceptNum, 2 ×
        // exceptNum).
        Vector3 curCoord = Vector3.zero;
        if (is3D)
        {
            if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
            {
                curCoord = new Vector2(curHitObj.transform.parent.localPosition.x * ShareMethods.exceptNum,
                    curHitObj.transform.parent.localPosition.z * ShareMethods.exceptNum);
                // A beam's floor margin is replaced by the beam record's own Position.y, taken as
                // stored with no exceptNum scaling; without a BeamData component or beam record
                // the margin chosen above stays.
                BeamData curBeam = curHitObj.GetComponent<BeamData>();
                if (curBeam != null && curBeam.myBeam != null)
                {
                    curProduct.setProMarginFloor(curBeam.myBeam.Position.y);
                }
            }
            else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
            {
                curCoord = new Vector2(curHitObj.transform.parent.localPosition.x * ShareMethods.exceptNum,
                    curHitObj.transform.parent.localPosition.z * ShareMethods.exceptNum);
            }
            else
            {
                curCoord = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            }
        }
        else
        {
            // In 2D the shared _tempGobj is parented under houseParent with unit scale and moved
            // to the world hit point, so its localPosition is the hit in house-local coordinates.
            // The 2D path reads local x and y where the 3D path reads x and z.
            DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.parent =
                DrawRoomScript.drawRoomScript.houseParent.transform;
            DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localScale =
                new Vector3(1.0f, 1.0f, 1.0f);
            DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.position = curHitPoint;
            curCoord = new Vector2(DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition.x,
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition.y);
        }

        curProduct.coordinate = curCoord.x + "_" + curCoord.y;
        curProduct.DeleteStatus = 0;
        curProduct.FlipStatus = "00";
        // The first model entry, when present, replaces the three size strings that were passed
        // in; its Weight value is used as the width. ModelID is copied from the entry when set,
        // and MakeupID from its first makeup only when that makeup has a non-empty ID.
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            lenghtStr = proDto.ModelList[0].Length.ToString();
            widthStr = proDto.ModelList[0].Weight.ToString();
            heightStr = proDto.ModelList[0].Height.ToString();
            if (proDto.ModelList[0].ID != null)
            {
                curProduct.ModelID = proDto.ModelList[0].ID + "";
            }

            if (proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0 &&
                proDto.ModelList[0].ModelMakeUPList[0] != null &&
                !string.IsNullOrEmpty(proDto.ModelList[0].ModelMakeUPList[0].ID))
            {
                curProduct.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID;
            }
        }

        // For the defaultSolriRel sort both sizes start from the three strings and may then be
        // replaced. A model with no positive dimension takes its size from its first makeup
        // texture, a model with any positive dimension uses its Product fields for realSize, and
        // with no model entries the default price option supplies the size. Whatever happened
        // above, the floor margin ends at 1.
        if (proDto.proSort == ProduceSortList.defaultSolriRel)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData proDto.proSort == ProduceSortList.defaultSolriRel");
            
            double tempWidth = 0;
            double tempHeight = 0;
            string tempTexURL = "";
            curProduct.realSize = lenghtStr + "_" + widthStr + "_" + heightStr;
            curProduct.originalSize = lenghtStr + "_" + widthStr + "_" + heightStr;
            // A null ModelList falls through to the price options. The earlier check also accepted null.
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                ProductModels pModelData = proDto.ModelList[0];
                // This branch needs all of Length, Weight and Height to be zero or below; one
                // positive value sends the entry to the else branch. With no usable makeup here,
                // the sizes built from the three strings stay.
                if (pModelData.Length <= 0 && pModelData.Weight <= 0 && pModelData.Height <= 0)
                {
                    if (pModelData.ModelMakeUPList != null && pModelData.ModelMakeUPList.Count > 0 &&
                        pModelData.ModelMakeUPList[0] != null && pModelData.ModelMakeUPList[0].ID != null)
                    {
                        ProductModelTextures pTexData = pModelData.ModelMakeUPList[0];
                        // Texture width and height are each divided by this fixed constant, then
                        // multiplied by exceptNum and furnitureScale, and the third size component
                        // is always 0. A width equal to the constant gives 1 × exceptNum ×
                        // furnitureScale. realSize and originalSize get the same value.
                        tempWidth = (double) pTexData.Width / 365.71429443359375;
                        tempHeight = (double) pTexData.Height / 365.71429443359375;
                        tempTexURL = pTexData.ImageU3DUrl;
                        curProduct.realSize = (tempWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale) + "_" +
                                              (tempHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale) +
                                              "_0";
                        curProduct.originalSize = (tempWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale) +
                                                  "_" +
                                                  (tempHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale) +
                                                  "_0";
                        curProduct.ProductDtoTextureURL = tempTexURL;
                        if (pModelData.ID != null)
                        {
                            curProduct.ModelID = pModelData.ID + "";
                        }

                        if (pTexData.ID != null)
                        {
                            curProduct.MakeupID = pTexData.ID + "";
                        }

                        // PriceOptionDetailID reuses the makeup ID on this path, while the
                        // price-option path below stores the option's own ID and also sets
                        // PriceOptionalDetailGUID.
                        curProduct.PriceOptionDetailID = curProduct.MakeupID;
                    }
                }
                else
                {
                    // realSize uses the entry's product dimensions and originalSize its model
                    // dimensions, so the two strings can differ for the same entry.
                    curProduct.realSize = proDto.ModelList[0].ProductLength.ToString() + "_" +
                                          proDto.ModelList[0].ProductWeight + "_" +
                                          proDto.ModelList[0].ProductHeight;
                    curProduct.originalSize = proDto.ModelList[0].Length.ToString() + "_" +
                                              proDto.ModelList[0].Weight + "_" +
                                              proDto.ModelList[0].Height;
                    if (proDto.ModelList[0].ID != null)
                    {
                        curProduct.ModelID = proDto.ModelList[0].ID + "";
                    }

                    if (proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0 &&
                        proDto.ModelList[0].ModelMakeUPList[0] != null &&
                        proDto.ModelList[0].ModelMakeUPList[0].ID != null)
                    {
                        curProduct.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID + "";
                    }
                }
            }
            else
            {
                // The size is looked up in two steps through CSencesController: all price options
                // for the product, then its default one. A null option leaves the string-built
                // sizes; if the caller passed no strings, string concatenation turns the nulls
                // into empty text and both sizes are just "__".
                List<ProductPriceOptionDetails> priceOptionsList =
                    CSencesController.Instance.fnGetSolriRelPriceOptions(proDto.ID);
                ProductPriceOptionDetails priceOptionsData =
                    CSencesController.Instance.fnGetSolriRelDefaultPriceOption(priceOptionsList);
                if (priceOptionsData != null)
                {
                    tempWidth = (double) priceOptionsData.Width / 365.71429443359375;
                    tempHeight = (double) priceOptionsData.Height / 365.71429443359375;
                    tempTexURL = priceOptionsData.ImageU3DUrl;
                    curProduct.realSize = (tempWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale) + "_" +
                                          (tempHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale) +
                                          "_0";
                    curProduct.originalSize = (tempWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale) +
                                              "_" +
                                              (tempHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale) +
                                              "_0";
                    curProduct.ProductDtoTextureURL = tempTexURL;
                    curProduct.PriceOptionalDetailGUID = priceOptionsData.GUID;
                    curProduct.PriceOptionDetailID = priceOptionsData.ID.ToString();
                }
            }

            // Set after every path above, so this overrides the margin chosen from the hit target.
            curProduct.setProMarginFloor(1);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData proDto.proSort != ProduceSortList.defaultSolriRel");

            // Beam and column sizes come from their specification with each dimension multiplied
            // by 10, so a specification of 30 × 20 × 300 gives realSize "300_200_3000". A missing
            // beam record or floor mark record leaves realSize unset at this step.
            if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
            {
                BeamData curBeam = curHitObj.GetComponent<BeamData>();
                if (curBeam != null && curBeam.myBeam != null)
                {
                    curProduct.realSize = (curBeam.myBeam.Specification.Length * 10) + "_"
                                          + (curBeam.myBeam.Specification.Width * 10) + "_"
                                          + (curBeam.myBeam.Specification.Height * 10);
                }
            }
            else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
            {
                RoomFloorMark curZhuzi = curHitObj.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                if (curZhuzi != null)
                {
                    curProduct.realSize = (curZhuzi.Specification.Length * 10) + "_"
                                          + (curZhuzi.Specification.Width * 10) + "_"
                                          + (curZhuzi.Specification.Height * 10);
                }
            }
            else
            {
                // For other products the third dimension may become the room height:
                // returnRoomHeight × 1000 formatted with no decimals, so 2.8 gives "2800".
                // Categories 3085, 7050 and 22450 use that height and set marginFloor to 0
                // directly rather than through setProMarginFloor; all other categories keep
                // heightStr. Without a current room the room height falls back to heightStr, so
                // both choices give the same string.
                string currentMeshMarginFloor = heightStr;
                if (currentRoom != null)
                {
                    float tempReturnValue = ShareMethods.returnRoomHeight(currentRoom) * 1000;
                    currentMeshMarginFloor = tempReturnValue.ToString("f0");
                }

                if (proDto.CategoryID == 3085)
                {
                    curProduct.realSize = lenghtStr + "_" + widthStr + "_" + currentMeshMarginFloor;
                    curProduct.marginFloor = 0;
                }
                else if (proDto.CategoryID == 7050 || proDto.CategoryID == 22450)
                {
                    curProduct.realSize = lenghtStr + "_" + widthStr + "_" + currentMeshMarginFloor;
                    curProduct.marginFloor = 0;
                }
                else
                {
                    curProduct.realSize = lenghtStr + "_" + widthStr + "_" + heightStr;
                }
            }

            // Both branches give originalSize the three size strings. Category 7333 may then
            // rewrite realSize, replacing whatever the beam, column or room-height steps chose;
            // heightStr "80" with length "600" and width "400" gives realSize "600_400_100".
            if (proDto.CategoryID == 7333)
            {
                curProduct.originalSize = lenghtStr + "_" + widthStr + "_" + heightStr;
                // A heightStr that is null or not a number is left as it is. Only realSize is
                // raised to a 100 minimum. originalSize keeps the model height.
                double parsedHeight;
                if (double.TryParse(heightStr, out parsedHeight) && parsedHeight < 100)
                {
                    heightStr = "100";
                    curProduct.realSize = lenghtStr + "_" + widthStr + "_" + heightStr;
                }
            }
            else
            {
                curProduct.originalSize = lenghtStr + "_" + widthStr + "_" + heightStr;
            }

            // In 3D a defaultZaoXinQiang product is sized to its whole wall: length is wall length
            // × furnitureScale and height is room height × exceptNum × furnitureScale, both
            // truncated to int, with widthStr in the middle. It is placed at the wall midpoint,
            // since MoveTowards by half the distance lands exactly halfway. wallGUID is only set
            // by the wall-mesh branch above, and the null check on the looked-up wall decides
            // whether any of this runs.
            if (is3D && proDto.proSort == ProduceSortList.defaultZaoXinQiang)
            {
                RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curProduct.wallGUID);
                if (curWall != null)
                {
                    RoomPointDto wallSPoint = null;
                    RoomPointDto wallEPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(curWall, out wallSPoint, out wallEPoint);
                    if (wallSPoint != null && wallEPoint != null)
                    {
                        Vector2 tempBegin = new Vector2((float) wallSPoint.x, (float) wallSPoint.y);
                        Vector2 tempEnd = new Vector2((float) wallEPoint.x, (float) wallEPoint.y);
                        float distance = Vector2.Distance(tempBegin, tempEnd);
                        int tempZaoXinQiangX = (int) (distance * ShareMethods.furnitureScale);
                        int tempZaoXinQiangY =
                            (int) (ShareMethods.returnRoomHeight(currentRoom) * ShareMethods.exceptNum *
                                   ShareMethods.furnitureScale);
                        curProduct.realSize = tempZaoXinQiangX + "_" +
                                              widthStr + "_" +
                                              tempZaoXinQiangY;
                        Vector2 middlePos = Vector2.MoveTowards(tempBegin, tempEnd, distance / 2f);
                        curProduct.coordinate = middlePos.x.ToString() +
                                                "_" + middlePos.y.ToString();
                        // getp receives the wall start, the midpoint and the wall thickness plus
                        // 1. The points it returns at indices 1 and 2 are each passed to
                        // GetLoactionInRoomInside, and the first whose result equals currentRoom's
                        // GUID replaces the midpoint as the coordinate. If neither matches, the
                        // midpoint stays.
                        if (is3D && currentRoom!=null)
                        {
                            Vector2[] tempP =
                                DrawRoomScript.drawRoomScript.shareMathD.getp(tempBegin, middlePos,
                                    (float) curWall.thickness + 1f);
                            string string1=ShareMethods.GetLoactionInRoomInside(tempP[1]);
                            string room2Guid = ShareMethods.GetLoactionInRoomInside(tempP[2]);
                          
                            if (!string.IsNullOrEmpty(string1)
                            && currentRoom.gUID == string1)
                            {
                                curProduct.coordinate = tempP[1].x.ToString() +
                                                        "_" + tempP[1].y.ToString();
                            }
                            else if(!string.IsNullOrEmpty(room2Guid)&&currentRoom.gUID == room2Guid)
                            {
                                curProduct.coordinate = tempP[2].x.ToString() +
                                                        "_" + tempP[2].y.ToString();
                            }
                        }
                    }
                }
            }
        }

        // A drop on a ceiling partition in 3D sizes the product to that partition. The room is the
        // clicked room, replaced by the only room when the program has exactly one. The partition
        // is the one whose GUID equals the hit object's name, and it is linked back to the product
        // through productGUID.
        if (is3D && curHitObj.CompareTag("CeilingPartitionFloor"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj tag CeilingPartitionFloor");
            RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (ShareMethods.currentProgramData.RoomList.Count == 1)
            {
                curRoom = ShareMethods.currentProgramData.RoomList[0];
            }

            CeilingPartitionDto curCpDto = null;
            foreach (CeilingPartitionDto _cpDto in curRoom.CeilingPartitionList)
            {
                if (_cpDto.GUID == curHitObj.name)
                {
                    curCpDto = _cpDto;
                    break;
                }
            }

            if (curCpDto != null)
            {
                // Extents come from the partition outline: x from points 0 and 1, z from the y
                // values of points 2 and 1, each as an absolute difference times exceptNum ×
                // furnitureScale. Points (0,0), (3,0), (3,2) give 3 and 2 before scaling. This
                // replaces any realSize set above, with heightStr as the third part.
                float cpEX = Mathf.Abs((float)
                    (curCpDto.CeilingPartitionPointList[0].x - curCpDto.CeilingPartitionPointList[1].x)) *
                             ShareMethods.exceptNum * ShareMethods.furnitureScale;
                float cpEZ = Mathf.Abs((float)
                    (curCpDto.CeilingPartitionPointList[2].y - curCpDto.CeilingPartitionPointList[1].y)) *
                             ShareMethods.exceptNum * ShareMethods.furnitureScale;
                curProduct.realSize = cpEX + "_" + cpEZ + "_" + heightStr;
                curCpDto.productGUID = curProduct.gUID;
            }
        }

        // Every call adds the product to the program list before any room link is made. Room
        // membership is kept separately as GUIDs in each room's RoomProductDtoGUIDList, and the
        // Contains check keeps a GUID from being listed twice.
        ShareMethods.currentProgramData.RoomProductDtoList.Add(curProduct);

        if (is3D && currentRoom != null)
        {
            curProduct.RoomDtoGuid = currentRoom.gUID;
            if (!currentRoom.RoomProductDtoGUIDList.Contains(curProduct.gUID))
            {
                currentRoom.RoomProductDtoGUIDList.Add(curProduct.gUID);
            }
        }
        else if (curHitObj.transform.CompareTag("Floor"))
        {
            RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name);
            if (curRoom != null)
            {
                curProduct.RoomDtoGuid = curRoom.gUID;
                if (!curRoom.RoomProductDtoGUIDList.Contains(curProduct.gUID))
                {
                    curRoom.RoomProductDtoGUIDList.Add(curProduct.gUID);
                }
            }
        }

        return curProduct;
    }

    /// <summary>
    /// Finds which child mesh of the hit container the hit point lies on and returns the negated
    /// angle of that mesh's edge. It looks for up to four children named Furniture01 to Furniture04
    /// under the hit mesh's parent. It takes each one's vertices 0 and 3 in world space as a
    /// segment on the x–z plane and tests the hit point's x and z against it. The first match wins
    /// and its name is written to _roomPro.onZhuZiMeshName; with no match it returns 0 and leaves
    /// that field alone.
    /// </summary>
    private static float GetHitMeshAngel(GameObject _meshObj, Vector3 _hitPos, RoomProductDto _roomPro)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetHitMeshAngel start");
        float tempReturnValue = 0;
        GameObject _container = _meshObj.transform.parent.gameObject;
        Vector2 _tempHitPos = new Vector2(_hitPos.x, _hitPos.z);
        for (int i = 0; i < 4; i++)
        {
            GameObject _tempZhuziMesh =
                ShareMethods.GetSubGameObjectBySubName(_container, "Furniture0" + (i + 1).ToString());
            if (_tempZhuziMesh != null)
            {
                // Each child is detached before its vertices are read and re-attached to the
                // container right after, so the hierarchy is the same when the loop ends.
                _tempZhuziMesh.transform.parent = null;
                Mesh _tempZhuziMeshData = _tempZhuziMesh.GetComponent<MeshFilter>().mesh;
                Vector3 _begin = _tempZhuziMesh.transform.TransformPoint(_tempZhuziMeshData.vertices[0]);
                Vector3 _end = _tempZhuziMesh.transform.TransformPoint(_tempZhuziMeshData.vertices[3]);
                _tempZhuziMesh.transform.parent = _container.transform;
                Vector2 _tempBeginPos = new Vector2(_begin.x, _begin.z);
                Vector2 _tempEndPos = new Vector2(_end.x, _end.z);
                // All three points are multiplied by 1000 before the segment test; the angle below
                // is computed from the unscaled points.
                bool _isInZhuZiMesh = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(
                    _tempBeginPos * 1000,
                    _tempEndPos * 1000, _tempHitPos * 1000);
                if (_isInZhuZiMesh)
                {
                    tempReturnValue =
                        DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_tempBeginPos,
                            _tempEndPos);
                    tempReturnValue = 0 - tempReturnValue;
                    _roomPro.onZhuZiMeshName = _tempZhuziMesh.name;
                    break;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetHitMeshAngel end");
        return tempReturnValue;
    }

    /// <summary>
    /// Replaces an existing door opening with proDto. It finds the door record behind the hit
    /// object, records an undo step, rewrites the door's product fields, and deletes the old scene
    /// object. It returns null and changes nothing when no door record is found. Only originalSize,
    /// name, product id, flags and flip state change; realSize, position and marginFloor of the
    /// opening keep their values.
    /// </summary>
    public static RoomWallDoorDto CreateDoorData_Replace(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, FurnitureInfo3D fInfo, int modelLength = 0,
        int modelWidth = 0, int modelHeight = 0)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 111");
        RoomWallDoorDto curDoor = null;
        RoomWallDoorDto curBackDoor = null;
        DoubleFaceAttachment curAttachment = null;
        // replaceGuid starts as the hit object's name and is changed by the branches whose hit
        // object is a child mesh, so it ends up naming the scene object that is deleted.
        string replaceGuid = curHitObj.name;
        RoomWallDto curWall = null;
        if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))
        {
            // When basicsProviderType is 2, default doors are read through a DoubleFaceAttachment
            // that names a face wall and a back wall, and each wall's door list is searched for
            // the attachment's GUID. In 2D the attachment is on the hit object. In 3D it is taken
            // from the 2D object under accurateDraw2DParent whose name matches the part before the
            // first underscore of the hit parent's name.
            if (
                ShareMethods.currentProgramData.basicsProviderType == 2
               )
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 222");
                if (curHitObj.CompareTag("2DDefaultDoorTag"))
                {
                    curAttachment = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }
                else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                {
                    string doubleAttachmentFaceGuid = curHitObj.transform.parent.name.Split('_')[0];
                    replaceGuid = doubleAttachmentFaceGuid;
                    GameObject temp2DParent = ShareMethods.GetSubGameObjectBySubName(
                        AccurateDrawCreateGObj.current.accurateDraw2DParent, doubleAttachmentFaceGuid);
                    if (temp2DParent != null && temp2DParent.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        curAttachment = temp2DParent.GetComponent<DoubleFaceAttachmentData>()
                            .myDoubleFaceAttachment;
                    }
                }
                // A face-wall GUID longer than 5 characters makes the face wall primary: its door
                // becomes curDoor, gets wallGUID and supplies curWall, and the back wall's door
                // with the same GUID becomes curBackDoor. Otherwise the back wall is primary,
                // setting backWallGUID, and the face wall supplies curBackDoor. The length test
                // treats null, empty and short GUID strings as absent.
                if (curAttachment != null && curAttachment.AttachedWallFaceGUID != null &&
                    curAttachment.AttachedWallFaceGUID.Length > 5)
                {
                    RoomWallDto tempFaceWall =
                        ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallFaceGUID);

                    foreach (RoomWallDoorDto _doorDto in tempFaceWall.WallDoorList)
                    {
                        if (_doorDto.gUID == curAttachment.GUID)
                        {
                            curDoor = _doorDto;
                            curDoor.wallGUID = tempFaceWall.gUID;
                            curWall = tempFaceWall;
                            break;
                        }
                    }

                    RoomWallDto tempBackWall =
                        ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallBackGUID);
                    if (tempBackWall != null && tempBackWall.WallDoorList != null)
                    {
                        foreach (RoomWallDoorDto _backDoor in tempBackWall.WallDoorList)
                        {
                            if (_backDoor.gUID == curAttachment.GUID)
                            {
                                curBackDoor = _backDoor;
                                break;
                            }
                        }
                    }
                }
                else if (curAttachment != null && curAttachment.AttachedWallBackGUID != null &&
                         curAttachment.AttachedWallBackGUID.Length > 5)
                {
                    RoomWallDto tempBackWall =
                        ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallBackGUID);
                    foreach (RoomWallDoorDto _doorDto in tempBackWall.WallDoorList)
                    {
                        if (_doorDto.gUID == curAttachment.GUID)
                        {
                            curDoor = _doorDto;
                            curDoor.backWallGUID = tempBackWall.gUID;
                            curWall = tempBackWall;
                            break;
                        }
                    }

                    RoomWallDto tempFaceWall =
                        ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallFaceGUID);
                    if (tempFaceWall != null && tempFaceWall.WallDoorList != null)
                    {
                        foreach (RoomWallDoorDto _backDoor in tempFaceWall.WallDoorList)
                        {
                            if (_backDoor.gUID == curAttachment.GUID)
                            {
                                curBackDoor = _backDoor;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Other providers keep default doors directly in a wall's WallDoorList. In 2D the
                // hit object is the door, named by its GUID, under a parent named with the wall
                // GUID; this path leaves curWall null. In 3D the door GUID is the part before the
                // first underscore of the grandparent's name, and the wall GUID is the
                // great-grandparent's name.
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 333");
                if (curHitObj.CompareTag("2DDefaultDoorTag"))
                {
                    if (curHitObj.transform.parent != null)
                    {
                        foreach (RoomWallDoorDto _doorDto in ShareMethods
                            .GetWallDataByGUID(curHitObj.transform.parent.name).WallDoorList)
                        {
                            if (_doorDto != null && _doorDto.gUID == replaceGuid)
                            {
                                curDoor = _doorDto;
                                break;
                            }
                        }
                    }
                }
                else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                {
                    replaceGuid = curHitObj.transform.parent.parent.name.Split('_')[0];
                    if (curHitObj.transform.parent != null)
                    {
                        RoomWallDto tempWall =
                            ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.parent.parent.name);
                        foreach (RoomWallDoorDto _doorDto in tempWall.WallDoorList)
                        {
                            if (_doorDto != null && _doorDto.gUID == replaceGuid)
                            {
                                curDoor = _doorDto;
                                curWall = tempWall;
                                break;
                            }
                        }
                    }
                }
            }
        }
        else if (curHitObj.CompareTag("Door"))
        {
            // A plain door hit is named by its GUID and sits under an object named with its wall's
            // GUID.
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 444");
            if (curHitObj.transform.parent != null)
            {
                RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                foreach (RoomWallDoorDto _doorDto in tempWall.WallDoorList)
                {
                    if (_doorDto != null && _doorDto.gUID == curHitObj.name)
                    {
                        curDoor = _doorDto;
                        curWall = tempWall;
                        break;
                    }
                }
            }
        }
        else if (curHitObj.CompareTag("Furniture"))
        {
            // A furniture hit uses fInfo: the parentWall name gives the wall and myProGUID gives
            // the door, which also becomes the GUID of the object deleted later.
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 555");
            if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
            {
                RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(fInfo.parentWall.name);
                foreach (RoomWallDoorDto _doorDto in tempWall.WallDoorList)
                {
                    if (_doorDto.gUID == fInfo.myProGUID)
                    {
                        replaceGuid = fInfo.myProGUID;
                        curDoor = _doorDto;
                        curWall = tempWall;
                        break;
                    }
                }
            }
        }

        if (curDoor != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 666");
            // The undo step is inserted before any field of the door is overwritten. 3D records
            // the wall and the door; 2D records a ReplaceDoorWin entry with only the door.
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, curWall, curDoor);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null,
                    null, null, curDoor, null);
            }

            // Sizes fall back to the int parameters only when the product has no model entries;
            // modelLength 900 with an empty ModelList and the other two left at 0 gives
            // originalSize "900_0_0".
            double tempModelLength = modelLength;
            double tempModelWidth = modelWidth;
            double tempModelHeight = modelHeight;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                tempModelLength = proDto.ModelList[0].Length;
                tempModelWidth = proDto.ModelList[0].Weight;
                tempModelHeight = proDto.ModelList[0].Height;
            }

            curDoor.originalSize = $"{tempModelLength}_{tempModelWidth}_{tempModelHeight}";
            curDoor.isGaiaDefault = false;

            curDoor.name = proDto.Name;
            curDoor.doorProductID = proDto.ID;
            curDoor.isMiniVersion = proDto.isMiniVersion;
            curDoor.RenderCanPassLight = proDto.RenderCanPassLight;
            // FlipStatus stores the attachment's mirror flags as two digits, mirrorX first and
            // mirrorZ second: "00", "01", "10" or "11". The two if chains together cover all four
            // combinations. Without an attachment, provider 2 resets it to "00" and other
            // providers keep the door's current flip.
            if (curAttachment != null)
            {
                if (!curAttachment.mirrorX && curAttachment.mirrorZ)
                {
                    curDoor.FlipStatus = "01";
                }
                else if (!curAttachment.mirrorX && !curAttachment.mirrorZ)
                {
                    curDoor.FlipStatus = "00";
                }

                if (curAttachment.mirrorX && curAttachment.mirrorZ)
                {
                    curDoor.FlipStatus = "11";
                }
                else if (curAttachment.mirrorX && !curAttachment.mirrorZ)
                {
                    curDoor.FlipStatus = "10";
                }
            }
            else if (
                ShareMethods.currentProgramData.basicsProviderType == 2
               )
            {
                curDoor.FlipStatus = "00";
            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 777");
            // The matching door on the other wall of a double-face attachment gets the same
            // product, flags, size and flip as curDoor.
            if (curBackDoor != null)
            {
                curBackDoor.FlipStatus = curDoor.FlipStatus;
                curBackDoor.RenderCanPassLight = proDto.RenderCanPassLight;
                curBackDoor.isMiniVersion = proDto.isMiniVersion;
                curBackDoor.doorProductID = proDto.ID;
                curBackDoor.name = proDto.Name;
                curBackDoor.isGaiaDefault = false;
                curBackDoor.originalSize = $"{tempModelLength}_{tempModelWidth}_{tempModelHeight}";
            }

            // The old door's scene object is deleted by GUID; a null or empty replaceGuid skips
            // the deletion.
            if (!string.IsNullOrEmpty(replaceGuid))
            {
                AccurateDrawCreateGObj.current.deleteGobj(replaceGuid);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 888");
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData_Replace 999");
        }

        return curDoor;
    }

    /// <summary>
    /// Adds a new door of product proDto to the hit wall and returns it. The door is set at the
    /// drop point along the wall, shifted or shortened so it fits between the wall ends, added to
    /// WallDoorList and recorded for undo.
    /// </summary>
    public static RoomWallDoorDto CreateDoorData_NewData(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, FurnitureInfo3D fInfo, int modelLength = 0, int modelWidth = 0,
        int modelHeight = 0)
    {
        RoomWallDoorDto curDoor = null;
        RoomWallDto curWall = null;
        // The wall GUID is the hit object's parent name in 3D and the hit object's own name in 2D.
        // A missing wall or a missing end point makes the method return null without touching any
        // list or undo history.
        if (is3D)
        {
            curWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
        }
        else
        {
            curWall = ShareMethods.GetWallDataByGUID(curHitObj.name);
        }

        RoomPointDto wallSPoint = null;
        RoomPointDto wallEPoint = null;
        if (curWall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(curWall, out wallSPoint, out wallEPoint);
        }

        if (curWall != null && wallSPoint != null && wallEPoint != null)
        {
            curDoor = new RoomWallDoorDto();
            curDoor.isMiniVersion = proDto.isMiniVersion;
            curDoor.RenderCanPassLight = proDto.RenderCanPassLight;
            curDoor.gUID = Guid.NewGuid().ToString();
            curDoor.wallGUID = curWall.gUID;
            curDoor.name = proDto.Name;
            curDoor.doorProductID = proDto.ID;
            curDoor.FlipStatus = "00";
            // realSize uses the first model entry's product dimensions and originalSize its model
            // dimensions; both fall back to the int parameters when ModelList is null or empty.
            double tempProductLength = modelLength;
            double tempProductWidth = modelWidth;
            double tempProductHeight = modelHeight;
            double tempProductModelLength = modelLength;
            double tempProductModelWidth = modelWidth;
            double tempProductModelHeight = modelHeight;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                tempProductLength = proDto.ModelList[0].ProductLength;
                tempProductWidth = proDto.ModelList[0].ProductWeight;
                tempProductHeight = proDto.ModelList[0].ProductHeight;
                tempProductModelLength = proDto.ModelList[0].Length;
                tempProductModelWidth = proDto.ModelList[0].Weight;
                tempProductModelHeight = proDto.ModelList[0].Height;
            }

            curDoor.realSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
            curDoor.originalSize = $"{tempProductModelLength}_{tempProductModelWidth}_{tempProductModelHeight}";

            // New doors start at ShareMethods.zeroY above the floor.
            curDoor.marginFloor = ShareMethods.zeroY;
            if (curWall.WallDoorList == null)
            {
                curWall.WallDoorList = new List<RoomWallDoorDto>();
            }

            Vector2 pointPos = Vector2.zero;
            // The drop point in plan coordinates is world x and z times exceptNum in 3D, or the
            // _tempGobj local x and y in 2D, as in createRoomProductData. distanceFromStart is
            // first its straight-line distance from the wall start, not a projection onto the
            // wall.
            if (is3D)
            {
                pointPos = new Vector2(curHitPoint.x * ShareMethods.exceptNum,
                    curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.parent =
                    DrawRoomScript.drawRoomScript.houseParent.transform;
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localScale =
                    new Vector3(1.0f, 1.0f, 1.0f);
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.position = curHitPoint;
                pointPos = new Vector2(DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition
                        .x,
                    DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition.y);
            }

            curDoor.distanceFromStart =
                Vector2.Distance(new Vector2((float) wallSPoint.x, (float) wallSPoint.y), pointPos);

            float lineDistance = 0;

            Vector2 tempBegin = default(Vector2);
            Vector2 tempEnd = default(Vector2);
            if (wallSPoint != null && wallEPoint != null)
            {
                tempBegin = new Vector2((float) wallSPoint.x, (float) wallSPoint.y);
                tempEnd = new Vector2((float) wallEPoint.x, (float) wallEPoint.y);
                lineDistance = Vector2.Distance(tempBegin, tempEnd);
            }

            // Fitting along the wall uses L = product length ÷ furnitureScale. When L exceeds the
            // wall length the door is centred and the length in realSize is cut to wall length ×
            // furnitureScale; a wall of 300 with L = 400 gives distanceFromStart 150 and length
            // 300 × furnitureScale.
            if (tempProductLength / ShareMethods.furnitureScale > lineDistance)
            {
                pointPos = (tempBegin + tempEnd) / 2f;
                tempProductLength = lineDistance * ShareMethods.furnitureScale;
                curDoor.realSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
                curDoor.distanceFromStart = lineDistance / 2f;
            }
            else
            {
                float currentLenght = Vector2.Distance(new Vector2((float) wallSPoint.x, (float) wallSPoint.y),
                    pointPos);
                // Otherwise the points at distances currentLenght − L/2 and currentLenght + L/2
                // from the start serve as the door's two ends. For a point on the segment, its
                // distances to both wall ends add up to the wall length, so a mismatch above 5
                // means that end is not on the wall segment.
                Vector2 exceedA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    tempBegin, tempEnd,
                    currentLenght - (float) tempProductLength / ShareMethods.furnitureScale / 2f);
                Vector2 exceedB = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    tempBegin, tempEnd,
                    currentLenght + (float) tempProductLength / ShareMethods.furnitureScale / 2f);
                if (Mathf.Abs(lineDistance - Vector2.Distance(tempBegin, exceedA) -
                              Vector2.Distance(tempEnd, exceedA)) >
                    5
                    ||
                    Mathf.Abs(lineDistance - Vector2.Distance(tempBegin, exceedB) -
                              Vector2.Distance(tempEnd, exceedB)) >
                    5
                )
                {
                    // The door is then pushed back inside. When the start-side end is farther from
                    // the start than the far-side end is from the wall end, the door goes half a
                    // length from the wall end; otherwise it goes half a length from the start. A
                    // wall of 300 with L = 100 gives distanceFromStart 250 or 50. _tempGobj is
                    // then moved to that point at z −10.
                    if (Vector2.Distance(tempBegin, exceedA) > Vector2.Distance(tempEnd, exceedB))
                    {
                        curDoor.distanceFromStart =
                            lineDistance - (float) tempProductLength / ShareMethods.furnitureScale / 2f;
                    }
                    else
                    {
                        curDoor.distanceFromStart = (float) tempProductLength / ShareMethods.furnitureScale / 2f;
                    }

                    pointPos =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            tempBegin, tempEnd,
                            (float) curDoor.distanceFromStart);
                    DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition =
                        new Vector3(pointPos.x, pointPos.y, -10f);
                }
            }

            // The door joins the wall's list before the undo entry is recorded. 3D uses
            // AddDoorWinHole with the wall and the door; 2D uses an AddDoorOrWin entry.
            curWall.WallDoorList.Add(curDoor);
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, curWall, curDoor);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null,
                    null, null, curDoor, null);
            }
        }

        return curDoor;
    }

    /// <summary>
    /// Replaces an existing window the same way CreateDoorData_Replace replaces a door, with three
    /// differences. Window and Furniture hits are only handled when basicsProviderType is 2, no
    /// copy on a back wall is looked up, and FlipStatus is not touched. Returns null when no window
    /// record is found.
    /// </summary>
    public static RoomWallWindowDto CreateWindowData_Replace(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, FurnitureInfo3D fInfo,
        int modelLength = 0,
        int modelWidth = 0, int modelHeight = 0)
    {
        RoomWallWindowDto curWindow = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData_Replace  111");
        string replaceGuid = curHitObj.name;
        RoomWallDto curWall = null;
        if (
            ShareMethods.currentProgramData.basicsProviderType == 2
           )
        {
            if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("3DDefaultWinTag"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateWinData 5");
                DoubleFaceAttachment curAttachment = null;
                if (curHitObj.CompareTag("2DDefaultWinTag"))
                {
                    curAttachment = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }
                else if (curHitObj.CompareTag("3DDefaultWinTag"))
                {
                    string doubleAttachmentFaceGuid = curHitObj.transform.parent.name.Split('_')[0];
                    replaceGuid = doubleAttachmentFaceGuid;
                    GameObject temp2DParent = ShareMethods.GetSubGameObjectBySubName(
                        AccurateDrawCreateGObj.current.accurateDraw2DParent, doubleAttachmentFaceGuid);
                    if (temp2DParent != null && temp2DParent.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        curAttachment = temp2DParent.GetComponent<DoubleFaceAttachmentData>()
                            .myDoubleFaceAttachment;
                    }
                }

                // The face wall is used when its GUID is longer than 5 characters, otherwise the
                // back wall; only that one wall's window is updated.
                if (curAttachment != null)
                {
                    if (curAttachment.AttachedWallFaceGUID != null &&
                        curAttachment.AttachedWallFaceGUID.Length > 5)
                    {
                        RoomWallDto tempWall =
                            ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallFaceGUID);
                        foreach (RoomWallWindowDto _wallWindowDto in tempWall.WallWindowList)
                        {
                            if (_wallWindowDto.gUID == curAttachment.GUID)
                            {
                                curWall = tempWall;
                                curWindow = _wallWindowDto;
                                break;
                            }
                        }
                    }
                    else if (curAttachment.AttachedWallBackGUID != null &&
                             curAttachment.AttachedWallBackGUID.Length > 5)
                    {
                        RoomWallDto tempWall =
                            ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallBackGUID);
                        foreach (RoomWallWindowDto _wallWindowDto in tempWall.WallWindowList)
                        {
                            if (_wallWindowDto.gUID == curAttachment.GUID)
                            {
                                curWall = tempWall;
                                curWindow = _wallWindowDto;
                                break;
                            }
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Window"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData_Replace  222");
                if (curHitObj.transform.parent != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    if (tempWall != null)
                    {
                        foreach (RoomWallWindowDto _wallWindowDto in tempWall.WallWindowList)
                        {
                            if (_wallWindowDto.gUID == curHitObj.name)
                            {
                                curWall = tempWall;
                                curWindow = _wallWindowDto;
                                break;
                            }
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Furniture"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData_Replace  333");
                if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(fInfo.parentWall.name);
                    if (tempWall != null)
                    {
                        foreach (RoomWallWindowDto _wallWindowDto in tempWall.WallWindowList)
                        {
                            if (_wallWindowDto.gUID == fInfo.myProGUID)
                            {
                                replaceGuid = fInfo.myProGUID;
                                curWindow = _wallWindowDto;
                                curWall = tempWall;
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // With other providers, a 2D hit is the window under a wall-named parent and leaves
            // curWall null. A 3D hit takes the window GUID from the part before the first
            // underscore of the grandparent's name, and the wall from the great-grandparent's
            // name.
            if (curHitObj.CompareTag("2DDefaultWinTag"))
            {
                if (curHitObj.transform.parent != null)
                {
                    foreach (RoomWallWindowDto _wallWindowDto in ShareMethods
                        .GetWallDataByGUID(curHitObj.transform.parent.name).WallWindowList)
                    {
                        if (_wallWindowDto != null && _wallWindowDto.gUID == replaceGuid)
                        {
                            curWindow = _wallWindowDto;
                            break;
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("3DDefaultWinTag"))
            {
                replaceGuid = curHitObj.transform.parent.parent.name.Split('_')[0];
                if (curHitObj.transform.parent != null)
                {
                    RoomWallDto tempWall =
                        ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.parent.parent.name);
                    foreach (RoomWallWindowDto _wallWindowDto in tempWall.WallWindowList)
                    {
                        if (_wallWindowDto != null && _wallWindowDto.gUID == replaceGuid)
                        {
                            curWall = tempWall;
                            curWindow = _wallWindowDto;
                            break;
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData_Replace  444");
        if (curWindow != null)
        {
            // The 3D undo entry needs curWall and is skipped without it. The 2D entry is always
            // recorded, after the flags are copied.
            if (is3D && curWall != null)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, curWall, null,
                    curWindow, null);
            }

            curWindow.isMiniVersion = proDto.isMiniVersion;
            curWindow.RenderCanPassLight = proDto.RenderCanPassLight;
            if (!is3D)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null,
                    null, null, null, curWindow);
			}

            ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  555");
            // Sizes fall back to the int parameters only when ModelList is null or empty; only
            // originalSize is rewritten, so the window keeps its realSize and position.
            double tempProductLength = modelLength;
            double tempProductWidth = modelWidth;
            double tempProductHeight = modelHeight;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                tempProductLength = proDto.ModelList[0].Length;
                tempProductWidth = proDto.ModelList[0].Weight;
                tempProductHeight = proDto.ModelList[0].Height;
            }

            curWindow.originalSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
            curWindow.name = proDto.Name;
            curWindow.doorProductID = proDto.ID;
            curWindow.isGaiaDefault = false;
            // Deletes the replaced window's scene object by the GUID chosen in the lookup branches
            // above.
            if (replaceGuid != null)
            {
                AccurateDrawCreateGObj.current.deleteGobj(replaceGuid);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  666");
        return curWindow;
    }

    /// <summary>
    /// Adds a new window the way CreateDoorData_NewData adds a door, with two additions. FlipStatus
    /// depends on the rooms found for the wall, and the defaultChuangID and defultYangTai sorts get
    /// a floor margin based on height. Returns null when the wall or either end point is missing.
    /// </summary>
    public static RoomWallWindowDto CreateWindowData_NewData(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, FurnitureInfo3D fInfo,
        int modelLength = 0,
        int modelWidth = 0, int modelHeight = 0)
    {
        RoomWallWindowDto curWindow = null;
        RoomWallDto curWall = null;
        if (is3D)
        {
            curWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
        }
        else
        {
            curWall = ShareMethods.GetWallDataByGUID(curHitObj.name);
        }

        RoomPointDto wallSPoint = null;
        RoomPointDto wallEPoint = null;
        if (curWall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(curWall, out wallSPoint, out wallEPoint);
        }

        if (curWall != null && wallSPoint != null && wallEPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWindowData_NewData 1");
            curWindow = new RoomWallWindowDto();
            curWindow.isMiniVersion = proDto.isMiniVersion;
            curWindow.RenderCanPassLight = proDto.RenderCanPassLight;
            curWindow.gUID = Guid.NewGuid().ToString();
            curWindow.wallGUID = curWall.gUID;
            curWindow.name = proDto.Name;
            curWindow.doorProductID = proDto.ID;
            curWindow.FlipStatus = "00";
            // The wall is looked up again by the GUID just copied from it, and Get2DWallMeshInRoom
            // reports room1 and room2 for it. "01" is chosen only when room2 is found and room1 is
            // not.
            RoomWallDto scrWall = ShareMethods.GetWallDataByGUID(curWindow.wallGUID);
            RoomDto room1;
            RoomDto room2;
            ShareMethods.Get2DWallMeshInRoom(scrWall, out room1,
                out room2, 0);

            if (room2 != null && room1 == null)
            {
                curWindow.FlipStatus = "01";
            }

            double tempProductLength = modelLength;
            double tempProductWidth = modelWidth;
            double tempProductHeight = modelHeight;
            double tempProductModelLength = modelLength;
            double tempProductModelWidth = modelWidth;
            double tempProductModelHeight = modelHeight;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                tempProductLength = proDto.ModelList[0].ProductLength;
                tempProductWidth = proDto.ModelList[0].ProductWeight;
                tempProductHeight = proDto.ModelList[0].ProductHeight;
                tempProductModelLength = proDto.ModelList[0].Length;
                tempProductModelWidth = proDto.ModelList[0].Weight;
                tempProductModelHeight = proDto.ModelList[0].Height;
            }

            curWindow.realSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
            curWindow.originalSize = $"{tempProductModelLength}_{tempProductModelWidth}_{tempProductModelHeight}";
            if (proDto.proSort == ProduceSortList.defaultChuangID ||
                proDto.proSort == ProduceSortList.defultYangTai)
            {
                // For these sorts the margin is 60 unless height + 600 exceeds 2800. In that case
                // it is (2800 − height − 10) ÷ 10, with a minimum of 0. Height 1500 gives 60,
                // height 2400 gives 39, and height 2900 gives −11, which becomes 0. Other sorts
                // use zeroY.
                if (tempProductHeight + 600 > 2800)
                {
                    curWindow.marginFloor = (2800 - tempProductHeight - 10) / 10f;

                    if (curWindow.marginFloor < 0)
                    {
                        curWindow.marginFloor = 0;
                    }
                }
                else
                {
                    curWindow.marginFloor = 60;
                }
            }
            else
            {
                curWindow.marginFloor = ShareMethods.zeroY;
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 11");
            if (curWall.WallWindowList == null)
            {
                curWall.WallWindowList = new List<RoomWallWindowDto>();
            }

            Vector2 pointPos = Vector2.zero;
            if (is3D)
            {
                pointPos = new Vector2(curHitPoint.x * ShareMethods.exceptNum,
                    curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.parent =
                    DrawRoomScript.drawRoomScript.houseParent.transform;
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localScale =
                    new Vector3(1.0f, 1.0f, 1.0f);
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.position = curHitPoint;
                pointPos = new Vector2(DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition
                        .x,
                    DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition.y);
            }

            curWindow.distanceFromStart =
                Vector2.Distance(new Vector2((float) wallSPoint.x, (float) wallSPoint.y), pointPos);

            float lineDistance = 0;
            Vector2 tempBegin = default(Vector2);
            Vector2 tempEnd = default(Vector2);
            if (wallSPoint != null && wallEPoint != null)
            {
                tempBegin = new Vector2((float) wallSPoint.x, (float) wallSPoint.y);
                tempEnd = new Vector2((float) wallEPoint.x, (float) wallEPoint.y);
                lineDistance = Vector2.Distance(tempBegin, tempEnd);
            }

            // Same wall fitting as for new doors: shorten and centre when L is longer than the
            // wall, otherwise push the window back inside when either end fails the segment test
            // by more than 5.
            if (tempProductLength / ShareMethods.furnitureScale > lineDistance)
            {
                pointPos = (tempBegin + tempEnd) / 2f;
                tempProductLength = lineDistance * ShareMethods.furnitureScale;
                curWindow.realSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
                curWindow.distanceFromStart = lineDistance / 2f;
            }
            else
            {
                float currentLenght = Vector2.Distance(new Vector2((float) wallSPoint.x, (float) wallSPoint.y),
                    pointPos);
                Vector2 exceedA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    tempBegin, tempEnd, currentLenght - (float) tempProductLength / ShareMethods.furnitureScale / 2f);
                Vector2 exceedB = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    tempBegin, tempEnd, currentLenght + (float) tempProductLength / ShareMethods.furnitureScale / 2f);
                if (Mathf.Abs(lineDistance - Vector2.Distance(tempBegin, exceedA) -
                              Vector2.Distance(tempEnd, exceedA)) >
                    5
                    ||
                    Mathf.Abs(lineDistance - Vector2.Distance(tempBegin, exceedB) -
                              Vector2.Distance(tempEnd, exceedB)) >
                    5
                )
                {
                    if (Vector2.Distance(tempBegin, exceedA) > Vector2.Distance(tempEnd, exceedB))
                    {
                        curWindow.distanceFromStart =
                            lineDistance - (float) tempProductLength / ShareMethods.furnitureScale / 2f;
                    }
                    else
                    {
                        curWindow.distanceFromStart = (float) tempProductLength / ShareMethods.furnitureScale / 2f;
                    }

                    pointPos =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            tempBegin, tempEnd,
                            (float) curWindow.distanceFromStart);
                    DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition =
                        new Vector3(pointPos.x, pointPos.y, -10f);
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 12");
            // The window joins the wall's list before the undo entry is recorded: AddDoorWinHole
            // with the window in 3D, AddDoorOrWin with the window in 2D.
            curWall.WallWindowList.Add(curWindow);
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, curWall, null,
                    curWindow, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null,
                    null, null, null, curWindow);
            }
        }

        return curWindow;
    }

    /// <summary>
    /// Replaces an existing wall hole along the door replace path, including the matching hole on
    /// the other wall of a double-face attachment, but does not touch FlipStatus. Returns null when
    /// no hole record is found.
    /// </summary>
    public static RoomWallHoleDto CreateHoleData_replace(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, FurnitureInfo3D fInfo,
        int modelLength = 0,
        int modelWidth = 0, int modelHeight = 0)
    {
        RoomWallHoleDto curHole = null;
        RoomWallHoleDto curBackHole = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 33333");
        string replaceGuid = curHitObj.name;
        RoomWallDto curWall = null;
        if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
        {
            if (
                ShareMethods.currentProgramData.basicsProviderType == 2
               )
            {
                DoubleFaceAttachment curAttachment = null;
                if (curHitObj.CompareTag("2DDefaultYaKouTag"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData qqq");
                    // The 2D hit is checked for a DoubleFaceAttachmentData component, and the 3D
                    // hit for a parent, before either is read; a miss leaves curAttachment null,
                    // so no hole is found.
                    if (curHitObj.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        curAttachment = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                }
                else if (curHitObj.CompareTag("3DDefaultYaKouTag") && curHitObj.transform.parent != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData www");
                    string doubleAttachmentFaceGuid = curHitObj.transform.parent.name.Split('_')[0];
                    replaceGuid = doubleAttachmentFaceGuid;
                    GameObject temp2DParent = ShareMethods.GetSubGameObjectBySubName(
                        AccurateDrawCreateGObj.current.accurateDraw2DParent, doubleAttachmentFaceGuid);
                    if (temp2DParent != null && temp2DParent.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        curAttachment = temp2DParent.GetComponent<DoubleFaceAttachmentData>()
                            .myDoubleFaceAttachment;
                    }
                }

                if (curAttachment != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData eee");
                    if (curAttachment.AttachedWallFaceGUID != null && curAttachment.AttachedWallFaceGUID.Length > 5)
                    {
                        RoomWallDto tempWall =
                            ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallFaceGUID);
                        // A null or empty hole list on the primary wall finds nothing, so curHole
                        // and curWall stay null unless the search succeeds.
                        if (tempWall.WallHoleList != null && tempWall.WallHoleList.Count > 0)
                        {
                            foreach (RoomWallHoleDto _wallHole in tempWall.WallHoleList)
                            {
                                if (_wallHole.gUID == curAttachment.GUID)
                                {
                                    curWall = tempWall;
                                    curHole = _wallHole;
                                    break;
                                }
                            }
                        }

                        RoomWallDto tempBackWall =
                            ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallBackGUID);
                        if (tempBackWall != null && tempBackWall.WallHoleList != null)
                        {
                            foreach (RoomWallHoleDto _wallHoleDto in tempBackWall.WallHoleList)
                            {
                                if (_wallHoleDto.gUID == curAttachment.GUID)
                                {
                                    curBackHole = _wallHoleDto;
                                    break;
                                }
                            }
                        }
                    }
                    else if (curAttachment.AttachedWallBackGUID != null &&
                             curAttachment.AttachedWallBackGUID.Length > 5)
                    {
                        RoomWallDto tempWall =
                            ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallBackGUID);
                        if (tempWall.WallHoleList != null && tempWall.WallHoleList.Count > 0)
                        {
                            foreach (RoomWallHoleDto _wallHole in tempWall.WallHoleList)
                            {
                                if (_wallHole.gUID == curAttachment.GUID)
                                {
                                    curWall = tempWall;
                                    curHole = _wallHole;
                                    break;
                                }
                            }
                        }

                        RoomWallDto tempFaceWall =
                            ShareMethods.GetWallDataByGUID(curAttachment.AttachedWallFaceGUID);
                        if (tempFaceWall != null && tempFaceWall.WallHoleList != null)
                        {
                            foreach (RoomWallHoleDto _wallHole in tempFaceWall.WallHoleList)
                            {
                                if (_wallHole.gUID == curAttachment.GUID)
                                {
                                    curBackHole = _wallHole;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With other providers, a 2D hit is the hole under a wall-named parent and leaves
                // curWall null; a 3D hit takes the hole GUID from the grandparent's name prefix
                // and the wall from the great-grandparent's name.
                if (curHitObj.CompareTag("2DDefaultYaKouTag"))
                {
                    if (curHitObj.transform.parent != null)
                    {
                        foreach (RoomWallHoleDto _doorDto in ShareMethods
                            .GetWallDataByGUID(curHitObj.transform.parent.name).WallHoleList)
                        {
                            if (_doorDto != null && _doorDto.gUID == replaceGuid)
                            {
                                curHole = _doorDto;
                                break;
                            }
                        }
                    }
                }
                else if (curHitObj.CompareTag("3DDefaultYaKouTag"))
                {
                    replaceGuid = curHitObj.transform.parent.parent.name.Split('_')[0];
                    if (curHitObj.transform.parent != null)
                    {
                        RoomWallDto tempWall =
                            ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.parent.parent.name);
                        foreach (RoomWallHoleDto _wallHoleDto in tempWall.WallHoleList)
                        {
                            if (_wallHoleDto != null && _wallHoleDto.gUID == replaceGuid)
                            {
                                curHole = _wallHoleDto;
                                curWall = tempWall;
                                break;
                            }
                        }
                    }
                }
            }
        }
        else if (curHitObj.CompareTag("Hole"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 44444");
            if (curHitObj.transform.parent != null)
            {
                RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                if (tempWall.WallHoleList != null && tempWall.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto _wallHoleDto in tempWall.WallHoleList)
                    {
                        if (_wallHoleDto.gUID == curHitObj.name)
                        {
                            curHole = _wallHoleDto;
                            curWall = tempWall;
                            break;
                        }
                    }
                }
            }
        }
        else if (curHitObj.CompareTag("Furniture"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 5555");
            if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
            {
                RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(fInfo.parentWall.name);
                if (tempWall.WallHoleList != null && tempWall.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto _wallHoleDto in tempWall.WallHoleList)
                    {
                        if (_wallHoleDto.gUID == fInfo.myProGUID)
                        {
                            replaceGuid = fInfo.myProGUID;
                            curHole = _wallHoleDto;
                            curWall = tempWall;
                            break;
                        }
                    }
                }
            }
        }

        if (curHole != null)
        {
            // 3D records the undo step before any field changes. 2D records it after isMiniVersion
            // and RenderCanPassLight are copied, but before the sizes and names are rewritten.
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, curWall, null, null,
                    curHole);
            }

            curHole.isMiniVersion = proDto.isMiniVersion;
            curHole.RenderCanPassLight = proDto.RenderCanPassLight;
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 66666");
            if (!is3D)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null,
                    null, null, null, null, curHole);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 77777");
            // Sizes fall back to the int parameters only when ModelList is null or empty; as with
            // doors, only originalSize changes and realSize keeps its value.
            double tempProductLength = modelLength;
            double tempProductWidth = modelWidth;
            double tempProductHeight = modelHeight;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                tempProductLength = proDto.ModelList[0].Length;
                tempProductWidth = proDto.ModelList[0].Weight;
                tempProductHeight = proDto.ModelList[0].Height;
            }

            curHole.originalSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
            curHole.name = proDto.Name;
            curHole.doorProductID = proDto.ID;
            curHole.isGaiaDefault = false;
            // The matching hole on the other wall of a double-face attachment gets the same
            // product, name, size and flags as curHole.
            if (curBackHole != null)
            {
                curBackHole.isGaiaDefault = false;
                curBackHole.doorProductID = proDto.ID;
                curBackHole.name = proDto.Name;
                curBackHole.originalSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
                curBackHole.isMiniVersion = proDto.isMiniVersion;
                curBackHole.RenderCanPassLight = proDto.RenderCanPassLight;
            }

            if (replaceGuid != null)
            {
                AccurateDrawCreateGObj.current.deleteGobj(replaceGuid);
            }
        }

        return curHole;
    }

    /// <summary>
    /// Adds a new hole the way CreateDoorData_NewData adds a door. It differs in that FlipStatus
    /// becomes "01" whenever room2 is found, whatever room1 is; the window path also needs room1 to
    /// be missing. Returns null when the wall or either end point is missing.
    /// </summary>
    public static RoomWallHoleDto CreateHoleData_newData(Products proDto, bool is3D, GameObject curHitObj,
        Vector3 curHitPoint, FurnitureInfo3D fInfo,
        int modelLength = 0,
        int modelWidth = 0, int modelHeight = 0)
    {
        RoomWallHoleDto curHole = null;
        RoomWallDto curWall = null;
        if (is3D)
        {
            curWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
        }
        else
        {
            curWall = ShareMethods.GetWallDataByGUID(curHitObj.name);
        }

        RoomPointDto wallSPoint = null;
        RoomPointDto wallEPoint = null;
        if (curWall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(curWall, out wallSPoint,
                out wallEPoint);
        }

        if (curWall != null && wallSPoint != null && wallEPoint != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData begin");
            curHole = new RoomWallHoleDto();
            curHole.isMiniVersion = proDto.isMiniVersion;
            curHole.RenderCanPassLight = proDto.RenderCanPassLight;
            curHole.gUID = Guid.NewGuid().ToString();
            curHole.wallGUID = curWall.gUID;
            curHole.name = proDto.Name;
            curHole.doorProductID = proDto.ID;
            curHole.FlipStatus = "00";
            RoomWallDto scrWall = ShareMethods.GetWallDataByGUID(curHole.wallGUID);
            RoomDto room1;
            RoomDto room2;
            ShareMethods.Get2DWallMeshInRoom(scrWall, out room1,
                out room2, 0);

            if (room2 != null)
            {
                curHole.FlipStatus = "01";
            }

            double tempProductLength = modelLength;
            double tempProductWidth = modelWidth;
            double tempProductHeight = modelHeight;
            double tempProductModelLength = modelLength;
            double tempProductModelWidth = modelWidth;
            double tempProductModelHeight = modelHeight;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                tempProductLength = proDto.ModelList[0].ProductLength;
                tempProductWidth = proDto.ModelList[0].ProductWeight;
                tempProductHeight = proDto.ModelList[0].ProductHeight;
                tempProductModelLength = proDto.ModelList[0].Length;
                tempProductModelWidth = proDto.ModelList[0].Weight;
                tempProductModelHeight = proDto.ModelList[0].Height;
            }

            curHole.realSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
            curHole.originalSize = $"{tempProductModelLength}_{tempProductModelWidth}_{tempProductModelHeight}";
            curHole.marginFloor = ShareMethods.zeroY;
            // WallHoleList is created on first use, so the Add below always has a list.
            if (curWall != null && curWall.WallHoleList == null)
            {
                curWall.WallHoleList = new List<RoomWallHoleDto>();
            }

            Vector2 pointPos = Vector2.zero;
            if (is3D)
            {
                pointPos = new Vector2(curHitPoint.x * ShareMethods.exceptNum,
                    curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.parent =
                    DrawRoomScript.drawRoomScript.houseParent.transform;
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localScale =
                    new Vector3(1.0f, 1.0f, 1.0f);
                DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.position = curHitPoint;
                pointPos = new Vector2(DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition
                        .x,
                    DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition.y);
            }

            curHole.distanceFromStart =
                Vector2.Distance(new Vector2((float) wallSPoint.x, (float) wallSPoint.y), pointPos);

            float lineDistance = 0;
            Vector2 tempBegin = default(Vector2);
            Vector2 tempEnd = default(Vector2);
            if (wallSPoint != null && wallEPoint != null)
            {
                tempBegin = new Vector2((float) wallSPoint.x, (float) wallSPoint.y);
                tempEnd = new Vector2((float) wallEPoint.x, (float) wallEPoint.y);
                lineDistance = Vector2.Distance(tempBegin, tempEnd);
            }

            // Same wall fitting as for new doors and windows: a hole longer than the wall is
            // centred and cut to the wall length, otherwise it is pushed back inside when an end
            // fails the segment test by more than 5.
            if (tempProductLength / ShareMethods.furnitureScale > lineDistance)
            {
                pointPos = (tempBegin + tempEnd) / 2f;
                tempProductLength = lineDistance * ShareMethods.furnitureScale;
                curHole.realSize = $"{tempProductLength}_{tempProductWidth}_{tempProductHeight}";
                curHole.distanceFromStart = lineDistance / 2f;
            }
            else
            {
                float currentLenght = Vector2.Distance(new Vector2((float) wallSPoint.x, (float) wallSPoint.y),
                    pointPos);
                Vector2 exceedA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    tempBegin, tempEnd, currentLenght - (float) tempProductLength / ShareMethods.furnitureScale / 2f);
                Vector2 exceedB = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                    tempBegin, tempEnd,
                    currentLenght + (float) tempProductLength / ShareMethods.furnitureScale / 2f);
                if (Mathf.Abs(lineDistance - Vector2.Distance(tempBegin, exceedA) -
                              Vector2.Distance(tempEnd, exceedA)) >
                    5
                    ||
                    Mathf.Abs(lineDistance - Vector2.Distance(tempBegin, exceedB) -
                              Vector2.Distance(tempEnd, exceedB)) >
                    5
                )
                {
                    if (Vector2.Distance(tempBegin, exceedA) > Vector2.Distance(tempEnd, exceedB))
                    {
                        curHole.distanceFromStart =
                            lineDistance - (float) tempProductLength / ShareMethods.furnitureScale / 2f;
                    }
                    else
                    {
                        curHole.distanceFromStart = (float) tempProductLength / ShareMethods.furnitureScale / 2f;
                    }

                    pointPos =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            tempBegin, tempEnd,
                            (float) curHole.distanceFromStart);
                    DownloadAndCreateAssect.downloadAndCreateAssect._tempGobj.transform.localPosition =
                        new Vector3(pointPos.x, pointPos.y, -10f);
                }
            }

            // The hole joins the wall's list before the undo entry is recorded: AddDoorWinHole
            // with the hole in 3D, AddDoorOrWin with the hole in 2D.
            curWall.WallHoleList.Add(curHole);
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDoorWinHole, curWall, null, null,
                    curHole);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null,
                    null, null, null, null, curHole);
            }
        }

        return curHole;
    }
}
