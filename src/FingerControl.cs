/*
 * Animates a hint with two cached tweens, which Awake must have fetched before either method runs.
 */
using UnityEngine;

public class FingerControl : MonoBehaviour {

	TweenScale _tweenScale;
	TweenPosition _tweenPosition;
	void Awake()
	{
		_tweenScale = this.GetComponent<TweenScale>();
		_tweenPosition = this.GetComponent<TweenPosition>();
	}

	public void InputAnimation(Vector3 pos)
	{
		// Scale pulses between 0.8 and 1 every 0.5s, while position stays fixed 90 units right of
		// pos because from and to match.
		_tweenScale.from = Vector3.one * 0.8f;
		_tweenScale.to = Vector3.one * 1f;
		_tweenScale.style = UITweener.Style.PingPong;
		_tweenScale.duration = 0.5f;

		_tweenPosition.from = pos + Vector3.right * 90;
		_tweenPosition.to = pos + Vector3.right * 90;
		_tweenPosition.style = UITweener.Style.Once;
		_tweenScale.enabled = true;
		_tweenPosition.enabled = true;
	}

	public void MoveAnimation(Vector3 pos)
	{
        _tweenScale.from = Vector3.one * 1f;
        _tweenScale.to = Vector3.one * 1f;
        _tweenScale.style = UITweener.Style.Once;

		
		// Scale is held at 1 while position loops across 150 units, from 75 left to 75 right of
		// pos and 50 below it, every 0.75s.
		_tweenPosition.from = pos + new Vector3(-75f, -50, 0);
		_tweenPosition.to = pos + new Vector3(75f, -50, 0);
		_tweenPosition.style = UITweener.Style.Loop;
		_tweenPosition.duration = 0.75f;
        _tweenScale.enabled = true;
        _tweenPosition.enabled = true;
    }

	
}
