/*
 * Chooses the room builder for a target room from its romeTypeCode, passing the same five
 * arguments to whichever constructor matches; codes are compared as exact strings, and the codes
 * "100"/"106" and "101"/"110" each share a builder.
 */
using UnityEngine;
public class AiRoomBuliderFactory
{
    public static AIRoomBuilderBase getBuilder(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, System.Collections.Generic.List<Products> allProducts, System.Collections.Generic.List<string> createProductIDs)
    {
        // addRoomDto must be non-null, since its romeTypeCode is read before any check.
        if (addRoomDto.romeTypeCode == "100"|| addRoomDto.romeTypeCode == "106")
        {
            return new AIRoomBedroom(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "101" || addRoomDto.romeTypeCode == "110")
        {
            return new AIRoomLivingroom(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "102")
        {
            return new AIRoomRestaurant(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "115"  )
        {
            return new AIRoomChildren(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "700")
        {
            return new AIRoomBoss(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "704")
        {
            return new AIRoomMeeting(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        // Any other code falls through to null rather than to a default builder, for example "103"
        // or "100" with a trailing space.
        return null;
    }
}
