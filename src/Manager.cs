using UnityEngine;
using System.Collections;

/// <summary>
/// ゲーム全体の管理。データの保持、起動時の準備(セーブデータ読み込み・ステータス表示)、
/// タイトルのタップ、ウィンドウの切り替え、セーブを行う。
/// </summary>
public class Manager : MonoBehaviour {
	public BattleManager btlManager;
	public SoundManager soundManager;
	public EffectManager effectManager;

	public Entity_helper_list entityHelperList;
	public Entity_enemy_list entityEnemyList;
	public Entity_talk_list entityTalkList;
	public Entity_atkword_list entityWordList;
	public Entity_name_list entityNameList;

	//数値の上限(doubleに変換して戻してもあふれない値)
	public long longMaxNum = 1000000000000000000;
	public int intMaxNum = int.MaxValue;

	public int openWindowID;
	public bool TitleOn = true;

	//タイトル画面とウィンドウ(インスペクターで設定、2番はなし)
	public GameObject titleObj;
	public GameObject[] windowObj;

	void Awake() {
		btlManager = GetComponent<BattleManager>();
		soundManager = GetComponent<SoundManager>();
		effectManager = GetComponent<EffectManager>();
	}

	void Start() {
		DataLoad();

		//ステータスウィンドウを探すので、ウィンドウを隠す前に行う
		btlManager.HelperSet();
		btlManager.StatusFormat();

		btlManager.helper_1.HelperAwake();
		btlManager.helper_2.HelperAwake();
		btlManager.helper_3.HelperAwake();
		btlManager.helper_4.HelperAwake();
		btlManager.helper_5.HelperAwake();
		btlManager.helper_6.HelperAwake();

		btlManager.StWindowManage();

		WindowChange(0);
	}

	//タイトル画面のタップで最初の美少女を出す
	public void TitleTap() {
		if (!TitleOn) {
			return;
		}

		TitleOn = false;
		titleObj.SetActive(false);
		btlManager.EnemyInstance();
	}

	//ウィンドウの切り替え(開いたウィンドウの表示を更新)
	public void WindowChange(int windowID) {
		openWindowID = windowID;

		for (int i = 0; i < windowObj.Length; i++) {
			if (windowObj[i] != null) {
				windowObj[i].SetActive(i == windowID);
			}
		}

		btlManager.CoinTextRefresh();
		btlManager.BaseTextRefresh();
		btlManager.WindowTextRefresh();
		btlManager.HelperTextRefresh();
	}

	//セーブ
	public void DataSave() {
		PlayerPrefs.SetString("money", btlManager.money.ToString());
		PlayerPrefs.SetInt("knockOutCount", btlManager.knockOutCount);
		PlayerPrefs.SetInt("tapLV", btlManager.tapLV);
		PlayerPrefs.SetInt("ttlTapNum", btlManager.ttlTapNum);
		PlayerPrefs.SetString("atkMaxRate", btlManager.atkMaxRate.ToString());
		PlayerPrefs.SetString("getCoinTotal", btlManager.getCoinTotal.ToString());
		PlayerPrefs.SetString("firstTime", btlManager.firstTime);
		PlayerPrefs.SetInt("helperLockID", btlManager.helperLockID);
		PlayerPrefs.SetInt("helperBuyID", btlManager.helperBuyID);
		PlayerPrefs.SetString("helperReleasePrice", btlManager.helperReleasePrice.ToString());

		PlayerPrefs.SetInt("helperLv1", btlManager.helper_1.helperLv);
		PlayerPrefs.SetInt("helperLv2", btlManager.helper_2.helperLv);
		PlayerPrefs.SetInt("helperLv3", btlManager.helper_3.helperLv);
		PlayerPrefs.SetInt("helperLv4", btlManager.helper_4.helperLv);
		PlayerPrefs.SetInt("helperLv5", btlManager.helper_5.helperLv);
		PlayerPrefs.SetInt("helperLv6", btlManager.helper_6.helperLv);

		PlayerPrefs.Save();
	}

	//ロード(セーブがなければ新規ゲームの値)
	void DataLoad() {
		btlManager.money = long.Parse(PlayerPrefs.GetString("money", "0"));
		btlManager.knockOutCount = PlayerPrefs.GetInt("knockOutCount", 0);
		btlManager.tapLV = PlayerPrefs.GetInt("tapLV", 1);
		btlManager.ttlTapNum = PlayerPrefs.GetInt("ttlTapNum", 0);
		btlManager.atkMaxRate = long.Parse(PlayerPrefs.GetString("atkMaxRate", "0"));
		btlManager.getCoinTotal = long.Parse(PlayerPrefs.GetString("getCoinTotal", "0"));
		btlManager.firstTime = PlayerPrefs.GetString("firstTime", "0");
		btlManager.helperLockID = PlayerPrefs.GetInt("helperLockID", 0);
		btlManager.helperBuyID = PlayerPrefs.GetInt("helperBuyID", 0);
		btlManager.helperReleasePrice = long.Parse(PlayerPrefs.GetString("helperReleasePrice", "20000"));

		btlManager.helper_1.helperLv = PlayerPrefs.GetInt("helperLv1", 1);
		btlManager.helper_2.helperLv = PlayerPrefs.GetInt("helperLv2", 1);
		btlManager.helper_3.helperLv = PlayerPrefs.GetInt("helperLv3", 1);
		btlManager.helper_4.helperLv = PlayerPrefs.GetInt("helperLv4", 1);
		btlManager.helper_5.helperLv = PlayerPrefs.GetInt("helperLv5", 1);
		btlManager.helper_6.helperLv = PlayerPrefs.GetInt("helperLv6", 1);
	}
}
