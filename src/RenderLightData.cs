/*
 * Data shapes for render lighting: LightPackageData holds home, office, QiWu and empty package
 * lists, each package naming a main image and a RenderLightPackage value; LightTypeList holds two
 * lists of light type settings with value limits, brightness steps and colours; ColorTemList holds
 * nodes pairing a Knum with R, G and B integers.
 */
using UnityEngine;
using System.Collections.Generic;


public class LightPackageData{
    public List<lightpackage> HomeLightPackage{get;set;}
    public List<lightpackage> OfficeLightPackage{get;set;}
    public List<lightpackage> QiWuLightPackage{get;set;}
    public List<lightpackage> EmptyLightPackage{get;set;}

}




public class lightpackage{
    public string Name{get;set;}
    public string MainImageName{get;set;}
    public RenderLightPackage RenderlighType{get;set;}
    public int Display{get;set;}
}






public class LightTypeList{
    public List<LightTypeData> SheDengList{get;set;}

    public List<LightTypeData> MianGuangList{get;set;}
}

public class LightTypeData{
    public int ShowInLIst{get;set;}

    public string LightType{get;set;}

    public string Name{get;set;}

    public int DefaultLight{get;set;}

    public string intensityType{get;set;}

    public int LightMaxValue{get;set;}

    public int LightMinValue{get;set;}

    public List<LightBrightNess> Brightness{get;set;}

    /// <summary>
    /// DefaultColor and Colors are plain strings; this type defines no colour format for them.
    /// </summary>
    public string DefaultColor{get;set;}

    public List<string> Colors{get;set;}


}

public class LightBrightNess{
    public string Name{get;set;}

    public int Number{get;set;}
}

public class ColorTemList{
    public List<ColorTempNode> TempList{get;set;}
}

public class ColorTempNode{
    public int Knum{get;set;}
    /// <summary>
    /// R, G and B are plain ints, and this type keeps no range for them.
    /// </summary>
    public int R{get;set;}
    public int G{get;set;}
    public int B{get;set;}
}
