using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MITEVIK
{
	/// <summary>
	/// Holds the coin and gem balances and animates their text.
	/// </summary>
	public class RWallet : MonoBehaviour
	{

		public RectTransform rect;
		public Animator anim;
		public GameObject coinContainer;
		public GameObject gemContainer;
		public int coinAmount;
		public int gemAmount;
		public Text coinText;
		public Text gemText;
		
		public void showCoins()
		{
		}
		
		public void showGems()
		{
		}
		
		public void showWallet()
		{
			//show the wallet based on its animator
			anim.Play ("ShowWallet");
		}
		
		public void hideWallet()
		{
			//hide the wallet based on its animator
			anim.Play ("HideWallet");
		}

        
        
		/// <summary>
		/// The balance and saved data update right away, but the text counts up after a 0.5 s
		/// delay. Starting from coinAmount before it is added keeps the start and end values right:
		/// 100 plus 500 counts 100 to 600.
		/// </summary>
		public void incrementCoins (int tAmount)
		{
			//showCoins me maybe
			showCoins();
			//run the incremement cycle
			StartCoroutine(incrementCycle(coinAmount, coinAmount + tAmount, coinText, 0.5f));
			MITEVIK.instance.data.coins = (coinAmount += tAmount);
		}

		public void incrementGems (int tAmount)
		{
			//showGems me maybe
			showGems();
			//run the incremement cycle
			StartCoroutine(incrementCycle(gemAmount, gemAmount + tAmount, gemText, 0.5f));
			MITEVIK.instance.data.gems = (gemAmount += tAmount);
		}
        
		//runs the full process of showing the currency, incrementing it, and then hiding it
		public IEnumerator incrementCycle(int tOldValue, int tNewValue, Text tText, float tDuration = 0.5f)
		{
			//freaking well some wait pause
			yield return new WaitForSeconds(0.5f);
			//run the incrementWith
			yield return StartCoroutine(incrementTo(tOldValue, tNewValue, tText, tDuration));
			//wait some more of the time with the freaking well
			yield return new WaitForSeconds(0.75f);
			
			//some more freaking well waiting
			yield return new WaitForSeconds (0.5f);
		}
        
		//does the actual currency counting
		public IEnumerator incrementTo(int tOldValue, int tNewValue, Text tText, float tDuration = 0.5f)
		{
			// Counting uses floats so small per-frame steps add up. From 100 to 600 over 0.5 s it
			// moves 1000 per second, about 16.7 per frame at 60 fps.
			float tempOldValue = tOldValue;
			float tempNewValue = tNewValue;
			float tempDifference = tNewValue - tOldValue;
			//loop while the floats are ready to be done, check for direction as well
            
			if (tempDifference > 0)
			{
				while (tempNewValue > tempOldValue)
				{
					//add time* difference/duratiion to the oldvalue
					tempOldValue += Time.deltaTime*tempDifference/tDuration;

					//make sure not to go over the total
					if (tempOldValue >= tempNewValue)
					{
						// Clamps to the target so the last shown value is exact. The cast to int
						// truncates the steps in between.
						tempOldValue = tempNewValue;
					}
                    
					//update text once per frame
					tText.text = ((int)tempOldValue).ToString();
					yield return null;
				} //end while (tempNewValue > tempOldValue)
			}
			else
			{
				while (tempNewValue < tempOldValue)
				{
					//add time* difference/duratiion to the oldvalue
					tempOldValue += Time.deltaTime*tempDifference/tDuration;
                    
					//make sure not to go over the total
					if (tempOldValue <= tempNewValue)
					{
						tempOldValue = tempNewValue;
					}
                    
					//update text once per frame
					tText.text = ((int)tempOldValue).ToString();
					yield return null;
				} //end while (tempNewValue > tempOldValue)
			}
		} //end incrementTo()
	}
}
