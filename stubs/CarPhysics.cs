// Stand-in for the car physics package the game uses: a plain drive model, gearbox, fuel tank, wheel/skidmark markers and follow camera.
using System;
using UnityEngine;

/// <summary>
/// Drives the car each fixed step from the subclass's input: fuel, gears, speed along
/// transform.forward (read back from the Rigidbody, so a collision that stops the body stops the
/// car) and yaw from steering.
/// </summary>
public abstract class CarController : MonoBehaviour {
	public Drivetrain drivetrain;

	protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);

	protected virtual void Awake() {
		drivetrain = GetComponent<Drivetrain>();
	}

	protected virtual void FixedUpdate() {
		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb == null || rb.isKinematic || drivetrain == null) return;

		float throttle, brake, steer, handbrake, clutch;
		bool startEngine;
		int targetGear;
		GetInput(out throttle, out brake, out steer, out handbrake, out clutch, out startEngine, out targetGear);
		if (targetGear != drivetrain.gear) drivetrain.Shift(targetGear);

		// A missing tank counts as full. Above maxPowerRPM the rev limiter cuts the throttle.
		Transform tankT = transform.Find("FuelTank");
		FuelTank tank = tankT != null ? tankT.GetComponent<FuelTank>() : null;
		if (drivetrain.RevLimited) throttle = 0f;
		if (tank != null) {
			tank.currentFuel = Math.Max(0f, tank.currentFuel - throttle * tank.consumption * Time.fixedDeltaTime);
			if (tank.currentFuel == 0f) throttle = 0f;
		}

		float dt = Time.fixedDeltaTime;
		float speed = Vector3.Dot(rb.velocity, transform.forward);
		int gear = Math.Clamp(drivetrain.gear, 0, drivetrain.gearRatios.Length - 1);
		float ratio = Math.Abs(drivetrain.gearRatios[gear]);
		int dir = gear >= drivetrain.first ? 1 : (gear == drivetrain.firstReverse ? -1 : 0);
		// Top speed in this gear: where revs (|speed| * |ratio| * 20) reach maxPowerRPM.
		float cap = ratio > 0f ? drivetrain.maxPowerRPM / (ratio * 20f) : 0f;
		bool drive = dir != 0 && throttle > 0f && dir * speed < cap;
		if (drive) speed = dir * Math.Min(dir * speed + 3f * throttle * dt, cap);
		float slow = (Math.Max(0f, brake) * 8f + (drive ? 0f : 0.3f)) * dt;
		speed = Math.Abs(speed) <= slow ? 0f : speed - Math.Sign(speed) * slow;

		transform.rotation = Quaternion.Euler(0f, steer * speed * 3f * dt, 0f) * transform.rotation;
		Vector3 f = transform.forward;
		rb.velocity = new Vector3(f.x * speed, 0f, f.z * speed);
		drivetrain.rpm = Math.Abs(speed) * ratio * 20f;
	}
}

/// <summary>Keyboard driving: Vertical is throttle up / brake down, Horizontal steers.</summary>
public class AxisCarController : CarController {
	protected override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear) {
		float v = Input.GetAxis("Vertical");
		throttleInput = Math.Max(0f, v);
		brakeInput = Math.Max(0f, -v);
		steerInput = Input.GetAxis("Horizontal");
		handbrakeInput = 0f;
		clutchInput = 0f;
		startEngineInput = false;
		targetGear = drivetrain.gear;
	}
}

public class CarDynamics : MonoBehaviour {
	public enum Controller { axis, mobile, external }
	public Controller controller;
	public Skidmarks skidmarks;
}

/// <summary>
/// Gearbox: gear 0 is reverse, 1 neutral, 2 first and up. rpm is written by the CarController.
/// </summary>
public class Drivetrain : MonoBehaviour {
	public int gear = 1;
	public int firstReverse = 0;
	public int neutral = 1;
	public int first = 2;
	public float[] gearRatios = { -5f, 0f, 5f, 3.5f, 2.5f, 1.8f, 1.3f, 1f };
	public bool automatic = true;
	public bool revLimiter = false;
	public bool changingGear;
	public float maxPowerRPM = 2000f;
	public float maxTorqueRPM = 1300f;
	public float rpm;
	public float shiftUpRPM = 1800f, shiftDownRPM = 800f, shiftTime = 0.3f;
	float shiftTimer;

	/// <summary>True when the rev limiter is on and the engine is above maxPowerRPM.</summary>
	public bool RevLimited { get { return revLimiter && rpm > maxPowerRPM; } }

	public void Shift(int g) {
		g = Math.Clamp(g, 0, gearRatios.Length - 1);
		if (g == gear) return;
		gear = g;
		changingGear = true;
		shiftTimer = shiftTime;
	}

	void FixedUpdate() {
		if (changingGear) {
			shiftTimer -= Time.fixedDeltaTime;
			if (shiftTimer <= 0f) changingGear = false;
			return;
		}
		if (!automatic || gear < first) return;
		if (rpm > shiftUpRPM && gear < gearRatios.Length - 1) Shift(gear + 1);
		else if (rpm < shiftDownRPM && gear > first) Shift(gear - 1);
	}
}

public class FuelTank : MonoBehaviour {
	public float tankCapacity = 300f;
	public float currentFuel = 300f;
	public float consumption = 0.5f;
}

public class Wheel : MonoBehaviour { }

public class Skidmarks : MonoBehaviour { }

/// <summary>
/// Follow camera. View 0 sits behind and above the target, view 1 (cab) inside it, view 2 twice
/// as far back as view 0. The view is the CarCamerasController's i on the same object.
/// </summary>
public class CarCameras : MonoBehaviour {
	public Transform target;
	public float distance = 11f, orjDistance = 11f, height = 6f, pitchAngle = -3.5f, x, z;
	public bool isTrailerAttached;

	void LateUpdate() {
		if (target == null) return;
		CarCamerasController ctl = GetComponent<CarCamerasController>();
		int view = ctl != null ? ctl.i : 0;
		if (view == 1) {
			transform.position = target.position + target.rotation * new Vector3(0f, 2.5f, 1.5f);
			transform.rotation = target.rotation;
			return;
		}
		float yaw = target.eulerAngles.y + x;
		float scale = view == 2 ? 2f : 1f;
		transform.position = target.position + Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, height * scale, -distance * scale);
		transform.rotation = Quaternion.Euler(-pitchAngle, yaw, z);
	}
}

public class CarCamerasController : MonoBehaviour {
	public int i;

	/// <summary>Switches to view index and follows target; smooth is ignored.</summary>
	public void SetCamera(int index, Transform target, bool smooth) {
		i = index;
		CarCameras cam = GetComponent<CarCameras>();
		if (cam != null) cam.target = target;
	}
}
