/*
 * An AI character that registers its object with DontDestroyManager before running the base
 * start-up.
 */
using Brivenex.AC.Manager;

namespace Brivenex.AC.Controller
{
	public class FriendlyXiaoQiangAiCharController : AiCharController
	{
		protected override void Start ()
		{
			DontDestroyManager.Instance.Add (gameObject);
			base.Start ();
		}
	}
}
