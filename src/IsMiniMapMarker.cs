/*
 * Empty component; attaching it to a GameObject is all it provides.
 */
using UnityEngine;

public class IsMiniMapMarker : MonoBehaviour
{
    
}
