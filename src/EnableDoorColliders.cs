using UnityEngine;

public class EnableDoorColliders : MonoBehaviour {

    public SphereCollider collider; 

	// Use this for initialization
	void Start () {
        // The door triggers only fire once this sphere collider is on at Start.
        collider.enabled = true;
	}
}
