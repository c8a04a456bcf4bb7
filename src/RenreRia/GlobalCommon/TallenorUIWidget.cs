using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// Base of the framework's NGUI widgets: holds the widget's data of type T and raises onWidgetClicked / onWidgetPressed when NGUI sends OnClick / OnPress to its object.
	public class TallenorUIWidget<T> : MonoBehaviour where T : class, new()
	{
		public T contentData = new T();

		private bool mIsPressed;

		public event Action<TallenorUIWidget<T>> onWidgetClicked;
		public event Action<TallenorUIWidget<T>, bool> onWidgetPressed;

		public virtual T ContentData
		{
			get { return contentData; }
			set
			{
				contentData = value;
				UpdateContent();
			}
		}

		public virtual bool Pressed
		{
			get { return mIsPressed; }
			set { mIsPressed = value; }
		}

		protected virtual void Awake()
		{
			Init();
		}

		protected virtual void Init()
		{
		}

		// Shows the current data; the widgets that draw something override it.
		protected virtual void UpdateContent()
		{
		}

		protected virtual void OnClick()
		{
			if (onWidgetClicked != null)
			{
				onWidgetClicked(this);
			}
		}

		protected virtual void OnPress(bool pIsDown)
		{
			if (onWidgetPressed != null)
			{
				onWidgetPressed(this, pIsDown);
			}
		}
	}
}
