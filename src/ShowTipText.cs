/*
 * Holds a Text reference and replaces its content through WriteTipText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipText : MonoBehaviour {
    public Text tipText;
    
	void Start () {
    }
	
	void Update () {
    }

    public void WriteTipText(string _str)
    {
        tipText.text = _str;
    }
}
