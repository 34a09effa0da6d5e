/*
 * Base presenter that shows and hides its GameObject. Enable and Disable only switch it on or off,
 * while Show and Hide also raise ViewDidShow or ViewDidHide afterwards. Init calls InitUnityMsg so
 * subclasses can wire their events.
 */
using UnityEngine;

using System;

namespace WelreNia
{
	public class ViewPresenter : TBBase 
	{
		public Action ViewDidHide;
		public Action ViewDidShow;
		
		protected override void Init()
		{
			base.Init();
			InitUnityMsg();
		}
		
		protected virtual void InitUnityMsg()
		{
		}
		
		public virtual void Enable()
		{
			gameObject.SetActive(true);
		}
		
		public virtual void Disable()
		{
			gameObject.SetActive(false);
		}
		
		public virtual void Show()
		{
			gameObject.SetActive(true);

			if (ViewDidShow != null)
			{
				ViewDidShow();
			}
		}
		
		public virtual void Hide()
		{
            gameObject.SetActive(false);

            if (ViewDidHide != null)
            {
                ViewDidHide();
            }
		}
	}
}
