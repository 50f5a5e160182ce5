/*
 * Animates a plane's three stat bars and their numbers toward values read from its config entry.
 * CalculPercentAndShow parses the entry's comma-separated percentNumber into three ints and
 * divides each by a max of 100 to get fill fractions. It then starts coroutines that, after a 0.3
 * second delay, ease each Image fill and Text number from its current value along the shared
 * curve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinDlgAnimation : MonoBehaviour
{
	public Image shootSpeedImg;
	public Image firePowerImg;
	public Image moveSpeedImg;

	public Text nameText;
	public Text shootSpeedText;
	public Text firePowerText;
	public Text moveSpeedText;

	private PlaneMergeConfig planeMergeConfig;
	private PlaneMergeInfo curinfo;
	
	public AnimationCurve curve; //动画曲线
	private float speed = 1;//速度

	void Start ()
	{
	
	}

	public void CalculPercentAndShow(int index,PlaneMergeConfig config){
		// An earlier plane's bars and numbers stop here, so only this plane's stats are shown.
		StopAllCoroutines();
		planeMergeConfig=config;

		// index is zero-based, while the config lookup is passed index+1.
		curinfo=planeMergeConfig.GetPlaneMergeInfo(index+1);//当前飞机配置表的信息

		List<int> maxNumber=new List<int>();
		for (int i=0; i<3; i++) {
			maxNumber.Add(100);
		}

		// percentNumber must hold at least three comma-separated integers; with fewer, the
		// indexing below throws.
		List<int> curNumber=PraseStringToInt(curinfo.percentNumber);
		// Example: "80,50,30" gives fills of 0.8, 0.5 and 0.3.
		float _shootSpeedP =(float) curNumber[0]/maxNumber[0];
		float _firePowerP = (float)curNumber[1]/maxNumber[1];
		float _moveSpeedP =(float) curNumber[2]/maxNumber[2];

		//图片飞机的动画
		Action(_shootSpeedP,_firePowerP,_moveSpeedP);
		//文字飙升的动画
		Action_2(curNumber,maxNumber);
	}

	List<int> PraseStringToInt(string sData){
		List<int> listint=new List<int> ();
		// RemoveEmptyEntries skips blank pieces, so "80,,50" yields two values; a non-integer
		// piece makes int.Parse throw.
		string[] strarry=sData.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
		if(strarry!=null&&strarry.Length>0){
			for (int i = 0; i < strarry.Length; i++) {
				listint.Add(int.Parse(strarry[i]));
			}
		}
		return listint;
	}

	void Action(float _shootSpeedP,float _firePowerP,float _moveSpeedP){
		StartCoroutine(animation(_shootSpeedP,shootSpeedImg));
		StartCoroutine(animation(_firePowerP,firePowerImg));
		StartCoroutine(animation(_moveSpeedP,moveSpeedImg));
		StartCoroutine(animationTxet());
	}

	void Action_2(List<int> _curNumber,List<int> _maxNumber){
		StartCoroutine(animation_2(_curNumber[0],shootSpeedText,_maxNumber[0]));
		StartCoroutine(animation_2(_curNumber[1],firePowerText,_maxNumber[1]));
		StartCoroutine(animation_2(_curNumber[2],moveSpeedText,_maxNumber[2]));
	}

	/// <summary>
	/// 动画 图片上升原理
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="endNum">End number.</param>
	/// <param name="image">Image.</param>
	IEnumerator animation(float endNum,Image image)
	{
		yield return new WaitForSeconds(0.3f);
		float start = image.fillAmount;//起始数值
		float end = endNum;//结束数值
		// With speed 1, the duration equals the fill change: going from 0.2 to 0.8 takes 0.6
		// seconds.
		float period = Mathf.Abs(end - start) / speed;//持续时间
		float timer = 0;//计时器

		// If start equals end, period is 0 and the loop never runs.
		while (timer < period)
		{
			timer += Time.deltaTime;
			// Clamping makes the last frame evaluate the curve at exactly 1.
			timer = Mathf.Min(timer, period);
			//从start到end运动period时间后，应当运动到的位置
			image.fillAmount = Mathf.Lerp(start, end, curve.Evaluate(timer / period));

			yield return null;
		}
	}
	/// <summary>
	/// 动画 数据上升原理
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="endNum">End number.</param>
	/// <param name="_text">Text.</param>
	/// <param name="maxNumber">Max number.</param>
	IEnumerator animation_2(float endNum,Text _text,float maxNumber)
	{
		yield return new WaitForSeconds(0.3f);
		// The Text must already hold a number, since its current content is parsed as the start
		// value.
		float start = float.Parse(_text.text);//起始数值
		float end = endNum;//结束数值
		// The duration is the change divided by the max: going from 0 to 80 with a max of 100
		// takes 0.8 seconds.
		float period = Mathf.Abs(end - start) / maxNumber;//持续时间
		float timer = 0;//计时器

		while (timer < period)
		{
			timer += Time.deltaTime;
			timer = Mathf.Min(timer, period);
			//从start到end运动period时间后，应当运动到的位置
			_text.text = ((int)Mathf.Lerp(start, end, curve.Evaluate(timer / period))).ToString();

			yield return null;
		}
	}

	IEnumerator animationTxet()
	{
		float start = 0;//起始数值
		float end = 500;//结束数值
		// A change of 500 at 800 per second gives a 0.625 second run.
		float period = Mathf.Abs(end - start) / 800;//持续时间
		float timer = 0;//计时器

		while (timer < period)
		{
			timer += Time.deltaTime;
			timer = Mathf.Min(timer, period);
			//从start到end运动period时间后，应当运动到的位置
			float width=Mathf.Lerp(start, end, curve.Evaluate(timer / period));

			yield return null;
		}
	}


	void Update ()
	{
	
	}
}
