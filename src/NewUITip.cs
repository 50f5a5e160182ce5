/*
 * Holds a tip window's UITipId and Params; SetParam stores new Params, then raises onParamChange
 * for any subscribers.
 */
using System;
using UnityEngine;
using Params;

public class NewUITip : AbstractUIWindow  {

	[SerializeField]
	public UITipId tip;

	public Params.Params mParam;

	public event Action<Params.Params> onParamChange;

	static readonly string folder = "prefab/UI/";

	public static GameObject GetPrefable(string path) {
		// The path is taken relative to prefab/UI/ inside a Resources folder.
		return Resources.Load<GameObject>(folder + path);
	}

	public void SetParam(Params.Params param) {
		mParam = param;
		if (onParamChange != null) {
			onParamChange(mParam);
		}
	}
}
