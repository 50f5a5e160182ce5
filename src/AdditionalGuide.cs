/*
 * Toggles guideGo when AdditionalMgr raises a guide event for this component's goToType, listening
 * only while the component is enabled.
 */
using UnityEngine;

public class AdditionalGuide : MonoBehaviour {

    public AdditionalMgr.GoToType goToType;
    public GameObject guideGo;

    void OnEnable() {
        AdditionalMgr.Instance.OnShowGuideEvent += ShowGuideObject;
    }

    void OnDisable()
    {
        // Unsubscribing here stops a disabled object from reacting.
        AdditionalMgr.Instance.OnShowGuideEvent -= ShowGuideObject;
    }

    private void ShowGuideObject(AdditionalMgr.GoToType _goToType, bool isActive)
    {
        if (goToType == _goToType)
        {
            guideGo.SetActive(isActive);
        }
    }
	
}
