/*
 * Each frame sets the Image's fillAmount to OptimalHitCounter divided by 15, so 6 optimal hits
 * fill 0.4. Img fetches the Image lazily if Start hasn't run yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFill : MonoBehaviour {

    private Image _img;

    public Image Img
    {
        get 
        {
            if(_img == null)
            {
                _img = GetComponent<Image>();
            }
            return _img;

        }
    }

	// Use this for initialization
	void Start () {
        _img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Img != null)
        {
            Img.fillAmount = GameManager.Instance.Attributes.OptimalHitCounter / 15f;
        }
	}
}
