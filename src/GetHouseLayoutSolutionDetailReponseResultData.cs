/*
 * Response envelope built on defaultData that carries a GetHouseLayoutSolutionDetailReponseData as
 * Result.
 */
using UnityEngine;

public class GetHouseLayoutSolutionDetailReponseResultData : defaultData {
    public GetHouseLayoutSolutionDetailReponseData Result { get; set; }
}
