/*
 * Subclass of defaultData with no members, so only inherited fields deserialize.
 */
using UnityEngine;

public class ExecutionLogEndResponseResultData : defaultData
{
//没有返回result值
}
