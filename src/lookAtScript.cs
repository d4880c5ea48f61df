/*
 * Turns this object to face the ball after movement each frame, as long as the ball is no more
 * than one unit behind it along z.
 */
using UnityEngine;
using UnityEngine.UI;

public class lookAtScript : MonoBehaviour {
    public Transform _ballTrans;
    private Transform _thisTrans;
    Quaternion lookRot;
	// Use this for initialization
	void Start () {
        _thisTrans = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(_ballTrans.position.z - _thisTrans.position.z > -1)
        {
            lookRot = Quaternion.LookRotation(_ballTrans.position - _thisTrans.position);
            // t is deltaTime times 100, and Quaternion.Lerp clamps t to 1. At 60 frames a second t
            // is about 1.67, so the rotation snaps straight to the ball.
            _thisTrans.rotation = Quaternion.Lerp(_thisTrans.rotation, lookRot, Time.deltaTime * 100.0f);
        }
	}
}
