/*
 * Makes the assigned body hang while it is inside a grav-tagged trigger and fall again once it
 * leaves.
 */
using UnityEngine;

public class gravControl : MonoBehaviour {
    public Rigidbody _thisRB;
	void OnTriggerEnter(Collider col)
    {
        if(col.tag == "grav")
        {
            _thisRB.useGravity = false;
            // Velocity is zeroed on entry so the body stops where it is. It is not restored on
            // exit.
            _thisRB.velocity = Vector3.zero;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "grav")
        {
            _thisRB.useGravity = true;
        }
    }
}
