/*
 * Payload inside GetHouseLayoutSolutionResponseResultData: a solution list plus RecordCount.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetHouseLayoutSolutionResponseData {
    public int RecordCount { get; set; }
    public List<GetHouseLayoutMutiData> Solutions { get; set; }

}
