using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Adds a rectangular light facing down: width by length in plan units round center,
    /// marginFloor (mm) above the floor, turned by angle.
    /// </summary>
    static void SetlightDto(RoomDto roomDto, Vector2 center, float width, float length, double brightness, float marginFloor, float angle, bool closeAffectSpecualr)
    {
        LightDto light = ShareMethods.createDefaultWindowLight(90);
        light.angleX = 0;
        light.productGUID = Guid.NewGuid().ToString();
        light.angle = angle;
        light.size = ((int)(length * ShareMethods.furnitureScale)).ToString() + "_" + ((int)(width * ShareMethods.furnitureScale)).ToString();
        light.coordinate = center.x.ToString() + "_" + center.y.ToString();
        light.marginFloor = marginFloor;
        light.brightness = brightness;
        light.closeAffectSpecualr = closeAffectSpecualr;
        light.excludeList = new List<string>();
        roomDto.addLightList.Add(light);
        light.saveDefJsonStr();
    }

    /// <summary>
    /// Ceiling light for a room without a large ceiling element: it covers the room's outline less
    /// 1000 mm on each axis and hangs 50 mm under the ceiling.
    /// </summary>
    static void createDefCeilLinghtArea(RoomDto roomDto)
    {
        List<Vector2> points = ShareMethods.ReturnRoomPointDto(roomDto.PointGUIDList);
        if (points.Count == 0)
        {
            return;
        }
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (Vector2 point in points)
        {
            minX = Math.Min(minX, point.x);
            minY = Math.Min(minY, point.y);
            maxX = Math.Max(maxX, point.x);
            maxY = Math.Max(maxY, point.y);
        }
        float inset = 1000 / ShareMethods.furnitureScale;
        float width = Math.Max(maxY - minY - inset, inset);
        float length = Math.Max(maxX - minX - inset, inset);
        float marginFloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        SetlightDto(roomDto, new Vector2((minX + maxX) / 2, (minY + maxY) / 2), width, length, 1, marginFloor, 0, true);
    }

    /// <summary>
    /// Product lights on entering the home: lamps over the room's low floor products, the same
    /// pass the Real package uses. No light is kept per ceiling element, so addProLight stays empty.
    /// </summary>
    static void createProLight_Home(RoomDto roomDto, List<RoomProductDto> ceilLamb, List<Vector2> allWinPoint, out Dictionary<string, List<RoomProductDto>> addProLight)
    {
        addProLight = new Dictionary<string, List<RoomProductDto>>();
        createProLight_Real(roomDto, 1f);
    }
}
