/*
 * Response that extends defaultData. Its Result holds only the GUID string of the deleted layout
 * solution.
 */
using UnityEngine;

public class DeleteHouseLayoutSolutionReponseResultData : defaultData 
{
    // 线上数据  这里注意   根据服务器返回的数据类型 做相应的修改
    public DeleteHouseLayoutSolutionRepnseData Result { get; set; }
}

public class DeleteHouseLayoutSolutionRepnseData
{
    public string DeleteGUID { get; set; } // 删除方案ID
}
