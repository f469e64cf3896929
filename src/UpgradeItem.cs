/*
 * Drives one node of an upgrade tree in an NGUI shop: it shows price and level labels, switches
 * between locked and unlocked price panels, and on each purchase raises the level, grows the price
 * and plays effects. Children named PriceTag, LockedPriceTag, Icon BG, PurchaseFX and UnlockFX are
 * looked up by name, so the prefab must contain them. At itemLevelCap the labels switch to
 * "Maximum" and itemCapText and the connector to the linked skill is shown. LoadItemLevel replays
 * purchases to restore a saved level.
 */
using UnityEngine;

public class UpgradeItem : MonoBehaviour {
	public UILabel pricetagLabel;
	public UILabel itemLevelLabel;
	public UILabel guideArrow;
	public UIProgressBar itemLevelProgressBar;
	public UISprite connectorLink;
	public UpgradeItem connectedSkill;
	
	Animation selectedAnim;
	Transform lockedPriceTagPanel;
	Transform priceTagPanel;
	ParticleSystem purchaseEffect;

	/// <summary>
	/// Values start at 1: healthDecay is 1 and roar is 6.
	/// </summary>
	public enum ItemIndex{
	healthDecay=1, staminaDecay, staminaRegen, eatSpeed, sprintSpeed, roar
	};

	public ItemIndex itemType;
	public string itemName, itemDesc;
	public int itemLevel;
	public int itemBasePrice;
	public int itemPrice;
	public bool isAvailable;
	public bool isLocked;
	public bool isPurchased;
	public int itemLevelCap=10;
	public string itemCapText="A";

	//section used for applying data
	//increment or decrement unit and factors
	public int healthDecay,staminaDecay,staminaRecharge;
	public float moveSpeed,sprintSpeed,eatSpeed,roarDamage;
	public bool predatorSense;

	//unlock values
	public int itemUnlockPrice=50;
	public int incrementFactor = 1;
	public float skillPointMultiplier=1f;

	/// <summary>
	/// True once itemLevel reaches itemLevelCap; with the default cap of 10, level 10 and above
	/// count as maxed.
	/// </summary>
	public bool isMaxedOut {
		get{
			if (itemLevel>=itemLevelCap) return true;
			else return false;
		}
	}
	void Start () {
		priceTagPanel=transform.FindChild("PriceTag");
		lockedPriceTagPanel=transform.FindChild("LockedPriceTag");
		selectedAnim=transform.FindChild("Icon BG").GetChild(0).GetComponent<Animation>();
		purchaseEffect=transform.FindChild("PurchaseFX").GetComponent<ParticleSystem>();
		if (!itemLevelProgressBar){
			itemLevelProgressBar=GetComponentInChildren<UIProgressBar>();
		}
		// A maxed item skips the label setup below, so it keeps whatever labels the prefab or
		// earlier itemPurchased calls left.
		if (isMaxedOut) return;
		// A zero price means none was set, so the base price seeds it.
		if (itemPrice==0) itemPrice=itemBasePrice;
		pricetagLabel.text=itemPrice.ToString();
		itemLevelLabel.text=itemLevel.ToString();
		if (isLocked){
			NGUITools.SetActive(priceTagPanel.gameObject, false);
			NGUITools.SetActive(lockedPriceTagPanel.gameObject, true);
			UILabel lockedPriceLabel=lockedPriceTagPanel.transform.FindChild("LockedPrice").GetComponent<UILabel>();
			lockedPriceLabel.text=itemUnlockPrice.ToString();
		}else{
			NGUITools.SetActive(priceTagPanel.gameObject, true);
			if (lockedPriceTagPanel){
				NGUITools.SetActive(lockedPriceTagPanel.gameObject, false);
			}
			pricetagLabel.text=itemPrice.ToString();
		}
		
	}
	public bool SetAvailable{
		set{
			isAvailable=true;
		}
	}
	public void selectedAnimation(bool _play){
		if (_play){
			selectedAnim.Play();
		}else{
			selectedAnim.Stop();
		}
	}
	public int getItemLevel(){
		// -1 marks a locked item, distinct from a real level 0.
		if (isLocked) return -1;
		return itemLevel;
	}
	void toggleConnector(bool show=true){
		//toggle this item's connector, but also the connected item's availability
		if (connectorLink)
			NGUITools.SetActive(connectorLink.gameObject, show);
		if (connectedSkill)
			connectedSkill.SetAvailable=show;
	}
	void PlayPurchaseEffect(){
		if (!purchaseEffect){
			purchaseEffect=transform.FindChild("PurchaseFX").GetComponent<ParticleSystem>();
		} 
		// Stopping first restarts the effect even if particles from the last purchase are still
		// playing.
		purchaseEffect.Stop();
		purchaseEffect.Play();
	}

	void CheckUpgradeAchievements(){
		switch(itemType){
		case ItemIndex.staminaDecay:
			break;
		case ItemIndex.staminaRegen:
			break;
		case ItemIndex.eatSpeed:
			break;
		case ItemIndex.sprintSpeed:
			break;
		case ItemIndex.roar:
			break;
		}

	}
	public void itemPurchased(){
		// An already maxed item only reapplies the maximum labels and connector, without raising
		// the level.
		if (isMaxedOut){
			pricetagLabel.text="Maximum";
			itemLevelLabel.text=itemCapText;
			toggleConnector(true);
			CheckUpgradeAchievements();
			return;
		}
		itemLevel++;
		float progressPercent=(float)itemLevel/itemLevelCap;
		PlayPurchaseEffect();
		if (itemLevelProgressBar){
		itemLevelProgressBar.value=progressPercent;
		}
		if (itemPrice==0) itemPrice=itemBasePrice;
		if (isMaxedOut){
			Debug.LogWarning("Item is "+isMaxedOut+" maxed out. Item cap: "+itemLevelCap+" Item level: "+itemLevel);
			pricetagLabel.text="Maximum";
			itemLevelLabel.text=itemCapText;
			toggleConnector(true);
			CheckUpgradeAchievements();
		}else{
		// Integer math before flooring: with price 100 and incrementFactor 1, reaching level 1
		// adds 100/100 = 1 (price 101), then level 2 adds 202/100 = 2 (price 103).
		int addOn= Mathf.FloorToInt((itemLevel*incrementFactor*itemPrice)/100);
		itemPrice=itemPrice+addOn;
		pricetagLabel.text=itemPrice.ToString();
		itemLevelLabel.text=itemLevel.ToString();
		}
	}
	//instant leveling
	public void LoadItemLevel(int count){
		// A negative count is ignored and leaves the item as it is.
		if (count<0) return;
		// Unlocks without the effect, then each itemPurchased call repeats the level and price
		// steps of a live purchase, so the restored price matches buying one by one; calls past
		// the cap only reapply the maximum labels.
		itemUnlocked(false);
		for(int i=0;i<count;i++){
			itemPurchased();
		}
	}

	public void itemUnlocked(bool playEffect=true){
		// Panels are looked up again because this can run through LoadItemLevel before Start has
		// cached them.
		if (!priceTagPanel) priceTagPanel=transform.FindChild("PriceTag");
		if (!lockedPriceTagPanel) lockedPriceTagPanel=transform.FindChild("LockedPriceTag");
		NGUITools.SetActive(priceTagPanel.gameObject, true);
		NGUITools.SetActive(lockedPriceTagPanel.gameObject, false);
		if (playEffect){
			ParticleSystem unlockEffect=transform.FindChild("UnlockFX").GetComponent<ParticleSystem>();
			unlockEffect.Play();
		}
		isLocked=false;
		// Unlocking the roar item also sets the player's roar flag and refreshes the roar reminder
		// in the UI.
		if (itemType==ItemIndex.roar){
			ApplicationModel.player.roarUnlocked=true;
			GameUiController.instance.updateRoarReminder();
		}
	}

}
