/*
 * Turns on-screen button flags into car input whenever the base class asks for input. Steering is
 * passed straight through from SSteer. The gear buttons either step the target gear or flip the
 * car between forward and reverse direction, and the drivetrain is shifted to match. Gear button
 * presses are cleared after each call, so one press counts once.
 */
using UnityEngine;

public class MobileCarController : CarController
{
	public float SSteer;
	public bool reverseDirection;
	public bool _throttle, _break, _gearUp, _gearDown;
	bool rev;

	protected override void GetInput (out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
	{
		clutchInput = 0;
		startEngineInput = false;
		steerInput = SSteer;
		throttleInput = 0f;
		brakeInput = 0f;
		handbrakeInput = 0;



		bool pressedGearUp = _gearUp;
		bool pressedGearDown = _gearDown;

		// Pressing gear-down while in gear 2 flips to reverse instead of stepping down, and
		// pressing gear-up in gear 0 flips back.
		if (pressedGearDown && drivetrain.gear == 2)
		{
			reverseDirection = true;
			pressedGearDown = false;
		}

		if (pressedGearUp && drivetrain.gear == 0)
		{
			reverseDirection = false;
			pressedGearUp = false;
		}

		// rev holds the last direction applied, so the shift runs only when reverseDirection
		// changes, including when it is set from outside.
		if (rev != reverseDirection)
		{
			if (reverseDirection) drivetrain.Shift (drivetrain.firstReverse);
			else drivetrain.Shift (drivetrain.first);
			rev = reverseDirection;
		}
		// While the direction and gear disagree, brake fully and shift again, but not during a
		// gear change.
		if (reverseDirection && drivetrain.gear > drivetrain.firstReverse && !drivetrain.changingGear)
		{
			brakeInput = 1;
			drivetrain.Shift (drivetrain.firstReverse);
		}
		if (!reverseDirection && drivetrain.gear < drivetrain.first && !drivetrain.changingGear)
		{
			brakeInput = 1;
			drivetrain.Shift (drivetrain.first);
		}


		if (_throttle && !drivetrain.changingGear)
			throttleInput = 1;
		if (_break)
			brakeInput = 1;

		// For example, in gear 3, gear-up alone gives 4, while pressing both buttons keeps 3.
		targetGear = drivetrain.gear;
		if (pressedGearUp && !pressedGearDown)
			targetGear ++;
		else if (pressedGearDown && !pressedGearUp)
			targetGear --;


		_gearUp = false;
		_gearDown = false;

	}
}
