using UnityEngine;

/// <summary>
/// Menu holder that GameUiController.SetMainMenu shows; _None hides it.
/// </summary>
public class MainMenu : MonoBehaviour {

	public void ShowMenu(GameUiController.MenuState menuState) {
		NGUITools.SetActive(gameObject, menuState != GameUiController.MenuState._None);
	}
}
