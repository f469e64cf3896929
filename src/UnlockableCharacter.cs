/*
 * Fills one character card from its People data and a PopulationController: name, description,
 * icon and reward come from the character. An available character hides the unlock button;
 * otherwise the button gets unlockPrice and the spawn-level tag stays hidden until
 * CharacterUnlocked plays the icon animation and shows it.
 */
using UnityEngine;

public class UnlockableCharacter : MonoBehaviour {
	public People character;
	public UILabel characterName, characterDesc, characterSpawnLevel, characterReward;
	public UISprite characterIcon;
	public GameObject spawnLevelTag;
	public UnlockCharacterButton unlockButton;

	public int unlockPrice=100;
	
	public void InitCharacter(PopulationController pController){
		characterName.text=character.preyType.ToString();
		characterDesc.text=character.preyDesc;
		characterIcon.spriteName=character.name;
		characterReward.text=character.moneyPoints.ToString();
		if (pController.AvailabilityCheck(character)==true){
			NGUITools.SetActive(unlockButton.gameObject,false);
		}else{
			unlockButton.InitUnlockButton(character.preyType, unlockPrice, this);
			NGUITools.SetActive(spawnLevelTag.gameObject,false);
		}
		characterSpawnLevel.text=pController.GetCharacterSpawnLevel(character.gameObject).ToString();
	}

	public void CharacterUnlocked(){
		characterIcon.GetComponent<Animation>().Play();
		NGUITools.SetActive(spawnLevelTag.gameObject,true);
	}

	void Start () {
	
	}
}
