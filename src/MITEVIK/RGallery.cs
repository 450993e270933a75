/*
 * Builds a scrollable card gallery and a single-card viewer. Start takes every card from the
 * collectible library and wraps a copy of each in a clone of contentContainer under content. It
 * attaches an RCollectible holding the card's name, and blacks out the sprites and text of cards
 * the inventory lacks. openCardDisplay later reads that name back to spawn an enlarged copy into
 * cardDisplay, kept in displayObject until closeCardDisplay destroys it. The scroll and view mode
 * methods switch whether viewport catches raycasts and which label is lit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RGallery : MonoBehaviour
    {
        #region DATA_MEMBERS

        public GameObject                   contentContainer;
        public GameObject                   content;
        public GameObject                   backButton;
        public GameObject                   cardDisplay;

        public TextMeshPro                  viewText;
        public TextMeshPro                  scrollText;
        public Image                        viewport;
        
        private GameObject                  displayObject;

        #endregion

        #region MONOBEHAVIOR_METHODS

        #endregion

        /// <summary>
        /// Scroll mode: viewport catches raycasts, and scrollText is lit white while viewText is
        /// dimmed gray.
        /// </summary>
        public void selectScrollMode()
        {
            viewport.raycastTarget  = true;
            viewText.color          = Color.gray;
            scrollText.color        = Color.white;
        }
        /// <summary>
        /// Mirror of selectScrollMode: viewport stops catching raycasts and the two label colors
        /// swap.
        /// </summary>
        public void selectViewMode()
        {
            viewport.raycastTarget  = false;
            viewText.color          = Color.white;
            scrollText.color        = Color.gray;
        }

        public void testCanvasButtonInScrollRect()
        {
            Debug.Log("THIS IS JUST A TEXTT ALKSJDLFKAJSDL");
        }

        /// <summary>
        /// Awake runs before Start, so the singleton exists by the time Start reads the library and
        /// inventory.
        /// </summary>
        private void Awake()
        {
            if (MITEVIK.instance == null)
                MITEVIK.createInstance();

            MITEVIK.instance.loadingScreen.SetActive(false);
            
        }

        /// <summary>
        /// tGO is expected to hold, somewhere below it, the RCollectible that Start attached; a
        /// card whose name is not an inventory key opens nothing.
        /// </summary>
        public void openCardDisplay(GameObject tGO)
        {
            string tempCharacterName = tGO.GetComponentInChildren<RCollectible>().characterName;
            
            if (MITEVIK.instance.data.inventory.ContainsKey(tempCharacterName))
            {
                cardDisplay.SetActive(true);

                RCollectible rCollectible = MITEVIK.instance.collectibleLibrary.getCardByName(tempCharacterName);
                // The displayed card is a fresh copy of the library card, not the gallery tile, so
                // the tile's blacked-out colors and 30x scale do not carry over.
                GameObject tempGO = GameObject.Instantiate(rCollectible.gameObject);

                displayObject = tempGO;

                formatCardToDisplay(tempGO);
            }
        }

        public void formatCardToDisplay(GameObject tGO)
        {
            RCollectible rCollectible = tGO.GetComponent<RCollectible>();

            rCollectible.displayCard();
            // Passing false keeps the copy's local values, which are then overwritten with a fixed
            // offset and unit scale.
            tGO.transform.SetParent(cardDisplay.transform, false);
            tGO.transform.localPosition = new Vector3(0f, -0.85f, 0f);
            tGO.transform.localScale = Vector3.one * 1f;

            SpriteRenderer[] tempSpriteRenderers = tGO.GetComponentsInChildren<SpriteRenderer>();
            MeshRenderer[] tempMeshRenderers = tGO.GetComponentsInChildren<MeshRenderer>();
            
            foreach (SpriteRenderer tempSpriteRenderer in tempSpriteRenderers)
            {
                tempSpriteRenderer.sortingLayerName = "OverlayText";
                // Each renderer moves to the OverlayText layer and is raised by 10 within it, e.g.
                // sortingOrder 3 becomes 13, so the card's own internal stacking is kept.
                tempSpriteRenderer.sortingOrder += 10;
            }
            foreach (MeshRenderer tempMeshRenderer in tempMeshRenderers)
            {
                tempMeshRenderer.sortingLayerName = "OverlayText";
                tempMeshRenderer.sortingOrder += 10;
            }
        }

        public void closeCardDisplay()
        {
            cardDisplay.SetActive(false);
            Destroy(displayObject);
        }
        
        // Use this for initialization
        void Start()
        {
            List<GameObject> tempCollectibles = MITEVIK.instance.collectibleLibrary.getAllCards();
            Debug.Log(tempCollectibles.Count);
            foreach (GameObject temp in tempCollectibles)
            {
                
                
                Debug.Log("Checking if inventory contains... " + temp.name);
                

                GameObject tempGO = Instantiate(contentContainer) as GameObject;
                tempGO.transform.SetParent(content.transform, false);

                GameObject tempCharacter = Instantiate(temp) as GameObject;

                string characterName = tempCharacter.name;
                // Instantiate names the copy after the prefab plus "(Clone)"; cutting the last 7
                // characters turns e.g. "Hero(Clone)" (11 chars) into "Hero".
                if (characterName.Contains("(Clone)"))
                {
                    int lengthOfCloneString = 7;
                    characterName = characterName.Substring(0, characterName.Length - lengthOfCloneString);
                }

                // Adding the component here is what lets openCardDisplay find the name later
                // through GetComponentInChildren.
                RCollectible rCollectible = tempCharacter.AddComponent<RCollectible>();
                rCollectible.characterName = characterName;

                tempCharacter.transform.SetParent(tempGO.transform, false);
                tempCharacter.transform.localPosition = Vector3.zero;
                tempCharacter.transform.localScale = new Vector3(30f, 30f, 30f);
                
                // Ownership is checked with the library prefab's name rather than the stripped
                // clone name.
                if (!MITEVIK.instance.data.inventory.ContainsKey(temp.name))
                {
                    SpriteRenderer[] tempSpriteRenderers = tempCharacter.GetComponentsInChildren<SpriteRenderer>();
                    TextMeshPro[] tempTMP = tempCharacter.GetComponentsInChildren<TextMeshPro>();

                    foreach (SpriteRenderer tempSpriteRenderer in tempSpriteRenderers)
                    {
                        tempSpriteRenderer.color = Color.black;
                    }
                    foreach (TextMeshPro tempTextMesh in tempTMP)
                    {
                        tempTextMesh.color = Color.black;
                    }
                }
                tempGO.transform.localScale = Vector3.one;

                tempGO.SetActive(true);
                
            }

            if (MITEVIK.instance.data.isFirstGalleryInGalleryTutorial)
                StartCoroutine(executeGalleryInGalleryTutorial());
        }

        public IEnumerator executeGalleryInGalleryTutorial()
        {
            // Keeps the back button's RMonoButton disabled for one frame, re-enabling it on the
            // next.
            backButton.GetComponent<RMonoButton>().enabled = false;
            yield return null;
            backButton.GetComponent<RMonoButton>().enabled = true;
        }

        public void toTown()
        {
            MITEVIK.instance.loadScene("RMain", false, 5f);
        }
    }

}
