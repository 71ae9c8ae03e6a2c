// Stands in for NGUI's UIGrid, which lays out its children in a grid; nothing calls into it.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
