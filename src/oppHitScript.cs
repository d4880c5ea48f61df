using UnityEngine;

public class oppHitScript : MonoBehaviour {
    public playerInput _playerIn;
    void OnTriggerEnter(Collider col)
    {
        // The ball reaching the opponent's trigger is returned, or served when it was dropped
        // above the opponent.
        if (col.tag == "ball")
        {
            _playerIn.ReturnBall();
        }
    }
}
