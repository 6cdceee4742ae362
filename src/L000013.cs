/*
 * Runs a level with two stages. In StageA two queues advance on a timer, and the player clicks
 * queue members to cut in and drops item "B013001" on HuoJi_1 or HuoJi_2 to be served. Clicking
 * gongzigechuiniu while it is shown grants item "B013002". In StageB, reached through the door,
 * LaoBan plays one of three reactions, and the third ends the level as won. Clicks and drops go to
 * whichever stage curStageName selects, and shared flags link Update, the row handlers StageA
 * registers and the coroutines started from clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using L000013Stage;
using LevelLogic;
using UnityEngine;

public class L000013 : BaseLogic
{
	/// <summary>
	/// Multiplier on Time.deltaTime for every Update timer; at 1 the timers count real seconds.
	/// </summary>
	private int m_timeSpeed = 1;

	private StageA m_StageA;

	private StageB m_StageB;

	private string m_curStageName;

	/// <summary>
	/// Seconds since RowA last advanced; Update resets it once it reaches 3 and the row is not
	/// paused.
	/// </summary>
	private float m_rowAtime;

	private float m_rowBtime;

	/// <summary>
	/// Set while the player is cutting into RowA, when LeaveRowACheck gets a passer with IsMan, or
	/// when InsertRowCheck sees IsDaMa on Row_1. Update does not advance RowA while it is set.
	/// </summary>
	private bool m_isRowAPause;

	private bool m_isRowBPause;

	/// <summary>
	/// Public because StageA reads it before accepting a drop on HuoJi_1.
	/// </summary>
	public bool m_isPlayerJoinRowA;

	public bool m_isPlayerJoinRowB;

	/// <summary>
	/// True while LineChoiceBar is visible; ShowChoice does nothing while it is true, and StageA
	/// ignores drops on HuoJi_2.
	/// </summary>
	public bool isChoiceUIShow;

	private float m_xiaoXinTime;

	private float m_daXinTime;

	private bool m_isGongZiHigh;

	/// <summary>
	/// Index of the next GongZiGeQiPao_1 child to show; it runs 0, 1, 2 and returns to 0 when
	/// GongZiGeHigh starts.
	/// </summary>
	private int m_curXiaoXin;

	/// <summary>
	/// Counts accepted clicks on gongzige and is only ever incremented; the second one ends the
	/// level.
	/// </summary>
	private int m_clickNum;

	/// <summary>
	/// Blocks further interruptions and Update-driven talk while DoStopGongZiGeTalk runs.
	/// </summary>
	private bool m_isStopGongZiGeTalk;

	/// <summary>
	/// Kept so StopGongZiGeTalk can cancel a running GongZiGeHigh.
	/// </summary>
	private Coroutine m_GongZiHighCoroutine;

	public LineChoiceBar LineChoiceBar;

	private void Start()
	{
		base.Init();
		// The player comes in holding the old banknote.
		AddItemToBackpack(new ItemVO(levelData.allItemDic["B013001"], 1));
		// Both stages must exist before curStageName is assigned, because the setter toggles both
		// of their game objects.
		m_StageA = new StageA(base.gameObject);
		m_StageB = new StageB(base.gameObject);
		curStageName = "StageA";
		// Fills each row to Max - 2 from its cache: 4 of 6 in RowA and 2 of 4 in RowB.
		InitRowPosData();
		LineChoiceBar = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/LineChoiceBar"), base.m_mainUI.transform, true).GetComponent<LineChoiceBar>();
		LineChoiceBar.transform.localPosition = Vector3.zero;
		LineChoiceBar.gameObject.SetActive(value: false);
		// The bar's buttons report back through OnClick, which matches them by game object name.
		LineChoiceBar.onClickHandler = OnClick;
	}

	protected override void OnPointerClick(GameObject target)
	{
		base.OnPointerClick(target);
		curStage.OnPointerClick(target);
	}

	public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
	{
		return curStage.OnItemDragEnded(colliderList, dragTarget);
	}

	public override void OnItemReward(ItemVO itemVO)
	{
		if (itemVO.itemId == "B013002")
		{
			SoundManager.instance.PlaySound("sfx/Sound/L000013/获得公子的玉佩");
		}
	}

	public string curStageName
	{
		get
		{
			return m_curStageName;
		}
		set
		{
			m_curStageName = value;
			// Any value other than "StageA" shows StageB and hides StageA.
			if (value == "StageA")
			{
				m_StageA.gameObject.SetActive(value: true);
				m_StageB.gameObject.SetActive(value: false);
			}
			else
			{
				m_StageA.gameObject.SetActive(value: false);
				m_StageB.gameObject.SetActive(value: true);
			}
		}
	}

	private IStage curStage
	{
		get
		{
			// Matches the setter, so any name other than "StageA" routes input to StageB.
			if (m_curStageName == "StageA")
			{
				return m_StageA;
			}
			return m_StageB;
		}
	}

	public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
	{
		base.LevelFinish(value);
		// base.LevelFinish receives only the value. The dialog and delay are used here to show the
		// result window after delay seconds, 1.5 by default.
		StartCoroutine(OnLevelFinish(value, dialog, delay));
	}

	private IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f)
	{
		yield return new WaitForSeconds(delay);
		ShowResultWindow(value, dialog);
	}

	private void InitRowPosData()
	{
		int i = 0;
		while (i < m_StageA.RowA.Max - 2)
		{
			m_StageA.RowA.JoinTheLine(RandomGetPasser("rowA"));
			i++;
		}
		int j = 0;
		while (j < m_StageA.RowB.Max - 2)
		{
			m_StageA.RowB.JoinTheLine(RandomGetPasser("rowB"));
			j++;
		}
	}

	/// <summary>
	/// Returns null when the cache for that row has no Passer children, or when row is neither
	/// "rowA" nor "rowB".
	/// </summary>
	public Passer RandomGetPasser(string row)
	{
		Passer result = null;
		if (row == "rowA")
		{
			Passer[] passers = m_StageA.CaChePasserA.GetComponentsInChildren<Passer>();
			if (passers.Length > 0)
			{
				// The int overload of Random.Range excludes its upper bound, so with 5 children
				// the index is 0 to 4.
				result = m_StageA.CaChePasserA.GetComponentsInChildren<Passer>()[UnityEngine.Random.Range(0, passers.Length)];
			}
		}
		else if (row == "rowB")
		{
			Passer[] passers = m_StageA.CaChePasserB.GetComponentsInChildren<Passer>();
			if (passers.Length > 0)
			{
				result = m_StageA.CaChePasserB.GetComponentsInChildren<Passer>()[UnityEngine.Random.Range(0, passers.Length)];
			}
		}
		return result;
	}

	public void PlayerJoinRowA(GameObject targetGo)
	{
		// Ignored while the player is already in RowA. The row is paused before the coroutine
		// starts so Update cannot advance it during the move.
		if (!m_isPlayerJoinRowA)
		{
			m_isRowAPause = true;
			StartCoroutine(DoPlayerJoinRowA(targetGo));
			m_isPlayerJoinRowA = true;
			isChoiceUIShow = false;
		}
	}

	public void PlayerJoinRowB(GameObject targetGo)
	{
		if (!m_isPlayerJoinRowB)
		{
			m_isRowBPause = true;
			StartCoroutine(DoPlayerJoinRowB(targetGo));
			m_isPlayerJoinRowB = true;
		}
	}

	/// <summary>
	/// If the player is in RowB, they are removed from it and RowB resumes. After one frame they
	/// join RowA at the clicked passer's Order, and RowA resumes 0.4 s later.
	/// </summary>
	private IEnumerator DoPlayerJoinRowA(GameObject targetGo)
	{
		if (m_isPlayerJoinRowB)
		{
			m_StageA.RowB.UpdatePlayerLeave(m_StageA.Player.GetComponent<Passer>());
			m_isPlayerJoinRowB = false;
			m_isRowBPause = false;
		}
		yield return null;
		m_StageA.RowA.JoinTheLine(m_StageA.Player.GetComponent<Passer>(), targetGo.GetComponent<Passer>().Order);
		yield return new WaitForSeconds(0.4f);
		m_isRowAPause = false;
		yield return new WaitForSeconds(0.4f);
	}

	private IEnumerator DoPlayerJoinRowB(GameObject targetGo)
	{
		if (m_isPlayerJoinRowA)
		{
			m_StageA.RowA.UpdatePlayerLeave(m_StageA.Player.GetComponent<Passer>());
			m_isPlayerJoinRowA = false;
			m_isRowAPause = false;
		}
		yield return null;
		m_StageA.RowB.JoinTheLine(m_StageA.Player.GetComponent<Passer>(), targetGo.GetComponent<Passer>().Order);
		yield return new WaitForSeconds(0.4f);
		m_isRowBPause = false;
		yield return new WaitForSeconds(0.4f);
	}

	/// <summary>
	/// Registered as RowA.LeaveRowCheckHandler in StageA. A passer with IsMan, which the player
	/// has, pauses RowA and gets false. Any other passer gets true, and HuoJi_1 calls the next in
	/// line after 1 s.
	/// </summary>
	public bool LeaveRowACheck(Passer passer, GameObject rowGo)
	{
		bool result = false;
		if (passer.IsMan)
		{
			m_isRowAPause = true;
			result = false;
		}
		else
		{
			this.StartCoroutine(DoHuoJiJiaoHao(m_StageA.HuoJi_1, "下一位！请给我你的银票"));
			result = true;
		}
		return result;
	}

	public bool LeaveRowBCheck(Passer passer, GameObject rowGo)
	{
		bool result = false;
		if (passer.IsMan)
		{
			m_isRowBPause = true;
			result = false;
		}
		else
		{
			this.StartCoroutine(DoHuoJiJiaoHao(m_StageA.HuoJi_2, "下一位！请给我你要兑换的银票"));
			result = true;
		}
		return result;
	}

	private IEnumerator DoHuoJiJiaoHao(GameObject huoJi, string content)
	{
		yield return new WaitForSeconds(1f);
		ToolTip.Instance.ShowToolTip("T013001", UITPTYPE.TALK, huoJi, content, 0f, 1.5f);
	}

	/// <summary>
	/// Returns false in every case. For a passer with IsDaMa it pauses the row named Row_1 or Row_2
	/// and ends the level as lost.
	/// </summary>
	public bool InsertRowCheck(Passer passer, GameObject rowGo)
	{
		bool result = false;
		if (passer.IsDaMa)
		{
			if (rowGo.name == "Row_1")
			{
				m_isRowAPause = true;
			}
			else if (rowGo.name == "Row_2")
			{
				m_isRowBPause = true;
			}
			this.LevelFinish(value: false, "赶插我队？不是找事吗？看老娘碰瓷给你看，我倒，喂110吗？我被人推倒了，要亲亲才能起来。");
		}
		return result;
	}

	public void PlayerGaveYinPiaoToHuoJiA()
	{
		StartCoroutine(DoHuoJiAEvent());
	}

	public void PlayerGaveYinPiaoToHuoJiB()
	{
		StartCoroutine(DoHuoJiBEvent());
	}

	/// <summary>
	/// Fades QiPao_1 in over 0.4 s, activating it when the tween starts, then fades it out over 0.2
	/// s after a 1 s delay and deactivates it.
	/// </summary>
	private IEnumerator DoHuoJiAEvent()
	{
		yield return null;
		m_StageA.QiPao_1.GetComponent<SpriteRenderer>().DOFade(1f, 0.4f).OnStart(delegate
		{
			m_StageA.QiPao_1.SetActive(value: true);
		}).OnComplete(delegate
		{
			m_StageA.QiPao_1.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).SetDelay(1f)
				.OnComplete(delegate
				{
					m_StageA.QiPao_1.SetActive(value: false);
				});
		});
	}

	/// <summary>
	/// Same bubble sequence on QiPao_2.
	/// </summary>
	private IEnumerator DoHuoJiBEvent()
	{
		yield return null;
		m_StageA.QiPao_2.GetComponent<SpriteRenderer>().DOFade(1f, 0.4f).OnStart(delegate
		{
			m_StageA.QiPao_2.SetActive(value: true);
		}).OnComplete(delegate
		{
			m_StageA.QiPao_2.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).SetDelay(1f)
				.OnComplete(delegate
				{
					m_StageA.QiPao_2.SetActive(value: false);
				});
		});
		// The 0.4 s matches the fade-in, so the choice bar appears as the bubble becomes fully
		// visible.
		yield return new WaitForSeconds(0.4f);
		ShowChoice();
	}

	/// <summary>
	/// Reverses a RowB join: removes the player from RowB, moves them to a fixed world position,
	/// resumes RowB and hides the choice bar.
	/// </summary>
	public void GiveUp()
	{
		m_StageA.RowB.UpdatePlayerLeave(m_StageA.Player.GetComponent<Passer>());
		m_StageA.Player.transform.position = new Vector3(-5.51f, -1.57f, -6f);
		m_isPlayerJoinRowB = false;
		m_isRowBPause = false;
		isChoiceUIShow = false;
		LineChoiceBar.gameObject.SetActive(value: false);
	}

	public void Tangle()
	{
		StartCoroutine(DoTangle());
	}

	private IEnumerator DoTangle()
	{
		m_isPlayerJoinRowB = false;
		// RowB is paused here and not resumed before the level ends.
		m_isRowBPause = true;
		isChoiceUIShow = false;
		LineChoiceBar.gameObject.SetActive(value: false);
		yield return new WaitForSeconds(1f);
		m_StageA.Guard.SetActive(value: true);
		// The guard moves to 1 unit left of the player over 0.4 s.
		m_StageA.Guard.transform.DOLocalMove(new Vector3(m_StageA.Player.transform.position.x - 1f, m_StageA.Player.transform.position.y, -1f), 0.4f);
		yield return new WaitForSeconds(1f);
		LevelFinish(value: false, "我们这边不收破旧的银票，赶紧走吧，你后面还有人排队呢，快走快走，不走我叫保安了。");
	}

	public void ShowChoice()
	{
		if (!isChoiceUIShow)
		{
			// Places the bar 1.2 units above the player by converting that world point through the
			// main camera.
			Vector3 localPosition = GameLib.Util.MainCameraObjectWorldToScreenPoint(new Vector3(m_StageA.Player.transform.position.x, m_StageA.Player.transform.position.y + 1.2f, -8f));
			LineChoiceBar.transform.localPosition = localPosition;
			LineChoiceBar.gameObject.SetActive(value: true);
			isChoiceUIShow = true;
		}
	}

	public void GongZiGeTalk()
	{
		// Each call shows one more GongZiGeQiPao_1 child. Update calls it every 3 s, so the third
		// call, about 9 s in, starts GongZiGeHigh.
		if (!m_isGongZiHigh)
		{
			m_StageA.GongZiGe.transform.Find("gongzige").gameObject.SetActive(value: true);
			m_StageA.GongZiGe.transform.Find("fndgzg").gameObject.SetActive(value: false);
			m_StageA.GongZiGeQiPao_1.transform.GetChild(m_curXiaoXin).gameObject.SetActive(value: true);
			m_StageA.GongZiGeQiPao_1.SetActive(value: true);
			m_curXiaoXin++;
			if (m_curXiaoXin == 3)
			{
				m_isGongZiHigh = true;
				m_GongZiHighCoroutine = StartCoroutine(GongZiGeHigh());
				m_curXiaoXin = 0;
			}
		}
	}

	/// <summary>
	/// Runs four 0.3 s steps: hide the bubbles and gongzige, show gongzigechuiniu with
	/// GongZiGeQiPao_2 for 0.3 s, hide them, then restore gongzige and clear m_isGongZiHigh.
	/// </summary>
	private IEnumerator GongZiGeHigh()
	{
		yield return new WaitForSeconds(0.3f);
		m_StageA.GongZiGeQiPao_1.SetActive(value: false);
		for (int i = 0; i < m_StageA.GongZiGeQiPao_1.transform.childCount; i++)
		{
			m_StageA.GongZiGeQiPao_1.transform.GetChild(i).gameObject.SetActive(value: false);
		}
		m_StageA.GongZiGe.transform.Find("gongzige").gameObject.SetActive(value: false);
		yield return new WaitForSeconds(0.3f);
		m_StageA.GongZiGe.transform.Find("gongzigechuiniu").gameObject.SetActive(value: true);
		m_StageA.GongZiGeQiPao_2.SetActive(value: true);
		yield return new WaitForSeconds(0.3f);
		m_StageA.GongZiGe.transform.Find("gongzigechuiniu").gameObject.SetActive(value: false);
		m_StageA.GongZiGeQiPao_2.SetActive(value: false);
		yield return new WaitForSeconds(0.3f);
		m_StageA.GongZiGeQiPao_1.SetActive(value: true);
		m_StageA.GongZiGe.transform.Find("gongzige").gameObject.SetActive(value: true);
		m_isGongZiHigh = false;
	}

	public void StopGongZiGeTalk()
	{
		// Ignored while an earlier interruption is still running; otherwise it cancels any
		// GongZiGeHigh, counts the click and plays the broken-bubble sequence.
		if (!m_isStopGongZiGeTalk)
		{
			m_isStopGongZiGeTalk = true;
			m_isGongZiHigh = false;
			if (m_GongZiHighCoroutine != null)
			{
				StopCoroutine(m_GongZiHighCoroutine);
			}
			m_clickNum++;
			StartCoroutine(DoStopGongZiGeTalk());
		}
	}

	private IEnumerator DoStopGongZiGeTalk()
	{
		m_StageA.GongZiGe.transform.Find("gongzige").gameObject.SetActive(value: false);
		m_StageA.GongZiGe.transform.Find("fndgzg").gameObject.SetActive(value: true);
		float xinWaitTime = 0f;
		// Each visible bubble plays its IsBroken animation and is hidden 0.6 s later, one bubble
		// after another.
		for (int i = 0; i < m_StageA.GongZiGeQiPao_1.transform.childCount; i++)
		{
			if (m_StageA.GongZiGeQiPao_1.transform.GetChild(i).gameObject.activeSelf)
			{
				m_StageA.GongZiGeQiPao_1.transform.GetChild(i).GetComponent<Animator>().SetBool("IsBroken", value: true);
				yield return new WaitForSeconds(0.6f);
				xinWaitTime += 0.6f;
				m_StageA.GongZiGeQiPao_1.transform.GetChild(i).gameObject.SetActive(value: false);
			}
		}
		// Waits the summed time less one step: with 3 bubbles xinWaitTime is 1.8, so the wait is
		// 1.2 s; with one bubble it is 0.
		yield return new WaitForSeconds((xinWaitTime - 0.6f != 0f) ? (xinWaitTime - 0.6f) : 0f);
		m_StageA.GongZiGeQiPao_1.SetActive(value: false);
		// After the first interruption a warning plays, and talk may resume 2 s later. The second
		// interruption brings the guard and ends the level as lost.
		if (m_clickNum < 2)
		{
			m_curXiaoXin = 0;
			ToolTip.Instance.ShowToolTip("T013002", UITPTYPE.TALK, m_StageA.GongZiGe.transform.Find("gongzige").gameObject, "敢打扰大爷雅兴，记住没有下次了", 0f, 2f);
			yield return new WaitForSeconds(2f);
			for (int i = 0; i < m_StageA.GongZiGeQiPao_1.transform.childCount; i++)
			{
				m_StageA.GongZiGeQiPao_1.transform.GetChild(i).gameObject.SetActive(value: false);
			}
			m_isStopGongZiGeTalk = false;
		}
		else if (m_clickNum == 2)
		{
			m_StageA.Guard.SetActive(value: true);
			m_StageA.Guard.transform.DOLocalMove(new Vector3(m_StageA.Player.transform.position.x - 1f, m_StageA.Player.transform.position.y, -1f), 0.4f);
			LevelFinish(value: false, "有权有势的公子哥投诉你，你被守卫赶出了大厅。");
		}
	}

	public void OnClick(GameObject go)
	{
		// Names other than these two do nothing.
		if (go.name == "GiveUp")
		{
			GiveUp();
		}
		else if (go.name == "Tangle")
		{
			Tangle();
		}
	}

	public void LaoBan(int t)
	{
		StartCoroutine(LaoBanTalk(t));
	}

	private IEnumerator LaoBanTalk(int t)
	{
		yield return null;
		// Cases 1 and 2 swap laobanshuijiao for laobanhecha and hide ChaBei for 2.5 s of dialog,
		// then restore them. Case 3 shows laobanzhengyan and ends the level as won. Any other
		// value does nothing.
		switch (t)
		{
		case 1:
			m_StageB.LaoBan.transform.Find("laobanshuijiao").gameObject.SetActive(value: false);
			m_StageB.LaoBan.transform.Find("laobanhecha").gameObject.SetActive(value: true);
			m_StageB.ChaBei.SetActive(value: false);
			ToolTip.Instance.ShowToolTip("T013003", UITPTYPE.TALK, m_StageB.LaoBan, "那来的野小子，敢打扰本大人休息");
			yield return new WaitForSeconds(2.5f);
			m_StageB.LaoBan.transform.Find("laobanshuijiao").gameObject.SetActive(value: true);
			m_StageB.LaoBan.transform.Find("laobanhecha").gameObject.SetActive(value: false);
			m_StageB.ChaBei.SetActive(value: true);
			break;
		case 2:
			m_StageB.LaoBan.transform.Find("laobanshuijiao").gameObject.SetActive(value: false);
			m_StageB.LaoBan.transform.Find("laobanhecha").gameObject.SetActive(value: true);
			m_StageB.ChaBei.SetActive(value: false);
			ToolTip.Instance.ShowToolTip("T013004", UITPTYPE.TALK, m_StageB.LaoBan, "这里不收破银票，赶紧滚");
			yield return new WaitForSeconds(2.5f);
			m_StageB.LaoBan.transform.Find("laobanshuijiao").gameObject.SetActive(value: true);
			m_StageB.LaoBan.transform.Find("laobanhecha").gameObject.SetActive(value: false);
			m_StageB.ChaBei.SetActive(value: true);
			break;
		case 3:
			m_StageB.LaoBan.transform.Find("laobanshuijiao").gameObject.SetActive(value: false);
			m_StageB.LaoBan.transform.Find("laobanzhengyan").gameObject.SetActive(value: true);
			ToolTip.Instance.ShowToolTip("T013005", UITPTYPE.TALK, m_StageB.LaoBan, "小得有眼不识泰山，失敬失敬！ 这是您要的现银");
			LevelFinish(value: true, "希望公子不要罪怪，小的上有老，下有小，全家都指望着我吃饭呢，可千万别把我炒鱿鱼了。");
			break;
		}
	}

	private void Update()
	{
		// Runs only in LevelState.INGAME with StageA shown, so every timer is frozen while StageB
		// is active.
		if (base.levelState != LevelState.INGAME || !(m_curStageName == "StageA"))
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		m_rowAtime += deltaTime * m_timeSpeed;
		m_rowBtime += deltaTime * m_timeSpeed;
		m_xiaoXinTime += deltaTime * m_timeSpeed;
		m_daXinTime += deltaTime * m_timeSpeed;
		// A paused row's timer keeps growing, so the row advances on the first frame after it is
		// unpaused. Each advance calls LeaveTheLine and then adds a random cached passer.
		if (m_rowAtime >= 3f && !m_isRowAPause)
		{
			m_rowAtime = 0f;
			m_StageA.RowA.LeaveTheLine();
			m_StageA.RowA.JoinTheLine(RandomGetPasser("rowA"));
		}
		if (m_rowBtime >= 3f && !m_isRowBPause)
		{
			m_rowBtime = 0f;
			m_StageA.RowB.LeaveTheLine();
			m_StageA.RowB.JoinTheLine(RandomGetPasser("rowB"));
		}
		// The talk timer also keeps growing during GongZiGeHigh or an interruption, so talk
		// resumes on the first frame both flags clear.
		if (m_xiaoXinTime >= 3f && !m_isStopGongZiGeTalk && !m_isGongZiHigh)
		{
			m_xiaoXinTime = 0f;
			GongZiGeTalk();
		}
	}
}
