/*
 * Every physics step, sets the material's _Intensity to 1 only while the Drivetrain is in
 * firstReverse, otherwise to 0.
 */
using UnityEngine;

/*
 * This script sets the intensity of the reverse gear lights. 
 */

public class ReverseLight : MonoBehaviour
{
    [HideInInspector]
	public Drivetrain carController;

	public Material reverseLights;

    private float startValue;
    private float intensityValue;

    void Awake()
    {
        // Replaces any assigned value with the Drivetrain on this same GameObject.
        carController = this.transform.GetComponent<Drivetrain>();
    }

    void FixedUpdate()
    {
        // With no material assigned, nothing is changed.
        if (reverseLights)
        {
            if (carController.gear == carController.firstReverse)
                reverseLights.SetFloat("_Intensity", 1);
            else
                reverseLights.SetFloat("_Intensity", 0);
        }
    }
}
