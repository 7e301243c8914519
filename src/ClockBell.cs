/*
 * Rings a bell at random intervals. Start draws a countdown, Update lowers it each frame, and when
 * it runs out it plays the clip, calls ScreenFX.Bell and draws a new countdown.
 */
using UnityEngine;

public class ClockBell : MonoBehaviour
{
	private float _countdown;
	private AudioSource _audioSource;

	public float MinTime = 20, RandVariety = 20;
	public Vector2 BellPosition = new Vector2(0.3f, 1.5f);
	// Use this for initialization
	void Start()
	{
		_audioSource = this.GetComponent<AudioSource>();
		_countdown = GetNextBellTime();
	}

	private float GetNextBellTime()
	{
		// Random.value lies in [0,1], so with the defaults of 20 and 20 the wait is 20 to 40
		// seconds.
		return MinTime + Random.value * RandVariety;
	}

	// Update is called once per frame
	void Update()
	{
		_countdown -= Time.deltaTime;
		if (_countdown < 0)
		{
			_audioSource.Play();
			ScreenFX.Bell(BellPosition);
			_countdown = GetNextBellTime();
		}
	}
}
