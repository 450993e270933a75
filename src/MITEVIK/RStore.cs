/*
 * Runs the store scene, which has two sides: a crane machine that sells random cards for coins at
 * four price tiers, and a stall of four rotating cards sold for gems next to a rewarded ad that
 * pays gems at most once an hour. All player state lives in MITEVIK.instance.data, and every coin
 * or gem change goes through setCoins or setGems, which save it. Input is steered by switching
 * BoxColliders: disableAllInput turns off every button, and each flow then turns back on only what
 * its screen needs. Awake must run first, since it loads the ad state and fills the stall. Machine
 * pulls go through rewards and populateRewards, and closeRewards clears the shown cards again.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.Advertisements;


namespace MITEVIK
{
    /// <summary>
    /// Every method reaches shared state through the MITEVIK.instance singleton, which Awake
    /// creates when it does not exist yet.
    /// </summary>
    public class RStore: MonoBehaviour
    {

        /// <summary>
        /// Ad placement passed to Advertisement; requestAd turns an empty string into null before
        /// using it.
        /// </summary>
        public string zoneId;

        /// <summary>
        /// Count of finished ads in the current cycle, 0 to 4. The fifth finished ad pays 20 gems
        /// and resets it to 0. It is copied from saved data in Awake and written back by adGems.
        /// </summary>
        public int adCycle;
        // UI Display Elements
        [Header("UI Display Elements")]
        public GameObject oliveInventory;
        public GameObject bulbGroup;
        public GameObject rewardDisplay;
        public TextMeshPro coinText;
        public TextMeshPro gemText;
        public TextMeshPro watchAdText;
         public Animator anim;
        public GameObject oliveSpeechBubble;
        public GameObject confetti;
        /// <summary>
        /// The confetti loop runs from this value down to 0 inclusive, so it spawns one more piece
        /// than the number: 10 gives 11 pieces.
        /// </summary>
        public int confettiToSpawn;
        /// <summary>
        /// Seconds confettiRoutine waits before spawning any confetti.
        /// </summary>
        public float confettiDelay;
        
        /// <summary>
        /// Coin prices checked and charged by purchaseBronze, purchaseSilver, purchaseGold and
        /// purchasePlatinum in that order of tiers.
        /// </summary>
        public static int commonCost = 100;
        public static int uncommonCost = 250;
        public static int rareCost = 500;
        public static int legendaryCost = 1000;

        // Containers
        [Header("Containers")]
        public Transform[] rewardContainers;

        // User Input Receivers
        [Header("User Input Receivers")]
        public GameObject watchAdButton;
        public GameObject commonButton;
        public GameObject uncommonButton;
        public GameObject rareButton;
        public GameObject legendaryButton;
        public GameObject oliveButton;
        public GameObject machineButton;
        public GameObject backButton;
        public GameObject closeRewardsButton;
        /// <summary>
        /// The four stall slots. Each carries an ROliveItem and receives one card from
        /// rotatingInventory, in the dictionary's key order.
        /// </summary>
        public GameObject olivePurchaseable1;
        public GameObject olivePurchaseable2;
        public GameObject olivePurchaseable3;
        public GameObject olivePurchaseable4;
        
        /// <summary>
        /// Cards picked by the last machine purchase; it has to be filled before populateRewards
        /// reads it.
        /// </summary>
        List<RCollectible> rewards;
        /// <summary>
        /// Time at which the ad button may open again; adGems sets it one hour ahead, and
        /// selectOlive compares it to the clock.
        /// </summary>
        DateTime nextAdAvailableOn;


        // Tutorial Management Elements
        [Header("Tutorial Management Elements")]
        public bool isTutorialMachinePurchaseComplete;
        public bool isTutorialOlivePurchaseComplete;

        /// <summary>
        /// Counts ECGCcoinHack calls; its value modulo 4 picks the amount added.
        /// </summary>
        int coinHackTracker;
        /// <summary>
        /// True while the stall view is up; closeRewards uses it to switch back to the machine
        /// view.
        /// </summary>
        bool isOliveSelected;


        /// <summary>
        /// Started by name through StartCoroutine("confettiRoutine"), so the string in those calls
        /// has to match this method name. Each piece lands at a random x in -3..3 and y in -2..2
        /// and is destroyed one second later.
        /// </summary>
        public IEnumerator confettiRoutine()
        {
            yield return new WaitForSeconds(confettiDelay);
            for(int i = confettiToSpawn; i >= 0; i--)
            {
                Vector3 tPos =
                    new Vector3(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-2f, 2f), 0f);
                GameObject tConfetti =
                    Instantiate(confetti, tPos, Quaternion.identity) as GameObject;

                Destroy(tConfetti, 1f);
            }
        }

        /// <summary>
        /// Replaces the stall card named tString. It removes that key, draws random names until one
        /// is neither in the dictionary nor tString, and gives the new name an expiry of now plus
        /// one day. It then destroys every stall card and rebuilds all four slots from the keys.
        /// The slots follow the dictionary's enumeration order, so cards that stay may still change
        /// slot, and the dictionary must hold no more keys than the four containers.
        /// </summary>
        public void swapRotatingInventoryItem(string tString)
        {
            // This is the same dictionary object held by the saved data, so Remove and Add change
            // the saved stall directly.
            Dictionary<string, DateTime> inventory = MITEVIK.instance.data.rotatingInventory;
            Debug.Log("Dictionary entry count is " + inventory.Count);

            // Every stall card, even hidden, is cleared before the whole set is rebuilt. Destroy takes
            // effect at the end of the frame.
            RCollectible[] children = oliveInventory.GetComponentsInChildren<RCollectible>(true);

            foreach (RCollectible item in children)
            {
                Destroy(item.gameObject);
            }

            inventory.Remove(tString);
            Debug.Log("Removed " + tString + ", dictionary entry count is " + inventory.Count);
            string newName;
            // The loop ends only once the library returns a name that is not already on sale, so
            // the four stall cards stay distinct.
            do
            {
                newName = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.NULL).characterName;
            }

            while (inventory.ContainsKey(newName) || newName == tString);
            inventory.Add(newName, DateTime.Now.AddDays(1));
            Debug.Log("Added " + newName + ", dictionary entry count is " + inventory.Count);

            GameObject[] containers = {
                olivePurchaseable1,
                olivePurchaseable2,
                olivePurchaseable3,
                olivePurchaseable4
            };
            // Walks the containers in step with the keys: the first key goes to slot 1, the second
            // to slot 2, and so on.
            int i = 0;
            foreach(string name in inventory.Keys)
            {
                // The card object is named after its key, and showPurchase later passes that name
                // back to addCard and swapRotatingInventoryItem.
                string localName = name;
                GameObject purchaseItem = GameObject.Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName(localName).gameObject);
                purchaseItem.name = localName ;
                purchaseItem.SetActive(true);

                // Parenting with worldPositionStays false places the card in the slot's local
                // space; normalize then centres it, sets its scale to 1 and lifts its sorting
                // order by 5.
                purchaseItem.transform.SetParent(containers[i].transform, false);
                normalize(purchaseItem);

                ROliveItem itemContainer = containers[i].GetComponent<ROliveItem>();
                RCollectible itemData = purchaseItem.GetComponent<RCollectible>();

                // The slot is handed the card's data; purchaseFromOlive later charges the slot's
                // cost field.
                itemContainer.setPrice(itemData);
                i++;
            }

            MITEVIK.instance.data.rotatingInventory = inventory;
        }

        /// <summary>
        /// Blocks the machine button while an ad is requested; requestAd turns it back on when no
        /// ad is ready, and HandleShowResult turns it back on after a view.
        /// </summary>
        public void watchAd()
        {
            machineButton.GetComponent<BoxCollider>().enabled = false;

            Debug.Log("Watch ad called! Let's do stuff.");
            requestAd();
        }

        /// <summary>
        /// Builds the stall. Without a saved stall it draws four distinct names, each expiring one
        /// day later; with one it reuses the saved dictionary. It then builds the four slot cards
        /// and stores the dictionary. Last, it swaps each expired entry. Expired names are gathered
        /// into toChange first, because swapRotatingInventoryItem edits the dictionary, and
        /// changing a Dictionary while enumerating it throws InvalidOperationException.
        /// </summary>
        public void populateOliveInventory()
        {
            var rotating = new Dictionary<string, DateTime>();
            if (MITEVIK.instance.data.rotatingInventory == null)
            {
                rotating = new Dictionary<string, DateTime>();

                for (int j = 0; j < 4; j++)
                {
                    string newName;
                    do
                    {
                        newName =  MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.NULL).characterName;
                        // An empty name is replaced by a one-character string with code 0 to 99
                        // (the int Range excludes its maximum), so the key check still has a value
                        // to test.
                        if(string.IsNullOrEmpty(newName))
                        {
                            char random = (char)UnityEngine.Random.Range(0, 100);
                            newName = random.ToString();
                        }
                    }
                    while (rotating.ContainsKey(newName));
                    // Every new stall entry expires one day after it was drawn.
                    rotating.Add(newName, DateTime.Now.AddDays(1));
                }
                foreach (string name in rotating.Keys)
                {
                    Debug.Log("Olive inventory item " + name + " added, set to switch on " + rotating[name]);
                }
            }
            else
            {
                // The saved dictionary is used as it is, so the keys keep their stored expiry
                // times.
                rotating = MITEVIK.instance.data.rotatingInventory;
                foreach (string name in MITEVIK.instance.data.rotatingInventory.Keys)
                {
                    Debug.Log("Olive inventory item recovered from RPlayerData- " + name + " set to switch on " + MITEVIK.instance.data.rotatingInventory[name]);
                }
            }
            GameObject[] containers = {
                olivePurchaseable1,
                olivePurchaseable2,
                olivePurchaseable3,
                olivePurchaseable4
            };
            int i = 0;
            foreach(string name in rotating.Keys)
            {
                string localName = name;
                // The card prototype is looked up by name, and a copy of its GameObject is placed
                // in the slot.
                GameObject purchaseItem = GameObject.Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName(localName).gameObject);
                purchaseItem.name = localName ;
                purchaseItem.SetActive(true);

                purchaseItem.transform.SetParent(containers[i].transform, false);
                normalize(purchaseItem);

                ROliveItem itemContainer = containers[i].GetComponent<ROliveItem>();
                RCollectible itemData = purchaseItem.GetComponent<RCollectible>();

                itemContainer.setPrice(itemData);
                i++;
            }

            // Stored before the swaps below, so swapRotatingInventoryItem reads and edits this
            // same dictionary.
            MITEVIK.instance.data.rotatingInventory = rotating;

            List<string> toChange = new List<string>();
            foreach(string name in rotating.Keys)
            {
                // CompareTo below 0 means the expiry is earlier than now. An entry that expired
                // yesterday is swapped; one that expires later today is kept.
                if(rotating[name].CompareTo(DateTime.Now) < 0)
                {
                    toChange.Add(name);

                }


            }
            foreach(string name in toChange)
            {

                swapRotatingInventoryItem(name);
        
            }

            

        }

        /// <summary>
        /// Shows an ad when the placement is ready and routes the result to HandleShowResult. When
        /// it is not ready, the machine button that watchAd disabled is turned back on, so the
        /// screen is not left without a way back.
        /// </summary>
        public void requestAd()
        {
            if (string.IsNullOrEmpty(zoneId))
            {
                zoneId = null;
            }

            if (Advertisement.IsReady(zoneId))
            {
                // The reward is only granted through HandleShowResult, and only for a Finished
                // result. Skipped and Failed views pay nothing.
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(zoneId, options);
            }
            else
            {
                machineButton.GetComponent<BoxCollider>().enabled = true;
            }
        }

        /// <summary>
        /// Resets all four bulbs to unlit and then lights them by adCycle: 1 lights bulb1, 2 lights
        /// bulbs 1 and 2, 3 lights all three, and 4 also lights the gem bulb. A value of 0 leaves
        /// everything unlit.
        /// </summary>
        public void setBulbs()
        {
            RBulbGroup rbg = bulbGroup.GetComponent<RBulbGroup>();
            rbg.bulb1.GetComponent<SpriteRenderer>().sprite = rbg.unlitBulb;
            rbg.bulb2.GetComponent<SpriteRenderer>().sprite = rbg.unlitBulb;
            rbg.bulb3.GetComponent<SpriteRenderer>().sprite = rbg.unlitBulb;
            rbg.gemBulb.GetComponent<SpriteRenderer>().sprite = rbg.unlitGem;
            switch (adCycle)
            {

                case 1:
                    rbg.bulb1.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    break;
                case 2:
                    rbg.bulb1.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    rbg.bulb2.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    break;
                case 3:
                    rbg.bulb1.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    rbg.bulb2.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    rbg.bulb3.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    break;
                case 4:
                    rbg.bulb1.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    rbg.bulb2.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    rbg.bulb3.GetComponent<SpriteRenderer>().sprite = rbg.litBulb;
                    rbg.gemBulb.GetComponent<SpriteRenderer>().sprite = rbg.litGem;
                    break;


            }
        }
        /// <summary>
        /// Pre-increments adCycle. Cycles 1 to 4 award a random 2 to 4 gems, and the fifth resets
        /// the cycle and awards 20. Example: with adCycle 4, ++ gives 5, 20 gems are paid, adCycle
        /// becomes 0 and setBulbs turns every bulb off. The cycle and the next ad time are then
        /// stored, and the ad button is locked.
        /// </summary>
        public void adGems()
        {
            switch (++adCycle)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    awardGems(0);
                    break;
                case 5:
                    adCycle = 0;
                    awardGems(20);
                    break;



            }
            MITEVIK.instance.data.adCycle = adCycle;

            // The chained assignment gives the saved data and the local field the same time, one
            // hour from now.
            MITEVIK.instance.data.nextAdAvailable = nextAdAvailableOn = DateTime.Now.AddHours(1);
            watchAdButton.GetComponent<BoxCollider>().enabled = false;
            watchAdText.text = "Come back later!";
            watchAdText.color = new Color(255, 0, 0);
            setBulbs();
        }

        /// <summary>
        /// Locks all input and builds the gem reward under the last child of rewardDisplay. Its
        /// renderers' sorting orders are raised by 5 so it draws above the scene. It sets the count
        /// label and starts confetti, and the close button reacts only after 0.5 seconds.
        /// </summary>
        public void showGemRewards(int tAmount)
        {
            disableAllInput();

            rewardContainers[4].gameObject.SetActive(true);
            GameObject gem = GameObject.Instantiate(MITEVIK.instance.collectibleLibrary.gemRewardTemplate.gameObject);
            gem.transform.SetParent(rewardDisplay.transform.GetChild(rewardDisplay.transform.childCount - 1), false);
            gem.transform.localScale = Vector3.one;
            gem.transform.localPosition = Vector3.zero;

            MeshRenderer[] gemMeshRenderers = gem.GetComponentsInChildren<MeshRenderer>();
            SpriteRenderer[] gemSpriteRenderers = gem.GetComponentsInChildren<SpriteRenderer>();
            foreach (MeshRenderer mr in gemMeshRenderers)
            {
                mr.sortingOrder += 5;
            }
            foreach (SpriteRenderer sr in gemSpriteRenderers)
            {
                sr.sortingOrder += 5;
            }

            StartCoroutine("confettiRoutine");
            rewardDisplay.SetActive(true);

            RGemCollectible newGem = gem.GetComponent<RGemCollectible>();
            newGem.gemText.text = "x " + tAmount;
            StartCoroutine(delayedEnable(closeRewardsButton.GetComponent<BoxCollider>(), .5f));


        }

        /// <summary>
        /// An amount of 0 means a random amount: the int Random.Range(2, 5) excludes 5, so this
        /// gives 2 to 4 gems. The gems are shown first, then added through setGems, which saves.
        /// </summary>
        public void awardGems(int tAmount = 0)
        {
            Debug.Log("Ummm.... gems plz?");
            int gemsToAdd;
            if (tAmount == 0)
            {
                gemsToAdd = UnityEngine.Random.Range(2, 5);
            }
            else
            {
                gemsToAdd = tAmount;
            }
            showGemRewards(gemsToAdd);

            setGems(MITEVIK.instance.data.gems + gemsToAdd);
        }

        /// <summary>
        /// Only a Finished view leads to adGems; Failed and Skipped only log.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            // The way back to the machines opens again; a finished view's reward display then
            // disables all input until it closes.
            machineButton.GetComponent<BoxCollider>().enabled = true;
            switch (result)
            {
                case ShowResult.Failed:
                    Debug.Log("Failed");
                    break;
                case ShowResult.Finished:
                    Debug.Log("Finished");
                    adGems();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("Skipped");
                    break;
            }
        }

        /// <summary>
        /// Turns off the collider of every button, including the close button and the four stall
        /// slots. Each screen then turns on only its own buttons after calling this.
        /// </summary>
        public void disableAllInput()
        {
            watchAdButton.GetComponent<BoxCollider>().enabled = false;
            commonButton.GetComponent<BoxCollider>().enabled = false;
            uncommonButton.GetComponent<BoxCollider>().enabled = false;
            rareButton.GetComponent<BoxCollider>().enabled = false;
            legendaryButton.GetComponent<BoxCollider>().enabled = false;
            oliveButton.GetComponent<BoxCollider>().enabled = false;
            machineButton.GetComponent<BoxCollider>().enabled = false;
            backButton.GetComponent<BoxCollider>().enabled = false;
            closeRewardsButton.GetComponent<BoxCollider>().enabled = false;
            olivePurchaseable1.GetComponent<BoxCollider>().enabled = false;
            olivePurchaseable2.GetComponent<BoxCollider>().enabled = false;
            olivePurchaseable3.GetComponent<BoxCollider>().enabled = false;
            olivePurchaseable4.GetComponent<BoxCollider>().enabled = false;
        }
        // Use this for initialization
        public void Awake()
        {
            // Creates the singleton when the scene is opened without one. It hides the loading and
            // splash screens, shows the totals, and opens only the four machine buttons and back.
            if (MITEVIK.instance == null)
            {
                MITEVIK.createInstance();
            }
            MITEVIK.instance.loadingScreen.SetActive(false);
            MITEVIK.instance.splashScreen.SetActive(false);
            coinText.text = MITEVIK.instance.data.coins.ToString();
            gemText.text = MITEVIK.instance.data.gems.ToString();

            disableAllInput();
            backButton.GetComponent<BoxCollider>().enabled=true;
            commonButton.GetComponent<BoxCollider>().enabled = true;
            uncommonButton.GetComponent<BoxCollider>().enabled = true;
            rareButton.GetComponent<BoxCollider>().enabled = true;
            legendaryButton.GetComponent<BoxCollider>().enabled = true;

            // Ad state has to be loaded before setBulbs below and before selectOlive compares
            // nextAdAvailableOn.
            adCycle = MITEVIK.instance.data.adCycle;
            nextAdAvailableOn = MITEVIK.instance.data.nextAdAvailable;

            // During the first-store tutorial the stall button stays off and the stall is neither
            // filled nor lit.
            if (MITEVIK.instance.data.isFirstStoreInStoreTutorial)
            {
                
            }
            else
            {
                oliveButton.GetComponent<BoxCollider>().enabled = true;
                populateOliveInventory();
                setBulbs();
            }
            
            
        }

        /// <summary>
        /// Gives the player the card named like tGO and shows a copy of it in the reward display.
        /// It then destroys the stall card and replaces its entry. tGO.name can still be read after
        /// Destroy, because Unity destroys objects at the end of the frame.
        /// swapRotatingInventoryItem then rebuilds every stall slot.
        /// </summary>
        public void showPurchase(GameObject tGO, string tName)
        {
            disableAllInput();

            Debug.Log("Showing purchase of " + tGO.name + "|" + tName);

            rewardContainers[4].gameObject.SetActive(true);
            GameObject purchasedItem = GameObject.Instantiate(tGO);

            MITEVIK.instance.data.addCard(tGO.name);

            // The last child of rewardDisplay holds single-item rewards, the same parent that
            // showGemRewards uses.
            purchasedItem.transform.SetParent(rewardDisplay.transform.GetChild(rewardDisplay.transform.childCount - 1), false);
            purchasedItem.transform.localScale = Vector3.one;
            purchasedItem.transform.localPosition = Vector3.zero;

            MeshRenderer[] itemMeshRenderers = purchasedItem.GetComponentsInChildren<MeshRenderer>();
            SpriteRenderer[] itemSpriteRenderers = purchasedItem.GetComponentsInChildren<SpriteRenderer>();
            foreach (MeshRenderer mr in itemMeshRenderers)
            {
                mr.sortingOrder += 5;
            }
            foreach (SpriteRenderer sr in itemSpriteRenderers)
            {
                sr.sortingOrder += 5;
            }

            StartCoroutine("confettiRoutine");
            rewardDisplay.SetActive(true);
            StartCoroutine(delayedEnable(closeRewardsButton.GetComponent<BoxCollider>(), .5f));
            Destroy(tGO);
            swapRotatingInventoryItem(tGO.name);
        }

        /// <summary>
        /// Waits tDuration seconds and then enables the collider; the reward displays use it so
        /// their close button reacts only half a second after they open.
        /// </summary>
        public IEnumerator delayedEnable(BoxCollider tBox, float tDuration = .5f)
        {
            yield return new WaitForSeconds(tDuration);
            tBox.enabled = true;

        }

        /// <summary>
        /// Each call adds the next amount in the sequence 10, 100, 1000, 10000 and then starts
        /// again: five calls add 10, 100, 1000, 10000 and 10. Each step saves through setCoins.
        /// </summary>
        public void ECGCcoinHack()
        {
            switch (coinHackTracker++ % 4)
            {
                case 0:
                    setCoins(MITEVIK.instance.data.coins + 10);
                    break;
                case 1:
                    setCoins(MITEVIK.instance.data.coins + 100);
                    break;
                case 2:
                    setCoins(MITEVIK.instance.data.coins + 1000);
                    break;
                case 3:
                    setCoins(MITEVIK.instance.data.coins + 10000);
                    break;

            }


        }

        /// <summary>
        /// Sets the total rather than adding to it, so callers pass the current coins plus or minus
        /// the change. It updates the label and saves the data.
        /// </summary>
        public void setCoins(int tAmount)
        {
            MITEVIK.instance.data.coins = tAmount;
            coinText.text = tAmount.ToString();
            MITEVIK.instance.data.saveData();
        }

        /// <summary>
        /// Like setCoins but for gems: it takes the new total, updates the label and saves.
        /// </summary>
        public void setGems(int tAmount)
        {
            MITEVIK.instance.data.gems = tAmount;
            gemText.text = tAmount.ToString();
            MITEVIK.instance.data.saveData();
        }

        /// <summary>
        /// The code up to the first yield runs inside StartCoroutine, so disableAllInput runs
        /// before selectOlive enables the ad button. After 0.625 seconds it shows the stall, bulbs
        /// and ad label, and enables the four slots, the machine button and back.
        /// </summary>
        public IEnumerator revealOliveInventory()
        {
            disableAllInput();
            yield return new WaitForSeconds(.625f);
            oliveInventory.SetActive(true);
            bulbGroup.SetActive(true);
            watchAdText.gameObject.SetActive(true);
            olivePurchaseable1.GetComponent<BoxCollider>().enabled=true;
            olivePurchaseable2.GetComponent<BoxCollider>().enabled=true;
            olivePurchaseable3.GetComponent<BoxCollider>().enabled=true;
            olivePurchaseable4.GetComponent<BoxCollider>().enabled=true;
            machineButton.GetComponent<BoxCollider>().enabled=true;

            backButton.GetComponent<BoxCollider>().enabled = true;


            if(MITEVIK.instance.data.isStoreTutorialPartTwo)
            {
                
            }


        }

        /// <summary>
        /// Switches to the stall view: it hides the speech bubble and back button, starts the
        /// reveal and plays OliveSelect.
        /// </summary>
        public void selectOlive()
        {
            oliveSpeechBubble.SetActive(false);
            backButton.gameObject.SetActive(false);

            isOliveSelected = true;
            StartCoroutine(revealOliveInventory());
            anim.Play("OliveSelect");

            // A value of 0 or less means the ad time has been reached, so the button opens.
            // Otherwise it stays off from disableAllInput and the label reads Come back later.
            if(nextAdAvailableOn.CompareTo(DateTime.Now) <= 0)
            {
                watchAdText.text = "Want gems?";
                watchAdText.color = new Color(0, 255, 0);
                watchAdButton.GetComponent<BoxCollider>().enabled = true;
            }

            else
            {
                watchAdText.text = "Come back later!";
                watchAdText.color = new Color(255, 0, 0);
            }
        }

        /// <summary>
        /// Hides the stall, ad label and bulbs after 0.291 seconds, while selectMachine's animation
        /// plays.
        /// </summary>
        public IEnumerator hideOliveInventory()
        {
            yield return new WaitForSeconds(.291f);
            oliveInventory.SetActive(false);
            watchAdText.gameObject.SetActive(false);
            bulbGroup.SetActive(false);

        }

        /// <summary>
        /// Switches back to the machine view. After disableAllInput it opens back and the four
        /// machine buttons, and it opens the stall button only outside the first-store tutorial.
        /// </summary>
        public void selectMachine()
        {
            oliveSpeechBubble.SetActive(true);
            backButton.gameObject.SetActive(true);

            isOliveSelected = false;
            StartCoroutine(hideOliveInventory());
            anim.Play("MachineSelect");

            disableAllInput();
            backButton.GetComponent<BoxCollider>().enabled = true;

            commonButton.GetComponent<BoxCollider>().enabled = true;
            uncommonButton.GetComponent<BoxCollider>().enabled = true;
            rareButton.GetComponent<BoxCollider>().enabled = true;
            legendaryButton.GetComponent<BoxCollider>().enabled = true;

            if (MITEVIK.instance.data.isFirstStoreInStoreTutorial)
            {


            }
            else
            {
                oliveButton.GetComponent<BoxCollider>().enabled = true;
            }
        }

        /// <summary>
        /// With at least 100 coins, it charges them and picks two cards: one common, and one of a
        /// rarity from rollRarity. With the pool {.9, .99, .999} that second card is common 90%,
        /// uncommon 9%, rare 0.9% and legendary 0.1% of the time. The mythic flag is true 5% of the
        /// time. In the first-store tutorial, the pick is replaced by Almond and Banana after the
        /// coins are charged. With too few coins nothing happens.
        /// </summary>
        public void purchaseBronze()
        {
            RPlayerData data = MITEVIK.instance.data;
            RCollectibleLibrary cardList = MITEVIK.instance.collectibleLibrary;

            if (data.coins >= commonCost)
            {
                disableAllInput();
                anim.Play("CraneAnimation");
                setCoins(data.coins - commonCost);
                List<RCollectible> rewardBuffer = new List<RCollectible>();
                rewardBuffer.Add(cardList.getRandomCard(Rarity.COMMON));

                float odds = UnityEngine.Random.Range(0f, 1f);
                float mythicCheck = UnityEngine.Random.Range(0f, 1f);
                bool isMythic = odds < .05f;

                float[] commonPool = { .9f, .99f, .999f };
                Rarity newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));

                if(MITEVIK.instance.data.isFirstStoreInStoreTutorial)
                {
                    rewardBuffer = new List<RCollectible>();
                    rewardBuffer.Add(cardList.getCardByName("Almond"));
                    rewardBuffer.Add(cardList.getCardByName("Banana"));
                }

                // rewards must be set before populateRewards, which reads it.
                rewards = rewardBuffer;
                populateRewards();

            }


        }

        /// <summary>
        /// Plays the ball-drop animation, starts confetti and opens the reward display.
        /// </summary>
        public void playBallDrop()
        {
            anim.Play("BallDrop");
            StartCoroutine("confettiRoutine");
            rewardDisplay.SetActive(true);
        }

        /// <summary>
        /// Opens the close button of the reward display.
        /// </summary>
        public void enableRewardsDisplayInput()
        {
            closeRewardsButton.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// Destroys the first child of every reward container and reopens the machine buttons and
        /// back. In the first-store tutorial it marks the machine purchase as done and keeps back
        /// off. If the stall view was up, it returns to the machine view. It then always opens the
        /// stall button, even in the tutorial.
        /// </summary>
        public void closeRewards()
        {
            Debug.Log("Closerewards called");
            anim.Play("ReverseBallDrop");
            closeRewardsButton.GetComponent<BoxCollider>().enabled = false;

            foreach(Transform t in rewardContainers)
            {
                if(t.childCount != 0)
                {
                    Destroy (t.GetChild(0).gameObject);
                }
            }
            commonButton.GetComponent<BoxCollider>().enabled = true;
            uncommonButton.GetComponent<BoxCollider>().enabled = true;
            rareButton.GetComponent<BoxCollider>().enabled = true;
            legendaryButton.GetComponent<BoxCollider>().enabled = true;

            backButton.GetComponent<BoxCollider>().enabled =true;

            if(MITEVIK.instance.data.isFirstStoreInStoreTutorial )
            {
                isTutorialMachinePurchaseComplete = true;

                backButton.GetComponent<BoxCollider>().enabled = false;


            }


            if(isOliveSelected)
            {
                selectMachine();
                isOliveSelected = false;
            }
            oliveButton.GetComponent<BoxCollider>().enabled = true;

        }

        /// <summary>
        /// Centres a card in its new parent at scale 1 and raises every sprite and mesh sorting
        /// order by 5, so cards draw above their slot or container.
        /// </summary>
        public void normalize(GameObject tGO)
        {
            tGO.transform.localPosition = Vector3.zero;
            tGO.transform.localScale = Vector3.one;
            SpriteRenderer[] spriteRenderers = tGO.GetComponentsInChildren<SpriteRenderer>();
            MeshRenderer[] meshRenderers = tGO.GetComponentsInChildren<MeshRenderer>();
            foreach (SpriteRenderer sr in spriteRenderers)
            {
                sr.sortingOrder += 5;
            }
            foreach (MeshRenderer mr in meshRenderers)
            {
                mr.sortingOrder += 5;
            }
        }

        /// <summary>
        /// Places rewards[i] in rewardContainers[i], so the list must not be longer than the
        /// container array. For each card it calls displayMod on a matching stall card, and on the
        /// new card itself when the player already owns it. Ownership is checked before addCard, so
        /// it reflects the state before this pull.
        /// </summary>
        public void populateRewards()
        {
            int rewardCount = rewards.Count;

            for (int i = 0; i < rewardCount; i++)
            {
                GameObject currentContainer = rewardContainers[i].gameObject;
                GameObject newReward = RCollectibleLibrary.instantiateCollectible(rewards[i].gameObject);

                newReward.transform.SetParent(currentContainer.transform, false);
                newReward.SetActive(true);
                Debug.Log("adding... " + newReward.GetComponent<RCollectible>().characterName);
                if (MITEVIK.instance.data.rotatingInventory != null && MITEVIK.instance.data.rotatingInventory.ContainsKey(newReward.GetComponent<RCollectible>().characterName))
                {
                    // Without the includeInactive argument, only active stall cards are found.
                    RCollectible[] rinvent = oliveInventory.GetComponentsInChildren<RCollectible>();

                    foreach (RCollectible r in rinvent)
                    {
                        if (r.characterName == newReward.GetComponent<RCollectible>().characterName)
                        {
                            r.displayMod();

                        }

                    }


                }
                if (MITEVIK.instance.data.inventory.ContainsKey(newReward.GetComponent<RCollectible>().characterName))
                {
                    newReward.GetComponent<RCollectible>().displayMod();
                }

                MITEVIK.instance.data.addCard(newReward.GetComponent<RCollectible>().characterName);

                normalize(newReward);

            }

        }

        /// <summary>
        /// The thresholds are cumulative and must rise. Random.Range for floats includes both 0 and
        /// 1. Example with {.5, .9, 1}: a roll of 0.7 passes the first test and stops at UNCOMMON.
        /// With a last threshold of 1, every roll stops at RARE at the most.
        /// </summary>
        public Rarity rollRarity(float[] tDistribution)
        {
            float roll = UnityEngine.Random.Range(0f, 1f);
            if (roll <= tDistribution[0])
                return Rarity.COMMON;
            if (roll <= tDistribution[1])
                return Rarity.UNCOMMON;
            if (roll <= tDistribution[2])
                return Rarity.RARE;
            return Rarity.LEGENDARY;

        }

        /// <summary>
        /// With at least 250 coins, it charges them and picks one uncommon card and one rolled with
        /// the same pool as purchaseBronze. It has no tutorial override.
        /// </summary>
        public void purchaseSilver()
        {
            RPlayerData data = MITEVIK.instance.data;
            RCollectibleLibrary cardList = MITEVIK.instance.collectibleLibrary;

            if (data.coins >= uncommonCost)
            {
                disableAllInput();
                anim.Play("CraneAnimation");
                setCoins(data.coins - uncommonCost);
                List<RCollectible> rewardBuffer = new List<RCollectible>();
                rewardBuffer.Add(cardList.getRandomCard(Rarity.UNCOMMON));

                float odds = UnityEngine.Random.Range(0f, 1f);
                float mythicCheck = UnityEngine.Random.Range(0f, 1f);
                bool isMythic = odds < .05f;

                float[] commonPool = { .9f, .99f, .999f };
                Rarity newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));
                rewards = rewardBuffer;
                populateRewards();
            }
        }

        /// <summary>
        /// With at least 500 coins, it charges them and picks one rare card plus two rolled from
        /// {.5, .9, 1}: common 50%, uncommon 40% and rare 10%. The mythic flag is drawn again for
        /// each, giving three cards.
        /// </summary>
        public void purchaseGold()
        {
            RPlayerData data = MITEVIK.instance.data;
            RCollectibleLibrary cardList = MITEVIK.instance.collectibleLibrary;

            if (data.coins >= rareCost)
            {
                disableAllInput();
                anim.Play("CraneAnimation");
                setCoins(data.coins - rareCost);
                List<RCollectible> rewardBuffer = new List<RCollectible>();
                rewardBuffer.Add(cardList.getRandomCard(Rarity.RARE));

                float odds = UnityEngine.Random.Range(0f, 1f);
                float mythicCheck = UnityEngine.Random.Range(0f, 1f);
                bool isMythic = odds < .05f;

                float[] commonPool = { .50f, .9f, 1f };
                Rarity newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));

                odds = UnityEngine.Random.Range(0f, 1f);
                mythicCheck = UnityEngine.Random.Range(0f, 1f);
                isMythic = odds < .05f;

                newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));
                rewards = rewardBuffer;
                populateRewards();
            }
        }

        /// <summary>
        /// With at least 1000 coins, it charges them and picks one legendary card plus three from
        /// the {.5, .9, 1} pool, four cards in all. rewardContainers therefore needs at least four
        /// entries.
        /// </summary>
        public void purchasePlatinum()
        {
            RPlayerData data = MITEVIK.instance.data;
            RCollectibleLibrary cardList = MITEVIK.instance.collectibleLibrary;

            if (data.coins >= legendaryCost)
            {
                disableAllInput();
                anim.Play("CraneAnimation");
                setCoins(data.coins - legendaryCost);
                List<RCollectible> rewardBuffer = new List<RCollectible>();
                rewardBuffer.Add(cardList.getRandomCard(Rarity.LEGENDARY));

                float odds = UnityEngine.Random.Range(0f, 1f);
                float mythicCheck = UnityEngine.Random.Range(0f, 1f);
                bool isMythic = odds < .05f;

                float[] commonPool = { .50f, .9f, 1f };
                Rarity newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));

                odds = UnityEngine.Random.Range(0f, 1f);
                mythicCheck = UnityEngine.Random.Range(0f, 1f);
                isMythic = odds < .05f;



                newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));

                odds = UnityEngine.Random.Range(0f, 1f);
                mythicCheck = UnityEngine.Random.Range(0f, 1f);
                isMythic = odds < .05f;

                newItemRarity = rollRarity(commonPool);

                rewardBuffer.Add(cardList.getRandomCard(newItemRarity, isMythic));
                rewards = rewardBuffer;
                populateRewards();
            }
        }

        /// <summary>
        /// tGO is the stall slot. The price comes from its ROliveItem and the card from its child
        /// RCollectible. If the player has enough gems, they are charged before showPurchase runs;
        /// with too few nothing happens.
        /// </summary>
        public void purchaseFromOlive(GameObject tGO)
        {
            ROliveItem rgo = tGO.GetComponent<ROliveItem>();

            int cost = rgo.cost;
            RCollectible rc = rgo.GetComponentInChildren<RCollectible>();

            GameObject item = rc.gameObject; 
            if (MITEVIK.instance.data.gems >= cost)
            {
                setGems(MITEVIK.instance.data.gems - cost);

                Debug.Log("Showing purcahse of " + rc.characterName);
                this.showPurchase(item, rc.characterName);

            }
        }
        /// <summary>
        /// Activates the shared gem store object held by the singleton.
        /// </summary>
        public void openGemStore()
        {
            MITEVIK.instance.gemStore.SetActive(true);
        }

        /// <summary>
        /// Loads the RMain scene without the splash screen.
        /// </summary>
        public void toTown()
        {
            MITEVIK.instance.loadScene("RMain", tIsSplash: false);
        }
    }
}
