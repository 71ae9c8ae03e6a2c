// Stands in for NGUI's UIScrollView, a scrolling panel; nothing calls into it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
