using UnityEngine;

/// <summary>
/// Dialogue database class is attached to the DialogueDatabase prefab.
/// This prefab has a database where we can store different sets of phrases that are spoken by the player.
/// </summary>

public class DialogueDatabase : MonoBehaviour {

	public static DialogueDatabase instance;

	public string[] arrivalDialogues, sadDialogues, 
					threatDialogues, excitedDialogues,
					scaredDialogues, encourageDialogues,
					cheerDialogues, tipsDialogues;

	int lastArrivalDialogueID=-1;
	int lastTipsDialogueID=-1;
	int lastThreatDialogueID=-1;

	void Awake(){
		instance=this;
	}
	void Start () {

	}
	/// <summary>
	/// Picks an index different from the last one when the list has more than one entry. With one
	/// entry the same index is returned; with an empty list the result is 0, which the callers then
	/// index.
	/// </summary>
	int getFreshDialogue(int lastDialogueID, string[] dialogueList){
		int rnd=Random.Range(0, dialogueList.Length);
		//no repeats
		while (rnd==lastDialogueID && dialogueList.Length>1){
			rnd=Random.Range(0, dialogueList.Length);
		}
		return rnd;
	}
	/// <summary>
	/// Logs an error on an empty list but still indexes the array, so an empty list throws after
	/// the log.
	/// </summary>
	public string getRandomArrivalDialogue(){
		if (arrivalDialogues.Length<1) Debug.LogError("No arrival dialogues found");
		lastArrivalDialogueID=getFreshDialogue(lastArrivalDialogueID, arrivalDialogues);
		return arrivalDialogues[lastArrivalDialogueID];

	}
	public string getRandomTipsDialogue(){
		if (tipsDialogues.Length<1) Debug.LogError("No tips found");
		lastTipsDialogueID=getFreshDialogue(lastTipsDialogueID, tipsDialogues);
		return tipsDialogues[lastTipsDialogueID];

	}
	public string getRandomThreatDialogue(){
		if (threatDialogues.Length<1) Debug.LogError("No threat dialogues found");
		lastThreatDialogueID=getFreshDialogue(lastThreatDialogueID, threatDialogues);
		return threatDialogues[lastThreatDialogueID];

	}
}
