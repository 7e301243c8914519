using UnityEngine;

public class ElevatorButtonScript : MonoBehaviour
{
	public bool buttonPressed;

	void OnTriggerEnter(Collider other)
	{
		// Only objects tagged Player press the button.
		if (other.gameObject.CompareTag("Player"))
		{
			buttonPressed = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			// Any single player leaving clears the flag.
			buttonPressed = false;
		}
	}
}
