using UnityEngine;

/// <summary>
/// Plays the attached AudioSource the first time an object tagged Player enters the trigger; later
/// entries by either player stay silent.
/// </summary>
public class voTrigger : MonoBehaviour {
	
	AudioSource voHowHighIsTower;
	bool voPlayed;
	
	// Use this for initialization
	void Awake () {
		voHowHighIsTower = GetComponent<AudioSource>();
	}

	void Start() {
		voPlayed = false;
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag ("Player") && !voPlayed) {
			voHowHighIsTower.Play();
			voPlayed = true;
		}
	}
		
}
