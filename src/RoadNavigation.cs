using System;
using UnityEngine;

public class RoadNavigation : MonoBehaviour {

	
	/// <summary>
	/// Each entry lists, per origin name, the destinations this route object leads to.
	/// </summary>
	public Nav[] Navigation = new Nav[0];
	
	[Serializable]
	public class Nav {
		public string From;
		public NavTo[] To = new NavTo[0];
	}
	[Serializable]
	public class NavTo {
		public string To;
		/// <summary>
		/// When false, LoadMap turns this route's arrows around 180 degrees.
		/// </summary>
		public bool ReverseDirection;
	}

	// Use this for initialization
	void Start () {

	    
	}
	
	// Update is called once per frame
	void Update () {


	
	}
}
