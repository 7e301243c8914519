/*
 * Moves the lift up at a fixed speed while its paired button is pressed and it is below
 * liftTopPos. Otherwise it moves the lift down until liftBottomPos. The sound loops while the lift
 * moves and stops at either end.
 */
using UnityEngine;

public class ElevatorScript : MonoBehaviour
{
	private ElevatorButtonScript buttonRef;
	private AudioSource elevatorSound;
	private float elevatorSpeed = 1.65f;
	private bool liftAtTop;
	private bool liftAtBottom;
	private bool liftMovingUp;
	private bool liftMovingDown;
	public float liftTopPos;
	public float liftBottomPos;
	public int buttonNumber;

	void Awake()
	{
		// buttonNumber picks the button by name; for example, 2 finds the object named Button2,
		// which must exist when Awake runs.
		buttonRef = GameObject.Find("Button" + this.buttonNumber).GetComponent<ElevatorButtonScript>();
		elevatorSound = GetComponent<AudioSource>();
	}

	void Start()
	{
		liftAtTop = false;
		liftAtBottom = false;
	}

	void FixedUpdate()
	{
		bool triggerPressed = buttonRef.buttonPressed;
		float thisPosY = this.transform.position.y;

		if (triggerPressed && thisPosY < liftTopPos)
		{
			Vector3 newPos = this.transform.position;
			// Time.deltaTime inside FixedUpdate is the fixed step, so at 1.65 units per second and
			// a 0.02 step the lift moves 0.033 per step.
			newPos.y += elevatorSpeed * Time.deltaTime;
			this.transform.position = newPos;

			if (!elevatorSound.isPlaying)
			{
				elevatorSound.Play();
			}
		}
		if (!triggerPressed && thisPosY > liftBottomPos)
		{
			Vector3 newPos = this.transform.position;
			newPos.y -= elevatorSpeed * Time.deltaTime;
			this.transform.position = newPos;

			if (!elevatorSound.isPlaying)
			{
				elevatorSound.Play();
			}
		}

		// Both the moves and this check use y as read before the move, so the lift can pass a
		// limit by up to one step.
		if (thisPosY <= liftBottomPos || thisPosY >= liftTopPos)
		{
			if (elevatorSound.isPlaying)
			{
				elevatorSound.Stop();
			}
		}
	}
}
