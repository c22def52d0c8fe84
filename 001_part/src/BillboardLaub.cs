using UnityEngine;

//This script will keep the upper side of an object facing the player's camera.
//If placed on a wall or floor, it will face it towards the player from any angle.
//If placed on a position in the world, it will simply face the player from any angle.

//NOTE: For it to face the camera accurately (up-side-down for example), the shape and the pivot should be perfectly centered.

public class BillboardLaub : MonoBehaviour {
    private Transform mainCamTransform;
    private Transform cachedTransform;

    private void Start() {
        mainCamTransform = Camera.main.transform;
        cachedTransform = transform;
    }

    // Update is called once per frame
    void Update() {
        Vector3 bb = mainCamTransform.InverseTransformPoint(cachedTransform.position);
        if (bb.z >= 0) {
            Vector3 vecBBWall = mainCamTransform.position - cachedTransform.position;
            vecBBWall.x = vecBBWall.z = 0f;
            cachedTransform.LookAt(mainCamTransform.position - vecBBWall);
            renderer.enabled = true;
        }
        else
            renderer.enabled = false;
 
        }
}
