/*
 * Buys one locked character through GameSystem. InitUnlockButton sets the target, price label and
 * owning card; UnlockCharacter hides the button and tells the card only when UnlockNewCharacter
 * returns true.
 */
using UnityEngine;

public class UnlockCharacterButton : MonoBehaviour {
	public People.PeopleType targetCharacter;

	UnlockableCharacter uChar;
	GameSystem _system;
	public int characterPrice=10;

	void Start () {
		_system = GameSystem.instance;
		
	}
	
	public void UnlockCharacter(){
		if (_system.UnlockNewCharacter(targetCharacter, characterPrice)){
			NGUITools.SetActive(gameObject,false);
			uChar.CharacterUnlocked();
		}
    }
	public void InitUnlockButton(People.PeopleType pType, int uPrice, UnlockableCharacter _uChar){
		targetCharacter=pType;
		characterPrice=uPrice;
		uChar=_uChar;
		transform.FindChild("Price").GetComponent<UILabel>().text=
			characterPrice.ToString();
	}
}
