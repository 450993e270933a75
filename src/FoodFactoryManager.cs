using UnityEngine;

public class FoodFactoryManager : MonoBehaviour
{
    public float lerpPosition;
    public float lerpSpeed = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        lerpPosition = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        updateRotationLerp();
    }

    private void updateRotationLerp()
    {
        // PingPong sweeps 0 to 1 and back; at lerpSpeed 0.5 one sweep takes 2 seconds, a round
        // trip 4.
        lerpPosition = Mathf.PingPong(Time.time * lerpSpeed, 1f);
    }
    
}
