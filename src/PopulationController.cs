using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Decides which creature prefabs may spawn at the current threat level and which character types
/// are unlocked.
/// </summary>
public class PopulationController : MonoBehaviour 
{
	//first be sure that during test we lets player see every single characters
	public bool debugMode;
	public AudioClip UnlockCharacterSound;
	public List<ThreatLevelIndex> PopulationChart;
	
    //this is meant to store current sepawnable characters
	private List<ThreatLevelIndex> currentThreatLevelChart;
    public List<People.PeopleType> AvailableCharacters;
	
	//This is use to not to do anything when Syncing threat level chart
	//therefore completely blocking access to currentThreatLevelChart
	private bool isSyncingThreatLevelChart;
	
	// Use this for initialization
	void Start () 
	{
		//Initialize List
		currentThreatLevelChart = new List<ThreatLevelIndex>();
		
		// Start reads the threat level once; later level changes need another call to
		// syncCurrentThreatLevelChart.
		syncCurrentThreatLevelChart(GameSystem.instance.currentThreatLevel);
	}
	
	//We want to limit the available spawning chart from the FULL CHART
	public void syncCurrentThreatLevelChart(int _threatLevel = 0)
	{
		//Prevent from being called while its syncing
		isSyncingThreatLevelChart = true;
		
		// Every row at or below the threat level is kept, so each higher level adds to the lower
		// ones; threat 2 takes rows 0, 1 and 2.
		List<ThreatLevelIndex> buffer = PopulationChart.FindAll(delegate(ThreatLevelIndex p){return p.threatLevel <= _threatLevel;});
		
		//update it only if it only has different amount of threatlevel chart
		if(buffer.Count != currentThreatLevelChart.Count)
			currentThreatLevelChart = buffer;
		
		isSyncingThreatLevelChart = false;
	}
	
	/// <summary>
	/// The list will output NULL is isSyncingThreatLevelChart returns true
	/// We want the function to re-check if its nulled
	/// </summary>
	/// <returns>The current threat level chart.</returns>
    public List<ThreatLevelIndex> GetCurrentThreatLevelChart()
    {
		// Returns null while a sync is in progress; callers must handle null.
		return !isSyncingThreatLevelChart?currentThreatLevelChart:null;
	}
	
    public void savePopulationChart()
    {
        Debug.Log("Population chart saved");
    }
	
	/// <summary>
	/// For GameSystem to select to spawn only from available citizen DB
	/// </summary>
	/// <returns>True if Creature is availalble</returns>
	/// <param name="pObject">People</param>

	public bool AvailabilityCheck(People pObject)
	{
        // Debug mode allows every creature whether or not it is unlocked.
        if (debugMode)
            return true;

		People.PeopleType _type = pObject.preyType;

        for (int i = 0; i < AvailableCharacters.Count; i++)
        {
            if (AvailableCharacters[i] == _type)
                return true;
        }
        return false;
    }
	
	/// <summary>
	/// For the UnlockableCharacter card to print out which level the character spawns at
	/// </summary>
	public int GetCharacterSpawnLevel(GameObject pObject)
	{
		
		for(int i=0; i<PopulationChart.Count; i++)
		{
			//Loop the people
			for(int k=0; k < PopulationChart[i].people.Count; k++)
			{
				if(PopulationChart[i].people[k] == pObject)
					return PopulationChart[i].threatLevel;
			}
		}
			
		// -1 means the prefab is in no row of the chart.
		return -1;
	}
	
    /// <summary>
    /// AvailableCharacters is a List, so we can easily add a character.
    /// </summary>
    public void UnlockCharacter(People.PeopleType unlockType)
    {
        // Duplicates are not checked; unlocking the same type twice adds it twice.
        AvailableCharacters.Add(unlockType);
    }
}

[System.Serializable]
public class ThreatLevelIndex
{
	public int threatLevel;
	public List<GameObject> people;
}
