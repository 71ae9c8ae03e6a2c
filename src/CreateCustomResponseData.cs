/*
 * Response type built on defaultData that adds a single integer Result.
 */
using UnityEngine;

public class CreateCustomResponseData : defaultData {
    public int Result { get; set; }
}
