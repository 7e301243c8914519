using UnityEngine;

public class ElevatorButtonScript : MonoBehaviour
{
	public bool buttonPressed;
	private int playersOnButton;

	void OnTriggerEnter(Collider other)
	{
		// Only objects tagged Player press the button.
		if (other.gameObject.CompareTag("Player"))
		{
			++playersOnButton;
			buttonPressed = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			// The flag clears when the last player on the button leaves.
			--playersOnButton;
			buttonPressed = playersOnButton > 0;
		}
	}
}
