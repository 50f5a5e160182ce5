/*
 * Shows one of two hint objects for an airdrop award type: the plane object for FourPlane, the
 * earning object for FiveMultipleEarning.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AirDropAwardHint : MonoBehaviour {

    public AirDropType type;
    public GameObject planeGo;
    public GameObject earningGo;

    void OnEnable() {
        
    }

	void Start () {
	
	}

    void Update() {

    }

    public void SetHintMessage(AirDropType _type)
    {
        // Both start hidden, so None and any other value leave neither shown.
        planeGo.SetActive(false);
        earningGo.SetActive(false);
        type = _type;
        switch (_type)
        {
            case AirDropType.None: break;
            case AirDropType.FourPlane: planeGo.SetActive(true); earningGo.SetActive(false);break;
            case AirDropType.FiveMultipleEarning: planeGo.SetActive(false); earningGo.SetActive(true);break;
        }
    }
	
}
