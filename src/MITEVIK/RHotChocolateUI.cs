/*
 * A row of goal markers spread evenly across a panel's width, with the first marker removed each
 * time a goal is used up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MITEVIK {
 public class RHotChocolateUI : MonoBehaviour {
  public RectTransform itemPanel;
  public GameObject goalItem;

  protected List<GameObject> uiItems = new List<GameObject>();
  protected int removeHash = Animator.StringToHash("Remove");

  public virtual void initialize(int _goalCount) {
   float xSize = Mathf.Abs(itemPanel.sizeDelta.x);
   // Example: a width of 300 and 4 goals gives a spacing of 100 and positions of 0, 100, 200 and
   // 300. With a single goal, the marker is centred at half the width instead.
   float spaceBetweenItems = xSize / (_goalCount - 1);
   float startingPos = 0f;
   
   for(int i = _goalCount; i > 0; i --) {
    GameObject go = Instantiate(goalItem);
    go.transform.SetParent(itemPanel);
    
    RectTransform rect = go.GetComponent<RectTransform>();
    if (_goalCount > 1) {
     rect.anchoredPosition = new Vector2(startingPos, 0f);
     startingPos += spaceBetweenItems;
    } else {
     rect.anchoredPosition = new Vector2(xSize / 2f, 0f);
    }

    uiItems.Add(go);
   }
  }

  public virtual void removeItem() {
   if (uiItems != null && uiItems.Count > 0) {
    // Items are removed in the order they were added. The marker is left in the scene so its
    // Remove animation can play.
    var anim = uiItems[0].GetComponent<Animator>();
    anim.Play(removeHash);
    uiItems.RemoveAt(0);
   } else
    Debug.LogWarning("the list is empty");
     
  }
 }
}
