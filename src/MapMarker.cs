using UnityEngine;

/// <summary>
/// A marker shown on the map while isActive is set.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}
