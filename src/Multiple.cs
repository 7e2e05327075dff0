/*
 * Labels itself "x" plus DataBase's level (2 gives "x2", 2.5 gives "x2.5"), then tweens forward.
 */
using UnityEngine;

namespace Cultivate
{
	public class Multiple : MonoBehaviour
	{
		public void PlayAnimation()
		{
			GetComponent<UILabel>().text = "x" + DataBase.Instance.level.ToString("0.#");
			GetComponent<UITweener>().PlayForward();
		}
	}
}
