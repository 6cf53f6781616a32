/*
 * Adds nothing to CameraBase, so it gets only the 16:9 viewport fitting in Awake.
 */
using UnityEngine;

public class BGCamera : CameraBase
{
}
