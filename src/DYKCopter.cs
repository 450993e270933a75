/*
 * Shows a random factoid on a flying copter. Spawning picks a message that differs from the last
 * one, plays the fly animation and disables this component so Update stops polling. IdleCopter
 * then schedules the next spawn between spawnRateMin and spawnRateMax seconds ahead and re-enables
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DYKCopter : MonoBehaviour
{
	public GameObject copter;
	public Animator copterAnimator;
	public Text dYKMessage;

	public float spawnRateMin;
	public float spawnRateMax;
	private float nextSpawnTime;

	private int messageIndex;
	private int previousMessageIndex;

	public string[] factoid;


	void Start()
	{
		SpawnCopter();
	}

	void Update()
	{
		if (nextSpawnTime < Time.time) {
			SpawnCopter ();
		}
	}

	public void SpawnCopter()
	{
		GenerateMessage ();
		copterAnimator.Play ("DYKCopterFly");
		this.enabled = false;
	}

	void GenerateMessage()
	{
		messageIndex = previousMessageIndex;
		messageIndex = UnityEngine.Random.Range (0, factoid.Length);
		// With two or more factoids, it rerolls until the pick differs from the previous one.
		while(factoid.Length > 1 && messageIndex == previousMessageIndex){
			messageIndex = UnityEngine.Random.Range (0, factoid.Length);
		}
		previousMessageIndex = messageIndex;
		dYKMessage.text = factoid[messageIndex];
	}

	public void IdleCopter()
	{
		nextSpawnTime = Time.time + Random.Range (spawnRateMin, spawnRateMax);
		this.enabled = true;
	}
}
