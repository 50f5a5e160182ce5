/*
 * Tags an AbstractUIWindow with a UIDlgId set in the Unity inspector.
 */
using UnityEngine;
using Params;


public class NewUIDlg : AbstractUIWindow  {

	[SerializeField]
	public UIDlgId dlg;
}
