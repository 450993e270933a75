using UnityEngine;

public class RToppingPizzaTrigger : MonoBehaviour
{
    public GameObject explosionFx;
    public GameObject toppingMaster;

    public void OnExplode()
    {
        // show explosion
        explosionFx.SetActive(true);

        // hide pizza and toppings
        toppingMaster.SetActive(false);
    }
}
