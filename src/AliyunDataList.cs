/*
 * Serializable location hierarchy held in public fields: ProviceList holds provinces, each
 * Province holds its cities, and each City holds area name strings.
 */
using System.Collections.Generic;


[System.Serializable]
public class ProviceList {

    public List<Province> inforList;
}

[System.Serializable]
public class City{
    public string name;
    public List<string> area;
}

[System.Serializable]
public class Province{
    public string name;
    public List<City> city;
}
