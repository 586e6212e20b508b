/*
 * Drives the Iveco truck through the Play helper and checks what the player would see. Each test
 * starts a run, sometimes with settings such as Steering=2, ManualGear=1 or --desktop. It then
 * sends commands like touch, press, click, tilt, axis and wait. Finally it asserts the truck's x
 * and z, the gear and rpm in Drivetrain, which objects are shown, and which sprites and sounds are
 * on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests {
	[Fact]
	public void GasMovesTheTruckTheTouchWheelTurnsItAndBrakingLightsTheBrakeLights() {
		Play.Start();
		Play.Do("touch 110 200", "wait 0.1", "touch 200 110", "press gas", "wait 3");
		Assert.True(Play.Truck.z > 8 && Play.Truck.x > 0.3f);
		Play.Do("press break");
		Assert.True(Play.Shown("Iveco/Lights/Brake"));
		Play.Do("release break");
		Assert.False(Play.Shown("Iveco/Lights/Brake"));
	}

	[Fact]
	public void TiltAndSteeringButtonsTurnTheTruck() {
		Play.Start("Steering=1");
		Play.Do("tilt -0.4", "press gas", "wait 3");
		Assert.True(Play.Truck.x < -1);
		Play.Start("Steering=2");
		Assert.True(Play.Shown("UI/Controls/SteeringButton"));
		Play.Do("press steerRight", "press gas", "wait 3");
		Assert.True(Play.Truck.x > 1);
	}

	[Fact]
	public void OffAndroidTheKeyboardAxesDriveInGearTwo() {
		Play.Start("--desktop");
		Assert.Equal(2, Play.Get<Drivetrain>("Iveco").gear);
		Play.Do("axis Vertical 1", "wait 3");
		Assert.Null(Play.Get<MobileCarController>("Iveco"));
		Assert.True(Play.Truck.z > 8);
	}

	[Fact]
	public void GearButtonTogglesReverseWithSpriteSoundLightAndRearCamera() {
		Play.Start();
		Play.Do("click gearAuto", "wait 0.5");
		Assert.Equal("gearReverse", Play.Get<Image>("UI/Controls/GearAuto").overrideSprite.name);
		Assert.True(Play.Get<AudioSource>("Iveco/ReverseSound").isPlaying);
		Assert.Equal("reverseGear", Play.Get<AudioSource>("Iveco/ReverseSound").clip.name);
		Assert.True(Play.Shown("Iveco/Lights/Reverse"));
		Assert.Equal(180, Play.Get<CarCameras>("MainCamera").x);
		Assert.Equal(0, Play.Get<Drivetrain>("Iveco").gear);
		Play.Drive(1);
		// Gear 0 drives backward: after Play.Drive(1), z falls below -0.3.
		Assert.True(Play.Truck.z < -0.3f);
		Play.Do("click gearAuto");
		Assert.Equal("gearForward", Play.Get<Image>("UI/Controls/GearAuto").overrideSprite.name);
		Assert.False(Play.Get<AudioSource>("Iveco/ReverseSound").isPlaying);
		Assert.False(Play.Shown("Iveco/Lights/Reverse"));
	}

	[Fact]
	public void ManualGearsShiftAndGearTwoDownGoesToReverse() {
		Play.Start("ManualGear=1");
		Drivetrain dt = Play.Get<Drivetrain>("Iveco");
		Play.Do("wait 0.5", "click gearUp", "wait 0.5");
		Assert.Equal(3, dt.gear);
		// Gears trace 3, then 2, then 0: down from 2 skips 1 and lands in reverse, and one up from
		// 0 gives 2 again.
		Play.Do("click gearDown", "wait 0.5", "click gearDown", "wait 0.5");
		Assert.Equal(0, dt.gear);
		Play.Do("click gearUp", "wait 0.5");
		Assert.Equal(2, dt.gear);
	}

	[Fact]
	public void CruiseControlHoldsLowRevsUntilGas() {
		Play.Start();
		Drivetrain dt = Play.Get<Drivetrain>("Iveco");
		Play.Do("click cc", "wait 5");
		Assert.Equal("ccOn", Play.Get<Image>("UI/Header/Cc").overrideSprite.name);
		Assert.Equal(900, dt.maxPowerRPM);
		// An rpm of up to 901 passes, one above the 900 cap that cruise control set, while z above
		// 3 shows the truck still moved in the five seconds.
		Assert.True(Play.Truck.z > 3 && dt.rpm <= 901);
		Play.Do("press gas");
		Assert.Equal("ccOff", Play.Get<Image>("UI/Header/Cc").overrideSprite.name);
		Assert.Equal(2000, dt.maxPowerRPM);
	}
}
