using UnityEngine;

/// <summary>
/// Height of the water; MultiCam keeps the camera rig above it.
/// </summary>
public class WaterLevel : MonoBehaviour
{
	public float level;
}
