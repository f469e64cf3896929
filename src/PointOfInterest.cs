/*
 * Keeps a capped list of citizens interested in this point and draws it as a sphere gizmo, red
 * when selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointOfInterest : MonoBehaviour {

	public List<People> interestedCitizenList;
	public List<string> availableReactions;
	public int maxInterestedCount = 4;
	public Color gizmoColor = Color.blue;

	// Use this for initialization
	void Start () {
		interestedCitizenList = new List<People>();
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 1F);
	}

	void OnDrawGizmos(){
		Gizmos.color = gizmoColor;
		Gizmos.DrawSphere(transform.position, 1F);
	}

	/// <summary>
	/// Returns false once maxInterestedCount entries exist; duplicates are not checked, so one
	/// citizen can fill two slots.
	/// </summary>
	public bool addToInterestedList(People c){
		if(interestedCitizenList.Count < maxInterestedCount){
			interestedCitizenList.Add(c);
			return true;
		}
		return false;
	}

	public void removeFromInterestedList(People c){
		interestedCitizenList.Remove(c);
	}

}
