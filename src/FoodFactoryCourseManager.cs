using UnityEngine;

/// <summary>
/// Holds the course positions set in the Inspector.
/// </summary>
public class FoodFactoryCourseManager : MonoBehaviour
{
    public GameObject[] coursePosition;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
