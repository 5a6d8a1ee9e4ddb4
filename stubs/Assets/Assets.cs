// Stand-ins for the store assets the scripts name (Standard Assets ThirdPersonCharacter, CN Controls, NGUI UILabel, Traffic System, Edy's Vehicle Physics, GameAnalytics SDK): plain stand-ins, not the assets' code.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	// Walks the transform: speed units/s at move magnitude 1 (longer moves are cut to 1), turning to face the move.
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public float speed = 2;
		public void Start() { }
		public void Move(Vector3 move, bool crouch, bool jump)
		{
			if (move.magnitude > 1) move.Normalize();
			transform.position += move * speed * Time.deltaTime;
			move.y = 0;
			if (move.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(move);
		}
	}
}

namespace CnControls
{
	// The on-screen joystick's axes, set by the host.
	public static class CnInputManager
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}
}

public class UILabel : MonoBehaviour { public string text = ""; }
public class TSSimpleCar : MonoBehaviour { }
public class TSNavigation : MonoBehaviour { }
public class TSTrafficAI : MonoBehaviour { }

namespace EVP
{
	public class TireMarksRenderer : MonoBehaviour { }
	public class TireParticleEmitter : MonoBehaviour { }

	// Each fixed step: throttle adds forward speed (up to maxSpeed), brake/handbrake take it towards 0, steer turns while moving;
	// vertical speed is kept, gravity (9.81) pulls the car down while it is above its start height, and it stops there.
	[RequireComponent(typeof(Rigidbody))]
	public class VehicleController : MonoBehaviour
	{
		public float steerInput, throttleInput, brakeInput, handbrakeInput;
		public float maxSpeed = 20, acceleration = 8, brakeDeceleration = 16, rollingDeceleration = 1, steerRate = 60;
		float groundY;
		void Start() { groundY = transform.position.y; }
		void FixedUpdate()
		{
			var rb = GetComponent<Rigidbody>();
			if (rb.isKinematic) return;
			float dt = Time.deltaTime, v = Vector3.Dot(rb.velocity, transform.forward), a = Mathf.Clamp(throttleInput, -1, 1) * acceleration * dt;
			if (a * v <= 0) v += a;
			else if (Mathf.Abs(v) < maxSpeed) v = Mathf.Clamp(v + a, -maxSpeed, maxSpeed);
			float brake = Mathf.Clamp01(brakeInput) + Mathf.Clamp01(handbrakeInput);
			v = Mathf.MoveTowards(v, 0, (brake > 0 ? brake * brakeDeceleration : a == 0 ? rollingDeceleration : 0) * dt);
			if (Mathf.Abs(v) > 0.1f) transform.Rotate(Vector3.up * (Mathf.Clamp(steerInput, -1, 1) * steerRate * dt * Mathf.Sign(v)));
			float vy = rb.velocity.y;
			Vector3 p = transform.position;
			if (p.y > groundY) vy -= 9.81f * dt;
			else if (vy < 0) { vy = 0; transform.position = new Vector3(p.x, groundY, p.z); }
			rb.velocity = transform.forward * v + Vector3.up * vy;
		}
	}
}

namespace GameAnalyticsSDK
{
	// Analytics-service stand-in: prints each event.
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics design event: " + eventName);
		public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("GameAnalytics design event: " + eventName + " = " + eventValue.ToString(CultureInfo.InvariantCulture));
		public static void NewErrorEvent(string message) => Debug.Log("GameAnalytics error event: " + message);
	}
}
