using UnityEngine;
using UnityEngine.UI;

public class screenFollow : MonoBehaviour
{


	public Transform _screenTrans;

	private Image _loadIm;
	private float scrH;



	// Start is called before the first frame update
	void Start()
    {

		_loadIm = GetComponent<Image>();
		scrH = Screen.height;


	}

    // Update is called once per frame
    void Update()
    {

		// At 60 fps the factor is 0.5, halving the gap per frame; Lerp clamps factors above 1.
		_loadIm.fillAmount = Mathf.Lerp(_loadIm.fillAmount, _screenTrans.position.y/scrH, Time.deltaTime * 30);

	}


}
