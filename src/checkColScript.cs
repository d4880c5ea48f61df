/*
 * Works as a tutorial checkpoint. When an object tagged player enters, it hides itself and passes
 * isFirst to _playerIn.CheckMoveTut.
 */
using UnityEngine;

public class checkColScript : MonoBehaviour {
    public bool isFirst;
    public playerInput _playerIn;
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "player")
        {
            // Deactivating first means this trigger fires only once.
            gameObject.SetActive(false);
            _playerIn.CheckMoveTut(isFirst);
        }
    }
}
