/*
 * Unity component whose only state is the public string TrafficData.
 */
using UnityEngine;

public class MapDetails : MonoBehaviour{

    public string TrafficData;
}
