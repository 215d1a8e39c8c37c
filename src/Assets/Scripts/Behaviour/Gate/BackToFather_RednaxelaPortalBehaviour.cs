/*
 * Waits for the boss to be destroyed and then, once no enemies remain, loads the Ending_Dialogue
 * scene with a fade transition. Start finds the boss and subscribes one frame later.
 * IsSubDamageGameObject picks whether the DamageBehaviour is looked up on the boss itself or
 * through its children.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
	public class BackToFather_RednaxelaPortalBehaviour : MonoBehaviour
	{
		public bool IsSubDamageGameObject;

		    private BossController _bossController;
		    const string _ending_DialogueSceneName = "Ending_Dialogue";
		    

		public event EventHandler OnBossPortalTriggered;

		    // Use this for initialization
		    private void Start()
		    {
		        _bossController = FindObjectOfType<BossController>();
			    StartCoroutine(DelayCortoutine());
		    }
		    private IEnumerator DelayCortoutine()
		    {
			    // Yielding a plain value waits one frame before the boss's DamageBehaviour is
			    // looked up.
			    yield return 1;
				if (!IsSubDamageGameObject)
				{
					_bossController.GetComponent<DamageBehaviour>().OnDestroyed += BossPortalBehaviour_OnDestroyed;
				}
				else
				{
					_bossController.GetComponentInChildren<DamageBehaviour>().OnDestroyed += BossPortalBehaviour_OnDestroyed;
				}
		    }
		      

		    private void LoadLevel()
		    {
			    SceneManager.Instance.LoadScreen(_ending_DialogueSceneName, "Transitions/SMFadeTransition");
		    }

		    private void BossPortalBehaviour_OnDestroyed(object sender, EventArgs.DestroyCharEventArgs e)
		    {
			    // If enemies remain, loading waits for OnEnemyCleared instead.
			    if (EnemyManager.Instance.Count > 0)
				{
				        EnemyManager.Instance.OnEnemyCleared += EnemyCleared;
				}	
			    else
				{
			        LoadLevel();
				}
		    }

		    private void EnemyCleared(object sender, System.EventArgs e)
		    {
			    LoadLevel();
		        EnemyManager.Instance.OnEnemyCleared -= EnemyCleared;
		    }
		    private void OnDestroy()
		    {
		        // Unsubscribing keeps the manager's event from calling into this destroyed
		        // component.
		        EnemyManager.Instance.OnEnemyCleared -= EnemyCleared;
		    }
		}
}
