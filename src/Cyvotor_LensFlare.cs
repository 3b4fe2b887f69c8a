/*
 * Turns this mesh toward the scene's FlareLayer object every frame and hides its renderer while
 * any collider lies on the straight line between them.
 */
using UnityEngine;

public class Cyvotor_LensFlare : MonoBehaviour
{
    private FlareLayer flareLayer;
    private Transform myTran;
    private MeshRenderer meshRenderer;
    
	// Use this for initialization
	void Start () {
        flareLayer = FindObjectOfType<FlareLayer>();
        myTran = transform;
        meshRenderer = GetComponent<MeshRenderer>();

        // Switching the object off keeps Update, which reads flareLayer without a check, from
        // running.
        if (flareLayer == null) {
            gameObject.SetActive(false);
        }
	}

    void Update()
    {
        myTran.LookAt(flareLayer.transform);

        if (Physics.Linecast(myTran.position, flareLayer.transform.position))
        {
            meshRenderer.enabled = false;
        }
        else {
            meshRenderer.enabled = true;
        }
    }
}
