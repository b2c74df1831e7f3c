/*
 * Buy invitation popup: confirming records BUY as the parental-access purpose, blocks back on the
 * index-0 MenuBackgroundRoot and swaps this popup for ParentalLock, while cancelling or Escape
 * allows back again and pops it.
 */
using UnityEngine;

public class BuyInviteRoot : BaseRoot
{
	public void ConfirmBuy()
	{
        GameManager.instance.parentalAcces = GameManager.ParentalAccess.BUY;
        if (ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>())
        {
            ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
        }
        // The popup is popped before the push, so ParentalLock takes its place among the active
        // screens.
        ScreenManager.instance.PopScreen();
        ScreenManager.instance.PushScreen("ParentalLock",null);
	}
	
	public void CancelBuy()
	{
        if (ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>())
        {
            ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = true;
        }
        ScreenManager.instance.PopScreen();
    }
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						CancelBuy ();
				}
		}
}
