using UnityEngine;
using UnityEngine.UI;

public class screenFollow : MonoBehaviour
{


	public Transform _screenTrans;

	private Image _loadIm;
	private float scrW;



	// Start is called before the first frame update
	void Start()
    {

		_loadIm = GetComponent<Image>();
		scrW = Screen.height;


	}

    // Update is called once per frame
    void Update()
    {

		_loadIm.fillAmount = Mathf.Lerp(_loadIm.fillAmount, _screenTrans.position.y/scrW, Time.deltaTime * 30);

	}


}
