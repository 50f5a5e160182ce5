/*
 * Loads the Game scene asynchronously and holds back its activation. Each frame a fill bar and a
 * percentage text are eased toward the load progress, and the scene activates once the shown
 * percentage reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    public Image loadingSlider;
    public Text loadingText;

    private float targetValue;
    private AsyncOperation operation;
    private bool isLoading;

    private float loadingSpeed = 1.0f;

	// Use this for initialization
	void Start () {
		StartCoroutine(AsyncLoading("Game"));
    }
	
	// Update is called once per frame
	void Update () {
        UpdateLoading();
	}

    IEnumerator AsyncLoading(string sceneName)
    {
        isLoading = true;
        operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        // With activation held back, Unity stops progress at 0.9 until activation is allowed.
        operation.allowSceneActivation = false;
        yield return operation;
    }

    void UpdateLoading()
    {
        if (!isLoading) return;

        targetValue = operation.progress;
        // Because progress stops at 0.9, that value counts as fully loaded.
        if (operation.progress >= 0.9f)
        {
            targetValue = 1.0f;
        }

        if (targetValue != loadingSlider.fillAmount)
        {
            // Each frame closes a deltaTime-sized share of the gap: at 60 fps, a fill of 0 toward
            // 1 moves about 0.017. The snap below ends the slow tail once the gap is under 0.01.
            loadingSlider.fillAmount = Mathf.Lerp(loadingSlider.fillAmount, targetValue, Time.deltaTime * loadingSpeed);

            if (Mathf.Abs(loadingSlider.fillAmount - targetValue) < 0.01f)
            {
                loadingSlider.fillAmount = targetValue;
            }
        }
        loadingText.text = ((int)(loadingSlider.fillAmount * 100)).ToString() + "%";

        // Clearing isLoading makes every later UpdateLoading return at once, so activation is set
        // only one time.
        if ((int)(loadingSlider.fillAmount * 100) == 100)
        {
            operation.allowSceneActivation = true;
            isLoading = false;
        }
    }
}
