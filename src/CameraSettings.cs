using UnityEngine;

/// <summary>
/// The camera points that MultiCam walks through in its fix mode.
/// </summary>
public class CameraSettings : MonoBehaviour
{
	public Transform[] FixedPoints;
}
