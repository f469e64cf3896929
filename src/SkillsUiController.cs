/*
 * Runs the skill upgrade screen. selectSkillItem highlights one UpgradeItem and fills its title
 * and description. A maxed or unavailable item then just gets a message; otherwise one perk line
 * is written and either the buy button (unlocked items) or the unlock button (locked items)
 * appears. buySkillItem lets GameSystem accept the purchase, then sends analytics, advances the
 * item and saves. unlockSkillItem spends the diamond unlock price, marks the item unlocked and
 * swaps the unlock button for buy. Both act on the item selected last.
 */
using UnityEngine;

public class SkillsUiController : MonoBehaviour
{
	[Header("UI Items")]
	public UILabel skillsItemTitle;
	public UILabel skillsItemDesc;
	public UILabel skillsItemPerks;
	public UIButton buyButton;
	public UIButton unlockButton;
	public UILabel unlockGuideArrow;
	public UILabel selectSkillGuideArrow;
	private UpgradeItem _selectedItem;
	private GameSystem _system;
	
	[Header("Sound Effects")]
	public AudioClip selectSound;
	public AudioClip unlockSound;
	public AudioClip buySound;
	
	[Header("Text messages")]
	public string lockedSkillText = "Unlock previous skills first";
	
	private UpgradeItem lastSelectedItem;
	
	// Use this for initialization
	void Start ()
	{
		NGUITools.SetActive(buyButton.gameObject, false);
		NGUITools.SetActive(unlockButton.gameObject, false);
		
		// Cached in Start, so the select, buy and unlock handlers rely on Start having run first.
		_system = GameSystem.instance;
	}
	
	public void selectSkillItem(UpgradeItem selectedItem)
    {
		//First of all, Hide them all
		NGUITools.SetActive(buyButton.gameObject, false);
		// Both buttons are hidden first, so a button left from the previous item does not stay
		// visible when this item returns early.
		NGUITools.SetActive(unlockButton.gameObject, false);
		
		_selectedItem = selectedItem;
		// The select sound plays on every selection, including tapping the already selected item
		// again.
		_system.PlaySystemSound(selectSound, false);
		
		if(lastSelectedItem != null)
		{
			lastSelectedItem.selectedAnimation(false);
		}
		
		// Turns off the previous highlight and stores the new item, so only one skill is
		// highlighted at a time.
		lastSelectedItem = _selectedItem;
		_selectedItem.selectedAnimation(true);
		
		
		
        //update item data
		skillsItemTitle.text = selectedItem.itemName;
		// The perks label then gets one line for the first non-zero field in this order: health
		// decay, stamina decay, stamina recharge, move speed, sprint speed, eat speed, roar
		// damage, then predatorSense. For example, the first three at 0 with moveSpeed 3 gives
		// "Move Speed +3".
		skillsItemDesc.text = selectedItem.itemDesc;
        
        //Perks text block
		
		if(_selectedItem.isMaxedOut)
		{
			// isMaxedOut is checked before isAvailable, so a maxed item always shows this text. It
			// returns before any button or guide arrow changes.
			skillsItemPerks.text = "Maximum Skill";
			return;
		}
		else if(!_selectedItem.isAvailable)
		{
			// Unavailable items also return early, keeping both buttons hidden and leaving the
			// guide arrows unchanged.
			skillsItemPerks.text = lockedSkillText;
			return;
		}
		else
		{
	        //HP and SP charge
			if(selectedItem.healthDecay != 0)
	            skillsItemPerks.text = "Health Decay " + selectedItem.healthDecay;
	        else if(selectedItem.staminaDecay != 0)
	            skillsItemPerks.text = "Stamina Decay " + selectedItem.staminaDecay;
	        else if(selectedItem.staminaRecharge !=0)
	            skillsItemPerks.text = "Stamina Recharge +" + selectedItem.staminaRecharge;
	
	        //Speed Multiplier
	        else if (selectedItem.moveSpeed != 0)
	            skillsItemPerks.text = "Move Speed +" + selectedItem.moveSpeed;
	        else if (selectedItem.sprintSpeed != 0)
	            skillsItemPerks.text = "Sprint Speed +" + selectedItem.sprintSpeed;
	        else if (selectedItem.eatSpeed != 0)
	            skillsItemPerks.text = "Eat Speed +" + selectedItem.eatSpeed;
	        else if (selectedItem.roarDamage != 0)
	            skillsItemPerks.text = "Roar  Damage +" + selectedItem.roarDamage;
	
	        //The Hidden SIX!
	        else if (selectedItem.predatorSense)
	            skillsItemPerks.text = "Ultimate Predator Skill";
		}

        //Not Unlocked yet, show unlock button
        if (!selectedItem.isLocked)
            NGUITools.SetActive(buyButton.gameObject, true);
        else
            NGUITools.SetActive(unlockButton.gameObject, true);
        	
		//Show that the stat needs to be unlocked or bought to other stats
		NGUITools.SetActive(unlockGuideArrow.gameObject, true);
		// Only items that are neither maxed nor unavailable reach here; the unlock guide arrow is
		// shown and the select-skill arrow hidden.
		NGUITools.SetActive(selectSkillGuideArrow.gameObject, false);
	}
	
	public void buySkillItem() 
    {
		// A null or destroyed selection ends the call. The next check lets only unlocked items
		// that are not yet purchased through.
		if(!_selectedItem)
			return ;
		
		//Don't do anything if the are LOCKED !!
		if(_selectedItem.isLocked || _selectedItem.isPurchased)
			return ;
		
        // The purchase goes ahead only if applyPurchasedSkill returns true; otherwise nothing else
        // happens.
        if(_system.applyPurchasedSkill(_selectedItem))
		{
			//Track down the anaylytics
			_system.Analytics.AnalyticsEvent("Skill Purchased",
			                                 new System.Collections.Generic.Dictionary<string, object>{
				{"SkillID", (int)_selectedItem.itemType},
				{"Level", _selectedItem.itemLevel},
				{"Price", _selectedItem.itemPrice}
				
			}
			);
			
			// The analytics event above reads itemLevel and itemPrice before itemPurchased runs on
			// the item.
			_selectedItem.itemPurchased();
			_system.SaveGameStats();
			
			// isMaxedOut is read again after itemPurchased. If the item reached its cap, the buy
			// button hides; otherwise it stays for the next level.
			if(_selectedItem.isMaxedOut)
			{
				skillsItemPerks.text = "Maximum Skill";
				NGUITools.SetActive(buyButton.gameObject, false);	
			}
			
			//lets play some sound
			_system.PlaySystemSound(buySound, false);
		}
	}
	
	public void unlockSkillItem() 
    {
		
        if(!_selectedItem)
			return ;
			
		// Only a locked item that is not purchased can be unlocked, the reverse of the buy guard.
		if(!_selectedItem.isLocked || _selectedItem.isPurchased)
			return ;
			
        // Nothing changes unless chargeDiamonds returns true for the unlock price.
        if(_system.chargeDiamonds(_selectedItem.itemUnlockPrice))
		{
			_selectedItem.itemUnlocked(true);
			
			// Swapping the buttons lets the newly unlocked item be bought right away, without
			// selecting it again.
			NGUITools.SetActive(unlockButton.gameObject, false);
			NGUITools.SetActive(buyButton.gameObject, true);
			
			_system.SaveGameStats();
			_system.PlaySystemSound(unlockSound, false);
			
			//Track down the anaylytics
			_system.Analytics.AnalyticsEvent("Skill Unlocked",
			                                 new System.Collections.Generic.Dictionary<string, object>{
				{"Skill", (int)_selectedItem.itemType},
				{"Price", _selectedItem.itemUnlockPrice}
			}
			);
			
		}
			
	}
}
