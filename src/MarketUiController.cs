/*
 * Runs the store screen. Tapping a StoreItem makes it the one highlighted selection, fills the
 * title, description and coin/diamond perk labels, and shows the buy button. Buying locks the
 * screen with an overlay and passes the item to PaymentManager. On success the callback credits
 * coins and diamonds, counts the purchase, logs the transaction and saves stats. On failure it
 * unlocks the screen and plays the error sound.
 */
using UnityEngine;

public class MarketUiController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake so other scripts can reach the store through MarketUiController.instance;
	/// if there are several instances, the last one to wake is kept.
	/// </summary>
	public static MarketUiController instance;
	public UIPanel screenLocker;
	public UILabel marketItemTitle;
	public UILabel marketItemDesc;
	public UILabel marketItemPerks;
	public StorePanel storePanel;
	public UIButton buyButton;
	public AudioClip selectCoinsSound;
	public AudioClip selectDiamondsSound;
	public AudioClip buySound;
	
	/// <summary>
	/// _selectedItem is what buyStoreItem acts on, and lastSelectedItem is the one to un-highlight
	/// on the next selection. After each selection both point to the same item.
	/// </summary>
	private StoreItem _selectedItem;
	private GameSystem _system;
	private StoreItem lastSelectedItem;
	public PaymentManager payments = new PaymentManager();
	
	void Awake () 
	{
		instance = this;	
	}
	
	// Use this for initialization
	void Start ()
	{
		NGUITools.SetActive(buyButton.gameObject, false);
		
		// Cached in Start, so selection and purchase rely on Start having run first.
		_system = GameSystem.instance;
	}
	
	/// <summary>
	/// For use to lock the screen during Syncing
	/// </summary>
	public void LockScreen(bool doEnable = true)
	{
		if(doEnable)
			NGUITools.SetActive(screenLocker.gameObject, true);
		else
			NGUITools.SetActive(screenLocker.gameObject, false);
	}
	
	public void SyncLocalizedPrices()
	{
		// Each listed item's productID is used as the key into payments.localizedPrices, so every
		// item needs an entry there.
		foreach (StoreItem item in storePanel.storeItems)
			item.pricetagLabel.text = payments.localizedPrices[item.productID];
	}
	
	public void MarketInitFailed()
	{
		storePanel.ShowMarketReinitiate();
	}
	
	public void selectStoreItem(StoreItem selectedItem)
    {
		//First of all, Hide them all
		NGUITools.SetActive(buyButton.gameObject, false);
		
		_selectedItem = selectedItem;
		
		if(lastSelectedItem != null)
		{
			lastSelectedItem.selectedAnimation(false);
		}
		
		lastSelectedItem = _selectedItem;
		_selectedItem.selectedAnimation(true);
		
		
		
        //update item data
		marketItemTitle.text = selectedItem.itemName;
		marketItemDesc.text = selectedItem.itemDesc;
		
		// For example, coinsAmount 500 with diamondsAmount 0 gives "Coins: +500\n", and an item
		// with both at 0 leaves the perks label empty.
		string _stats = string.Empty;
		
		//Coins
		if(selectedItem.coinsAmount != 0)
			_stats += "Coins: +"+ selectedItem.coinsAmount + "\n";
		
		//diamonds
		if(selectedItem.diamondsAmount != 0)
			_stats += "Diamonds: +"+ selectedItem.diamondsAmount ;
		
		marketItemPerks.text = _stats;
		
		//Then display the buy button
		NGUITools.SetActive(buyButton.gameObject, true);
		
		// Any positive diamond amount picks the diamond sound, even if the item also gives coins.
		if(_selectedItem.diamondsAmount > 0)
			_system.PlaySystemSound(selectDiamondsSound, false);
		else
			_system.PlaySystemSound(selectCoinsSound, false);
	}
	
	public void buyStoreItem()
	{
		// Unity's bool conversion on the component stops here when nothing is selected or the item
		// is destroyed.
		if(!_selectedItem)
			return ;

		// The screen stays locked until the store answers.
		LockScreen();
		// A local copy keeps the callback crediting the item chosen at purchase time, even if the
		// selection changes while the store answers.
		StoreItem boughtItem = _selectedItem;
		payments.Purchase(boughtItem, (receipt, price) => {
			LockScreen(false);
			// Bought coins go to the balance, not to the round's score.
			_system.GameDB.moneyBalance += boughtItem.coinsAmount;
			_system.increaseDiamond(boughtItem.diamondsAmount);
			_system.GameDB.itemsBought++;
			boughtItem.itemPurchased();
			// The currency string is fixed; the price and receipt come from the success callback.
			_system.Analytics.TransactionEvent(boughtItem.productID, price, "USD", receipt);
			_system.PlaySystemSound(buySound, false);
			// Saving comes last, so the balance, diamonds and purchase count are stored together.
			_system.SaveGameStats();
		}, error => {
			LockScreen(false);
			Debug.LogWarning("Purchase failed: " + error);
			_system.PlaySystemSound(GameUiController.instance.errorSound);
		});
	}
}
