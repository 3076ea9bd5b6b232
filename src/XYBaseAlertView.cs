/*
 * A base alert view that reports each show, hide and button event to one optional
 * alertViewBehaviour callback, passing the event kind and itself. With no callback set, every
 * method does nothing. Subclasses override these methods to add animation and call base, so the
 * callback still fires.
 */
using UnityEngine;
using System;

public class XYBaseAlertView : XYMonoComponent{
	
	public const int CLICK_OK = 1;
	public const int CLICK_CANCLE = 2;
	public const int CLICK_BACKGROUND = 3;
	
	public Action<XYAlertBehaviour,XYBaseAlertView> alertViewBehaviour;

	
	#region alertViewDelegate
	public virtual void ShowView()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.WILL_SHOW,this);	
		}
	}
	
	/// <summary>
	/// This is meant to follow ShowView once showing has finished, but nothing here enforces that
	/// order.
	/// </summary>
	public virtual void ShowViewEnd()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.DID_SHOW,this);	
		}
	}
	
	public virtual void HideView()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.WILL_HIDE,this);	
		}
	}
	
	public virtual void HideViewEnd()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.DID_HIDE,this);	
		}
	}
	#endregion
	
	#region 
	public virtual void OnBtnOK()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.CLICK_OK,this);	
		}
	}
	
	public virtual void OnBtnCancle()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.CLICK_CANCLE,this);	
		}
	}

	public virtual void OnBtnBackground()
	{
		if(alertViewBehaviour != null)
		{
			alertViewBehaviour(XYAlertBehaviour.CLICK_BACKGROUND,this);	
		}
	}
	#endregion
}
