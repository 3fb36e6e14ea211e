/*
 * Each frame, Update advances the gymnast one state. READY charges while the jump is held. JUMP
 * flies under gravity and turns for the held tricks. Landing upright enough goes LAND then LANDED,
 * and otherwise DEAD then OUT. Other code sets the public flags and speeds, and the state and raw
 * counters are public.
 */
using UnityEngine;

// The gymnast: charges and leaves the start, turns the tricks in the air, and lands upright or crashes.
public class PlayerController : MonoBehaviour {
	public enum State {
		READY,
		JUMP,
		LAND,
		LANDED,
		DEAD,
		OUT
	}

	public State state = State.READY;
	public bool is_playing = false;
	public bool jump_hold = false;
	public bool trick1_hold = false;
	public bool trick2_hold = false;
	public int movementType = 0;
	public int clockwise = 1;
	public int right = 0;
	public int left = 1;
	public float rightspeed = 0;
	public float leftspeed = 0;
	public float rawflips1 = 0;
	public float rawflips2 = 0;
	public float rawlanding = 0;

	public float max_charge = 1f;
	public float jump_force = 10f;
	public float forward_speed = 3f;
	public float gravity = 20f;
	public float land_time = 0.5f;

	private float charge = 0;
	private Vector3 velocity;
	private float angle = 0;
	private float timer = 0;

	void Update() {
		float dt = Time.deltaTime;
		switch (state) {
			case State.READY:
				if (is_playing && jump_hold) {
					// Charge is capped at max_charge. The launch comes on the first frame with
					// some charge and the jump not held. Example: 30 frames of 1/60 s give 0.5, so
					// vy = 10 × 1.5 = 15 with the defaults.
					charge = Mathf.Min(charge + dt, max_charge);
				} else if (charge > 0) {
					velocity = new Vector3(movementType < 2 ? forward_speed * clockwise : 0, jump_force * (1 + charge), 0);
					state = State.JUMP;
				}
			break;
			case State.JUMP:
				velocity.y -= gravity * dt;
				transform.position = transform.position + velocity * dt;
				if (trick1_hold) {
					angle += rightspeed * dt * clockwise;
					rawflips1 += rightspeed * dt * clockwise;
				}
				if (trick2_hold) {
					angle += leftspeed * dt * clockwise;
					rawflips2 += leftspeed * dt * clockwise;
				}
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, -angle));
				if (transform.position.y <= 0) {
					Vector3 pos = transform.position;
					pos.y = 0;
					transform.position = pos;
					// This is the angle's distance from the nearest whole turn, from 0 to 180, and
					// the +540 corrects C#'s negative remainders. Example: -30 gives (-30 + 540) %
					// 360 = 150, and |150 - 180| = 30.
					float tilt = Mathf.Abs((angle % 360 + 540) % 360 - 180);
					if (tilt <= 45) {
						rawlanding = tilt / 10;
						state = State.LAND;
					} else {
						state = State.DEAD;
					}
					// Both outcomes wait land_time before the final state.
					timer = land_time;
				}
			break;
			case State.LAND:
			case State.DEAD:
				timer -= dt;
				if (timer <= 0) {
					state = state == State.LAND ? State.LANDED : State.OUT;
				}
			break;
		}
	}
}
