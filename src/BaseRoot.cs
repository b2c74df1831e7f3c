/*
 * Base for screen roots that switches UI input on focus: losing focus saves the child UICamera's
 * event mask, sets it to zero and disables the component, and gaining focus restores it. Each root
 * starts unfocused.
 */
using UnityEngine;

public class BaseRoot : MonoBehaviour
{
	private UICamera uiCamera;
	private LayerMask eventReceiverMask;
	
	protected void Awake()
	{
		uiCamera = GetComponentInChildren<UICamera>();
	}
	
	protected void Start()
	{
		FocusLost();
	}
	
	protected void Update()
	{
		
	}
	
	public bool HasFocus()
	{
		return enabled;
	}
	
	protected virtual void FocusLost()
	{
		// The enabled check stops a repeated call from overwriting the saved mask with zero.
		if (!enabled) return;
		
		eventReceiverMask = uiCamera.eventReceiverMask;
		uiCamera.eventReceiverMask = 0;
		enabled = false;
	}
	
	protected virtual void FocusGained()
	{
		if (enabled) return;
		
		uiCamera.eventReceiverMask = eventReceiverMask;
		enabled = true;
	}
	
	public void LoseFocus()
	{
		FocusLost();
	}
	public void GainFocus()
	{
		FocusGained();
	}
	
	public virtual void Back()
	{
	}
	
	public virtual void WillBeDismissed()
	{
	}
}
