/*
 * Per-trailer chase-camera values that Utils.ConnectTrailer copies into CarCameras when hitching.
 */
using UnityEngine;

public class TrailerInfo : MonoBehaviour
{
	public int CamDistance = 30;
	public int CamHeight = 8;
	public float CamPitchAngle = -5.5f;
}
