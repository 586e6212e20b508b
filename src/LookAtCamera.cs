using UnityEngine;

public class LookAtCamera : MonoBehaviour {



GameObject target;

// Use this for initialization
void Start () {

// The object tagged MainCamera is looked up once; a camera swapped in later is not followed.
target=GameObject.FindWithTag("MainCamera").gameObject;
}

// Update is called once per frame
void Update () {
// Turns this object toward the camera every frame, so it always faces the viewer.
transform.LookAt(target.transform.position);
}
}
