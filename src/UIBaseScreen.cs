/*
 * Base screen: Init and Hide deactivate its object, Show activates it, and focus hooks do nothing
 * unless overridden. ModifyUILabelText sets a child label's text by path, skipping a missing path.
 */
using UnityEngine;

namespace Cultivate
{
	public class UIBaseScreen : MonoBehaviour
	{
		public virtual void Init() => gameObject.SetActive(false);
		public virtual void Show() => gameObject.SetActive(true);
		public virtual void Hide() => gameObject.SetActive(false);

		public virtual void GainFocus()
		{
		}

		public virtual void LooseFocus()
		{
		}

		protected void ModifyUILabelText(string path, string text)
		{
			Transform label = transform.Find(path);
			if (label != null)
			{
				label.GetComponent<UILabel>().text = text;
			}
		}
	}
}
