using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
}
