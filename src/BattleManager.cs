/*
 * Runs a tap battle loop: each tap pays coins and subtracts tapATK from the current enemy's HP,
 * and the enemy either falls when HP reaches zero or leaves when its ten-second timer runs out.
 * EnemyInstance spawns and dresses an enemy, and EnemyEncount slides it in and sets btlOn, which
 * keeps the EnemyTimer and AtkAveResearch coroutines looping. EnemyOut or EnemyEscape clears
 * btlOn, pays out, destroys the enemy and calls EnemyInstance again, so encounters chain one after
 * another. Tap level cost and attack come from NextExpSet and LvAtkRatioCount, helper rows unlock
 * in turn through HelperLockRelease, and HelperSet has to run before anything that writes row
 * texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour {
	/// <summary>
	/// Counts the player row plus the helper rows; Awake sizes stWindowObj to it and each helper
	/// array to one less. FontColorCheck writes helperNextText[0] through [5], so it has to be at
	/// least 7.
	/// </summary>
	public int charaAllNum;

	public bool btlOn;

	/// <summary>
	/// Coin balance, pinned at manager.longMaxNum wherever it is raised.
	/// </summary>
	public long money;
	/// <summary>
	/// Base payout last computed by CoinAdd or CoinAddSP (CoinAddSP pays ten times it); TapAct
	/// passes it to the tap text's DestroyToCoin.
	/// </summary>
	public long moneyAdd;
	public int knockOutCount;
	public int stage;
	public int tapLVmax;
	public int tapLV;
	/// <summary>
	/// Coin cost of the next tap level, set only by NextExpSet; CoinAdd also derives the per-tap
	/// payout from it.
	/// </summary>
	public int tapLVnext;
	public int tapATKdebug;
	/// <summary>
	/// Damage per tap; starts at 100 and compounds level by level, and StatusFormat rebuilds it by
	/// replaying level ups from the current value.
	/// </summary>
	public long tapATK = 100;
	/// <summary>
	/// Damage summed over the current one-second window; AtkAveResearch reports and zeroes it each
	/// second.
	/// </summary>
	public long atkTotal;
	public long enemyHP;
	/// <summary>
	/// Row of the enemy list in use; 0 is the row random enemies read, fixed enemies are drawn from
	/// 1 upward.
	/// </summary>
	public int enemySelectID;

	int randomBodyNum;
	int randomFaceNum;
	int randomTalkNum;
	int randomHairFNum;
	int randomHairBNum;
	string random1stName;
	string random2ndName;

	public int randBodyAllNum;
	public int randFaceAllNum;
	public int randHairAllNum;

	public int enemySelectTalk;
	/// <summary>
	/// True when the current enemy was assembled from random parts and names; it picks the face,
	/// talk and name sources for the rest of the encounter.
	/// </summary>
	bool randomEnemy;

	/// <summary>
	/// HP at spawn, used as the denominator of the HP gauge.
	/// </summary>
	long enemyMaxHP;

	/// <summary>
	/// Full-length x scales of the two gauges; Start sets both to 2 and the bars are drawn as a
	/// fraction of this.
	/// </summary>
	float enemyHPGaugeSc;
	float enemyTimerGaugeSc;
	public float enemyTimer;
	float enemyMaxTimer;

	public GameObject enemyObj;

	GameObject instEnemyObj;

	public GameObject atkTextObj;
	GameObject enemyHPGaugeObj;
	GameObject enemyTimerGaugeObj;
	GameObject messPanelObj;
	GameObject namePanelObj;
	public GameObject damageTextObj;
	Text btlTxt;
	Text btlTxtBack;

	SpriteRenderer enemyFaceSp;
	SpriteRenderer enemyBodySp;
	SpriteRenderer enemyFrontHairSp;
	SpriteRenderer enemyBackHairSp;
	Text enemyHPText;
	Text enemyTimeText;
	public Text coinText;
	Text averageText;
	Text playerAtkText;
	Text playerLvText;
	Text playerLvUpCoinText;
	Text playerAddAtkText;
	Text messText;
	Text enemyNameText;
	Text koBaseText;
	Text coinBaseText;
	Text atkMaxRateText;
	Text totalKOText;
	Text totalTapText;
	Text totalGetCoinText;
	Text firstTimeText;
	Text nextAtkRateUpText;
	public GameObject atkRateObj;
	Text atkRateText;
	GameObject canvasMainObj;

	Manager manager;

	Entity_enemy_list.Param enemySelectParam;

	/// <summary>
	/// Lifetime stats shown in the stats texts; firstTime holds "0" until the first knockout, when
	/// EnemyOut replaces it with a local timestamp.
	/// </summary>
	public int ttlTapNum;
	public long atkMaxRate;
	public long getCoinTotal;
	public string firstTime;

	public GameObject[] stWindowObj;

	public Helper_1 helper_1;
	public Helper_2 helper_2;
	public Helper_3 helper_3;
	public Helper_4 helper_4;
	public Helper_5 helper_5;
	public Helper_6 helper_6;

	public Text[] helperLvText;
	public Text[] helperAtkText;
	public Text[] helperNextText;
	public Text[] helperAddAtkText;
	public Text[] helperAtkRateText;
	public Text[] helperNextAtkRateUpText;
	public GameObject[] helperAtkRateObj;
	public Button[] helperLockBtn;

	/// <summary>
	/// Counts unlocked helpers and drives the unlock price; helperBuyID moves in step with it in
	/// HelperLockRelease and is the index of the next lock button to hide.
	/// </summary>
	public int helperLockID;

	/// <summary>
	/// Price of the next helper unlock; 20000 applies until HelperReleasePrice first runs, after
	/// which it follows 10000 + 190000 × helperLockID².
	/// </summary>
	public long helperReleasePrice = 20000;

	public int helperBuyID;

	/// <summary>
	/// Caches the manager and UI texts by scene object name; a missing name leaves GetComponent
	/// running on null and throws. Arrays are sized here, so charaAllNum has to be set before
	/// Awake, for instance in the Inspector.
	/// </summary>
	void Awake() {
		Debug.Log("START!!!");

		manager = GameObject.Find("Manager").GetComponent<Manager>();

		canvasMainObj = GameObject.Find("Canvas_Main");

		messPanelObj = GameObject.Find("MessagePanel");
		namePanelObj = GameObject.Find("NamePanel");
		enemyHPText = GameObject.Find("HP_Text").GetComponent<Text>();
		enemyTimeText = GameObject.Find("Time_Text").GetComponent<Text>();
		coinText = GameObject.Find("Coin_Text").GetComponent<Text>();
		averageText = GameObject.Find("Average_Text").GetComponent<Text>();
		messText = GameObject.Find("Message_Text").GetComponent<Text>();
		enemyNameText = GameObject.Find("Name_Text").GetComponent<Text>();

		koBaseText = GameObject.Find("KoNavi_Text").GetComponent<Text>();
		coinBaseText = GameObject.Find("CoinNavi_Text").GetComponent<Text>();
		atkMaxRateText = GameObject.Find("AtkMaxRate_Text").GetComponent<Text>();
		totalKOText = GameObject.Find("KOcount_Text").GetComponent<Text>();
		totalTapText = GameObject.Find("TapCount_Text").GetComponent<Text>();
		totalGetCoinText = GameObject.Find("GetCoinTotal_Text").GetComponent<Text>();
		firstTimeText = GameObject.Find("FirstTime_Text").GetComponent<Text>();

		// Row 0 is the player's window and helpers follow at 1 to charaAllNum - 1, so the
		// helper-only arrays below are indexed by row minus one.
		stWindowObj = new GameObject[charaAllNum];

		helperLvText = new Text[charaAllNum - 1];
		helperAtkText = new Text[charaAllNum - 1];
		helperNextText = new Text[charaAllNum - 1];
		helperAddAtkText = new Text[charaAllNum - 1];
		helperLockBtn = new Button[charaAllNum - 1];
		helperAtkRateObj = new GameObject[charaAllNum - 1];
		helperAtkRateText = new Text[charaAllNum - 1];
		helperNextAtkRateUpText = new Text[charaAllNum - 1];

		helper_1 = GameObject.Find("Helper_1").GetComponent<Helper_1>();
		helper_2 = GameObject.Find("Helper_2").GetComponent<Helper_2>();
		helper_3 = GameObject.Find("Helper_3").GetComponent<Helper_3>();
		helper_4 = GameObject.Find("Helper_4").GetComponent<Helper_4>();
		helper_5 = GameObject.Find("Helper_5").GetComponent<Helper_5>();
		helper_6 = GameObject.Find("Helper_6").GetComponent<Helper_6>();

		// The helper list is kept on manager and loaded only when not already there, so a later
		// Awake reuses it.
		if (manager.entityHelperList == null) {
			manager.entityHelperList = Resources.Load("Data/HelperList") as Entity_helper_list;
		}
	}

	/// <summary>
	/// Rebuilds tapATK and the next cost from the current tapLV. It compounds from whatever tapATK
	/// holds, so it expects the level-1 value: for tapLV 3 it runs LvUpCount twice, taking 100 to
	/// 121 at level 2 and then on to level 3. LvAtkRatioCount writes nextAtkRateUpText, so
	/// HelperSet has to run first whenever tapLV is above 1.
	/// </summary>
	public void StatusFormat() {
		if (tapLV > 1) {
			// The loop bound is fixed from the original tapLV before tapLV is reset to 1 on the
			// first pass, and each LvUpCount then adds one back.
			for (int i = 0, lvSt = tapLV - 1; i < lvSt; i++) {
				if(i == 0){
					tapLV = 1;
				}

				tapATK = LvUpCount();
			}
		}

		// Runs at level 1 too, so tapLVnext is set whenever StatusFormat returns.
		NextExpSet();
	}

	/// <summary>
	/// Fills the per-row UI references by walking the direct children of each PlayerStObjN window,
	/// with N equal to row + 1. Only direct children are matched by name; deeper texts are reached
	/// through GetComponentInChildren on the named child. Helper names come from list row i - 1.
	/// </summary>
	public void HelperSet() {
		for (int i = 0; i < charaAllNum; i++) {
			stWindowObj[i] = GameObject.Find("PlayerStObj" + (i + 1));
			foreach (Transform child in stWindowObj[i].transform) {
				if (i > 0) {
					if (child.name == "CharaName_Text") {
						child.GetComponent<Text>().text = manager.entityHelperList.sheets[0].list[i - 1].HelperName;
					}

					// Cases 1 to 6 make the same lookups at index i - 1; a row above 6 gets its
					// name but no stored references.
					switch (i) {
						case 1:
							if (child.name == "CharaAtk_Text") {
								helperAtkText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvNum_Text") {
								helperLvText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvUpCoin_Text") {
								helperNextText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "Btn_LvUp") {
								helperAddAtkText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "Btn_Lock") {
								helperLockBtn[i - 1] = child.GetComponent<Button>();
							}

							if (child.name == "AtkRate_Icon") {
								helperAtkRateObj[i - 1] = child.gameObject;
								helperAtkRateText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "LvUpNavi_Text") {
								helperNextAtkRateUpText[i - 1] = child.GetComponentInChildren<Text>();
							}
							break;

						case 2:
							if (child.name == "CharaAtk_Text") {
								helperAtkText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvNum_Text") {
								helperLvText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvUpCoin_Text") {
								helperNextText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "Btn_LvUp") {
								helperAddAtkText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "Btn_Lock") {
								helperLockBtn[i - 1] = child.GetComponent<Button>();
							}

							if (child.name == "AtkRate_Icon") {
								helperAtkRateObj[i - 1] = child.gameObject;
								helperAtkRateText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "LvUpNavi_Text") {
								helperNextAtkRateUpText[i - 1] = child.GetComponentInChildren<Text>();
							}
							break;

						case 3:
							if (child.name == "CharaAtk_Text") {
								helperAtkText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvNum_Text") {
								helperLvText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvUpCoin_Text") {
								helperNextText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "Btn_LvUp") {
								helperAddAtkText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "Btn_Lock") {
								helperLockBtn[i - 1] = child.GetComponent<Button>();
							}

							if (child.name == "AtkRate_Icon") {
								helperAtkRateObj[i - 1] = child.gameObject;
								helperAtkRateText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "LvUpNavi_Text") {
								helperNextAtkRateUpText[i - 1] = child.GetComponentInChildren<Text>();
							}
							break;

						case 4:
							if (child.name == "CharaAtk_Text") {
								helperAtkText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvNum_Text") {
								helperLvText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvUpCoin_Text") {
								helperNextText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "Btn_LvUp") {
								helperAddAtkText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "Btn_Lock") {
								helperLockBtn[i - 1] = child.GetComponent<Button>();
							}

							if (child.name == "AtkRate_Icon") {
								helperAtkRateObj[i - 1] = child.gameObject;
								helperAtkRateText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "LvUpNavi_Text") {
								helperNextAtkRateUpText[i - 1] = child.GetComponentInChildren<Text>();
							}
							break;

						case 5:
							if (child.name == "CharaAtk_Text") {
								helperAtkText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvNum_Text") {
								helperLvText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvUpCoin_Text") {
								helperNextText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "Btn_LvUp") {
								helperAddAtkText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "Btn_Lock") {
								helperLockBtn[i - 1] = child.GetComponent<Button>();
							}

							if (child.name == "AtkRate_Icon") {
								helperAtkRateObj[i - 1] = child.gameObject;
								helperAtkRateText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "LvUpNavi_Text") {
								helperNextAtkRateUpText[i - 1] = child.GetComponentInChildren<Text>();
							}
							break;

						case 6:
							if (child.name == "CharaAtk_Text") {
								helperAtkText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvNum_Text") {
								helperLvText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "LvUpCoin_Text") {
								helperNextText[i - 1] = child.GetComponent<Text>();
							}

							if (child.name == "Btn_LvUp") {
								helperAddAtkText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "Btn_Lock") {
								helperLockBtn[i - 1] = child.GetComponent<Button>();
							}

							if (child.name == "AtkRate_Icon") {
								helperAtkRateObj[i - 1] = child.gameObject;
								helperAtkRateText[i - 1] = child.GetComponentInChildren<Text>();
							}

							if (child.name == "LvUpNavi_Text") {
								helperNextAtkRateUpText[i - 1] = child.GetComponentInChildren<Text>();
							}
							break;
					}
				}
				else {
					// Row 0 is the player's window, so it fills the player-only fields instead of
					// the helper arrays.
					if (child.name == "CharaName_Text") {
						child.GetComponent<Text>().text = "あなた";
					}

					if (child.name == "CharaAtk_Text") {
						playerAtkText = child.GetComponent<Text>();
					}

					if (child.name == "LvNum_Text") {
						playerLvText = child.GetComponent<Text>();
					}

					if (child.name == "LvUpCoin_Text") {
						playerLvUpCoinText = child.GetComponent<Text>();
					}

					if (child.name == "Btn_LvUp") {
						playerAddAtkText = child.GetComponentInChildren<Text>();
					}

					if (child.name == "AtkRate_Icon") {
						atkRateObj = child.gameObject;
						atkRateText = child.GetComponentInChildren<Text>();
					}

					if (child.name == "LvUpNavi_Text") {
						nextAtkRateUpText = child.GetComponentInChildren<Text>();
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the full gauge scale to 2 before clearing the battle UI; it relies on the texts Awake
	/// cached.
	/// </summary>
	void Start() {
		enemyHPGaugeSc = 2f;
		enemyTimerGaugeSc = 2f;

		BtlUIFormat();
	}

	/// <summary>
	/// Resets the display between encounters: refreshes the knockout and coin labels, blanks HP,
	/// time and message, and hides both panels until EnemyEncount shows the name again.
	/// </summary>
	void BtlUIFormat() {
		koBaseText.text = "現在:" + string.Format("{0:#,0}", knockOutCount) + "人成功";
		coinBaseText.text = string.Format("{0:#,0}", money);

		enemyHPText.text = string.Empty;
		enemyTimeText.text = string.Empty;
		messText.text = string.Empty;

		messPanelObj.SetActive(false);
		namePanelObj.SetActive(false);
	}

	/// <summary>
	/// Returns both bars found by EnemyInstance to full width; only x changes, y keeps its current
	/// value.
	/// </summary>
	void GaugeInstance() {
		enemyHPGaugeObj.transform.localScale = new Vector2(enemyHPGaugeSc, enemyHPGaugeObj.transform.localScale.y);
		enemyTimerGaugeObj.transform.localScale = new Vector2(enemyTimerGaugeSc, enemyTimerGaugeObj.transform.localScale.y);
	}

	/// <summary>
	/// Spawns the next enemy offscreen, dresses it, sets its HP and 10-second timer, then hands off
	/// to EnemyEncount. The talk, enemy and word lists are loaded onto manager only when missing.
	/// </summary>
	public void EnemyInstance() {
		if (manager.entityEnemyList == null) {
			manager.entityEnemyList = Resources.Load("Data/EnemyList") as Entity_enemy_list;
		}

		if (manager.entityTalkList == null) {
			manager.entityTalkList = Resources.Load("Data/TalkList") as Entity_talk_list;
		}

		if (manager.entityWordList == null) {
			manager.entityWordList = Resources.Load("Data/AtkWordList") as Entity_atkword_list;
		}

		// Spawns at x 12 with y between -12 and 0, and EnemyEncount tweens it to (0, 1.8). The
		// gauges and sprite parts are then found by name, which resolves to this instance because
		// the previous one is already gone.
		instEnemyObj = Instantiate(enemyObj, new Vector2(12, 0 + Random.Range(0f, -12f)), transform.rotation) as GameObject;
		enemyHPGaugeObj = GameObject.Find("EnemyHPbar");
		enemyTimerGaugeObj = GameObject.Find("EnemyTimebar");

		enemyBodySp = GameObject.Find("EnemyBody").GetComponent<SpriteRenderer>();
		enemyFaceSp = GameObject.Find("EnemyFace").GetComponent<SpriteRenderer>();
		enemyFrontHairSp = GameObject.Find("EnemyHairFront").GetComponent<SpriteRenderer>();
		enemyBackHairSp = GameObject.Find("EnemyHairBack").GetComponent<SpriteRenderer>();

		randomEnemy = true;

		// Random.Range(0, 14) yields 0 to 13, so one spawn in fourteen uses a fixed list enemy and
		// the rest are assembled at random.
		if (Random.Range(0, 14) == 1) {
			randomEnemy = false;
		}

		if (!randomEnemy) {
			// Integer Random.Range excludes its upper bound, so this draws rows 1 to Count - 1 and
			// never row 0.
			enemySelectID = Random.Range(1, manager.entityEnemyList.sheets[0].list.Count);
			enemySelectParam = manager.entityEnemyList.sheets[0].list[enemySelectID];

			enemyBodySp.sprite = Resources.Load<Sprite>("Img/body_" + enemySelectParam.BodyNum);
			enemyFaceSp.sprite = Resources.Load<Sprite>("Img/face_" + enemySelectParam.FaceNum + "_" + 1);

			// Sprite suffix 1 is the normal variant; EnemyID 7 takes hair variant 2. Faces switch
			// to suffix 2 on a knockout and 3 on an escape.
			if (enemySelectParam.EnemyID != 7) {
				enemyFrontHairSp.sprite = Resources.Load<Sprite>("Img/hairfront_" + enemySelectParam.HairFNum + "_" + 1);
				enemyBackHairSp.sprite = Resources.Load<Sprite>("Img/hairback_" + enemySelectParam.HairBNum + "_" + 1);
			}
			else {
				enemyFrontHairSp.sprite = Resources.Load<Sprite>("Img/hairfront_" + enemySelectParam.HairFNum + "_" + 2);
				enemyBackHairSp.sprite = Resources.Load<Sprite>("Img/hairback_" + enemySelectParam.HairBNum + "_" + 2);
			}
		}

		else {
			// Random enemies take their HP divisor and other row fields from row 0.
			enemySelectID = 0;
			enemySelectParam = manager.entityEnemyList.sheets[0].list[enemySelectID];

			// Each part is drawn from 1 to its count inclusive, hence the + 1. Back hair copies
			// the front index so the pair match, and only their variants 1 to 3 are drawn
			// separately.
			randomBodyNum = Random.Range(1, randBodyAllNum + 1);
			randomFaceNum = Random.Range(1, randFaceAllNum + 1);
			randomHairFNum = Random.Range(1, randHairAllNum + 1);
			randomHairBNum = randomHairFNum;
			// Draws talk rows 1 to Count - 1, then remaps 6, 7 and 13 to 1, 2 and 3, so a random
			// enemy never uses those three rows.
			randomTalkNum = Random.Range(1, manager.entityTalkList.sheets[0].list.Count);

			switch (randomTalkNum) {
				case 6:
				randomTalkNum = 1;
				break;

				case 7:
				randomTalkNum = 2;
				break;

				case 13:
				randomTalkNum = 3;
				break;
			}

			// When face and body indices coincide the face steps one down, or up from 1: body 3
			// with face 3 gives face 2, body 1 with face 1 gives face 2.
			if (randomBodyNum == randomFaceNum) {
				if (randomFaceNum > 1) {
					randomFaceNum = randomFaceNum - 1;
				}

				else {
					randomFaceNum = randomFaceNum + 1;
				}
			}
			enemyBodySp.sprite = Resources.Load<Sprite>("Img/body_" + randomBodyNum);
			enemyFaceSp.sprite = Resources.Load<Sprite>("Img/face_" + randomFaceNum + "_" + 1);
			enemyFrontHairSp.sprite = Resources.Load<Sprite>("Img/hairfront_" + randomHairFNum + "_" + Random.Range(1,4));
			enemyBackHairSp.sprite = Resources.Load<Sprite>("Img/hairback_" + randomHairBNum + "_" + Random.Range(1,4));

			if (manager.entityNameList == null) {
				manager.entityNameList = Resources.Load("Data/NameList") as Entity_name_list;
			}

			// First and second names are drawn independently from every row, 0 to Count - 1.
			int randomFirstNameNum = Random.Range(0,manager.entityNameList.sheets[0].list.Count);
			int randomSecondNameNum = Random.Range(0,manager.entityNameList.sheets[0].list.Count);

			random1stName = manager.entityNameList.sheets[0].list[randomFirstNameNum].FirstName;
			random2ndName = manager.entityNameList.sheets[0].list[randomSecondNameNum].SecondName;
		}

		// Casting before multiplying keeps the square in long; an int product would overflow once
		// knockOutCount passes 46340.
		long knockOutSq = (long)knockOutCount * (long)knockOutCount;
		// HP formula: with knockOutCount 10 and Hp 2, knockOutSq is 100, so 100 + 100/2/2 + 10000 +
		// 1000 = 11125, then a third more gives 14833. A row whose Hp is zero throws on this
		// division.
		enemyHP = knockOutSq + knockOutSq / 2 / enemySelectParam.Hp + 1000 * knockOutCount + 1000;
		long defHP = enemyHP / 3;
		enemyHP = enemyHP + defHP;
		enemyMaxHP = enemyHP;

		// The gauge maximum is capped at manager.longMaxNum.
		if(enemyMaxHP > manager.longMaxNum) {
			enemyMaxHP = manager.longMaxNum;
		}

		// Each enemy gets 10 seconds, counted down by EnemyTimer only once btlOn is set.
		enemyTimer = 10.0f;
		enemyMaxTimer = enemyTimer;

		// Runs as a coroutine so this method returns at once while the slide-in plays.
		StartCoroutine("EnemyEncount");

		manager.soundManager.SEPlay(8, 0.3f);

	}

	/// <summary>
	/// Waits out the one-second slide-in, then opens the fight: btlOn, HP and time texts, the name
	/// panel, a fresh atkTotal, the timer and average loops, and the helpers' HelpBack. Taps before
	/// btlOn still lower HP, but only a hit after it is set can end the fight.
	/// </summary>
	IEnumerator EnemyEncount() {
		float tweenTime = 1.0f;
		GameObject targetObj = instEnemyObj;

		iTween.MoveTo(targetObj, iTween.Hash("x", 0, "y", 1.8f, "time", tweenTime));

		yield return new WaitForSeconds(tweenTime);

		btlOn = true;

		enemyHPText.text = string.Format("{0:#,0}", enemyHP);
		enemyTimeText.text = enemyTimer.ToString("f2");

		namePanelObj.SetActive(true);

		// Fixed enemies show their list name; random ones show the two drawn names joined by a
		// space.
		if (!randomEnemy) {
			enemyNameText.text = enemySelectParam.EnemyName;
		}

		else {
			enemyNameText.text = random1stName + " " + random2ndName;
		}

		// Zeroed here so damage dealt during the slide-in does not count toward the first
		// one-second window.
		atkTotal = 0;
		StartCoroutine("AtkAveResearch");
		StartCoroutine("EnemyTimer");

		HelpActionBack();
	}

	void HelpActionAct () {}

	/// <summary>
	/// For each helperBuyID the matching case starts HelpBack(0.5f) on a set of helpers; 0 and
	/// values above 6 start none. It is called when a fight opens and again when it ends, and the
	/// coroutines run on this component.
	/// </summary>
	public void HelpActionBack () {
		switch(helperBuyID) {
			case 0:
			break;

			case 1:
			StartCoroutine(helper_1.HelpBack(0.5f));
			break;

			case 2:
			StartCoroutine(helper_1.HelpBack(0.5f));
			StartCoroutine(helper_2.HelpBack(0.5f));
			break;

			case 3:
			StartCoroutine(helper_1.HelpBack(0.5f));
			StartCoroutine(helper_2.HelpBack(0.5f));
			break;

			case 4:
			StartCoroutine(helper_1.HelpBack(0.5f));
			StartCoroutine(helper_2.HelpBack(0.5f));
			StartCoroutine(helper_4.HelpBack(0.5f));
			break;

			case 5:
			StartCoroutine(helper_1.HelpBack(0.5f));
			StartCoroutine(helper_2.HelpBack(0.5f));
			StartCoroutine(helper_4.HelpBack(0.5f));
			break;

			case 6:
			StartCoroutine(helper_1.HelpBack(0.5f));
			StartCoroutine(helper_2.HelpBack(0.5f));
			StartCoroutine(helper_4.HelpBack(0.5f));
			StartCoroutine(helper_6.HelpBack(0.5f));
			break;
		}
	}

	/// <summary>
	/// Subtracts frame time each frame, since WaitForSeconds(0) resumes on the next frame, and
	/// scales the bar by remaining over max: 5 s left of 10 gives x scale 1.
	/// </summary>
	IEnumerator EnemyTimer() {
		while (btlOn) {
			enemyTimer -= 1.0f * Time.deltaTime;

			if (enemyTimer <= 0) {
				enemyTimer = 0;
				// EnemyEscape clears btlOn before its first yield, so this loop ends after the
				// current pass and the escape starts once.
				StartCoroutine("EnemyEscape");
			}

			enemyTimeText.text = enemyTimer.ToString("f1") + "秒";
			enemyTimerGaugeObj.transform.localScale = new Vector2(enemyTimer / enemyMaxTimer * enemyTimerGaugeSc, enemyTimerGaugeObj.transform.localScale.y);

			yield return new WaitForSeconds(0);
		}
	}

	IEnumerator EnemyOut() {
		manager.soundManager.SEPlay(9, 0.3f);

		// Cleared first so the timer and average loops stop and later hits cannot start EnemyOut
		// again.
		btlOn = false;

		HelpActionBack();
		// Floating tap texts still on screen are settled at once, before the payout.
		TextToCoinALL();

		if (!randomEnemy) {
			// Shows face variant 2 and the talk row's WinWord; fixed enemies use their TalkID,
			// random ones the remapped randomTalkNum.
			enemyFaceSp.sprite = Resources.Load<Sprite>("Img/face_" + enemySelectParam.FaceNum + "_" + 2);
			messPanelObj.SetActive(true);
			messText.text = manager.entityTalkList.sheets[0].list[enemySelectParam.TalkID].WinWord;
		}

		else {
			enemyFaceSp.sprite = Resources.Load<Sprite>("Img/face_" + randomFaceNum + "_" + 2);
			messPanelObj.SetActive(true);
			messText.text = manager.entityTalkList.sheets[0].list[randomTalkNum].WinWord;
		}

		// Stops counting at manager.intMaxNum so the int cannot wrap.
		if (knockOutCount < manager.intMaxNum) {
			knockOutCount++;
			totalKOText.text = "オトした美少女:" + string.Format("{0:#,0}", knockOutCount) + "人";
		}

		yield return new WaitForSeconds(0.5f);

		// Runs after knockOutCount was raised, so the bonus includes the new count.
		CoinAddSP();

		BtlUIFormat();

		float tweenTime = 1.2f;
		GameObject targetObj = instEnemyObj;

		// Colliders are turned off so the departing enemy stops registering hits during its exit
		// tween.
		foreach(Transform child in targetObj.transform) {
			if (child.name == "EnemyBody") {
			child.GetComponent<BoxCollider2D>().enabled = false;
			}

			if (child.name == "EnemyFace") {
			child.GetComponent<CircleCollider2D>().enabled = false;
			}
		}

		iTween.ScaleTo(targetObj, iTween.Hash("x", 5.0f, "y", 5.0f, "time", tweenTime));
		iTween.MoveTo(targetObj, iTween.Hash("x", 0f, "y", -10f, "time", tweenTime));
		iTween.FadeTo(targetObj, iTween.Hash("alpha", 0, "time", tweenTime));

		// The destroy delay equals the tween length, so the enemy vanishes as the zoom and fade
		// end; UnloadUnusedAssets then frees sprites nothing references.
		Destroy(instEnemyObj, tweenTime);

		Resources.UnloadUnusedAssets();

		yield return new WaitForSeconds(tweenTime);
		// The destroy due now takes effect only at the end of this frame, so one more frame passes.
		yield return null;

		EnemyInstance();

		GaugeInstance();

		// "0" marks that no knockout has happened; the stamp uses unpadded local date and time
		// fields.
		if (firstTime == "0") {
			System.DateTime timeNow = System.DateTime.Now;
			firstTime = timeNow.Year.ToString() + "年" + timeNow.Month + "月" + timeNow.Day + "日 " + timeNow.Hour + "時" + timeNow.Minute + "分" + timeNow.Second + "秒";
			firstTimeText.text = "はじめてオトした日時:" + firstTime;
		}

		// Saves after the new enemy is set up and firstTime is filled.
		manager.DataSave();
	}

	/// <summary>
	/// Handles a timeout the way EnemyOut handles a knockout, but with no count or bonus: face
	/// variant 3, the LoseWord line, and a slide off to x -15 over 1.2 s instead of the zoom.
	/// </summary>
	IEnumerator EnemyEscape() {
		manager.soundManager.SEPlay(10, 0.3f);

		btlOn = false;

		HelpActionBack();
		TextToCoinALL();

		if (!randomEnemy) {
			enemyFaceSp.sprite = Resources.Load<Sprite>("Img/face_" + enemySelectParam.FaceNum + "_" + 3);
			messPanelObj.SetActive(true);
			messText.text = manager.entityTalkList.sheets[0].list[enemySelectParam.TalkID].LoseWord;
		}

		else {
			enemyFaceSp.sprite = Resources.Load<Sprite>("Img/face_" + randomFaceNum + "_" + 3);
			messPanelObj.SetActive(true);
			messText.text = manager.entityTalkList.sheets[0].list[randomTalkNum].LoseWord;
		}

		yield return new WaitForSeconds(0.5f);

		BtlUIFormat();

		float tweenTime = 1.2f;

		GameObject targetObj = instEnemyObj;

		iTween.MoveTo(targetObj, iTween.Hash("x", -15f, "y", 0f, "time", tweenTime));

		Destroy(instEnemyObj, tweenTime);

		Resources.UnloadUnusedAssets();

		yield return new WaitForSeconds(tweenTime);
		// The extra frame lets the delayed Destroy finish, so the GameObject.Find calls in
		// EnemyInstance resolve to the new enemy instead of this one.
		yield return null;

		EnemyInstance();

		GaugeInstance();

		manager.DataSave();
	}

	/// <summary>
	/// One tap runs effect, attack word text, coin payout, totals, damage number and HP hit, in
	/// that order; it does not check btlOn.
	/// </summary>
	public void TapAct() {
		manager.effectManager.EffectCreate(0, 0, 0, 0);

		GameObject tapAtkObj;

		tapAtkObj = Instantiate(atkTextObj, new Vector2(Random.Range(-4.0f, 4.0f), 10.0f), transform.rotation) as GameObject;
		tapAtkObj.transform.SetParent(canvasMainObj.transform, true);
		// The word pool grows with level: with tapLVmax 1000 and 5 words the divisor is 100, so
		// level 250 gives 2 and words 0 to 1 are eligible. Below the divisor the result is 0, and
		// Random.Range(0, 0) returns 0.
		int atkWordPara = tapLV / (tapLVmax / 2 / manager.entityWordList.sheets[0].list.Count);

		// Capped at Count because the upper bound of Random.Range is exclusive, so the highest
		// index drawn is Count - 1.
		if (atkWordPara >= manager.entityWordList.sheets[0].list.Count) {
			atkWordPara = manager.entityWordList.sheets[0].list.Count;
		}

		int atkWordRandomPara = Random.Range(0, atkWordPara);

		tapAtkObj.GetComponent<Text>().text = manager.entityWordList.sheets[0].list[atkWordRandomPara].AtkWord;

		CoinAdd();

		// CoinAdd just set moneyAdd, so the text carries this tap's payout.
		StartCoroutine(tapAtkObj.GetComponent<BtlText>().DestroyToCoin(3f, moneyAdd));

		// Feeds the per-second figure that AtkAveResearch reports.
		atkTotal += tapATK;

		if (ttlTapNum < manager.intMaxNum) {
			ttlTapNum++;

			// The stats label is rewritten only while window 3 is open; WindowTextRefresh rewrites
			// it otherwise.
			if (manager.openWindowID == 3) {
				totalTapText.text = "累計告白回数:" + string.Format("{0:#,0}", ttlTapNum) + "回";
			}
		}

		// Damage number at enemyObj's transform plus 6 on y, scale 0.2, rising 1.5 units.
		BtlTextCreate(enemyObj, 1.5f, 1f, 0.6f, 0.8f, 0.2f, 0.0f, 6.0f, tapATK.ToString());

		enemyHPDown(tapATK);

		manager.soundManager.SEPlay(7, 0.3f);
	}

	/// <summary>
	/// Applies damage and clamps HP at 0. The float cast keeps the gauge ratio fractional: 7,000
	/// left of 14,000 gives 0.5 × 2, an x scale of 1.
	/// </summary>
	public void enemyHPDown(long downNum) {
		enemyHP -= downNum;

		if (enemyHP < 0) {
			enemyHP = 0;
		}

		enemyHPText.text = string.Format("{0:#,0}", enemyHP);

		enemyHPGaugeObj.transform.localScale = new Vector2((float)enemyHP / enemyMaxHP * enemyHPGaugeSc, enemyHPGaugeObj.transform.localScale.y);

		// The btlOn check lets EnemyOut start once, since EnemyOut clears btlOn before yielding.
		if (enemyHP <= 0 && btlOn) {
			StartCoroutine("EnemyOut");
		}
	}

	/// <summary>
	/// Loads every sprite in a sliced resource and returns the one whose name matches, or null when
	/// none does.
	/// </summary>
	public Sprite GetSprite(string fileName, string spriteName) {
		Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		return System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));

	}

	/// <summary>
	/// Does nothing on the title screen, at the level cap, or when money cannot cover tapLVnext.
	/// Otherwise it pays, LvUpCount raises tapLV and tapATK, and NextExpSet has to follow so
	/// tapLVnext matches the new level before the texts and colors refresh.
	/// </summary>
	public void TapLvUp() {
		if (manager.TitleOn) {
			return;
		}

		if (tapLV >= tapLVmax || money < tapLVnext) {
			return;
		}

		money -= tapLVnext;

		CoinTextRefresh();

		tapATK = LvUpCount();

		NextExpSet();
		WindowTextRefresh();
		manager.DataSave();
		manager.soundManager.SEPlay(11, 0.3f);
	}

	/// <summary>
	/// Raises tapLV first, so LvAtkRatioCount sees tapLVc equal to tapLV and leaves the multiplier
	/// icon alone; returns the new tapATK for the caller to store.
	/// </summary>
	long LvUpCount() {
		int atkRatio = 1;

		tapLV += 1;

		double addAtk = LvAtkRatioCount(atkRatio, tapLV);

		return ((long)addAtk);
	}

	/// <summary>
	/// Previews the next level's gain as its tapATK minus the current one. With tapLVc at tapLV +
	/// 1, LvAtkRatioCount also shows or hides the multiplier icon for the coming level, which keeps
	/// it current through WindowTextRefresh.
	/// </summary>
	long NextAtkCount() {
		int atkRatio = 1;
		int tapLVnextAtk = tapLV + 1;

		double addAtk = LvAtkRatioCount(atkRatio, tapLVnextAtk);

		return ((long)addAtk - tapATK);
	}

	/// <summary>
	/// Computes tapATK for level tapLVc as tapATK × 1.01 × atkRatio + 10 × tapLVc, capped at
	/// longMaxNum; from 100 at level 2 that is 101 + 20 = 121. atkRatio is 2 at 20, 40, 60, 80 and
	/// each multiple of 100 above 100, and 10 at 100. nextAtkRateUpText is rewritten, and the last
	/// branch that sets it wins.
	/// </summary>
	long LvAtkRatioCount(int atkRatio, int tapLVc) {
		nextAtkRateUpText.text = string.Empty;
		int ratioUpLv;

		if (tapLVc >= 20 && tapLVc < 100 && tapLVc % 20 == 0) {
			atkRatio = 2;
		}

		else if (tapLVc < 80) {
			// Names the next multiple of 20: level 37 gives 40. At 20, 40 or 60 this branch is
			// skipped and the label stays empty.
			ratioUpLv = (tapLVc / 20) * 20 + 20;
			nextAtkRateUpText.text = "★Lv" + ratioUpLv + "で魅力2倍アップ★";
		}

		if (tapLVc == 100) {
			atkRatio = 10;
		}

		else if (tapLVc >= 80 && tapLVc < 100) {
			// Levels 80 to 99, 80 included, point to the tenfold step at 100.
			ratioUpLv = 100;
			nextAtkRateUpText.text = "★Lv" + ratioUpLv + "で魅力10倍アップ★";
		}

		if (tapLVc > 100 && tapLVc % 100 == 0) {
			atkRatio = 2;
		}

		else if (tapLVc >= 100 && tapLVc < tapLVmax) {
			// From 100 to below tapLVmax it names the next hundred: level 100 shows 200, level 250
			// shows 300.
			ratioUpLv = (tapLVc / 100) * 100 + 100;
			nextAtkRateUpText.text = "★Lv" + ratioUpLv + "で魅力2倍アップ★";
		}

		double upTotal = (tapATK * 1.01) * atkRatio + tapLVc * 10;

		if (upTotal > manager.longMaxNum) {
			upTotal = manager.longMaxNum;
		}

		// Only a look-ahead call, with tapLVc above tapLV, touches the icon: it shows the
		// multiplier for a boosted level and hides it otherwise.
		if (tapLVc > tapLV && atkRatio > 1) {
			atkRateObj.SetActive(true);
			atkRateText.text = atkRatio.ToString();
		}

		else if (tapLVc > tapLV && atkRatio == 1) {
			atkRateObj.SetActive(false);
		}

		return ((long)upTotal);

	}

	/// <summary>
	/// Cost is 100n + n³ + n² - 2 with n = tapLV - 1, except level 1, which uses n = 1. Levels 1
	/// and 2 both cost 100; level 5 costs 400 + 64 + 16 - 2 = 478.
	/// </summary>
	public void NextExpSet() {
		tapLVnext = 100 * tapLV + tapLV * tapLV * tapLV + tapLV * tapLV - 2;

		if (tapLV > 1) {
			int tapLVPara = tapLV - 1;
			tapLVnext = 100 * tapLVPara + tapLVPara * tapLVPara * tapLVPara + tapLVPara * tapLVPara - 2;
		}
	}

	/// <summary>
	/// Per-tap payout is tapLVnext / tapLV / 5 + 100 + knockOutCount in integer division, at least
	/// 120. Level 5 with cost 478 and no knockouts: 478 / 5 = 95, / 5 = 19, + 100 = 119, raised to
	/// 120. At the cap both money and getCoinTotal are pinned at longMaxNum.
	/// </summary>
	public void CoinAdd() {
		moneyAdd = tapLVnext / tapLV / 5 + 100;
		moneyAdd += knockOutCount;

		if (moneyAdd < 120) {
			moneyAdd = 120;
		}

		money += moneyAdd;
		getCoinTotal += moneyAdd;

		if (money > manager.longMaxNum) {
			money = manager.longMaxNum;
			getCoinTotal = manager.longMaxNum;
		}

		CoinTextRefresh();

		if (manager.openWindowID == 3) {
			totalGetCoinText.text = "累計獲得ハート:" + string.Format("{0:#,0}", getCoinTotal);
		}
	}


	/// <summary>
	/// Knockout bonus: the same base as CoinAdd times 10, so at least 1,200; moneyAdd keeps the
	/// base, not the bonus.
	/// </summary>
	void CoinAddSP() {
		moneyAdd = tapLVnext / tapLV / 5 + 100;
		moneyAdd += knockOutCount;

		if (moneyAdd < 120) {
			moneyAdd = 120;
		}

		long Bonus = moneyAdd * 10;

		money += Bonus;
		getCoinTotal += Bonus;

		if (money > manager.longMaxNum) {
			money = manager.longMaxNum;
			getCoinTotal = manager.longMaxNum;
		}

		CoinTextRefresh();

		if (manager.openWindowID == 3) {
			totalGetCoinText.text = "累計獲得ハート:" + string.Format("{0:#,0}", getCoinTotal);
		}
	}

	/// <summary>
	/// The header coin label always updates; the base label only while window 0 is open, and the
	/// cost colors only while window 1 is.
	/// </summary>
	public void CoinTextRefresh() {
		coinText.text = string.Format("{0:#,0}", money);

		if (manager.openWindowID == 0) {
			coinBaseText.text = string.Format("{0:#,0}", money);
		}

		if (manager.openWindowID == 1) {
			FontColorCheck();
		}
	}

	/// <summary>
	/// Writes the same two labels BtlUIFormat sets, without touching the battle texts or panels.
	/// </summary>
	public void BaseTextRefresh() {
		koBaseText.text = "現在:" + string.Format("{0:#,0}", knockOutCount) + "人成功";
		coinBaseText.text = string.Format("{0:#,0}", money);
	}

	/// <summary>
	/// Refreshes the player row and the stats labels. NextAtkCount supplies the preview gain and,
	/// through LvAtkRatioCount, also updates the milestone label and multiplier icon.
	/// </summary>
	public void WindowTextRefresh() {
		playerLvUpCoinText.text = string.Format("{0:#,0}", tapLVnext);
		FontColorCheck();

		playerAtkText.text = string.Format("{0:#,0}", tapATK);
		playerLvText.text = tapLV.ToString();
		playerAddAtkText.text = "+" + NextAtkCount().ToString();

		atkMaxRateText.text = "最大魅力:" + string.Format("{0:#,0}", atkMaxRate) + "/秒";
		totalKOText.text = "オトした美少女:" + string.Format("{0:#,0}", knockOutCount) + "人";
		totalTapText.text = "累計告白回数:" + string.Format("{0:#,0}", ttlTapNum) + "回";
		totalGetCoinText.text = "累計獲得ハート:" + string.Format("{0:#,0}", getCoinTotal);
		firstTimeText.text = "はじめてオトした日時:" + firstTime;
	}

	/// <summary>
	/// Colors each cost label blue when money covers it and red otherwise. The second pass runs
	/// after the level-up pass and overrides the row of the next helper to unlock, where helperID -
	/// 1 equals helperBuyID, judging it by helperReleasePrice instead.
	/// </summary>
	public void FontColorCheck() {
		Color BlueW = new Color(0.15f, 0.15f, 1f);
		Color BRedW = new Color(1f, 0.15f, 0.15f);

		if (money >= tapLVnext) {
			playerLvUpCoinText.color = BlueW;
		}

		else {
			playerLvUpCoinText.color = BRedW;
		}

		//Helper分割

		if (money >= helper_1.helperLvNext) {
			helperNextText[0].color = BlueW;
		}

		else {
			helperNextText[0].color = BRedW;
		}

		if (money >= helper_2.helperLvNext) {
			helperNextText[1].color = BlueW;
		}

		else {
			helperNextText[1].color = BRedW;
		}

		if (money >= helper_3.helperLvNext) {
			helperNextText[2].color = BlueW;
		}

		else {
			helperNextText[2].color = BRedW;
		}

		if (money >= helper_4.helperLvNext) {
			helperNextText[3].color = BlueW;
		}

		else {
			helperNextText[3].color = BRedW;
		}

		if (money >= helper_5.helperLvNext) {
			helperNextText[4].color = BlueW;
		}

		else {
			helperNextText[4].color = BRedW;
		}

		if (money >= helper_6.helperLvNext) {
			helperNextText[5].color = BlueW;
		}

		else {
			helperNextText[5].color = BRedW;
		}

		//Helperロック解除分割

		if (helperBuyID == helper_1.helperID - 1) {
			if (money >= helperReleasePrice) {
				helperNextText[0].color = BlueW;
			}

			else {
				helperNextText[0].color = BRedW;
			}
		}

		if (helperBuyID == helper_2.helperID - 1) {
			if (money >= helperReleasePrice) {
				helperNextText[1].color = BlueW;
			}

			else {
				helperNextText[1].color = BRedW;
			}
		}

		if (helperBuyID == helper_3.helperID - 1) {
			if (money >= helperReleasePrice) {
				helperNextText[2].color = BlueW;
			}

			else {
				helperNextText[2].color = BRedW;
			}
		}

		if (helperBuyID == helper_4.helperID - 1) {
			if (money >= helperReleasePrice) {
				helperNextText[3].color = BlueW;
			}

			else {
				helperNextText[3].color = BRedW;
			}
		}

		if (helperBuyID == helper_5.helperID - 1) {
			if (money >= helperReleasePrice) {
				helperNextText[4].color = BlueW;
			}

			else {
				helperNextText[4].color = BRedW;
			}
		}

		if (helperBuyID == helper_6.helperID - 1) {
			if (money >= helperReleasePrice) {
				helperNextText[5].color = BlueW;
			}

			else {
				helperNextText[5].color = BRedW;
			}
		}
	}

	/// <summary>
	/// Each second shows atkTotal as damage per second, records a new best in atkMaxRate and zeroes
	/// the total. Once btlOn is cleared the loop ends on its next wake, and damage counted since
	/// the last reset is reported one more time.
	/// </summary>
	IEnumerator AtkAveResearch() {
		while (btlOn)
		{
			 averageText.text = string.Format("{0:#,0}", atkTotal) + "/秒";

			 if (atkTotal > atkMaxRate) {
				 atkMaxRate = atkTotal;

				 WindowTextRefresh();
			 }

			 atkTotal = 0;

			 yield return new WaitForSeconds(1.0f);
		}

		if (!btlOn && atkTotal > 0) {
			averageText.text = string.Format("{0:#,0}", atkTotal) + "/秒";

			if (atkTotal > atkMaxRate) {
				atkMaxRate = atkTotal;

				WindowTextRefresh();
			}
		}
	}

	/// <summary>
	/// Settles every object tagged AtkText at once through DestroyToCoinAct(0); each tagged object
	/// needs a BtlText component.
	/// </summary>
	void TextToCoinALL() {
		GameObject[] tagCount = GameObject.FindGameObjectsWithTag("AtkText");

		foreach(GameObject child in tagCount) {
			child.GetComponent<BtlText>().DestroyToCoinAct(0);
		}
	}

	/// <summary>
	/// Spawns a text at col's position plus (posX, posY), parents it to the main canvas keeping
	/// world position, scales it by fontScale, fills both the text and its back copy, and tweens it
	/// up by tweenY over one second; the object is destroyed after 0.5 s.
	/// </summary>
	public void BtlTextCreate(GameObject col, float tweenY, float colorR, float colorG, float colorB, float fontScale, float posX, float posY, string messTxt) {
		GameObject instDamageTextObj;

		instDamageTextObj = Instantiate(damageTextObj, new Vector2(col.transform.position.x + posX, col.transform.position.y + posY), Quaternion.Euler(0, 0, 0)) as GameObject;

		foreach (Transform child in instDamageTextObj.transform) {
			if (child.name == "BtlText") {
				btlTxt = child.GetComponent<Text>();
			}

			if (child.name == "BtlTextBack") {
				btlTxtBack = child.GetComponent<Text>();
			}
		}

		instDamageTextObj.transform.SetParent(canvasMainObj.transform, true);

		instDamageTextObj.transform.localScale = new Vector2(instDamageTextObj.transform.localScale.x * fontScale, instDamageTextObj.transform.localScale.y * fontScale);

		btlTxt.text = messTxt;
		btlTxtBack.text = messTxt;

		btlTxt.color = new Color(colorR, colorG, colorB, 255);

		Destroy(instDamageTextObj, 0.5f);

		iTween.MoveTo(instDamageTextObj, iTween.Hash("y", instDamageTextObj.transform.position.y + tweenY, "time", 1f, "easetype", iTween.EaseType.easeOutCubic));
	}

	/// <summary>
	/// Hides helper rows past the next unlockable one and the lock buttons of helpers already
	/// bought. With helperLockID 1 and helperBuyID 1, rows 3 onward are hidden, and so is lock
	/// button 0.
	/// </summary>
	public void StWindowManage() {
		for (int i = helperLockID + 2; i < charaAllNum; i++) {
			stWindowObj[i].SetActive(false);
		}

		for (int i = helperBuyID; i > 0; i--) {
			helperLockBtn[i - 1].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Unlocks the next helper when money covers the price: pays, raises helperLockID and the
	/// price, hides the lock button at the old helperBuyID, advances helperBuyID and shows the
	/// following row. From a fresh start: pay 20000, helperLockID 1, price 200,000, button 0
	/// hidden, helperBuyID 1, row 2 shown.
	/// </summary>
	public void HelperLockRelease() {
		if (manager.TitleOn) {
			return;
		}

		if (money >= helperReleasePrice) {
			money -= helperReleasePrice;
			CoinTextRefresh();
			helperLockID += 1;
			HelperReleasePrice();
			helperLockBtn[helperBuyID].gameObject.SetActive(false);
			helperBuyID += 1;

			// Keeps helperBuyID + 1 inside stWindowObj, whose length is charaAllNum.
			if (helperBuyID < charaAllNum - 1) {
				stWindowObj[helperBuyID + 1].SetActive(true);
			}

			HelperTextRefresh();
			FontColorCheck();
			manager.DataSave();
			manager.soundManager.SEPlay(11, 0.3f);
		}

		else {
			return;
		}
	}

	/// <summary>
	/// Computed in long so the square cannot overflow int: helperLockID 1 gives 200,000, 2 gives
	/// 770,000, 3 gives 1,720,000.
	/// </summary>
	public void HelperReleasePrice() {
		helperReleasePrice = 10000 + 190000 * ((long)helperLockID * (long)helperLockID);
	}

	/// <summary>
	/// Each helper refreshes its own texts; HelperLockRelease calls this after an unlock changes
	/// them.
	/// </summary>
	public void HelperTextRefresh()
	{
		helper_1.TextRefresh();
		helper_2.TextRefresh();
		helper_3.TextRefresh();
		helper_4.TextRefresh();
		helper_5.TextRefresh();
		helper_6.TextRefresh();
	}
}
