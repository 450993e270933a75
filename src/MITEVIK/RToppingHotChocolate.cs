using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MITEVIK {
 public class RToppingHotChocolate : RDraggableTopping {
  [Header("Marshmallow")]
  public RHotChocolate manager;
  public RHotChocolateRotator rotator;
  public SpriteRenderer sprite;

  [Header("Bonus")]
  public GameObject coinBonus;
  public Vector3 bonusSpawnOffset = new Vector3(0f, 1f, 0f);

  [Header("Animation")]
  public Animator animator;
  protected int pickedUpHash = Animator.StringToHash("PickedUp");
  protected int offContainerHash = Animator.StringToHash("OffContainer");
  protected int inContainerHash = Animator.StringToHash("InContainer");
  protected int onInitilizeHash = Animator.StringToHash("OnInit");
  
  /// <summary>
  /// Items start non-draggable and are parented under the manager's item parent, which the rotator
  /// also receives.
  /// </summary>
  public virtual void initialize(RHotChocolate _manager) {
   animator.Play(onInitilizeHash);
   manager = _manager;
   container = manager.container;
   transform.SetParent(manager.itemParent);
   
   rotator.initialize(manager.itemParent);
   isDraggable = false;
  }

  public override void OnBeginDrag(PointerEventData eventData) {
   if (isDraggable) {
    // Stops the rotator so it doesn't keep moving the item while the player drags it toward the
    // bowl.
    rotator.enabled = false; //Turn off the rotator so that we can basically stop it from constantly move when the player is trying to drag it into the bowl
    animator.Play(pickedUpHash);
    transform.rotation = Quaternion.identity; //reseting the rotation just of aesthetics and feel 
   }
  }

  public override void OnDrag(PointerEventData eventData) {
   if (isDraggable) {
    // Flattens the pointer's world position to z = 0 so the item stays on the sprite plane.
    Vector3 newPos = manager.cam.ScreenToWorldPoint(eventData.position);
    newPos = new Vector3(newPos.x, newPos.y, 0f);
    transform.position = newPos;
   }
  }

  /// <summary>
  /// Releasing over the container keeps the item and restarts its rotator; releasing anywhere else
  /// tells the manager and removes it.
  /// </summary>
  public override void OnEndDrag(PointerEventData eventData) {
   if (isDraggable) {
    if (isOnContainer) {
     rotator.enabled = true; //the item is on the container then turn the rotator on
     animator.Play(inContainerHash);
    } else { //if not on contaienr then we have to remove this item from the game
     manager.removeItem();
     removeSelf();
    }
   }
  }

  public override void OnInitializePotentialDrag(PointerEventData eventData) {
  }

  /// <summary>
  /// Disables dragging first so no further drag events act on an item that is leaving.
  /// </summary>
  public virtual void removeSelf() {
   isDraggable = false;
   animator.Play(offContainerHash);
   // Invoke calls by name, which resolves to the parameterless overload; the 0.2 second delay lets
   // the off-container animation start before the sprite drops behind.
   Invoke("setSortingLayer", 0.2f);
   
   // A coin effect only appears during the bonus stage, and only if a coin prefab is assigned.
   if (manager.isBonusStage) { //if the game is running the bonus condition then 
    if (coinBonus != null)
     Instantiate(coinBonus, transform.position + bonusSpawnOffset, Quaternion.identity);
    else 
     Debug.LogWarning("A bonus was earned, but not defined in topping so no bonus feedback was triggered!");
   }
  }

  public virtual void setSortingLayer(string _sortingLayer, int _sortingOrder) { //hardcoded since the marshmallow is not dragable but I have to put it out there so it disppears
   sprite.sortingLayerName = _sortingLayer;
   sprite.sortingOrder = _sortingOrder;
  }

  public virtual void setSortingLayer() { 
   sprite.sortingLayerName = "Background"; //set the sorting layer - hardcoded but whatever. Actually not sure why I did this for the marshmallow
   sprite.sortingOrder = 1;
  }
 }
}
