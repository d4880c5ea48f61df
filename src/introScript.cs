/*
 * Runs this transform's opening sequence in a match scene, then hands control to play by setting
 * playerInput.gameState. In a tutorial it waits, enables the player, snaps to the play position
 * and sets state 3. Otherwise it flies over the court, presents the opponent's name and
 * description, flies back and sets state 0. Both paths end with this transform parented under
 * _parTrans at (10, 8.5, 0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class introScript : MonoBehaviour {
    private Transform _thisTrans;
    public Transform _parTrans;
    public Transform _oppTextTrans;
    public Text _oppText;
    public Text _oppInfo;
    public GameObject _oppCats;
    public playerInput _playIn;
    public GameObject gui1;
    public GameObject gui2;
    public GameObject gui3;
    public GameObject playerOb;

    private void Start()
    {
        _thisTrans = transform;
        if (!managerScript.instance.isTut)
        {
            StartCoroutine(Intro());
        }
        else
        {
            StartCoroutine(TutStart());
        }
    }

    private IEnumerator TutStart()
    {
        // The manager is told the scene has loaded before the 2.5-second wait.
        if(managerScript.instance != null)
        {
            managerScript.instance.IsLoaded();
        }
        yield return new WaitForSeconds(2.5f);
        playerOb.SetActive(true);
        // Rotation is reset before parenting, so the child starts level at the play position.
        _thisTrans.rotation = Quaternion.Euler(Vector3.zero);
        _thisTrans.position = new Vector3(10.0f, 8.5f, 0.0f);
        _thisTrans.parent = _parTrans;
        // gameState is set half a second after the transform is in place.
        yield return new WaitForSeconds(0.5f);
        _playIn.gameState = 3;
    }

    private IEnumerator Intro()
    {
        if (managerScript.instance != null)
        {
            managerScript.instance.IsLoaded();
        }
        yield return new WaitForSeconds(2.5f);
        // This coroutine is not awaited, so the 25-degree tilt runs alongside the three-second
        // move.
        StartCoroutine(IntroRotate());
        yield return StartCoroutine(Go.to(_thisTrans, 3.0f, new GoTweenConfig().position(new Vector3(1.5f, 13.0f, 30.0f)).setEaseType(GoEaseType.SineOut)).waitForCompletion());
        // The opponent name and description come from playerInput. The name text scales up to full
        // size with a whip sound before the description and the category object appear.
        _oppText.text = _playIn.oppName;
        managerScript.instance.MakeWhipSound();
        yield return StartCoroutine(Go.to(_oppTextTrans, 0.5f, new GoTweenConfig().scale(new Vector3(1.0f, 1.0f, 1.0f)).setEaseType(GoEaseType.BackOut)).waitForCompletion());
        _oppInfo.text = _playIn.oppText;
        _oppCats.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        // After three seconds the texts are cleared and the player is enabled, while the transform
        // turns level and returns over two seconds.
        _oppText.text = "";
        _oppInfo.text = "";
        _oppCats.SetActive(false);
        playerOb.SetActive(true);
        _thisTrans.rotationTo(2.0f, new Vector3(0.0f, 0.0f, 0.0f));
        yield return StartCoroutine(Go.to(_thisTrans, 2.0f, new GoTweenConfig().position(new Vector3(10.0f, 8.5f, 0.0f)).setEaseType(GoEaseType.SineOut)).waitForCompletion());
        // Parenting waits for the return move to finish. Then the two GUI objects are activated
        // and gameState 0 starts play.
        _thisTrans.parent = _parTrans;
        gui1.SetActive(true);
        gui3.SetActive(true);
        _playIn.gameState = 0;
    }

    private IEnumerator IntroRotate()
    {
        yield return StartCoroutine(Go.to(_thisTrans, 3.0f, new GoTweenConfig().rotation(new Vector3(25.0f, 0.0f, 0.0f)).setEaseType(GoEaseType.QuadIn)).waitForCompletion());
    }
}
