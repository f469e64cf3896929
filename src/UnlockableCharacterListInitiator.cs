using UnityEngine;

public class UnlockableCharacterListInitiator : MonoBehaviour {
	public PopulationController pController;

	/// <summary>
	/// Falls back to the object tagged "GameSystem" when no controller is assigned, then
	/// initialises every active character card found under this object.
	/// </summary>
	void Start () {
		if (!pController){
			pController=GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>();
		}
		UnlockableCharacter[] uCharacters=GetComponentsInChildren<UnlockableCharacter>();
		foreach(UnlockableCharacter uChar in uCharacters){
			uChar.InitCharacter(pController);

		}
	}
}
