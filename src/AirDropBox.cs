using UnityEngine;

public class AirDropBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}

    void OnEnable() {
        // Logs a display each time the box is enabled, so re-enabling counts again.
        StatisticsData.Instance.SendData(StatisticsID.ShowAirdropBox);
    }

    // Update is called once per frame
    void Update () {
	    
	}

    void OnDestroy() {
        // The null check covers teardown order when MainWindow is already destroyed.
        if (MainWindow.Instance != null) {
            MainWindow.Instance.ReStartCountTime();
        }
    }
}
