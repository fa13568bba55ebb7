/*
 * Runs one fight against a single dragon. StartFight removes any dragons already under
 * "enemy/dragons", creates the prefab for the current enemy type, resets the enemy root, starts
 * the dragon moving and redraws the player's pill icons. OnUpdate forwards each frame to the
 * current dragon. The pill icons are UI children of one grid, or of two grids when is3D, kept in
 * step with the player's attack pill list. FightFinish sets IsFinish, kills the dragon and
 * destroys it 2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace cyvino
{
	public class FightController : MonoBehaviour
	{
		private bool isFinish;
		public bool IsFinish
		{
			get { return isFinish; }
			// Setting true clears the skill effects of both the dragon and the player, so a dragon
			// must already exist; setting false only stores the flag.
			set
			{
				isFinish = value;
				if (isFinish)
				{
					curDragonController.ClearAllSkill();
					GameController.Instance.fightPlayerController.ClearAllSkill();
				}
			}
		}
		public List<Sprite> pillImgs;
		private DragonController curDragonController;

		private Transform pillRoot;
		private Transform pillRoot2;

		#region Unity Callback

		private void Start()
		{
			this.pillRoot = GameController.Instance.fightScene.transform.Find("Canvas/mask/grid");
			// The second grid is looked up only in 3D mode, and later code reads it only under the
			// same check.
			if (GameController.Instance.is3D)
				this.pillRoot2 = GameController.Instance.fightScene.transform.Find("Canvas/mask2/grid");
		}

		public void OnUpdate()
		{
			if (this.curDragonController != null) this.curDragonController.OnUpdate();
		}
		#endregion

		#region public Method
		public void StartFight()
		{
			var parent = GameController.Instance.fightScene.transform.Find("enemy/dragons");
			if (parent.childCount > 0)
			{
				for (int i = parent.childCount - 1; i >= 0; i--)
				{
					Destroy(parent.GetChild(i).gameObject);
				}
			}
			// The prefab is picked by casting the enemy's dragon type to int.
			var dragon = Instantiate(GameController.Instance.fightDragons[(int) GameController.Instance.mEnemyData.GetDragonType()]);
			dragon.transform.SetParent(parent);
			dragon.transform.localPosition    = Vector3.zero;
			dragon.transform.localEulerAngles = new Vector3(0, 180, 0);
			dragon.SetActive(true);
			this.curDragonController = dragon.GetComponent<DragonController>();
			// -50 is the middle of the -53 to -47 range that DragonController keeps the enemy root
			// within.
			GameController.Instance.fightScene.transform.Find("enemy").localPosition = new Vector3(-50, 0, 49.54f);

			// OnStart resets the dragon before it is set to Move; IsFinish is cleared last, which
			// stores false without clearing any effects.
			this.curDragonController.OnStart();
			this.curDragonController.SetDragonStatus(DragonController.DragonStatus.Move);
			this.IsFinish = false;

			this.RefreshPlayerPill();
			StartCoroutine(DelayRefreshBlood());
		}

		private static IEnumerator DelayRefreshBlood()
		{
			yield return new WaitForSeconds(0.5f);
			GameController.Instance.PlayerRefreshBlood();
		}

		public void RefreshBossBlod() { this.curDragonController.RefreshBoold(); }

		public void RefreshPlayerPill()
		{
			var hpList  = GameController.Instance.mPlayerData.GetAttackPill();
			var curChildCount = this.pillRoot.childCount;
			// If there are more icons than pills, the first N icons are filled and the rest
			// hidden. Otherwise the existing icons are filled and child 0 is cloned for each extra
			// pill; for example, 3 icons and 5 pills give two clones. Cloning needs at least one
			// child, and each sprite is chosen by the pill value cast to int.
			if (curChildCount > hpList.Count)
			{
				for (int i = 0; i < curChildCount; i++)
				{
					if (i < hpList.Count)
					{
						this.pillRoot.GetChild(i).GetComponent<Image>().sprite = this.pillImgs[(int) hpList[i]];
						this.pillRoot.GetChild(i).gameObject.SetActive(true);
					}
					else
					{
						this.pillRoot.GetChild(i).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				for (int i = 0; i < hpList.Count; i++)
				{
					if (i < curChildCount)
					{
						this.pillRoot.GetChild(i).GetComponent<Image>().sprite = this.pillImgs[(int) hpList[i]];
						this.pillRoot.GetChild(i).gameObject.SetActive(true);
					}
					else
					{
						var temp = Instantiate(this.pillRoot.GetChild(0).gameObject);
						temp.transform.SetParent(this.pillRoot);
						temp.transform.GetComponent<Image>().sprite = this.pillImgs[(int) hpList[i]];
						temp.SetActive(true);
					}
				}
			}
			// The same update is repeated on the second grid so both views show the same pills.
			if (GameController.Instance.is3D)
			{
				curChildCount = pillRoot2.childCount;
				if (curChildCount > hpList.Count)
				{
					for (int i = 0; i < curChildCount; i++)
					{
						if (i < hpList.Count)
						{
							this.pillRoot2.GetChild(i).GetComponent<Image>().sprite = this.pillImgs[(int) hpList[i]];
							this.pillRoot2.GetChild(i).gameObject.SetActive(true);
						}
						else
						{
							this.pillRoot2.GetChild(i).gameObject.SetActive(false);
						}
					}
				}
				else
				{
					for (int i = 0; i < hpList.Count; i++)
					{
						if (i < curChildCount)
						{
							this.pillRoot2.GetChild(i).GetComponent<Image>().sprite = this.pillImgs[(int) hpList[i]];
							this.pillRoot2.GetChild(i).gameObject.SetActive(true);
						}
						else
						{
							var temp = Instantiate(this.pillRoot2.GetChild(0).gameObject);
							temp.transform.SetParent(this.pillRoot2);
							temp.transform.GetComponent<Image>().sprite = this.pillImgs[(int) hpList[i]];
							temp.SetActive(true);
						}
					}
				}
			}
		}

		public void CostPill()
		{
			// The first icon is hidden and moved to the end, so the next pill becomes the first
			// visible icon and the hidden one is reused by a later refresh.
			var tempObj = pillRoot.GetChild(0);
			tempObj.gameObject.SetActive(false);
			tempObj.SetAsLastSibling();

			if (GameController.Instance.is3D)
			{
				var tempObj2 = pillRoot2.GetChild(0);
				tempObj2.gameObject.SetActive(false);
				tempObj2.SetAsLastSibling();
			}
		}

		public void FightFinish()
		{
			// IsFinish is set before Dead, so OnUpdate stops the dragon and the effects are
			// cleared before the death animation starts.
			IsFinish = true;
			curDragonController.Dead();
			StartCoroutine(croDestroyDragon());
		}

		private IEnumerator croDestroyDragon()
		{
			// The 2-second wait lets the death animation play before the dragon is destroyed and
			// IsFighting is cleared.
			yield return new WaitForSeconds(2);
			Destroy(curDragonController.gameObject);
			GameController.Instance.IsFighting = false;
		}
		#endregion
	}
}
