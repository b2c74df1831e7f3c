/*
 * Closes the purchase-confirmation popup, from its method or on Escape, and then calls
 * ReplaceScreen for SelectLevel when that is the next active screen.
 */
using System;
using UnityEngine;

public class BuyConfirmRoot : BaseRoot
{
	public void ClosePopUp ()
	{
				ScreenManager.instance.PopScreen ();
		if (ScreenManager.instance.GetActiveScreens ().Count > 1) {
			string sName = ScreenManager.instance.GetActiveScreens () [1].name;
			// Screen names must contain an underscore, because only the part before the first one
			// is compared.
			sName = sName.Remove (sName.IndexOf ('_'));
			if(sName == "SelectLevel")
			{
				ScreenManager.instance.ReplaceScreen("SelectLevel", false);			
			}
		}
				if (ScreenManager.instance.GetActiveScreens () [0].gameObject.GetComponent<MenuBackgroundRoot> ()) {
						ScreenManager.instance.GetActiveScreens () [0].gameObject.GetComponent<MenuBackgroundRoot> ().canBack = true;
				}
	}
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						ClosePopUp ();
				}
		}
}
