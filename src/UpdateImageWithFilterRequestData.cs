/*
 * Request body that replaces a solution image with its filtered version. Both the full image and
 * the small image are sent as base64 strings.
 */
using UnityEngine;

public class UpdateImageWithFilterRequestData
{
    public string SolutionGUID;	//目标方案guid
    public string ImageGUID;	//要滤镜的图片guid
    public string ImageStream;	//滤镜转换完图片的base64编码
    public string SmallImageStream;	//滤镜转换完小图的base64编码
}
