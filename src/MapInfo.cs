/*
 * Unity component holding public IsCity, PosX, PosY, PathName and PathPercent fields.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour {
    public bool IsCity;
    public float PosX;
    public float PosY;
    public string PathName;
    public float PathPercent;

}
