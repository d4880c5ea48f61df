/*
 * Plays the logo scene. The sun turns over two seconds, and the ball is launched along z after two
 * seconds. When the ball reaches this trigger, every logo-tagged cube is thrown outward and falls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class logoScript : MonoBehaviour {
    public Rigidbody ball;
    public Transform _sunTrans;
    GameObject[] cubes;
    Vector3 dir;
    // Use this for initialization
    void Start () {
        // Cubes are collected once here, so objects tagged later are not scattered.
        cubes = GameObject.FindGameObjectsWithTag("logo");
        _sunTrans.rotationTo(2.0f, new Vector3(2.0f, 180.0f, 0.0f));
        StartCoroutine(ballMove());
	}

    private IEnumerator ballMove()
    {
        yield return new WaitForSeconds(2.0f);
        // VelocityChange adds 350 to the ball's z velocity at once, ignoring its mass.
        ball.AddForce(0.0f, 0.0f, 350.0f, ForceMode.VelocityChange);
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.tag == "ball")
        {
            managerScript.instance.MakeHitSound();
            Scatter();
        }
    }

    private void Scatter()
    {
        foreach (GameObject logo in cubes)
        {
            // Integer Random.Range excludes the upper bound, so x and z forces fall in -500 to 499
            // and y in 0 to 499, never pointing downward.
            dir = new Vector3(Random.Range(-500, 500), Random.Range(0, 500), Random.Range(-500, 500));
            logo.GetComponent<Rigidbody>().AddForce(dir);
            // Gravity and the collider are switched on only here, so the cubes hang in place until
            // scattered.
            logo.GetComponent<Rigidbody>().useGravity = true;
            logo.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
