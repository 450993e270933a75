/*
 * Provides a coroutine that reveals a building after a delay and spawns a smoke effect on it. A
 * static flag ensures that only one building in the scene plays its introduction at a time.
 * Subclasses start the coroutine from their own Start logic.
 */
using System.Collections;
using UnityEngine;

namespace MITEVIK
{
    public class RBuilding : MonoBehaviour
    {
        public static bool isReady = true;
        public GameObject smokePrefab;

        public IEnumerator introduce()
        {
            gameObject.SetActive(true);
            SpriteRenderer[] tempSRs = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in tempSRs)
            {
                sr.enabled = false;
            }

            while (!isReady)
            {
                yield return null;
            }

            // The wait ends and the flag is claimed in the same frame with no yield between, so
            // another waiting coroutine still sees false and keeps waiting.
            isReady = false;

            yield return new WaitForSeconds(0.5f);
            foreach (SpriteRenderer sr in tempSRs)
            {
                sr.enabled = true;
            }

            GameObject tempGO = Instantiate(smokePrefab);
            tempGO.transform.SetParent(transform, false);
            tempGO.transform.localPosition = new Vector3(0, 0, -1);

            isReady = true;
        }
    }
}
