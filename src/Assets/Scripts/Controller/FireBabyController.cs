/*
 * A servant controller that destroys its own object when another FireBabyController already
 * exists.
 */
namespace Brivenex.AC.Controller
{
	public class FireBabyController : ServantController
	{
		private void Start ()
		{
			if (FindObjectsOfType<FireBabyController> ().Length > 1) {
				Destroy (gameObject);
				return;
			}
		}
	}
}
