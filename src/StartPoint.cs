using System;
using UnityEngine;

public class StartPoint : MonoBehaviour {

    //Check where the player come from
    public String From;
}
