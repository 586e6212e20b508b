using UnityEngine;

public class Job : MonoBehaviour {

	/// <summary>
	/// A delivery: on a Points/Jobs marker it names the trailer to spawn; LoadMap copies it onto the
	/// spawned trailer, and IsCurrent marks the trailer of the accepted job.
	/// </summary>
	public string Trailer;
	public int JobID;
	public int JobValue;
	public string From;
	public string To;
	public string ParkSpot;
	public bool IsCurrent = false;
}
