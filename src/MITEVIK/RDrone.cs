/*
 * Static helpers: inventory lookups that turn the player's inventory keys into prefabs from the
 * card and modifier libraries on the MITEVIK singleton, a direct-child search, and coroutines that
 * type out dialogue and fade UI alpha. The coroutines do nothing until passed to StartCoroutine on
 * an active MonoBehaviour, and they stop when that behaviour stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace MITEVIK {

  /// <summary>
  /// Standing for Reaper Drone, this class' goal is to serve as the
  /// source of various functions that are not necessarily any one real
  /// script's responsibility.
  /// 
  /// Think of this as a utility or a helper class of sorts.
  /// </summary>
  public class RDrone : MonoBehaviour {
    public void hellowWorld()
    {
      Debug.Log("Hello, world!");
    }

    public void loadTown()
    {
      // Loading by name replaces the current scene and needs RMain to be in the build's scene
      // list.
      SceneManager.LoadScene("RMain");
    }
    
    #region Static Methods

    /// <summary>
    /// Returns one card per distinct inventory key, in the dictionary's enumeration order, whatever
    /// the held count is. The array is sized from Count first, so every slot is filled.
    /// </summary>
    public static GameObject[] getPlayerCards() {
      RPlayerData data = MITEVIK.instance.data;
      RCardLibrary cardLibrary = MITEVIK.instance.cardLibrary;

      int count = data.inventory.Count;
      GameObject[] tempInventory = new GameObject[count];

      int tempIndex = 0;
      foreach(string key in data.inventory.Keys) {
        tempInventory[tempIndex++] = cardLibrary.getCardByName(key);
      }
      
      return tempInventory;
    }
    
    /// <summary>
    /// A first pass counts entries so the array can be sized exactly, and a second pass with the
    /// same loops fills it. Each key adds its stored value minus one copies: a value of 3 gives two
    /// entries, and 1 or less gives none.
    /// </summary>
    public static GameObject[] getPlayerMods() {
      RPlayerData data = MITEVIK.instance.data;
      RModifierLibrary modLibrary = MITEVIK.instance.modLibrary;

      int count = 0;
      foreach(string key in data.inventory.Keys) {
        for(int i = 1; i < data.inventory[key]; i++) {
          count++;
        }
      }
      GameObject[] tempInventory = new GameObject[count];

      int tempIndex = 0;
      foreach(string key in data.inventory.Keys) {
        for(int i = 1; i < data.inventory[key]; i++) {
          tempInventory[tempIndex++] = modLibrary.getModByName(key);
        }
      }
      
      return tempInventory;
    }

    /// <summary>
    /// This is a last resort method, if you can help it, do NOT use this very often at runtime.
    /// Due to searching though a list, it is quite slow and is meant to be used for initialization.
    /// </summary>
    public static GameObject findChildGameObjectByName(GameObject tParent, string tChildName) {
      GameObject tChild = null;

      // Only direct children are checked, not grandchildren, and the first matching name wins.
      for (int i = 0; i < tParent.transform.childCount; i++) {
        if (tParent.transform.GetChild(i).name == tChildName) {
          return tParent.transform.GetChild(i).gameObject;
        }
      }

      // Reached only when no child matched, so the failed lookup is logged before null is
      // returned.
      Debug.Log("findChildGameObjectByName returning null! " + tParent.name + " : " + tChildName);

      return tChild;
    }

    public static IEnumerator readDialogue(string tMessage, Text tText, bool tQuickScroll = false, AudioSource tSFX = null) {
      tText.text = string.Empty;

      // The box is cleared first, so it stays empty for the half-second pause.
      yield return new WaitForSeconds(0.5f);

      char[] tempCharArray = tMessage.ToCharArray();
      foreach(char c in tempCharArray) {

        // The base delay is 0.035 s per character, and punctuation quadruples it to 0.14 s. Quick
        // scroll then scales it by 0.001, so 0.14 s becomes 0.00014 s, which in practice gives
        // about one character per frame.
        float tempDelay = 0.035f;
        if (c == '!' || c == '.' || c == ',' || c == '?') {
          tempDelay *= 4;
        }

        if (tQuickScroll) {
          tempDelay *= 0.001f;
        }
        
        tText.text += c;
        // The sound plays for every character, including spaces.
        if(tSFX != null) {
          tSFX.PlayOneShot(tSFX.clip);
        }

        yield return new WaitForSeconds(tempDelay);
      }
    }

    /// <param name="tFadeDirection">Fade in == True, Fade out == False</param>
    public static IEnumerator fade(MaskableGraphic tMG, bool tFadeDirection = false, float tDuration = 1.0f) {
      // Each frame, alpha moves by (to - from) * deltaTime / duration. With a duration of 1 at 60
      // fps, that is about 0.0167 per frame, or roughly 60 frames. The clamp lands the last frame
      // exactly on 0 or 1. Red, green and blue are reread from the current color, so only alpha
      // changes. deltaTime is scaled, so a time scale of zero stalls the fade.
      if(tFadeDirection) {
        float tempTracker = 0.0f;
        float tempFrom = tempTracker;
        float tempTo = 1.0f;
        tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);

        while (tempTracker < tempTo) {
          tempTracker += ((tempTo - tempFrom) * Time.deltaTime / tDuration);
          if (tempTracker >= tempTo) {
            tempTracker = tempTo;
          }
          tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);
          yield return null;
        }
      } else {
        float tempTracker = 1.0f;
        float tempFrom = tempTracker;
        float tempTo = 0.0f;
        tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);

        while (tempTracker > tempTo) {
          tempTracker += ((tempTo - tempFrom) * Time.deltaTime / tDuration);
          if (tempTracker <= tempTo) {
            tempTracker = tempTo;
          }
          tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);
          yield return null;
        }
      }
    }

    /// <summary>
    /// One tracker drives every graphic, so all of them share the same alpha each frame while
    /// keeping their own red, green and blue.
    /// </summary>
    public static IEnumerator fadeMultiple(MaskableGraphic[] tMGs, bool tFadeDirection = false, float tDuration = 1.0f) {
      if(tFadeDirection) {
        float tempTracker = 0.0f;
        float tempFrom = tempTracker;
        float tempTo = 1.0f;
        foreach(MaskableGraphic tMG in tMGs) {
          tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);
        }

        while (tempTracker < tempTo) {
          tempTracker += ((tempTo - tempFrom) * Time.deltaTime / tDuration);
          if (tempTracker >= tempTo) {
            tempTracker = tempTo;
          }
          foreach(MaskableGraphic tMG in tMGs) {
            tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);
          }
          yield return null;
        }
      } else {
        float tempTracker = 1.0f;
        float tempFrom = tempTracker;
        float tempTo = 0.0f;
        foreach(MaskableGraphic tMG in tMGs) {
          tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);
        }

        while (tempTracker > tempTo) {
          tempTracker += ((tempTo - tempFrom) * Time.deltaTime / tDuration);
          if (tempTracker <= tempTo) {
            tempTracker = tempTo;
          }
          foreach(MaskableGraphic tMG in tMGs) {
            tMG.color = new Color(tMG.color.r, tMG.color.g, tMG.color.b, tempTracker);
          }
          yield return null;
        }
      }
    }

    #endregion

  }
}
