/*
 * Runs one level as a Unity component in which two meters drain over time, and the level ends when
 * one of them empties. Start builds the scene objects and three CyAgent flies that wander at
 * random among fixed waypoints. Each time a fly arrives, the code checks where it stopped: near
 * certain points it lowers m_playerTimeSpeed, and m_QingWa may eat it. Clicks and item drags
 * change that shared speed and the scene state. Update advances both timers and reports the result
 * through LevelFinish.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using LevelLogic;
using System.Collections.Generic;

public class L000016 : BaseLogic {

	private CyAgent CyA;
	private CyAgent CyB;
	private CyAgent CyC;

	GameObject m_ZhiZhuWang;

	GameObject m_ShiFuKeDu;
	GameObject m_PlayerKeDu;

	GameObject m_Player;
	GameObject m_QingWa;
	GameObject m_ShiFu;
	GameObject m_QuYu;

	bool m_playerKeDuZero;
	bool m_shiFuKeDuZero;

	/// <summary>
	/// Full localScale of each JiDuProgress bar, read once in Start so Update can scale the bars
	/// from it.
	/// </summary>
	Vector3 m_shifuJiDuQi;
	Vector3 m_playerJiDuQi;

	/// <summary>
	/// With these values m_ShiFu's timer takes 20 seconds to reach m_totalTime, while the player's
	/// takes 20/1.5 ≈ 13.3 seconds, so the player wins unless something lowers m_playerTimeSpeed.
	/// </summary>
	float m_totalTime = 20f;
	float m_shifuTime = 0;
	float m_playerTime = 0;
	float m_shifuTimeSpeed = 1f;
	float m_playerTimeSpeed = 1.5f;

	float m_QingWaJuli = 4;

	void Start() {
		this.Init();

		GameObject bg = base.CreateTriggerObject("Bg", false);

		Sprite[] sprites = UnityEngine.Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.levelData.id);
		base.DrawTiledTexture(sprites, bg.transform);

        m_ZhiZhuWang = base.CreateTriggerObject("ZhiZhuWang", true, new ItemVO(levelData.allItemDic["B016002"], 1));

		m_ShiFuKeDu = base.CreateTriggerObject ("Kedu_ShiFu", false);
		m_PlayerKeDu = base.CreateTriggerObject ("Kedu_Player", false);

		m_Player = base.CreateTriggerObject ("Player", true);
		m_QingWa = base.CreateTriggerObject ("QingWa", true);
		m_ShiFu = base.CreateTriggerObject ("ShiFu", true);
		m_QuYu = base.CreateTriggerObject ("QuYu", false);

		m_shifuJiDuQi = m_ShiFuKeDu.transform.Find ("JiDuProgress").transform.localScale;
		m_playerJiDuQi = m_PlayerKeDu.transform.Find ("JiDuProgress").transform.localScale;
		
		// AddComponent does not run CyAgent.Start at once; Unity calls it before the component's
		// first update, so the WPoints assigned below is already set when the fly starts
		// wandering.
		CyA = base.CreateTriggerObject("cangying_1", true).AddComponent<CyAgent>();
		List<Vector2> teleportPoints1 = new List<Vector2>();
		teleportPoints1.Add(new Vector2(2.31f, -1.18f));
		teleportPoints1.Add(new Vector2(7.4f, -2.1f));
		teleportPoints1.Add(new Vector2(9.24f, -2.99f));
		teleportPoints1.Add(new Vector2(9.24f, -1.00f));
		teleportPoints1.Add(new Vector2(5.12f, -0.08f));
		teleportPoints1.Add(new Vector2(1.99f, 0.8f));
		teleportPoints1.Add(new Vector2(-0.72f, -0.14f));
		CyA.WPoints = teleportPoints1;
		CyA.GetComponent<PolyNavAgent> ().OnDestinationReached += onCyADie;
		CyA.GetComponent<PolyNavAgent> ().OnNavigationStarted += onCyAStopAnim;
			
		CyB = base.CreateTriggerObject("cangying_2", true).AddComponent<CyAgent>();
		List<Vector2> teleportPoints2 = new List<Vector2>();
		teleportPoints2.Add(new Vector2(-0.78f, 2.3f));
		teleportPoints2.Add(new Vector2(3.67f, 0.6f));
		teleportPoints2.Add(new Vector2(2.28f, 2.28f));
		CyB.WPoints = teleportPoints2;
		CyB.GetComponent<PolyNavAgent> ().OnDestinationReached += onCyBDie;
		CyB.GetComponent<PolyNavAgent> ().OnNavigationStarted += onCyBStopAnim;

		CyC = base.CreateTriggerObject("cangying_3", true).AddComponent<CyAgent>();

		List<Vector2> teleportPoints3 = new List<Vector2>();
		teleportPoints3.Add(new Vector2(0.85f, 3.47f));
		teleportPoints3.Add(new Vector2(2.35f, 2.17f));
		teleportPoints3.Add(new Vector2(4.03f, 1.62f));
		teleportPoints3.Add(new Vector2(5.35f, 2.52f));
		teleportPoints3.Add(new Vector2(5.12f, 0.074f));
		teleportPoints3.Add(new Vector2(2.67f, -1.62f));
		teleportPoints3.Add(new Vector2(0.74f, -0.18f));
		teleportPoints3.Add(new Vector2(-1.248f, -1.04f));
		teleportPoints3.Add(new Vector2(-0.83f, 2.2f));
		CyC.WPoints = teleportPoints3;
		CyC.GetComponent<PolyNavAgent> ().OnDestinationReached += onCyCDie;
		CyC.GetComponent<PolyNavAgent> ().OnNavigationStarted += onCyCStopAnim;
	}

	/// <summary>
	/// Runs when CyB reaches a destination. Within 2 units of (-2.84, -0.18), the point a click on
	/// CyB sends it to, m_ShiFu switches child objects and the fly is stopped and hidden. Near
	/// either of its own waypoints it buzzes and lowers m_playerTimeSpeed by 0.1. In every case
	/// m_QingWa then gets a chance to eat it.
	/// </summary>
	public void onCyBDie(){
		Vector2 pos = CyB.transform.position;
		if(Vector2.Distance(pos,new Vector2(-2.84f, -0.18f)) <= 2f){
			m_ShiFu.transform.Find ("zuochan").gameObject.SetActive (false);
			m_ShiFu.transform.Find ("paicangying").gameObject.SetActive (true);
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/拍苍蝇");
			CyB.StopMove ();
			CyB.gameObject.SetActive (false);
		}else if(Vector2.Distance(pos,new Vector2(3.67f, 0.6f)) <= 2f || Vector2.Distance(pos, new Vector2(2.28f, 2.28f)) <= 2f){
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/苍蝇叫");
			m_playerTimeSpeed = m_playerTimeSpeed - 0.1f;
			CyB.GetComponent<Animation> ().Play("CangYing");
		}

		QingWaEat(pos,CyB);
	
	}

	/// <summary>
	/// CyA buzzes only near its second and third waypoints, and the cuts stack: three buzzes leave
	/// the player's speed at about 1.2.
	/// </summary>
	public void onCyADie(){
		Vector2 pos = CyA.transform.position;
		if(Vector2.Distance(pos,new Vector2(7.4f, -2.1f)) <= 2f  || Vector2.Distance(pos,new Vector2(9.24f, -2.99f)) <= 2f){
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/苍蝇叫");
			m_playerTimeSpeed = m_playerTimeSpeed - 0.1f;
			//播放动画
			CyA.GetComponent<Animation> ().Play("CangYing");
		}
		QingWaEat(pos,CyA);
	}

	/// <summary>
	/// Each of these three CyC waypoints costs the player 0.1 of speed per arrival.
	/// </summary>
	public void onCyCDie(){
		Vector2 pos = CyC.transform.position;
		if(Vector2.Distance(pos,new Vector2(4.03f, 1.62f)) <= 2f){
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/苍蝇叫");
			m_playerTimeSpeed = m_playerTimeSpeed - 0.1f;
			CyC.GetComponent<Animation> ().Play("CangYing");
		}else if(Vector2.Distance(pos,new Vector2(5.12f, 0.074f)) <= 2f){
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/苍蝇叫");
			m_playerTimeSpeed = m_playerTimeSpeed - 0.1f;
			CyC.GetComponent<Animation> ().Play("CangYing");
		}else if(Vector2.Distance(pos,new Vector2(2.67f, -1.62f)) <= 2f){
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/苍蝇叫");
			m_playerTimeSpeed = m_playerTimeSpeed - 0.1f;
			CyC.GetComponent<Animation> ().Play("CangYing");
		}

		QingWaEat(pos,CyC);

	}

	/// <summary>
	/// Makes the frog eat at most one fly in the level.
	/// </summary>
	private bool m_IsEat = false;
	/// <summary>
	/// The first fly that arrives within 2 units of an active m_QingWa is stopped and hidden. After
	/// that, any fly arriving that close only shows the T016001 tooltip, and this branch does not
	/// check whether m_QingWa is active.
	/// </summary>
	public void QingWaEat(Vector2 flyPos,CyAgent fly){
		if(m_IsEat == false){
			Vector2 frogPos = m_QingWa.transform.position;
			if(m_QingWa.activeSelf && Vector2.Distance(flyPos,frogPos) <= 2f){
				
				fly.StopMove ();
				fly.gameObject.SetActive (false);

				StartCoroutine (DoQingWaEat());
				m_IsEat = true;
			}
		} else if(Vector2.Distance(flyPos,m_QingWa.transform.position) <= 2f){

			ToolTip.Instance.ShowToolTip("T016001", UITPTYPE.TALK, "呱呱呱，眼前就是一堆食物，我也是吃不下了！",
				new Vector3(m_QingWa.transform.position.x + 1.2f, m_QingWa.transform.position.y + 1.2f), 0, 1.5f);
		}
	}

	/// <summary>
	/// Swaps the frog's QingWa child for QingWaChi for 0.2 seconds, then swaps them back.
	/// </summary>
	IEnumerator DoQingWaEat(){
		
		m_QingWa.transform.Find ("QingWa").gameObject.SetActive (false);
		m_QingWa.transform.Find ("QingWaChi").gameObject.SetActive (true);

		yield return new WaitForSeconds (0.2f);

		m_QingWa.transform.Find ("QingWa").gameObject.SetActive (true);
		m_QingWa.transform.Find ("QingWaChi").gameObject.SetActive (false);

	}

	/// <summary>
	/// Subscribed to OnNavigationStarted, so a fly's buzz animation stops as it leaves.
	/// </summary>
	public void onCyAStopAnim(){
		CyA.GetComponent<Animation> ().Stop ();
	}
	public void onCyBStopAnim(){
		CyB.GetComponent<Animation> ().Stop ();
	}
	public void onCyCStopAnim(){
		CyC.GetComponent<Animation> ().Stop ();
	}

	override protected void OnPointerClick(GameObject target) {
		base.OnPointerClick(target);

		// Clicking the frog picks it up as item B016001 and hides it until that item is dropped on
		// m_QuYu.
		if (target == m_QingWa) {
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/蛤蟆叫");
			base.OnItemClickCallback (new ItemVO (levelData.allItemDic ["B016001"], 1));
			m_QingWa.SetActive (false);
		} else if (target == CyB.gameObject) {
			// Sends CyB to the point that onCyBDie tests for, where m_ShiFu handles it.
			CyB.StopMove ();
			CyB.GetComponent<PolyNavAgent> ().SetDestination (new Vector2 (-2.84f, -0.18f));
		}else if (target == m_ZhiZhuWang) {
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/获得物品");
		}

	}

	/// <summary>
	/// The frog check and the fly checks are independent, so one drop can pass both. Among the
	/// flies, only the first one the drop touches is tested, in the order A, B, C.
	/// </summary>
	override public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {

		bool isUsed = false;

		if (colliderList.Contains(m_QuYu)) {
			if (dragTarget.GetComponent<UIDragItem> ().itemVO.itemId == "B016001") {
				SoundManager.instance.PlaySound ("sfx/Sound/L000016/使用物品");
				// Places the frog at the pointer's world position, at z -3.
				Vector3 pos = DisplayManager.mainCamera.gameObject.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				m_QingWa.transform.position = new Vector3(pos.x,pos.y,-3);
				m_QingWa.SetActive (true);
				Destroy (m_QingWa.GetComponent<EventTriggerListener>());
				StartCoroutine (CheckQingWaJuLi());
				isUsed = true;
			}		
		} 
		if(colliderList.Contains(CyA.gameObject)){
			if (dragTarget.GetComponent<UIDragItem> ().itemVO.itemId == "B016002") {
				SoundManager.instance.PlaySound ("sfx/Sound/L000016/放置蜘蛛网");
				CyA.gameObject.SetActive (false);
				isUsed = true;
			}
		}else if(colliderList.Contains(CyB.gameObject)){
			if (dragTarget.GetComponent<UIDragItem> ().itemVO.itemId == "B016002") {
				SoundManager.instance.PlaySound ("sfx/Sound/L000016/放置蜘蛛网");
				CyB.gameObject.SetActive (false);
				isUsed = true;
			}
		}else if(colliderList.Contains(CyC.gameObject)){
			if (dragTarget.GetComponent<UIDragItem> ().itemVO.itemId == "B016002") {
				SoundManager.instance.PlaySound ("sfx/Sound/L000016/放置蜘蛛网");
				CyC.gameObject.SetActive (false);
				isUsed = true;
			}
		}

		return isUsed;
	}

	/// <summary>
	/// Waits one frame, then measures the distance from the frog to m_Player, z included. Within
	/// m_QingWaJuli (4 units) the frog croaks on a loop and m_playerTimeSpeed becomes -1. From then
	/// on m_playerTime runs backward and the player's clamped bar cannot empty, because later
	/// buzzes only lower the speed further.
	/// </summary>
	IEnumerator CheckQingWaJuLi(){

		yield return null;
		
		float dist = Vector3.Distance (m_QingWa.transform.position, m_Player.transform.position);
		if (dist <= m_QingWaJuli) {
			SoundManager.instance.PlaySound ("sfx/Sound/L000016/蛤蟆叫", true);
			m_QingWa.GetComponent<Animation> ().Play ("QingWa");
			m_playerTimeSpeed = -1f;
			ToolTip.Instance.ShowToolTip("T016002", UITPTYPE.TALK, "青蛙吵的我完全静不下心来！",
				new Vector3(m_Player.transform.position.x + 1.2f, m_Player.transform.position.y + 2.2f), 0, 6);
		}
	}

	/// <summary>
	/// 过关
	/// </summary>
	override public void LevelFinish(bool value, string dialog = "", float delay = 1.5f) {
		// The base receives only value. dialog and delay go to OnLevelFinish, which waits delay
		// seconds before showing the result window.
		base.LevelFinish(value);
		StartCoroutine(OnLevelFinish(value, dialog, delay));
	}
	
	IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f) {
		yield return new WaitForSeconds(delay);
		base.ShowResultWindow(value, dialog);
	}

	/// <summary>
	/// Adds the redirect point to the fly's waypoint list, so later random picks can choose it too.
	/// Each call adds another copy, which raises its odds.
	/// </summary>
	public void onAgentMouseDown(GameObject go){
		go.GetComponent<CyAgent>().WPoints.Add (new Vector2 (-2.84f, -0.18f));
		go.GetComponent<PolyNavAgent>().SetDestination (new Vector2 (-2.84f, -0.18f));
	}

	void Update() {

		// The timers advance only while levelState is STATE_NORMAL.
		if(levelState == LevelState.STATE_NORMAL) {
			float delta = Time.deltaTime;
			m_shifuTime += delta * m_shifuTimeSpeed;
			m_playerTime += delta * m_playerTimeSpeed;
				

			// m_ShiFu's timer is checked first. When it runs out, the result is a win only if the
			// player's bar had already reached zero on an earlier frame.
			if(m_shifuTime >= m_totalTime) {
				
				if (m_playerKeDuZero) {
					LevelFinish (true, "小伙子，能赶上我的养气速度了，也算不错！");
				} else {
					LevelFinish (false, "还是太年轻，这么轻易就被外界给诱惑了！");
				}
			}else {
				
				// Fraction of each bar left: at m_shifuTime 5 of 20 it is 0.75. Only the player's
				// value is clamped, because a negative speed can push it above 1 and an overrun
				// can push it below 0.
				float shifujidu01 = 1f - m_shifuTime/ m_totalTime;
				float playerjidu01 = 1f - m_playerTime/ m_totalTime;

				if(playerjidu01 >= 1){
					playerjidu01 = 1;
				}else if(playerjidu01 <= 0f){
					playerjidu01 = 0;
				}

				m_ShiFuKeDu.transform.Find ("JiDuProgress").transform.localScale = new Vector3(m_shifuJiDuQi.x, m_shifuJiDuQi.y * shifujidu01);
				m_PlayerKeDu.transform.Find ("JiDuProgress").transform.localScale = new Vector3(m_playerJiDuQi.x, m_playerJiDuQi.y * playerjidu01);

				// The player's bar emptying before m_ShiFu's timer runs out wins the level.
				if (playerjidu01 <= 0f) {
					m_playerKeDuZero = true;
					LevelFinish (true, "有忌年纪轻轻，定力居然如此了得，真是后生可畏，能成大气呀！");
				}

				if(shifujidu01 <= 0f){
					m_shiFuKeDuZero = true;
				}
			}
		}

	}

}

namespace LevelLogic {

	/// <summary>
	/// Wanders: after each arrival it picks a random entry of WPoints and navigates there, looping
	/// until StopMove.
	/// </summary>
	public class CyAgent : MonoBehaviour {
		public List<Vector2> WPoints;
		public PolyNavAgent  navAgent;
		// Use this for initialization
		void Start () {

			navAgent =gameObject.GetComponent<PolyNavAgent>();

			// Wandering starts only if WPoints was assigned before Start ran.
			if(WPoints!=null)
			{
				MoveRandom();
			}
		}

		private void MoveRandom()
		{
			// Random.Range with int bounds excludes the upper bound, so the index falls in
			// 0..Count-1. With one point, both branches pick index 0.
			if(WPoints.Count == 1){
				navAgent.SetDestination(WPoints[0],OnReached);
			}else{
				navAgent.SetDestination(WPoints[Random.Range(0,WPoints.Count)],OnReached);
			}

		}

		public void StopMove(){
			navAgent.Stop ();
		}
		public void ReMove(){
			if(WPoints.Count > 0){
				MoveRandom();
			}
		}

		/// <summary>
		/// Passed as the SetDestination callback. The bool is ignored and the next random
		/// destination is chosen, which keeps the fly moving.
		/// </summary>
		private void OnReached(bool reached)
		{

			if(WPoints.Count > 0)
			{
				MoveRandom();
			}
		}

	}
}
