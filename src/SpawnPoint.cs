/*
 * Marks a spawn position in the editor with a unit cube gizmo, turning red when selected.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {

	public Color SpawnPointColor = Color.green;

	void OnDrawGizmos(){
		Gizmos.color = SpawnPointColor;
		Gizmos.DrawCube(transform.position, Vector3.one);
	}

	void OnDrawGizmosSelected(){
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, Vector3.one);
	}
}
