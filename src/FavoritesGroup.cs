/*
 * Groups house group products with room products; both lists start empty.
 */
using System.Collections.Generic;

public class FavoritesGroup
{
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
}
