/*
 * Runs a helper with the same level, power and cost rules as Helper_4, but it strikes through 2D
 * trigger contacts instead of a tweened lunge. HelperAwake must run first to cache the Manager and
 * the resting position that every reset returns to. Touching the enemy face during battle deals
 * helperAtk damage, adds coins and kicks the body back with an impulse. Touching the lower wall,
 * or the top wall outside battle, stops the body and puts it back at rest.
 */
using UnityEngine;
using System.Collections;

public class Helper_5 : MonoBehaviour {

	public int helperLv=0;			//キャラのレベル
	public long helperLvNext;			//レベルアップに必要な経験値
	public long helperAtk;			//パワー値
	public int helperID=5;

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
	/// Replays each step from level 1, so a helperLv of 4 gets three compounded steps from the base
	/// power.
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
				// If helperBuyID is below helperID, no level-up happens, whatever the money.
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
		
		double powerRatioTemp=LvAtkRatioCount(atkRatio,helperLv );
		
		
		return (long)powerRatioTemp;
	}

	//次にレベルアップで増加するパワーを計算して増加値を返す
	public long NextHelperAtkCount(){
			long nextHelperAtk;
			
			int atkRatio=1;
			int nextHelperLv=helperLv+1;
			
			double powerRatioTemp=LvAtkRatioCount(atkRatio,nextHelperLv );
			
			nextHelperAtk=(long)powerRatioTemp-helperAtk;
			
			return nextHelperAtk;
	}

	
	/// <summary>
	/// A milestone level sets the ratio; any other level posts a hint for the next milestone. Level
	/// 100 both takes ratio 10 and hints at Lv200.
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
			// At helperLv 0 this gives 0+0+0-2 = -2.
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
			
			if (manager.btlManager.helperBuyID==helperID-1)
			{
				manager.btlManager.helperNextText[helperID-1].text=string.Format("{0:#,0}",manager.btlManager.helperReleasePrice);
				
			}
	}
	
	
	public IEnumerator HelpAction () {
		// During an active battle this does nothing; otherwise it sends the helper home.
		if (!manager.btlManager.btlOn || !helperActive) {	//btlManagerのbtlOn(バトル中か？)がfalseだったら動作ストップ
					StartCoroutine(HelpBack(0.5f));	//時間設定とコイルーチン
					yield break;								//コイルーチン外に出す
		}
	}
	
	//スプライトを元の位置に帰す
	public IEnumerator HelpBack(float tweenTime){
		// The resting height lands up to 3 units below defPosY.
		iTween.MoveTo(gameObject,iTween.Hash("x",defPosX,"y",defPosY+Random.Range(-3.0f,0.0f),"time",tweenTime,"easetype",iTween.EaseType.easeInOutCubic));
			iTween.RotateTo(gameObject,iTween.Hash("z",0,"time",tweenTime,"easetype",iTween.EaseType.easeInBounce));
			
			yield return new WaitForSeconds(tweenTime);			//設定時間待つ
			
			// The flag returns only after the tween, so HelpAction calls made in the meantime send
			// the helper home again.
			helperActive=true;
	
	}

	void OnTriggerEnter2D(Collider2D col){

		// && binds tighter than ||, so this reads as (WallTop outside battle) or (helperBuyID
		// below helperID). A helper that fails the second test is frozen at rest on any trigger.
		if (col.tag == "WallTop" && !manager.btlManager.btlOn || manager.btlManager.helperBuyID < helperID) {
			transform.rigidbody2D.velocity=new Vector2(0f,0f);
			transform.position=new Vector2(defPosX,defPosY);
			return;
		}
		
		if (col.tag == "EnemyFace" && manager.btlManager.btlOn) {
			// The impulse is built from the current velocity: moving at (1, 2), it adds (0.75,
			// -3.5), which works against the vertical motion.
			transform.rigidbody2D.AddForce(new Vector2(transform.rigidbody2D.velocity.x -0.25f,transform.rigidbody2D.velocity.y*-1.75f),ForceMode2D.Impulse);
			manager.btlManager.enemyHPDown(helperAtk);
			manager.btlManager.BtlTextCreate(gameObject,0.5f,1.0f,0.6f,0.8f,0.2f,0.0f,0.2f,helperAtk.ToString());
			manager.btlManager.CoinAdd();
			manager.btlManager.atkTotal += helperAtk;
			manager.soundManager.SEPlay(helperID,0.3f);

		}

		// The lower wall resets the helper whether or not a battle is on.
		if (col.tag == "WallLower") {
			transform.rigidbody2D.velocity=new Vector2(0f,0f);
			transform.position=new Vector2(defPosX,defPosY);
		}

		if (col.tag == "WallTop" && !manager.btlManager.btlOn) {
			transform.rigidbody2D.velocity=new Vector2(0f,0f);
			transform.position=new Vector2(defPosX,defPosY);
			return;
		}

	}

}
