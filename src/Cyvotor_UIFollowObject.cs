/*
 * Pins a UI element over a world object: SetTarget shows it and sets the object and a height
 * offset, Hide clears them, and LateUpdate reprojects that point every frame.
 */
using UnityEngine;

public class Cyvotor_UIFollowObject : MonoBehaviour {

    private Transform target;
    private float targetHeight;       
    private Camera targetCamera;
    private Camera uiCamera;

    private Transform myTran;
	// Use this for initialization
	void Start () {
        targetCamera = Camera.main;
        uiCamera = UICamera.currentCamera;
        myTran = transform;
	}

    public void SetTarget(Transform targetObj)
    {
        SetTarget(targetObj, 0f);
    }

    public void SetTarget(Transform targetObj, float height)
    {
        gameObject.SetActive(true);
        target = targetObj;
        targetHeight = height;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        target = null;
    }
	
	// Update is called once per frame
	void LateUpdate () {
        // A missing target or either camera switches the element off until SetTarget shows it
        // again.
        if (target == null || RealRacingGameManger.carCamera == null || UICamera.currentCamera == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // The point goes to screen space through the race car camera, back into the world through
        // the UI camera at depth 10, then into the parent's local space with z zeroed so it stays
        // on the UI plane.
        Vector3 newPos = new Vector3(target.position.x, target.position.y + targetHeight, target.position.z);
        Vector2 targetScreenPos = RealRacingGameManger.carCamera.WorldToScreenPoint(newPos);
        Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(targetScreenPos.x, targetScreenPos.y, 10));
        Vector3 loc = myTran.parent.InverseTransformPoint(pos);
        loc = new Vector3(loc.x, loc.y, 0);
        myTran.localPosition = loc;
	}
}
