/*
 * Marquee effect over the Image children of bulbMaster: every marqueeSpeed seconds the lit sprite
 * moves on by one bulb and wraps back to the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class RBulbEffect : MonoBehaviour {
    public GameObject bulbMaster;
    public float marqueeSpeed;

    public Sprite bulbLit;
    public Sprite bulbUnlit;

    private Image[] bulbs;
    private float marqueeTimer;
    private int currentBulbIndex;

	// Use this for initialization
	void Start () {
        // Needs at least one child, since Update indexes the array from slot 0.
        bulbs = new Image[bulbMaster.transform.childCount];

        for (int i = 0; i < bulbs.Length; i++)
        {
            bulbs[i] = bulbMaster.transform.GetChild(i).GetComponent<Image>();
        }
	}
	
	// Update is called once per frame
	void Update () {
        marqueeTimer += Time.deltaTime;

        if (marqueeTimer > marqueeSpeed)
        {
            bulbs[currentBulbIndex].sprite = bulbUnlit;

            // Example with four bulbs: 0, 1, 2, 3, then back to 0.
            if (currentBulbIndex >= bulbs.Length - 1)
            {
                currentBulbIndex = 0;
            }
            else
            {
                currentBulbIndex++;
            }

            bulbs[currentBulbIndex].sprite = bulbLit;
            // Reset to 0 instead of subtracting, so time past the threshold is dropped and each
            // step waits a full marqueeSpeed.
            marqueeTimer = 0;
        }
	}
}
