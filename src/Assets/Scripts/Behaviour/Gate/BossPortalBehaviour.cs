/*
 * A boss-room exit that stays hidden until the boss dies and no enemies remain. One frame after
 * Start it subscribes to the boss's DamageBehaviour.OnDestroyed and deactivates itself with its
 * collider off. When the boss is destroyed and the room is clear, it reactivates, spawns the
 * gateway prefab, records unlocks and achievements, and turns the collider back on after
 * DelayStartPortGateTime. The player's first entry loads either the next level or, after the last
 * group, the boss warning or ending scene.
 */
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using System.Collections;
using Brivenex.AC.Behaviour.GameProps;
using System;
using UnityEngine;


namespace Brivenex.AC.Behaviour.Gate
{
	public class BossPortalBehaviour : MonoBehaviour
	{
		private const string _lieSceneName = "EndingCG";

		public bool IsSubDamageGameObject;

        public event EventHandler OnBossPortalTriggered;
		  
		    private BossController _bossController;
		    private GamePropsBehaviour[] _specifyPropsDrops;
		    private Collider _collider;
		    public GameObject GateWayPrefab;
		    private GameObject _curGateWay;
		    /// <summary>
		    /// Guards OnTriggerEnter, since trigger messages still arrive after enabled is set to
		    /// false.
		    /// </summary>
		    private bool bEnterTigger;

		    public float DelayStartPortGateTime = 1;

		    // Use this for initialization
		    private void Start()
		    {
		        _bossController = FindObjectOfType<BossController>();
			    _collider = GetComponent<Collider>();
			    StartCoroutine(DelayCortoutine());
		    }
		    private IEnumerator DelayCortoutine()
		    {
			    // Waits one frame before the lookup; IsSubDamageGameObject chooses the boss's own
			    // DamageBehaviour or the first one found in its hierarchy.
			    yield return 1;
			    if (!IsSubDamageGameObject)
			    {
				    _bossController.GetComponent<DamageBehaviour>().OnDestroyed += BossPortalBehaviour_OnDestroyed;
			    }
			    else
			    {
				    _bossController.GetComponentInChildren<DamageBehaviour>().OnDestroyed += BossPortalBehaviour_OnDestroyed;
			    }

			    if (_collider != null)
			    {
				    _collider.enabled = false;
			    }
			    // The portal and its collider stay off until BossPortalBehaviour_OnDestroyed or
			    // EnemyCleared reactivates them.
			    gameObject.SetActive(false);
		    }

		    private IEnumerator StartPortGateCortoutine()
		    {
			    yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayStartPortGateTime));
			    if (_collider != null)
			    {
				    _collider.enabled = true;
			    }
		    }

		    private void Unlock()
		    {
			    // The age unlock needs a group other than 0 and a played count other than 5; the
			    // no-kill defeat record needs only the count to differ from 5.
			    if (SceneManager.Instance.CurrentGroup != 0 && SceneManager.Instance.PlayedGroup.Count != 5)
			    {
				    GameInfo.Instance.UnlockAge();
			    }
			    if (SceneManager.Instance.PlayedGroup.Count != 5)
				{
					GameInfo.Instance.NoKillDefeat(SceneManager.Instance.CurrentGroup);
				}

				SteamStatsAndAchievements steamStatsAndAchievements = SteamStatsAndAchievements.Instance;
				// Without a Steam stats instance achievements are skipped, but the unlocks above
				// have already run.
				if(steamStatsAndAchievements == null)
				{
					return ;
				}
				// Groups 0 to 4 each map to one achievement; any other group gets none.
				if (SceneManager.Instance.CurrentGroup == 0)
				{
					steamStatsAndAchievements.UnlockAch(AchievementType.BC_ACH_G_103);
				}

				else if (SceneManager.Instance.CurrentGroup == 1)
				{
					steamStatsAndAchievements.UnlockAch(AchievementType.BC_ACH_L_104);
				}
				else if (SceneManager.Instance.CurrentGroup == 2)
				{
					steamStatsAndAchievements.UnlockAch(AchievementType.BC_ACH_C_105);
				}
				else if (SceneManager.Instance.CurrentGroup == 3)
				{
					steamStatsAndAchievements.UnlockAch(AchievementType.BC_ACH_A_106);
				}
				else if (SceneManager.Instance.CurrentGroup == 4)
				{
					steamStatsAndAchievements.UnlockAch(AchievementType.BC_ACH_C_107);
				}
		    }

		    private void GenerateGateWay()
		    {
		        // The gateway is created once, as a child at the portal's position, but Unlock
		        // runs on every call.
		        if (_curGateWay == null && GateWayPrefab)
		        {
		            _curGateWay = Instantiate(GateWayPrefab, transform.position, Quaternion.identity) as GameObject;
					_curGateWay.transform.SetParent(transform);
		        }
		        Unlock();
		    }

		    private void BossPortalBehaviour_OnDestroyed(object sender, DestroyCharEventArgs e)
		    {
			    if (EnemyManager.Instance.Count <= 0)
			    {
				    // The object must be active before StartCoroutine, because Unity cannot start
				    // a coroutine on an inactive object.
				    gameObject.SetActive(true);

				    GenerateGateWay();
				    StartCoroutine(StartPortGateCortoutine());
			    }	
			    else
			    {
				    EnemyManager.Instance.OnEnemyCleared += EnemyCleared;
			    }
		    }

		    private void EnemyCleared(object sender, System.EventArgs e)
		    {
		        // Unity's null check skips the reveal if this object was already destroyed.
		        if (gameObject)
		        {
		            gameObject.SetActive(true);

		            GenerateGateWay();
		            StartCoroutine(StartPortGateCortoutine());
		            EnemyManager.Instance.OnEnemyCleared -= EnemyCleared;
		        }
		    }
		    private void OnDestroy()
		    {
		        EnemyManager.Instance.OnEnemyCleared -= EnemyCleared;
		    }

		    private void OnTriggerEnter(Collider other)
		    {
		        if (!other.gameObject.CompareTag("Player") || other.gameObject.layer != 17)
		        {
		            return;
		        }

		        enabled = false;

		        if (bEnterTigger)
		            return;

		        bEnterTigger = true;

			    // True while a group is still unplayed: with SceneGroupCount 5 and 4 played, 5 >=
			    // 5 loads the next level; with 5 played, 5 >= 6 fails and the final branch runs.
			    if (SceneManager.Instance.SceneGroupCount >= (SceneManager.Instance.PlayedGroup.Count + 1))
				{
					BossDropProps();
					OnBossPortalTriggeredEvent();
					PlayerController player = FindObjectOfType<PlayerController>();
					if (player != null)
	                {
						ChangeTransparencyHelper.SetPlayerTransparency(player, 0);
	                }
		            SceneManager.Instance.LoadNextLevel();
					
			    }
			    else
			    {
				    PlayerController player = FindObjectOfType<PlayerController>();
	                if (player != null)
	                {
						ChangeTransparencyHelper.SetPlayerTransparency(FindObjectOfType<PlayerController>(), 0);
	                }
				    // On the last group, an unlocked prophet leads to the boss warning screen;
				    // otherwise the scene manager is reset and the ending scene loads.
				    if (GameInfo.Instance.IsProphetUnlocked()) {
						
						SceneManager.Instance.bCustomBossWarning = true;
						SceneManager.Instance.LoadScreen("BossUIWarningLoading","Transitions/SMFadeTransition");

				    }
				    else
                    {
						SceneManager.Instance.Reset();
						SceneManager.Instance.LoadScreen(BossPortalBehaviour._lieSceneName, "Transitions/SMFadeTransition");
				    }

			    }
			  
		        Destroy(gameObject);
		    }
		    /// <summary>
		    /// Destroys every GamePropsBehaviour component in the scene, not their GameObjects,
		    /// whether one or many are found; finding none does nothing.
		    /// </summary>
		    protected void BossDropProps()
		    {
		        _specifyPropsDrops = FindObjectsOfType<GamePropsBehaviour>();

		        if (_specifyPropsDrops.Length > 0)
		        {
                    if (_specifyPropsDrops.Length > 1)
                    {
                        foreach (var gamePropsBehaviour in _specifyPropsDrops)
                        {
                            Destroy(gamePropsBehaviour);
                        }
                       
                    }
		            else
		            {
		                Destroy(_specifyPropsDrops[0]);
		            }
		            
		        }
		    }
		    /// <summary>
		    /// Raised with the portal's GameObject as sender.
		    /// </summary>
		    protected void OnBossPortalTriggeredEvent()
		    {
		        if (OnBossPortalTriggered != null)
		        {
		            OnBossPortalTriggered(gameObject, System.EventArgs.Empty);
		        }
		    }
	}
}
