/*
 * Response extending defaultData whose Result gives the filtered image's GUID and its full and
 * small URLs, as public fields.
 */
using UnityEngine;

public class UpdateImageWithFilterResponseData : defaultData
{
    public UpdateImageWithFilterData Result { get; set; }
}

public class UpdateImageWithFilterData
{
    public string ImageGUID;
    public string ImageURL;
    public string SmallImageURL;
}
