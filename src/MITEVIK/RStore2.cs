/*
 * Runs the in-game store scene, which has a main menu, a gem store, a vendor with eight card slots
 * that restocks once its saved restock time has passed, and a lottery of card packs. Views are
 * switched by name through setView. Every product tap goes through setPurchase, which checks stock
 * and balance and fills the shared store dialogue. The dialogue's confirm callback,
 * confirmPurchase, dispatches on the product and grade strings to an award method that charges the
 * wallet, saves the cards and plays the matching award animation. The dialogue's open and close
 * callbacks keep isDialogueOpen current, and back uses it to decide whether to close the dialogue,
 * return to the main view or leave the scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;


namespace MITEVIK
{
    public class RStore2 : MonoBehaviour
    {
        /// <summary>
        /// Receives the gem pack purchases that confirmPurchase forwards by grade.
        /// </summary>
        public RIAPHandler handler;
        public string nextView;
        /// <summary>
        /// Card name per vendor slot, indexed 0 to 7. After populateOliveInventory runs, this is
        /// the same array object as the saved data's, so a write through either reference shows in
        /// both.
        /// </summary>
        public string[] vendorCardNames = new string[8];
        /// <summary>
        /// True where the slot at the same index has been bought. populateOliveInventory reads it
        /// to show the out-of-stock marker instead of spawning a card.
        /// </summary>
        public bool[] vendorPurchasedSlots = new bool[8];
        /// <summary>
        /// Order matters: setView shows index 0 for Main, 1 for GemStore, 2 for Vendor and 3 for
        /// Lottery. Every entry needs a Physics2DRaycaster, because the dialogue open and close
        /// methods fetch it without a null check.
        /// </summary>
        public GameObject[] views;
        public bool isDialogueOpen;
        public RTransition transition;
        public RStoreDialogue storeDialogue;
        /// <summary>
        /// The product last accepted by setPurchase. confirmPurchase and the award methods read it
        /// after the player confirms.
        /// </summary>
        public RStoreProduct currentStoreProduct;
        public GameObject backButton;
        public GameObject[] gemPacks;
        public Transform lotterySpawnLocation;
        /// <summary>
        /// Eight slot objects matching the vendor arrays by index, each carrying an RStoreProduct.
        /// The code treats child 0 as the out-of-stock marker and child 1 as the spawned card.
        /// </summary>
        public GameObject[] vendorSlots;
        public GameObject tutorialObject;
        public GameObject tutorialToLottery;
        public GameObject tutorialLotterySelect;
        public GameObject tutorialToVendor;
        public GameObject tutorialVendorSelect;
        public GameObject tutorialToGems;
        public RMonoButton[] allButtons;
        public RMonoButton toLotteryButton;
        public RMonoButton commonLotteryButton;
        public RMonoButton toGemStoreButton;
        public RMonoButton toVendorButton;
        public RMonoButton vendorPurchaseSlot;

        /// <summary>
        /// Set by OK callbacks after a Bronze lottery award and after a vendor purchase
        /// respectively. Nothing in this class resets either flag.
        /// </summary>
        public bool isTutorialMachinePurchaseComplete;
        public bool isTutorialVendorPurchaseComplete;

        /// <summary>
        /// Creates the shared instance first when this scene is opened directly, since every step
        /// below reads MITEVIK.instance.
        /// </summary>
        public void Awake()
        {
            if (MITEVIK.instance == null)
            {
                MITEVIK.createInstance();
            }

            MITEVIK.instance.loadingScreen.SetActive(false);
            MITEVIK.instance.splashScreen.SetActive(false);
            MITEVIK.instance.transitions.disableLoadingIcon();

            // Keeps isDialogueOpen in step with the dialogue: it turns true as soon as opening
            // starts and false only after closing completes, so a back press during the close
            // animation still routes to closeDialogue.
            storeDialogue.subscribeOnCloseComplete(setIsDialogueClosed);
            storeDialogue.subscribeOnOpenStart(setIsDialogueOpen);
            // The scene always opens on the main view.
            setNextView("Main");
            setView();
            populateOliveInventory();

            // On the first tutorial visit, the tutorial coroutine is started, slot 7 is forced to
            // the Almond card and the vendor is rebuilt. The first populate call already restocked
            // or loaded the stock, which pushes the restock time ahead, so the second call takes
            // the load branch and reads the edited saved name. Each slot's existing child 1 card
            // is destroyed first so the old and new cards do not stack.
            if (MITEVIK.instance.data.isFirstStoreInStoreTutorial)
            {
                StartCoroutine(MITEVIK.instance.tutorials.storeTutorialInStore(this));
                MITEVIK.instance.data.vendorCardNames[7] = "Almond";
                foreach(GameObject g in vendorSlots)
                {
                    Destroy(g.transform.GetChild(1).gameObject);
                }
                populateOliveInventory();
            }

            MITEVIK.instance.wallet.showWallet();
        }

        /// <summary>
        /// Turns off the RMonoButton components rather than their objects, so the buttons stay on
        /// screen; enableAllButtons reverses both steps.
        /// </summary>
        public void disableAllButtons()
        {
            backButton.SetActive(false);
            foreach(RMonoButton b in allButtons)
            {
                b.enabled = false;
            }
        }

        public void enableAllButtons()
        {
            backButton.SetActive(true);
            foreach (RMonoButton b in allButtons)
            {
                b.enabled = true;
            }
        }

        /// <summary>
        /// Shrinks a vendor card to quarter scale and moves it to the last sibling index, after the
        /// slot's existing children.
        /// </summary>
        public void normalizeForVendor(Transform tTransform)
        {
            tTransform.localScale = Vector3.one * 0.25f;
            tTransform.SetAsLastSibling();
        }

        /// <summary>
        /// Restocks the vendor when the saved restock time has passed, otherwise reloads the saved
        /// stock, then builds every slot's product from the result. Slots 0 and 1 draw legendary
        /// cards, 2 and 3 rare, 4 and 5 uncommon, and 6 and 7 common. Every call instantiates fresh
        /// card objects into unsold slots without removing objects placed by earlier calls.
        /// </summary>
        public void populateOliveInventory()
        {
            if (DateTime.Now >= MITEVIK.instance.data.nextInventoryAvailable)
            {
                Debug.Log("Should be populating by thing.");
                vendorCardNames = new string[8];
                vendorPurchasedSlots = new bool[8];
                vendorCardNames[7] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.COMMON).characterName;
                vendorCardNames[6] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.COMMON).characterName;
                vendorCardNames[5] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.UNCOMMON).characterName;
                vendorCardNames[4] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.UNCOMMON).characterName;
                vendorCardNames[3] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.RARE).characterName;
                vendorCardNames[2] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.RARE).characterName;
                vendorCardNames[1] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.LEGENDARY).characterName;
                vendorCardNames[0] = MITEVIK.instance.collectibleLibrary.getRandomCard(Rarity.LEGENDARY).characterName;
                for(int i = 0; i < 8; i++)
                {
                    vendorPurchasedSlots[i] = false;
                }

                // The next restock is three days from now. The saved data takes these same array
                // objects, so a later purchase mark written through the saved data also appears in
                // the local fields.
                MITEVIK.instance.data.nextInventoryAvailable = DateTime.Now.AddDays(3);
                MITEVIK.instance.data.vendorCardNames = vendorCardNames;
                MITEVIK.instance.data.vendorPurchasedSlots = vendorPurchasedSlots;
            }

            else
            {
                // Shares the saved arrays by reference instead of copying them.
                vendorCardNames = MITEVIK.instance.data.vendorCardNames;
                vendorPurchasedSlots = MITEVIK.instance.data.vendorPurchasedSlots;
            }

            for(int i = 0; i < 8; i++)
            {
                RStoreProduct p = vendorSlots[i].GetComponent<RStoreProduct>();
                // Stores the slot index as a string; awardVendorCard parses it back, so "3" marks
                // slot 3 as bought.
                p.productGrade = i.ToString();

                if (!vendorPurchasedSlots[i])
                {
                    RCollectible c = MITEVIK.instance.collectibleLibrary.getCardByName(vendorCardNames[i]);
                    GameObject g = (GameObject) Instantiate(c.gameObject);
                    g.transform.SetParent(vendorSlots[i].transform, false);
                    normalizeForVendor(g.transform);
                    p.product = c.characterName;
                    p.costType = "Gems";
                    // Sets the gem price by the card's rarity; for example, a RARE card in slot 2
                    // or 3 costs 90. A rarity outside the four cases leaves cost at whatever the
                    // product already held.
                    switch (c.rarity)
                    {
                        case Rarity.COMMON: p.cost = 35;
                            break;
                        case Rarity.UNCOMMON: p.cost = 65;
                            break;
                        case Rarity.RARE: p.cost = 90;
                            break;
                        case Rarity.LEGENDARY: p.cost = 110;
                            break;
                        default: Debug.Log("NO RARITY FOUND WITH CARD TO SET PRICE");
                            break;
                    }
                    p.description = "Awards the " + c.characterName + " card!";
                }

                else
                {
                    // setPurchase checks for the literal "Out of Stock", and child 0 is the marker
                    // shown over the emptied slot.
                    p.product = "Out of Stock";
                    p.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
        }

        public void setNextView(string tName)
        {
            nextView = tName;
        }

        /// <summary>
        /// Hides every view, then shows the one named by nextView. An unknown name leaves all views
        /// hidden and only logs.
        /// </summary>
        public void setView()
        {
            foreach (GameObject g in views)
            {
                g.SetActive(false);
            }

            if (nextView == "Main")
            {
                views[0].SetActive(true);
            }
            else if (nextView == "GemStore")
            {
                views[1].SetActive(true);
            }
            else if (nextView == "Vendor")
            {
                views[2].SetActive(true);
            }
            else if (nextView == "Lottery")
            {
                views[3].SetActive(true);
            }
            else
            {
                Debug.Log("No view by that name exists.");
            }
        }

        /// <summary>
        /// Handles the back button with three outcomes in priority order: close an open dialogue,
        /// return from a sub-store to Main through the transition, or, from Main, hide the wallet
        /// and load the RMain scene behind the loading screen.
        /// </summary>
        public void back()
        {
            if (isDialogueOpen)
            {
                closeDialogue();
            }
            else
            {
                // Main is views[0], so when it is inactive the player is in one of the sub-stores.
                if (views[0].activeSelf == false) // If we're inside the store.
                {
                    setNextView("Main");
                    transition.startTransition();
                }
                else // If we're in the main menu
                {
                    MITEVIK.instance.wallet.hideWallet();
                    StartCoroutine(MITEVIK.instance.loadingScreenLoadScene("RMain", 4.0f));
                }
            }
        }

        public void setIsDialogueOpen()
        {
            isDialogueOpen = true;
        }

        public void setIsDialogueClosed()
        {
            isDialogueOpen = false;
        }

        /// <summary>
        /// Turns off every view's Physics2DRaycaster so taps stop reaching store objects behind the
        /// dialogue. The true flag selects the layout that setPurchase pairs with confirm and
        /// cancel callbacks; openMessageDialogue passes false for the OK-only messages.
        /// </summary>
        public void openPurchaseDialogue()
        {
            foreach(GameObject g in views)
            {
                Physics2DRaycaster p = g.GetComponent<Physics2DRaycaster>();
                p.enabled = false;
            }
            storeDialogue.openDialogue(true);
            backButton.SetActive(false);
        }

        public void openMessageDialogue()
        {
            foreach (GameObject g in views)
            {
                Physics2DRaycaster p = g.GetComponent<Physics2DRaycaster>();
                p.enabled = false;
            }

            storeDialogue.openDialogue(false);
            backButton.SetActive(false);
        }

        /// <summary>
        /// Reverses the open steps by re-enabling each view's raycaster and playing the close
        /// animation, whose completion fires setIsDialogueClosed. The back button stays hidden
        /// during the first in-store tutorial.
        /// </summary>
        public void closeDialogue()
        {
            foreach (GameObject g in views)
            {
                Physics2DRaycaster p = g.GetComponent<Physics2DRaycaster>();
                p.enabled = true;
            }
            storeDialogue.anim.Play("CloseDialogue");

            if (!MITEVIK.instance.data.isFirstStoreInStoreTutorial)
            {
                backButton.SetActive(true);
            }
        }

        /// <summary>
        /// Handles a product tap by choosing one of three dialogues: an out-of-stock notice showing
        /// the next restock time, a confirm or cancel prompt, or a notice that the balance is too
        /// low.
        /// </summary>
        public void setPurchase(RStoreProduct tProduct)
        {
            if(tProduct.product == "Out of Stock")
            {
                storeDialogue.clearOnConfirm();
                storeDialogue.clearOnCancel();
                storeDialogue.message.text = "Out of stock!";
                storeDialogue.description.text = "Next stock available:\n" + MITEVIK.instance.data.nextInventoryAvailable.ToString();
                storeDialogue.subscribeOnOK(closeDialogue);
                openMessageDialogue();
            }
            else if (isValidPurchase(tProduct))
            {
                storeDialogue.clearOnConfirm();
                storeDialogue.clearOnCancel();
                // Kept for confirmPurchase, which runs later from the confirm button and takes no
                // arguments.
                this.currentStoreProduct = tProduct;
                // Lottery prizes and gem packs put the grade before the product name; for example,
                // grade Gold, cost 2500 and cost type Coins give "Buy Gold Lottery Prize for 2500
                // Coins?". A vendor card priced at 90 Gems reads "Buy <name> for 90 Gems?".
                if(currentStoreProduct.product != "Lottery Prize" && currentStoreProduct.product != "Gem Pack")
                {
                    storeDialogue.message.text = "Buy " + tProduct.product + " for " + tProduct.cost + " " + tProduct.costType + "?";
                }
                else
                {
                    storeDialogue.message.text = "Buy " + tProduct.productGrade + " " + tProduct.product + " for " + tProduct.cost + " " + tProduct.costType + "?";
                }

                // A "$" cost type replaces either message with a dollar price; for example, grade
                // Small and cost 5 give "Buy Small Gem Pack for $5?".
                if(tProduct.costType == "$")
                {
                    storeDialogue.message.text = "Buy " + tProduct.productGrade + " " + tProduct.product + " for $" + tProduct.cost + "?";
                }
                storeDialogue.description.text = tProduct.description;
                storeDialogue.subscribeOnConfirm(confirmPurchase);
                storeDialogue.subscribeOnCancel(closeDialogue);
                openPurchaseDialogue();
            }
            else
            {
                // Reached only for Coins or Gems, because every other cost type passes
                // isValidPurchase.
                storeDialogue.clearOnOK();
                storeDialogue.message.text = "Not enough " + tProduct.costType + "!";
                storeDialogue.description.text = string.Empty;
                storeDialogue.subscribeOnOK(closeDialogue);
                openMessageDialogue();
            }
        }

        /// <summary>
        /// Compares the matching balance with the cost and accepts an exact match, so a 500-coin
        /// product can be bought with exactly 500 coins.
        /// </summary>
        public bool isValidPurchase(RStoreProduct tProduct)
        {
            switch (tProduct.costType)
            {
                case "Coins":
                    if(MITEVIK.instance.data.coins >= tProduct.cost)
                    {
                        return true;
                    }
                    break;
                case "Gems":
                    if (MITEVIK.instance.data.gems >= tProduct.cost)
                    {
                        return true;
                    }
                    break;
                default: // Meaning it's real money so we return true and handle real money elsewhere.
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs from the dialogue's confirm button and dispatches on currentStoreProduct's product
        /// and grade strings. Lottery and gem pack grades the switches do not recognize fall
        /// through and do nothing. Any product name other than "Lottery Prize" or "Gem Pack" is
        /// treated as a vendor card.
        /// </summary>
        public void confirmPurchase()
        {
            // Handle end-to-end logic of purchasing a Product.
            switch (currentStoreProduct.product)
            {
                case "Lottery Prize":
                    switch (currentStoreProduct.productGrade)
                    {
                        case "Bronze": //1 Cards
                            awardSingleCard();
                            break;
                        case "Silver": //2 Cards
                            awardDoubleCard();
                            break;
                        case "Gold": //3 Cards
                            awardTripleCard();
                            break;
                        case "Platinum": //4 Cards
                            awardQuadCard();
                            break;
                        default:
                            break;
                    }
                    break;
                case "Gem Pack":
                    switch (currentStoreProduct.productGrade)
                    {
                        case "Small":
                            handler.BuySmallGems();
                            break;
                        case "Medium":
                            handler.BuyMediumGems();
                            break;
                        case "Large":
                            handler.BuyLargeGems();
                            break;
                        case "X-Large":
                            handler.BuyXLargeGems();
                            break;
                        default:
                            break;
                    }
                    break;
                default: //Buying from vendor
                    awardVendorCard();
                    break;
            }
        }

        /// <summary>
        /// Charges the gem price by passing its negative; for example, cost 90 becomes
        /// incrementGems(-90). The method then spawns and saves the card and marks the slot out of
        /// stock.
        /// </summary>
        public void awardVendorCard()
        {
            MITEVIK.instance.wallet.incrementGems((int)(-1f * currentStoreProduct.cost));
            List<RCollectible> awarddedRCollectibles = new List<RCollectible>();

            awarddedRCollectibles.Add(MITEVIK.instance.collectibleLibrary.getCardByName(currentStoreProduct.product));

            foreach (RCollectible rc in awarddedRCollectibles)
            {
                GameObject go = RCollectibleLibrary.instantiateCollectible(rc.gameObject);
                normalizeCard(go);
                go.transform.SetParent(storeDialogue.singleAwardSlot1, false);
                MITEVIK.instance.data.addCard(rc.characterName);
            }
            // Hides the slot's card and shows the marker, matching what populateOliveInventory
            // draws for a bought slot on the next visit.
            currentStoreProduct.transform.GetChild(1).gameObject.SetActive(false);
            currentStoreProduct.transform.GetChild(0).gameObject.SetActive(true);
            // This saved array is the same object the vendorPurchasedSlots field refers to, so
            // both see the mark.
            MITEVIK.instance.data.vendorPurchasedSlots[int.Parse(currentStoreProduct.productGrade)] = true;
            // A second tap on this slot now reaches setPurchase's out-of-stock branch.
            currentStoreProduct.product = "Out of Stock";
            storeDialogue.subscribeOnOK(closeDialogue);
            // Pressing OK also records the tutorial vendor purchase, and clearSlots runs once the
            // dialogue finishes closing.
            storeDialogue.subscribeOnOK(setTutorialVendorPurchaseComplete);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            // Switches the dialogue to its OK-only layout before the award animation plays.
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("SingleAward");
        }

        public void setTutorialVendorPurchaseComplete()
        {
            isTutorialVendorPurchaseComplete = true;
        }

        /// <summary>
        /// The Bronze lottery charges a fixed 500 coins for one card of random rarity. The coin
        /// amounts in these lottery methods are fixed here and do not read the product's cost
        /// field.
        /// </summary>
        public void awardSingleCard()
        {
            MITEVIK.instance.wallet.incrementCoins(-500);
            List<Rarity> ourRarities = new List<Rarity>();
            ourRarities.Add(getRandomRarity());

            List<RCollectible> awarddedRCollectibles = new List<RCollectible>();
            foreach (Rarity r in ourRarities)
            {
                awarddedRCollectibles.Add(MITEVIK.instance.collectibleLibrary.getRandomCard(r));
            }

            foreach (RCollectible rc in awarddedRCollectibles)
            {
                GameObject go = RCollectibleLibrary.instantiateCollectible(rc.gameObject);
                RCollectible newCollectible = go.GetComponent<RCollectible>();
                normalizeCard(go);
                go.transform.SetParent(storeDialogue.singleAwardSlot1, false);
                // giveReward runs before addCard, so its inventory check sees ownership as it
                // stood before this draw. It plays the duplicate or new-card effect at
                // lotterySpawnLocation.
                giveReward(newCollectible);
                MITEVIK.instance.data.addCard(rc.name);
            }
            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            // This OK callback marks the tutorial's lottery purchase as complete.
            storeDialogue.subscribeOnOK(setTutorialPurchaseComplete);
            storeDialogue.anim.Play("SingleAward");
        }

        public void setTutorialPurchaseComplete()
        {
            isTutorialMachinePurchaseComplete = true;
        }

        /// <summary>
        /// The Silver lottery charges 1000 coins for one random-rarity card plus a guaranteed
        /// uncommon, placed in the two double-award slots in list order.
        /// </summary>
        public void awardDoubleCard()
        {
            MITEVIK.instance.wallet.incrementCoins(-1000);
            List<Rarity> ourRarities = new List<Rarity>();
            ourRarities.Add(getRandomRarity());
            ourRarities.Add(Rarity.UNCOMMON);

            List<RCollectible> awarddedRCollectibles = new List<RCollectible>();
            foreach (Rarity r in ourRarities)
            {
                awarddedRCollectibles.Add(MITEVIK.instance.collectibleLibrary.getRandomCard(r));
            }
            int i = 0;
            foreach (RCollectible rc in awarddedRCollectibles)
            {
                GameObject go = RCollectibleLibrary.instantiateCollectible(rc.gameObject);
                normalizeCard(go);
                RCollectible newCollectible = rc.GetComponent<RCollectible>();
                // i++ hands the switch 0 and then 1, so the random card lands in slot 1 and the
                // uncommon card in slot 2.
                switch (i++)
                {
                    case 0:
                        go.transform.SetParent(storeDialogue.doubleAwardSlot1, false);
                        break;
                    case 1:
                        go.transform.SetParent(storeDialogue.doubleAwardSlot2, false);
                        break;
                    default:
                        break;
                }
                MITEVIK.instance.data.addCard(rc.characterName);
            }

            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("DoubleAward");
        }

        /// <summary>
        /// The Gold lottery charges 2500 coins for two random-rarity cards and a guaranteed rare,
        /// which fill triple slots 1 to 3 in that order.
        /// </summary>
        public void awardTripleCard()
        {
            MITEVIK.instance.wallet.incrementCoins(-2500);
            List<Rarity> ourRarities = new List<Rarity>();
            ourRarities.Add(getRandomRarity());
            ourRarities.Add(getRandomRarity());
            ourRarities.Add(Rarity.RARE);

            List<RCollectible> awarddedRCollectibles = new List<RCollectible>();
            foreach (Rarity r in ourRarities)
            {
                awarddedRCollectibles.Add(MITEVIK.instance.collectibleLibrary.getRandomCard(r));
            }
            int i = 0;
            foreach (RCollectible rc in awarddedRCollectibles)
            {
                GameObject go = RCollectibleLibrary.instantiateCollectible(rc.gameObject);
                normalizeCard(go);
                switch (i++)
                {
                    case 0:
                        go.transform.SetParent(storeDialogue.tripleAwardSlot1, false);
                        break;
                    case 1:
                        go.transform.SetParent(storeDialogue.tripleAwardSlot2, false);
                        break;
                    case 2:
                        go.transform.SetParent(storeDialogue.tripleAwardSlot3, false);
                        break;
                    default:
                        break;
                }
                MITEVIK.instance.data.addCard(rc.characterName);
            }

            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("TripleAward");
        }

        /// <summary>
        /// The Platinum lottery is charged 150 gems instead of coins, for three random-rarity cards
        /// and a guaranteed legendary placed in quad slots 1 to 4.
        /// </summary>
        public void awardQuadCard()
        {
            MITEVIK.instance.wallet.incrementGems(-150);
            List<Rarity> ourRarities = new List<Rarity>();
            ourRarities.Add(getRandomRarity());
            ourRarities.Add(getRandomRarity());
            ourRarities.Add(getRandomRarity());
            ourRarities.Add(Rarity.LEGENDARY);

            List<RCollectible> awarddedRCollectibles = new List<RCollectible>();
            foreach (Rarity r in ourRarities)
            {
                awarddedRCollectibles.Add(MITEVIK.instance.collectibleLibrary.getRandomCard(r));
            }
            int i = 0;
            foreach (RCollectible rc in awarddedRCollectibles)
            {
                GameObject go = RCollectibleLibrary.instantiateCollectible(rc.gameObject);
                normalizeCard(go);
                switch (i++)
                {
                    case 0:
                        go.transform.SetParent(storeDialogue.quadAwardSlot1, false);
                        break;
                    case 1:
                        go.transform.SetParent(storeDialogue.quadAwardSlot2, false);
                        break;
                    case 2:
                        go.transform.SetParent(storeDialogue.quadAwardSlot3, false);
                        break;
                    case 3:
                        go.transform.SetParent(storeDialogue.quadAwardSlot4, false);
                        break;
                    default:
                        break;
                }
                MITEVIK.instance.data.addCard(rc.characterName);
                // UNLOCK GPG ACHIEVEMNT
                if (MITEVIK.instance.gpgAchievements != null)
                {
                    MITEVIK.instance.gpgAchievements.awardAchievement(
                        "ACHIEVEMENT_ID_PLACEHOLDER", 100.0f
                        );
                }
            }

            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("QuadAward");
        }

        /// <summary>
        /// Adds 100 gems and shows gemPacks[0] in the single award slot, then switches the dialogue
        /// to OK-only and plays GemAward.
        /// </summary>
        public void awardSmallGems()
        {
            MITEVIK.instance.wallet.incrementGems(100);

            GameObject g = Instantiate(gemPacks[0]);
            g.transform.SetParent(storeDialogue.singleAwardSlot1, false);
            // Centers the pack in the slot and moves it, with all its children, onto the
            // Resolutions layer, the same layer used for award cards.
            g.transform.localPosition = Vector3.zero;
            setLayerRecursively(g, LayerMask.NameToLayer("Resolutions"));

            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("GemAward");
            // The pack's own Animator is switched on only after the dialogue's GemAward animation
            // has started.
            g.GetComponent<Animator>().enabled = true;
        }

        /// <summary>
        /// Adds 350 gems and uses gemPacks[1]; otherwise the same as awardSmallGems.
        /// </summary>
        public void awardMediumGems()
        {
            MITEVIK.instance.wallet.incrementGems(350);
            GameObject g = Instantiate(gemPacks[1]);
            g.transform.SetParent(storeDialogue.singleAwardSlot1, false);
            g.transform.localPosition = Vector3.zero;
            setLayerRecursively(g, LayerMask.NameToLayer("Resolutions"));

            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("GemAward");
            g.GetComponent<Animator>().enabled = true;
        }

        /// <summary>
        /// Adds 800 gems and uses gemPacks[2]; otherwise the same as awardSmallGems.
        /// </summary>
        public void awardLargeGems()
        {
            MITEVIK.instance.wallet.incrementGems(800);
            GameObject g = Instantiate(gemPacks[2]);
            g.transform.SetParent(storeDialogue.singleAwardSlot1, false);
            g.transform.localPosition = Vector3.zero;
            setLayerRecursively(g, LayerMask.NameToLayer("Resolutions"));

            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("GemAward");
            g.GetComponent<Animator>().enabled = true;
        }

        /// <summary>
        /// Adds 2000 gems and uses gemPacks[3]; otherwise the same as awardSmallGems.
        /// </summary>
        public void awardXLargeGems()
        {
            MITEVIK.instance.wallet.incrementGems(2000);
            GameObject g = Instantiate(gemPacks[3]);
            g.transform.SetParent(storeDialogue.singleAwardSlot1, false);
            g.transform.localPosition = Vector3.zero;
            setLayerRecursively(g, LayerMask.NameToLayer("Resolutions"));
            
            storeDialogue.subscribeOnOK(closeDialogue);
            storeDialogue.subscribeOnCloseComplete(storeDialogue.clearSlots);
            storeDialogue.message.text = string.Empty;
            storeDialogue.description.text = string.Empty;
            storeDialogue.okButton.SetActive(true);
            storeDialogue.confirmButton.SetActive(false);
            storeDialogue.cancelButton.SetActive(false);
            storeDialogue.anim.Play("GemAward");
            g.GetComponent<Animator>().enabled = true;
        }

        public void playGemAnimation(GameObject tObj)
        {
            
        }

        /// <summary>
        /// Plays the duplicate effect when saved inventory already has a key equal to the
        /// collectible's object name, and the new-card effect otherwise. Both play at
        /// lotterySpawnLocation's world position.
        /// </summary>
        public void giveReward(RCollectible tCollectible)
        {
            if (MITEVIK.instance.data.inventory.ContainsKey(tCollectible.name))
            {
                Debug.Log("we have the card already");
                tCollectible.awardDuplicate(lotterySpawnLocation.position);
            }
            else
            {
                Debug.Log("dont have card, adding it to the data!");
                tCollectible.awardNewCard(lotterySpawnLocation.position);
            }

            Debug.Log("rc name = " + tCollectible.name);
        }

        /// <summary>
        /// Draws one value in [0, 1] and tests cumulative thresholds from the rarest upward. For
        /// example, 0.05 is above 0.02 but not above 0.07, so it gives RARE; 0.12 gives UNCOMMON
        /// and 0.50 gives COMMON.
        /// </summary>
        public Rarity getRandomRarity()
        {
            float myRand = UnityEngine.Random.Range(0f, 1f);

            if (myRand <= 0.02f) // Legendary Rate: 2%
            {
                return Rarity.LEGENDARY;
            }
            else if (myRand <= 0.07f) // Rare Rate: 5%
            {
                return Rarity.RARE;
            }
            else if (myRand <= 0.17f) // Uncommon Rate: 10%
            {
                return Rarity.UNCOMMON;
            }
            else // Common Rate: 83%
            {
                return Rarity.COMMON;
            }
        }

        /// <summary>
        /// Uses half scale for cards in the award dialogue, against quarter scale for vendor slot
        /// cards, and puts the whole hierarchy on the Resolutions layer.
        /// </summary>
        public void normalizeCard(GameObject tCard)
        {
            tCard.transform.localScale = Vector3.one * 0.5f;
            setLayerRecursively(tCard, LayerMask.NameToLayer("Resolutions"));
        }

        /// <summary>
        /// GetComponentsInChildren with true includes the root object and inactive descendants, so
        /// hidden parts change layer too.
        /// </summary>
        public void setLayerRecursively(GameObject tGO, int tLayer)
        {
            foreach (Transform trans in tGO.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = tLayer;
            }
        }
    }
}
