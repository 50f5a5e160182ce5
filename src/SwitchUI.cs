using UnityEngine;
using UnityEngine.UI;

public class SwitchUI : MonoBehaviour 
{
	public Image btnImage;
	public Sprite openSprite;
	public Sprite closeSprite;

	private bool isOpen = true;

	/// <summary>
	/// The state flips before the redraw, so the callback runs after the new state is already
	/// shown.
	/// </summary>
	public void OnHandleClick( System.Action cb )
	{
		isOpen = !isOpen;
		ChangeStatue( isOpen, cb );
	}


	public void InitData( bool isFlag )
	{
		isOpen = isFlag;
		if ( isFlag )
		{
			btnImage.sprite = openSprite;
			btnImage.transform.localPosition = new Vector3(53,0,0);
		}
		else
		{
			btnImage.sprite = closeSprite;
			btnImage.transform.localPosition = new Vector3(-53,0,0);
		}

	}


	private void ChangeStatue( bool isFlag , System.Action cb )
	{
		if ( isFlag )
		{
			btnImage.sprite = openSprite;
			btnImage.transform.localPosition = new Vector3(53,0,0);
		}
		else
		{
			btnImage.sprite = closeSprite;
			btnImage.transform.localPosition = new Vector3(-53,0,0);
		}
		if ( cb != null ) 
			cb();
	}
}
