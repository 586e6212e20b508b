// Stand-in for the waypoint (HUD marker) package the game uses: only the display style and the player it tracks.
using UnityEngine;

public class Waypoint : MonoBehaviour {
	public enum Display { Off, Normal, Pulsing }
	public Display DisplayStyle = Display.Normal;
}

public class WaypointSystem : MonoBehaviour {
	public GameObject Player;
}
