/*
 * Builds and handles StageA of L000013. The constructor finds each scene object under "StageA"
 * through CreateTriggerObject, adds a Passer component to the player and to each cached passer,
 * and sets up RowA (6 slots) and RowB (4 slots) with their caches, slot offsets and L000013's
 * check handlers. Clicks and item drops on the stage become calls on L000013, which holds the
 * shared queue and dialog state.
 */
using System.Collections.Generic;
using DG.Tweening;
using LevelLogic;
using UnityEngine;

namespace L000013Stage
{
	public class StageA : IStage
	{
		public L000013 l000013;

		public GameObject gameObject;

		public string name = "StageA";

		public GameObject Bg;

		public GameObject Player;

		public LineData RowA;

		public LineData RowB;

		public GameObject Guard;

		public GameObject GongZiGe;

		public GameObject XiaoShiDi;

		public GameObject QiPao_1;

		public GameObject QiPao_2;

		public GameObject CaChePasserA;

		public GameObject CaChePasserB;

		public GameObject HuoJi_1;

		public GameObject HuoJi_2;

		public GameObject GongZiGeQiPao_1;

		public GameObject GongZiGeQiPao_2;

		public GameObject Door;

		/// <summary>
		/// Set once item B013002 is granted, so later clicks on gongzigechuiniu give nothing.
		/// </summary>
		private bool m_IsGetYuPei;

		public List<Passer> LineAList = new List<Passer>(6);

		public List<Passer> LineBList = new List<Passer>(4);

		public StageA(GameObject blackBoard)
		{
			// blackBoard must have a child named StageA and the L000013 component, which every
			// lookup below goes through.
			gameObject = blackBoard.transform.Find("StageA").gameObject;
			l000013 = blackBoard.GetComponent<L000013>();
			Bg = l000013.CreateTriggerObject(name + "/Bg");
			// Loads all sprites from a path built from the level id and the stage name, and tiles
			// them onto Bg.
			Sprite[] tex = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + l000013.levelData.id + "_" + name);
			l000013.DrawTiledTexture(tex, Bg.transform);
			Player = l000013.CreateTriggerObject(name + "/zhujiao", isDrag: true);
			// IsMan makes LeaveRowACheck and LeaveRowBCheck pause the row when they are called
			// with the player.
			Player.AddComponent<Passer>().IsMan = true;
			RowA = l000013.CreateTriggerObject(name + "/Row_1").AddComponent<LineData>();
			RowB = l000013.CreateTriggerObject(name + "/Row_2").AddComponent<LineData>();
			Guard = l000013.CreateTriggerObject(name + "/Guard");
			GongZiGe = l000013.CreateTriggerObject(name + "/GongZiGe", isDrag: true);
			XiaoShiDi = l000013.CreateTriggerObject(name + "/xiaoshidi", isDrag: true);
			QiPao_1 = l000013.CreateTriggerObject(name + "/QiPao_1");
			QiPao_2 = l000013.CreateTriggerObject(name + "/QiPao_2");
			CaChePasserA = l000013.CreateTriggerObject(name + "/CaChePasserA");
			CaChePasserB = l000013.CreateTriggerObject(name + "/CaChePasserB");
			HuoJi_1 = l000013.CreateTriggerObject(name + "/huoji_1", isDrag: true);
			HuoJi_2 = l000013.CreateTriggerObject(name + "/huoji_2", isDrag: true);
			GongZiGeQiPao_1 = l000013.CreateTriggerObject(name + "/GongZiGeQiPao_1");
			GongZiGeQiPao_2 = l000013.CreateTriggerObject(name + "/GongZiGeQiPao_2");
			Door = l000013.CreateTriggerObject(name + "/Door", isDrag: true);
			// Each cached child gets a Passer and a BoxCollider2D. A child named dama also gets
			// IsDaMa, which makes InsertRowCheck end the level.
			for (int i = 0; i < CaChePasserA.transform.childCount; i++)
			{
				GameObject passerGo = l000013.CreateTriggerObject(name + "/CaChePasserA/" + CaChePasserA.transform.GetChild(i).gameObject.name, isDrag: true);
				passerGo.AddComponent<Passer>();
				passerGo.AddComponent<BoxCollider2D>();
				if (passerGo.name == "dama")
				{
					passerGo.GetComponent<Passer>().IsDaMa = true;
				}
			}
			for (int j = 0; j < CaChePasserB.transform.childCount; j++)
			{
				GameObject passerGo = l000013.CreateTriggerObject(name + "/CaChePasserB/" + CaChePasserB.transform.GetChild(j).gameObject.name, isDrag: true);
				passerGo.AddComponent<Passer>();
				passerGo.AddComponent<BoxCollider2D>();
				if (passerGo.name == "dama")
				{
					passerGo.GetComponent<Passer>().IsDaMa = true;
				}
			}
			// Max 6 is paired with 6 offsets in passerPosList, one per slot; RowB below pairs Max
			// 4 with 4 offsets.
			RowA.Max = 6;
			RowA.PasserCache = CaChePasserA;
			RowA.LeaveRowCheckHandler += l000013.LeaveRowACheck;
			// Both rows share InsertRowCheck, which tells them apart by the game object names
			// Row_1 and Row_2.
			RowA.InsertRowCheckHandler += l000013.InsertRowCheck;
			RowA.passerPosList = new Vector3[6]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(0.6f, -0.8f, 0f),
				new Vector3(-0.2f, -1.46f, 0f),
				new Vector3(-0.4f, -1.97f, 0f),
				new Vector3(0.25f, -2.36f, 0f),
				new Vector3(0.21f, -2.79f, 0f)
			};
			RowB.Max = 4;
			RowB.PasserCache = CaChePasserB;
			RowB.LeaveRowCheckHandler += l000013.LeaveRowBCheck;
			RowB.InsertRowCheckHandler += l000013.InsertRowCheck;
			RowB.passerPosList = new Vector3[4]
			{
				new Vector3(0.17f, -0.7f, 0f),
				new Vector3(0.41f, -1.06f, 0f),
				new Vector3(0.16f, -1.73f, 0f),
				new Vector3(0.43f, -2.46f, 0f)
			};
		}

		public void OnPointerClick(GameObject target)
		{
			if (target == Player)
			{
				ToolTip.Instance.ShowToolTip("T013006", UITPTYPE.TALK, Player, "人真多啊，得赶紧排队，不然换不到银子了！", 0.3f);
			}
			else if (target == GongZiGe.transform.Find("gongzige").gameObject)
			{
				SoundManager.instance.PlaySound("sfx/Sound/L000013/错误的时机点击公子的音效");
				l000013.StopGongZiGeTalk();
			}
			else if (target == GongZiGe.transform.Find("gongzigechuiniu").gameObject)
			{
				if (!m_IsGetYuPei)
				{
					SoundManager.instance.PlaySound("sfx/Sound/L000013/正确时机点击公子");
					l000013.OnItemClickCallback(new ItemVO(l000013.levelData.allItemDic["B013002"], 1));
					m_IsGetYuPei = true;
				}
			}
			else if (target == Door)
			{
				// The switch to StageB and its sound run inside ChangeStage's callback.
				l000013.ChangeStage(delegate
				{
					l000013.curStageName = "StageB";
					SoundManager.instance.PlaySound("sfx/Sound/L000013/进入另一个房间音效");
				});
			}
			else if (target == XiaoShiDi)
			{
				SoundManager.instance.PlaySound("sfx/Sound/L000013/小师弟哭声");
				ToolTip.Instance.ShowToolTip("T013007", UITPTYPE.TALK, XiaoShiDi, "小强 小强你怎么了小强，我不能失去你啊！");
			}
			// These loops run after the checks above, whatever those matched; clicking any direct
			// child of a row makes the player cut in at that child.
			for (int i = 0; i < RowA.transform.childCount; i++)
			{
				if (target == RowA.transform.GetChild(i).gameObject)
				{
					SoundManager.instance.PlaySound("sfx/Sound/L000013/插入队列音效");
					l000013.PlayerJoinRowA(target);
					break;
				}
			}
			for (int j = 0; j < RowB.transform.childCount; j++)
			{
				if (target == RowB.transform.GetChild(j).gameObject)
				{
					SoundManager.instance.PlaySound("sfx/Sound/L000013/插入队列音效");
					l000013.PlayerJoinRowB(target);
					break;
				}
			}
		}

		public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
		{
			// Always returns false. A drop of item B013001 counts only if it hits HuoJi_1 or
			// HuoJi_2, the player's Passer.Order is -1 and the player has joined that one's row.
			bool result = false;
			if (colliderList.Contains(HuoJi_1) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B013001" && Player.GetComponent<Passer>().Order == -1 && l000013.m_isPlayerJoinRowA)
			{
				l000013.PlayerGaveYinPiaoToHuoJiA();
				SoundManager.instance.PlaySound("sfx/Sound/L000013/交出或者获得银票");
			}
			// HuoJi_2 also refuses the drop while the choice bar is shown, so the handover cannot
			// repeat until GiveUp hides the bar.
			if (colliderList.Contains(HuoJi_2) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B013001" && Player.GetComponent<Passer>().Order == -1 && l000013.m_isPlayerJoinRowB && !l000013.isChoiceUIShow)
			{
				SoundManager.instance.PlaySound("sfx/Sound/L000013/交出或者获得银票");
				l000013.PlayerGaveYinPiaoToHuoJiB();
			}
			return result;
		}
	}
}
