/*
 * Popup that gates contact, website and purchase actions behind a parental check. It closes on
 * Escape, on denial or after success. AccessGranted dispatches on GameManager.parentalAcces, and
 * the purchase case sends Buy to the object stored earlier as parentalTarget.
 */
using UnityEngine;

public class ParentalLockRoot : BaseRoot
{
  #region Members
  bool isClosed;
  #endregion
    
  #region Monobehaviours functions
  void Awake()
  {
    base.Awake();
    
    // Prevent swipe closing the popup
    GetComponent<SwipeGesture>().enabled = false;
  }
  
  void Start()
  {
    base.Start();
    // Swipe comes back a tenth of a second after the popup opens, so a swipe already under way
    // cannot dismiss it at once.
    Invoke("EnableSwipe", 0.1f);
  }
  
  void Update()
  {
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      Close();
    }
  }
  #endregion
  
  #region Private methods
  void EnableSwipe()
  {
    GetComponent<SwipeGesture>().enabled = true;
  }
  
  void Close()
  {
    // The flag makes Close pop exactly one screen even if Escape and an access callback both
    // arrive.
    if(isClosed) { return; }
    
    isClosed = true;
    Debug.Log(ScreenManager.instance.GetActiveScreens());
    // The screen at index 0 of the active list can accept back navigation again if it has a
    // MenuBackgroundRoot.
    if(ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>())
      ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = true;
    ScreenManager.instance.PopScreen();
  }
  # endregion
  
  #region Purchase helper delegate
  void AccessGranted()
  {
    Close();

    switch(GameManager.instance.parentalAcces)
    {
      case GameManager.ParentalAccess.CONTACT :
        Contact();
        break;

      case GameManager.ParentalAccess.WEBSITE :
        Website();
        break;

      case GameManager.ParentalAccess.BUY :
        GameManager.instance.parentalTarget.SendMessage("Buy");
        break;
    }
  }
  
  void AccessDenied()
  {
    Close();
  }

  void Buy()
  {
  }

  void Restore()
  {
  }

  void Contact()
  {
    string subject = "Appli%20calcul%20mental%20-%20Cap%20math%20cycle%202";
    Application.OpenURL("mailto:webcontact@publisher.example?subject=" + subject);
  }

  void Website()
  {
    Application.OpenURL("http://www.math-method.example/");
  }
  #endregion
}
