/*
 * Keeps the last awakened instance in a static field so other code can hide one slider object.
 */
using UnityEngine;

public class SliderSingletonController : MonoBehaviour {

    public static SliderSingletonController Instance;

    [SerializeField]
    private GameObject _sliderObj;


	void Awake () {
        Instance = this;
	}
	
	public void HideSlider()
    {
        _sliderObj.SetActive(false);
    }
}
