using UnityEngine;

public class ballFollowScript : MonoBehaviour {

    public Transform _ballTrans;
    private Transform _thisTrans;
	// Use this for initialization
	void Start () {
        _thisTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // _ballTrans must be assigned in the scene, or this throws every frame.
        _thisTrans.position = _ballTrans.position;
	}
}
