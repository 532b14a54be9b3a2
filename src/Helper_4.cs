/*
 * Runs one buyable helper: it tracks level, power and the coin cost of the next level, writes them
 * into the battle manager's per-helper UI slots at index helperID-1, and lunges at the enemy in a
 * loop during battle. HelperAwake must run first, since it caches the Manager and the resting
 * position and seeds power from the helper table. A level-up goes HelperLvUp, LvUpCount,
 * LvAtkRatioCount, NextExpSet, TextRefresh, then saves. The attack loop alternates HelpAction and
 * HelpBack, using helperActive as a handshake flag.
 */
using UnityEngine;
using System.Collections;

public class Helper_4 : MonoBehaviour {

	public int helperLv=0;			//キャラのレベル
	public long helperLvNext;			//レベルアップに必要な経験値
	public long helperAtk;			//パワー値
	public int helperID=4;

	Manager manager;

	float defPosX;
	float defPosY;

	bool helperActive;

	public void HelperAwake () {
		manager=GameObject.Find("Manager").GetComponent<Manager>();
		defPosX=transform.position.x;
		defPosY=transform.position.y;
		helperActive=true;
		helperAtk=manager.entityHelperList.sheets[0].list[helperID-1].Atk;
		StatusFormat();	//表示を整える(Lvアップしなくても必要ステータス表示)

	}

	/// <summary>
	/// Rebuilds power for the current level by starting again from level 1: for helperLv 3, lvCount
	/// is 2, so the first pass drops the level to 1 and two LvUpCount calls take it back to 3.
	/// Levels 0 and 1 keep the base power.
	/// </summary>
	void StatusFormat(){
		if (helperLv>1) {
			int lvCount=helperLv-1;
			for (int i = 0; i < lvCount; i++) {
				if (i == 0) {
					helperLv = 1;
				}
				helperAtk = LvUpCount ();
			}

		}

		NextExpSet();
	}


	//経験値取得処理
	public void HelperLvUp(){

		//経験値が必要分たまっていれば次へ進む
		if (helperLv < 1000 && manager.btlManager.money >= helperLvNext){
		if (manager.btlManager.helperBuyID >= helperID)
		{

				manager.btlManager.money -= helperLvNext;
				manager.btlManager.CoinTextRefresh();
					
				helperAtk = LvUpCount();		//レベルアップに必要なステータスアップ
				
				NextExpSet();	//次のレベルアップに必要な経験値設定
				
				TextRefresh();	//各テキスト表示

				manager.DataSave();		//セーブを呼び出す

				manager.soundManager.SEPlay(11,0.3f);

		}
		}

	}


	//次にレベルアップに必要なパワーの増加量を計算して表示し、実際にアタックを加算処理
	private long LvUpCount(){

		helperLv++;	//レベルを１増加

		int atkRatio=1;

		// helperLv already holds the new level here, so LvAtkRatioCount sees tapLVc equal to
		// helperLv and leaves the multiplier badge untouched.
		double powerRatioTemp=LvAtkRatioCount(atkRatio,helperLv );


		return (long)powerRatioTemp;
	}

	//次にレベルアップで増加するパワーを計算して増加値を返す
	public long NextHelperAtkCount(){
		long nextHelperAtk;
		
		int atkRatio=1;
		int nextHelperLv=helperLv+1;
		
		double powerRatioTemp=LvAtkRatioCount(atkRatio,nextHelperLv );
		
		// Previews the gain by running the same formula for helperLv+1 against current power;
		// tapLVc is above helperLv, so the badge is shown or hidden as well.
		nextHelperAtk=(long)powerRatioTemp-helperAtk;
		
		return nextHelperAtk;
	}




	/// <summary>
	/// Levels 20, 40, 60 and 80 give ratio 2, level 100 gives 10, and 200, 300 and so on up to 1000
	/// give 2. Every other level gives 1 and posts a hint for the next milestone, e.g. 35 hints
	/// Lv40, 90 hints Lv100 and 150 hints Lv200.
	/// </summary>
	private long LvAtkRatioCount(int atkRatio,int tapLVc){

		manager.btlManager.helperNextAtkRateUpText[helperID-1].text=string.Empty;

		int preUpLv=0;
		if (tapLVc >= 20 && tapLVc < 100 && tapLVc % 20 == 0) {
			atkRatio = 2;
		} else if (tapLVc < 80) {
			preUpLv=(tapLVc / 20) * 20 + 20;
			manager.btlManager.helperNextAtkRateUpText[helperID-1].text="★Lv"+preUpLv+"で魅力2倍アップ★";
		}
		
		if (tapLVc == 100) {
			atkRatio = 10;
		}else if (tapLVc>=80 && tapLVc<100){
			preUpLv=100;
			manager.btlManager.helperNextAtkRateUpText[helperID-1].text="★Lv"+preUpLv+"で魅力10倍アップ★";
		}
		
		if (tapLVc > 100 && tapLVc % 100 == 0) {
			atkRatio = 2;
		}else if (tapLVc>=100 && tapLVc<1000){
			preUpLv=(tapLVc / 100) * 100 + 100;
			manager.btlManager.helperNextAtkRateUpText[helperID-1].text="★Lv"+preUpLv+"で魅力2倍アップ★";
		}
		
		// Power compounds: with helperAtk 100 at level 5, the result is 100*1.01*1 + 50 = 151. It
		// is clamped while still a double, before the cast to long.
		double powerRatioTemp=(helperAtk*1.01 * atkRatio) + (tapLVc * 10);
		
		if (powerRatioTemp>manager.longMaxNum){
			powerRatioTemp=manager.longMaxNum;
		}
		
		if (tapLVc > helperLv && atkRatio>1)
		{
			manager.btlManager.helperAtkRateObj[helperID-1].SetActive(true);
			manager.btlManager.helperAtkRateText[helperID-1].text=atkRatio.ToString();
		}
		else if (tapLVc > helperLv && atkRatio==1 )
		{
			manager.btlManager.helperAtkRateObj[helperID-1].SetActive(false);
			
		}
		return (long)powerRatioTemp;
	}


	public void NextExpSet(){
		// Past level 1 this uses n = helperLv-1 in 100n + n³ + n² - 2, so levels 1 and 2 both cost
		// 100 and level 3 costs 200+8+4-2 = 210.
		helperLvNext=(100*helperLv) + (helperLv*helperLv*helperLv) + (helperLv*helperLv) - 2;

		if (helperLv>1) {
			int helperLvTemp=helperLv-1;
			helperLvNext=(100*helperLvTemp) + (helperLvTemp*helperLvTemp*helperLvTemp) + (helperLvTemp*helperLvTemp) - 2;

		}

	}

	//各テキスト表示
	public void TextRefresh(){
		
		manager.btlManager.helperAtkText[helperID-1].text=string.Format("{0:#,0}",helperAtk);	//パワー値表示
		manager.btlManager.helperLvText[helperID-1].text=helperLv.ToString();	//レベル表示
		manager.btlManager.helperNextText[helperID-1].text=string.Format("{0:#,0}",helperLvNext);		//次の必要経験値
		manager.btlManager.helperAddAtkText[helperID-1].text="+"+NextHelperAtkCount().ToString();	//次のアップ後のパワー増加値
		
		// When helperBuyID is one short of this helperID, the cost field shows helperReleasePrice
		// instead.
		if (manager.btlManager.helperBuyID==helperID-1)
		{
			manager.btlManager.helperNextText[helperID-1].text=string.Format("{0:#,0}",manager.btlManager.helperReleasePrice);
			
		}
	}

	
	public IEnumerator HelpAction () {
		helperActive=true;
		if (!manager.btlManager.btlOn) {				//btlManagerのbtlOn(バトル中か？)がfalseだったら動作ストップ
			StartCoroutine(HelpBack(0.5f));	//時間設定とコイルーチン
			yield break;								//コイルーチン外に出す
		}
		float tweenTime=2.4f;
		iTween.MoveTo(gameObject,iTween.Hash("x",-3.0f,"y",-1.0f,"time",tweenTime,"easetype",iTween.EaseType.easeInOutBack));
		iTween.RotateTo(gameObject,iTween.Hash("z",Random.Range(-22.5f,22.5f),"time",tweenTime,"easetype",iTween.EaseType.easeInOutBack));
		
		yield return new WaitForSeconds(tweenTime);			//設定時間待つ
			
		if (!manager.btlManager.btlOn) {				//上記間にbtlManagerのbtlOn(バトル中か？)がfalseだったら動作ストップ
			StartCoroutine(HelpBack(0.5f));	//時間設定とコイルーチン
			yield break;
		}
			
			
		// HelpBack clears helperActive, so the hit is skipped if HelpBack ran during the 2.4 s
		// lunge.
		if (helperActive){
				manager.btlManager.enemyHPDown(helperAtk);			//btlManagerのenemyHPDown関数を呼んでダメージを引く
				manager.btlManager.BtlTextCreate(gameObject,0.5f,1.0f,0.6f,0.8f,0.2f,1.0f,0.2f,helperAtk.ToString());		//BtlTextCreateを呼んでダメージ数値を出現させる
				manager.btlManager.CoinAdd();
				manager.btlManager.atkTotal += helperAtk;
				manager.soundManager.SEPlay(helperID,0.3f);
			}

	
		if (!manager.btlManager.btlOn) {				//上記間にbtlManagerのbtlOn(バトル中か？)がfalseだったら動作ストップ
			StartCoroutine(HelpBack(0.5f));	//時間設定とコイルーチン
			yield break;
		}
			
		tweenTime=1.5f;
		StartCoroutine(HelpBack(tweenTime));	//時間設定とコイルーチン

		yield return new WaitForSeconds(tweenTime);			//設定時間待つ
		
	}
	
	//スプライトを元の位置に帰す
	public IEnumerator HelpBack(float tweenTime){
		
		// The flag is cleared first so that the loop below waits. StopCoroutine with a string only
		// halts HelpAction runs that were started by name, like the one below.
		helperActive=false;
		
		StopCoroutine ("HelpAction");	//バトルコマンドの動作コイルーチン
		iTween.Stop(gameObject);
		
		iTween.MoveTo(gameObject,iTween.Hash("x",defPosX,"y",defPosY+Random.Range(0.0f,2.0f),"time",tweenTime,"easetype",iTween.EaseType.easeInOutBack));
		iTween.RotateTo(gameObject,iTween.Hash("z",0,"time",tweenTime,"easetype",iTween.EaseType.easeOutElastic));
		
		yield return new WaitForSeconds(tweenTime);			//設定時間待つ
		
		// Polls every 0.1 s. During battle it starts HelpAction, whose first line sets
		// helperActive and ends this loop; outside battle it keeps waiting.
		while (!helperActive) {
			if (manager.btlManager.btlOn && !helperActive)
			{
				StartCoroutine("HelpAction");	//動作コイルーチンを呼ぶ
			}
			yield return new WaitForSeconds(0.1f);
		}
		
	}

}
