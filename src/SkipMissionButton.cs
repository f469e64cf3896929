using UnityEngine;

public class SkipMissionButton : MonoBehaviour {


    /// <summary>
    /// Public so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public Mission targetMission;
	// Use this for initialization
	void Start () {
	
	}





    public void skipMission()
    {

    }

}
