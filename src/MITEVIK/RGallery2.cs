/*
 * Lays out every library card in four rarity sections, with each card copied into a clone of
 * container. Cards missing from the inventory are blacked out, their container button is made
 * non-interactable and the highlight is hidden. Owned cards get the highlight only the first time
 * they are laid out, which is when their name is recorded in alreadyIntroducedCards in the shared
 * data. displayCard takes a tile container, clears its highlight and shows an enlarged copy in
 * displayOverlay until hideCard destroys it. Awake hides the loading and splash screens and makes
 * sure the MITEVIK singleton exists before Start fills the sections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MITEVIK
{
    public class RGallery2 : MonoBehaviour
    {
        #region DATA_MEMBERS

        public GameObject                   backButton;
        public GameObject                   commonSection;
        public GameObject                   uncommonSection;
        public GameObject                   rareSection;
        public GameObject                   legendarySection;
        public GameObject                   container;
        public GameObject                   displayOverlay;

        #endregion

        public void Awake()
        {
            if (MITEVIK.instance == null)
                MITEVIK.createInstance();

            MITEVIK.instance.loadingScreen.SetActive(false);
            MITEVIK.instance.splashScreen.SetActive(false);
            MITEVIK.instance.transitions.disableLoadingIcon();

            Debug.Log(MITEVIK.instance.data.inventory.Count);
            foreach (string s in MITEVIK.instance.data.inventory.Keys)
            {
                Debug.Log("Inventory has: " + s);
            }
        }

        public void Start()
        {
            populateCards();

            // The tutorial coroutine starts only after populateCards, so the sections are already
            // filled when it runs.
            if (MITEVIK.instance.data.isFirstGalleryInGalleryTutorial)
                StartCoroutine(executeGalleryInGalleryTutorial());
        }

        public void populateCards()
        {
            List<GameObject> tCards = MITEVIK.instance.collectibleLibrary.getAllCards();

            List<RCollectible> rCards           = new List<RCollectible>();
            List<RCollectible> rCommonCards     = new List<RCollectible>();
            List<RCollectible> rUncommonCards   = new List<RCollectible>();
            List<RCollectible> rRareCards       = new List<RCollectible>();
            List<RCollectible> rLegendaryCards  = new List<RCollectible>();

            foreach (GameObject tCard in tCards)
            {
                // Reads the component from the library prefabs themselves; copies are made later,
                // per section.
                rCards.Add(tCard.GetComponent<RCollectible>());
            }
            foreach (RCollectible rCollectible in rCards)
            {
                // The switch has no default, so a card whose rarity is none of the four cases is
                // left out of the gallery.
                switch (rCollectible.rarity)
                {
                    case Rarity.COMMON:
                        rCommonCards.Add(rCollectible);
                        break;
                    case Rarity.UNCOMMON:
                        rUncommonCards.Add(rCollectible);
                        break;
                    case Rarity.RARE:
                        rRareCards.Add(rCollectible);
                        break;
                    case Rarity.LEGENDARY:
                        rLegendaryCards.Add(rCollectible);
                        break;
                }
            }

            // Sections are filled one after another, and within each the cards keep the order
            // getAllCards returned.
            foreach (RCollectible rCollectible in rCommonCards)
            {
                formatCardForDisplay(commonSection, rCollectible);
            }
            foreach (RCollectible rCollectible in rUncommonCards)
            {
                formatCardForDisplay(uncommonSection, rCollectible);
            }
            foreach (RCollectible rCollectible in rRareCards)
            {
                formatCardForDisplay(rareSection, rCollectible);
            }
            foreach (RCollectible rCollectible in rLegendaryCards)
            {
                formatCardForDisplay(legendarySection, rCollectible);
            }
        }

        public void formatCardForDisplay(GameObject tempParentSection, RCollectible rc)
        {
            GameObject tempContainer        = Instantiate(container);
            GameObject tempGameObject       = Instantiate(rc.gameObject);
            RCollectible tempRCollectible   = tempGameObject.GetComponent<RCollectible>();

            tempGameObject.transform.SetParent(tempContainer.transform, false);
            // Both parent calls pass false, so local values survive; the card's position and scale
            // are then set relative to its container.
            tempContainer.transform.SetParent(tempParentSection.transform, false);
            tempContainer.SetActive(true);

            tempGameObject.transform.localPosition  = Vector3.zero;
            tempGameObject.transform.localScale     = Vector3.one * 3.3f;
            // Naming the copy after characterName drops the "(Clone)" suffix Instantiate would
            // add.
            tempGameObject.name                     = tempRCollectible.characterName;
            
            
            tempRCollectible.displayCard();
            // Ownership decides between a blacked-out, unclickable tile and a clickable one whose
            // highlight marks a newly owned card.
            if (!MITEVIK.instance.data.inventory.ContainsKey(tempRCollectible.characterName))
            {
                tempContainer.GetComponent<RGalleryContainer>().highlight.SetActive(false);
                SpriteRenderer[] tempSpriteRenderers    = tempGameObject.GetComponentsInChildren<SpriteRenderer>();
                TextMeshPro[] tempTMP                   = tempGameObject.GetComponentsInChildren<TextMeshPro>();

                foreach (SpriteRenderer tempSpriteRenderer in tempSpriteRenderers)
                {
                    tempSpriteRenderer.color = Color.black;
                }
                foreach (TextMeshPro tempTextMesh in tempTMP)
                {
                    tempTextMesh.color = Color.black;
                }

                tempContainer.GetComponent<Button>().interactable = false;
            }
            else
            {
                // This check must run before addAlreadyIntroducedCard: it creates the list when it
                // is null, and the add does no null check of its own.
                if (!isCardAlreadyIntroduced(tempRCollectible.characterName))
                {
                    tempContainer.GetComponent<RGalleryContainer>().highlight.SetActive(true);
                    addAlreadyIntroducedCard(tempRCollectible.characterName);
                }
                else
                {
                    tempContainer.GetComponent<RGalleryContainer>().highlight.SetActive(false);
                }
            }
            

        }

        /// <summary>
        /// A null list counts as no introduced cards and is replaced by an empty list, so later
        /// adds have somewhere to go.
        /// </summary>
        public bool isCardAlreadyIntroduced(string tName)
        {
            if (MITEVIK.instance.data.alreadyIntroducedCards == null)
            {
                MITEVIK.instance.data.alreadyIntroducedCards = new List<string>();
                return false;
            }
            else
            {
                if (MITEVIK.instance.data.alreadyIntroducedCards.Contains(tName))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public void addAlreadyIntroducedCard(string tName)
        {
            
            MITEVIK.instance.data.alreadyIntroducedCards.Add(tName);
        }

        public IEnumerator executeGalleryInGalleryTutorial()
        {
            // Hands this gallery to the shared tutorials object and finishes only when that
            // coroutine does.
            yield return StartCoroutine(MITEVIK.instance.tutorials.galleryInGalleryTutorial(this));
        }

        //************************
        // DISPLAY CARD INFO
        //************************
        public void displayCard(GameObject tParentContainer)
        {
            // Turning the highlight off here clears the new-card marker once the card is viewed;
            // it stays off on later loads because the name is already recorded.
            RGalleryContainer temp = tParentContainer.GetComponent<RGalleryContainer>();
            temp.highlight.SetActive(false);
            
            RCollectible currentCollectible = tParentContainer.GetComponentInChildren<RCollectible>();
            // Copies the tile's card, so the overlay shows the same card with its current colors.
            GameObject tempGO               = Instantiate(currentCollectible.gameObject);
            currentCollectible              = tempGO.GetComponent<RCollectible>();
            currentCollectible.displayCard();

            // SetParent keeps world position here, but the position and scale set next replace the
            // local values anyway.
            tempGO.transform.SetParent(displayOverlay.transform);
            tempGO.transform.localPosition  = new Vector3(0, -8.69f, 0f);
            tempGO.transform.localScale     = Vector3.one * 8.5f;

            GameObject cardbase     = currentCollectible.gameObject.transform.GetChild(0).gameObject;
            Debug.Log(cardbase.name);
            // Only renderers under the card's first child move to the Overlays layer, each raised
            // by 5, e.g. sortingOrder 2 becomes 7; other children keep their layers.
            SpriteRenderer[] tempSpriteRenderer = cardbase.GetComponentsInChildren<SpriteRenderer>();
            MeshRenderer[] tempMeshRenderer = cardbase.GetComponentsInChildren<MeshRenderer>();

            foreach (SpriteRenderer sr in tempSpriteRenderer)
            {
                sr.sortingLayerName = "Overlays";
                sr.sortingOrder += 5;
            }
            foreach (MeshRenderer mr in tempMeshRenderer)
            {
                mr.sortingLayerName = "Overlays";
                mr.sortingOrder += 5;
            }
            
            displayOverlay.SetActive(true);
        }
        public void hideCard()
        {
            // Assumes the copy added by displayCard is the overlay's first child; Destroy takes
            // effect at the end of the frame.
            Destroy(displayOverlay.transform.GetChild(0).gameObject);
            displayOverlay.SetActive(false);
        }
        //************************
        // DISPLAY CARD INFO
        //************************

        public void toTown()
        {
            MITEVIK.instance.loadScene("RMain", false, 5f);
        }
    }

}
