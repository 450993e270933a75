/*
 * Shows a text dialogue while freezing game time: openDialogue saves the current Time.timeScale
 * and then sets it to zero, and closeDialogue hides the box and restores the saved scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LP;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RDialogueBox : MonoBehaviour
    {
        public Text text;

        private float timeScale;

        public void openDialogue(string tString)
        {
            text.text = string.Empty;
            timeScale = Time.timeScale;
            text.text = tString;
            gameObject.SetActive(true);
            Time.timeScale = 0.0f;
        }

        public void closeDialogue()
        {
            gameObject.SetActive(false);
            // A saved scale of zero or less is replaced by 1. For example, opening twice in a row
            // saves 0, and after a close the field is -1, so neither case leaves the game frozen.
            Time.timeScale = timeScale > 0 ? timeScale : 1;
            timeScale = -1;
        }

        public IEnumerator delayedPause()
        {
            yield return new WaitForSeconds(0.75f);
            Time.timeScale = 0.0f;
        }
    }
}
