using UnityEngine;

// A start point inside a level: where the player starts and the camera's bounds.
public class Spawn : MonoBehaviour {
	public int order = 0;
	public GameObject start;
	public GameObject right;
	public GameObject left;
	public int type = 0;
}
