/*
 * Sets _playerIn.isHitable to true when a ball-tagged collider enters this trigger after
 * _playerIn.hasReturned is true. Nothing here sets it back to false.
 */
using UnityEngine;

public class hitScript : MonoBehaviour {
    public playerInput _playerIn;
    public bool isHit;
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "ball" && _playerIn.hasReturned)
        {
            _playerIn.isHitable = true;
        }
    }
}
