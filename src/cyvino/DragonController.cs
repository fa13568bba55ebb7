/*
 * Drives one enemy dragon during a fight. Awake looks up shared objects under the fight scene's
 * "enemy" node, and OnStart resets speeds, the HP bar and the pose. OnUpdate is called by
 * FightController each frame, not by Unity; it sweeps the shared enemy root back and forth, aims
 * at the player and attacks on a cooldown. Player skill particles that hit the dragon lower HP
 * through enemyData. Coroutines switch the status to Attack or Injuried and then back to Move;
 * status Normal freezes the dragon, and Dead sets it before playing the death animation.
 */
using System.Collections;
using UnityEngine;

namespace cyvino
{
	public class DragonController : MonoBehaviour
	{
		public EnemyData.DragonType dragonType;
		private DragonStatus dragonStatus;
		private Vector3 direction = Vector3.left;

		private Animator animator;
		private AudioSource audioSource;
		private Material bloodMaterial;
		private TextMesh bloodText;
		public Transform effRoot { get; private set; }

		/// <summary>
		/// The shared "enemy" node; movement is applied to this node, so the whole enemy group
		/// moves together.
		/// </summary>
		[HideInInspector] public GameObject Root { get; private set; }
		[HideInInspector] public Transform DragonRoot { get; private set; }
		private EnemyData enemyData;

		#region Unity Callback

		void Awake()
		{
			Root          = GameController.Instance.fightScene.transform.Find("enemy").gameObject;
			DragonRoot    = Root.transform.Find("dragons");
			audioSource   = Root.GetComponent<AudioSource>();
			animator      = transform.GetComponent<Animator>();
			enemyData     = GameController.Instance.mEnemyData;
			effRoot       = Root.transform.Find("enemyEffect");
			eff_enemy_attak_1 = Root.transform.Find("enemyEffect/eff_enemy_attak_1").gameObject;
			eff_enemy_attak_2 = Root.transform.Find("enemyEffect/eff_enemy_attak_2").gameObject;
			eff_enemy_attak_3 = Root.transform.Find("enemyEffect/eff_enemy_attak_3").gameObject;
			eff_huo_baozha    = Root.transform.Find("enemyEffect/eff_huo_baozha").gameObject;
			eff_zise_baozha   = Root.transform.Find("enemyEffect/eff_zise_baozha").gameObject;
			eff_lei_baozha    = Root.transform.Find("enemyEffect/eff_lei_baozha").gameObject;
			// Renderer.materials returns per-renderer copies, so changing the bar's texture offset
			// affects only this dragon.
			bloodMaterial     = transform.Find("xuetiao").GetComponent<MeshRenderer>().materials[0];
			bloodText         = transform.Find("xuetiao/text").GetComponent<TextMesh>();
		}
		#endregion

		#region Custom Unity Callback
		public void OnStart()
		{
			Debug.Log("OnEnable===============================>");
			moveSpeed                 = enemyData.MoveSpeed;
			attackSpeed               = enemyData.AttackSpeed;
			// The cooldown starts full, so the first attack comes one full attack interval after
			// the fight starts.
			attackCd                  = attackSpeed;
			animator.SetBool("stand", true);
			RefreshBoold();
			transform.localPosition   = Vector3.zero;
			transform.localEulerAngles = new Vector3(0, -180f, 0);
			effRoot.localEulerAngles  = Vector3.zero;
		}

		private float moveSpeed;
		private float attackSpeed;
		private float directionChangeCd;
		private float attackCd;

		public void OnUpdate()
		{
			if (dragonStatus == DragonStatus.Normal || GameController.Instance.fightController.IsFinish) return;
			
			// 移动边界限制
			if (Root.transform.localPosition.x >= -47) {
				this.direction       = Vector3.left;
				this.directionChangeCd = Random.Range(6f, 12f);
			}
			if (Root.transform.localPosition.x <= -53) {
				this.direction       = Vector3.right;
				this.directionChangeCd = Random.Range(6f, 12f);
			}
			
			if (dragonStatus == DragonStatus.Move)
			{
				this.directionChangeCd -= Time.deltaTime;
				// When the random timer expires the direction flips; for example, a timer of 8 s
				// reverses the sweep after 8 seconds of movement.
				if (this.directionChangeCd < 0)
				{
					this.directionChangeCd = Random.Range(6f, 12f);
					this.direction        *= -1;
				}
				Root.transform.Translate(this.direction * moveSpeed * Time.deltaTime);
				// The attack cooldown counts down only while moving, so time spent attacking or
				// hurt pauses it.
				attackCd -= Time.deltaTime;
				if (attackCd < 0)
				{
					attackCd = attackSpeed;
					Attack();
				}
				// Negating player-minus-root makes the forward axis point from the player through
				// the root, away from the player; effRoot is aimed the same way from its own
				// position.
				var rotation = Quaternion.LookRotation(-(GameController.Instance.fightPlayerController.transform.position - this.DragonRoot.position));
				this.DragonRoot.rotation = rotation;
				rotation                 = Quaternion.LookRotation(-(GameController.Instance.fightPlayerController.transform.position - this.effRoot.position));
				this.effRoot.rotation    = rotation;
			}
		}
		#endregion

		#region public method
		public void SetDragonStatus(DragonStatus st)
		{
			dragonStatus = st;
		}

		public void Attack()
		{
			audioSource.PlayOneShot(GameController.Instance.audios[0]);
			StartCoroutine(DoAttack());
		}

		// 受伤
		public void Injuried(int hpLoss)
		{
			// HP always drops, but the hurt coroutine starts only while moving, so hits during an
			// attack or a hurt reaction don't restart it.
			enemyData.CostHp(hpLoss);
			if (dragonStatus == DragonStatus.Move) StartCoroutine(DoInjuried());
		}

		private void OnParticleCollision(GameObject other)
		{
			if (other.CompareTag("AttackSkill"))
			{
				// Damage comes from the player's Attack stat; the purple case doubles it, so an
				// attack of 10 deals 20.
				var attack = GameController.Instance.mPlayerData.Attack;

				// 红球
				if (other.name.Contains("madaxia_huo_sheji"))
				{
					// Turning the effect off and then on restarts it even if it is still playing
					// from an earlier hit.
					eff_huo_baozha.SetActive(false);
					eff_huo_baozha.SetActive(true);
					Injuried(attack);
				}

				// 紫球（伤害翻倍）
				else if (other.name.Contains("madaxia_zise_sheji"))
				{
					eff_zise_baozha.SetActive(false);
					eff_zise_baozha.SetActive(true);
					Injuried(attack * 2);

				}

				// 蓝球
				else if (other.name.Contains("madaxia_lai_sheji"))
				{
					eff_lei_baozha.SetActive(false);
					eff_lei_baozha.SetActive(true);
					Injuried(attack);
				}

				else if (other.name.Contains("madaxia_putong_sheji")) Injuried(attack);
			}
		}

		private void ReplayEffect(ParticleSystem eff)
		{
			// Stop, Clear and Play in this order restart the system from its beginning with the
			// old particles removed.
			eff.Stop();
			eff.Clear();
			eff.Play();
		}

		public void RefreshBoold()
		{
			// The offset runs from -0.5 when HP is empty to 0 when HP is full. For example, 30/60
			// gives -0.25. The float cast avoids integer division.
			bloodMaterial.mainTextureOffset = new Vector2(-0.5f + enemyData.CurHp / (float) enemyData.MaxHp * 0.5f, 0);
			bloodText.text                  = enemyData.CurHp + "/" + enemyData.MaxHp;
		}

		public void Dead()
		{
			// Stopping the coroutines first keeps a pending DoAttack or DoInjuried from setting
			// the status back to Move after death.
			StopAllCoroutines();
			SetDragonStatus(DragonStatus.Normal);
			animator.SetBool("die", true);
			// The score table is indexed by the dragon type cast to int; Dragon_5 also raises both
			// the player's and the enemy's level.
			GameController.Instance.AddScore(Constants.DRAGON_SCORE[(int) dragonType]);
			if (dragonType == EnemyData.DragonType.Dragon_5)
			{
				GameController.Instance.mPlayerData.Lv++;
				GameController.Instance.mEnemyData.Lv++;
			}
		}
		#endregion
		
		#region dragon skills

		/// <summary>
		/// FightController calls this when IsFinish becomes true, hiding every attack and hit
		/// effect.
		/// </summary>
		public void ClearAllSkill()
		{
			eff_enemy_attak_1.SetActive(false);
			eff_enemy_attak_2.SetActive(false);
			eff_enemy_attak_3.SetActive(false);
			eff_huo_baozha.SetActive(false);
			eff_zise_baozha.SetActive(false);
			eff_lei_baozha.SetActive(false);
		}

		private GameObject eff_enemy_attak_1;
		private GameObject eff_enemy_attak_2;
		private GameObject eff_enemy_attak_3;
		private GameObject eff_huo_baozha;
		private GameObject eff_zise_baozha;
		private GameObject eff_lei_baozha;
		#endregion

		#region coroutine

		public enum DragonStatus
		{
			Normal,   // 待机
			Move,     // 移动
			Injuried, // 受伤
			Attack    // 攻击
		}

		private IEnumerator DoAttack()
		{
			SetDragonStatus(DragonStatus.Attack);
			animator.SetBool("Atak", true);

			// Each type group hides its effect, waits 1 s and shows it again, so the effect
			// restarts a second after the animation starts. The Attack status then lasts about 2 s
			// in all, or 1 s for a type not listed.
			if (dragonType == EnemyData.DragonType.Dragon_1)
			{
				eff_enemy_attak_1.SetActive(false);
				yield return new WaitForSeconds(1f);
				eff_enemy_attak_1.SetActive(true);
			}
			else if (dragonType == EnemyData.DragonType.Dragon_2 || dragonType == EnemyData.DragonType.Dragon_3)
			{
				eff_enemy_attak_2.SetActive(false);
				yield return new WaitForSeconds(1f);
				eff_enemy_attak_2.SetActive(true);
			}
			else if (dragonType == EnemyData.DragonType.Dragon_4 || dragonType == EnemyData.DragonType.Dragon_5)
			{
				eff_enemy_attak_3.SetActive(false);
				yield return new WaitForSeconds(1f);
				eff_enemy_attak_3.SetActive(true);
			}

			yield return new WaitForSeconds(1f);
			SetDragonStatus(DragonStatus.Move);
		}

		private IEnumerator DoInjuried()
		{
			SetDragonStatus(DragonStatus.Injuried);
			// The wound animation plays only while HP is above zero; in either case the status
			// returns to Move after 0.2 s.
			if (enemyData.CurHp > 0)
			{
				animator.SetBool("wound", true);
			}
			yield return new WaitForSeconds(0.2f);
			SetDragonStatus(DragonStatus.Move);
		}
		#endregion

		public void PlayerAnimal(string key) { animator.SetBool(key, true); }
	}
}
