using UnityEngine;

/*
 * This script is attached to any object you want to become purchasable.
 */
public class StoreItem : MonoBehaviour
{
		public UILabel pricetagLabel;
		Animation selectedAnim;

		[Tooltip ("Appstore product ID. Ex: com.CompanyName.AppName.store.ProductName")]
		public string productID;
		public int itemID;
		public string itemName;
		public string itemDesc;
		public float itemPrice;
		public int coinsAmount;
		public int diamondsAmount;
	

		/// <summary>
		/// Needs a child named "Icon BG" whose first child holds an Animation; selectedAnimation
		/// uses it.
		/// </summary>
		void Start ()
		{
				pricetagLabel.text = itemPrice.ToString ();
				// A price of 2.5 shows as "$2.5", because float ToString adds no fixed decimals.
				pricetagLabel.text = "$" + itemPrice.ToString ();
				
				//find the animation on this item
				selectedAnim = this.transform.FindChild ("Icon BG").GetChild (0).GetComponent<Animation> ();
	
		}
		/*
		 * reusable method for playing & stopping the selected animation
		 */

		public void selectedAnimation (bool _play)
		{
				// Stop with no argument halts every clip on that Animation.
				if (_play) {
						selectedAnim.Play ();
				} else { 
						selectedAnim.Stop ();
			
				}
		}

		/*
		 * This is called when this item gets purchased
		 */
		public void itemPurchased ()
		{
				//find particle system and play it
				this.transform.FindChild ("UnlockFX").GetComponent<ParticleSystem>().Play ();
		}
}
