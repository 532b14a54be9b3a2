/*
 * Drives one helper. It rebuilds attack from a table base value and a saved level, sells level-ups
 * for battle money, fills its row of shop text, and in battle loops between striking the enemy and
 * returning home. HelperAwake must run first, because it finds the Manager that every other method
 * uses. HelpAction and HelpBack hand off through helperActive: HelpBack clears it and polls until
 * a restarted HelpAction sets it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Helper_1 : MonoBehaviour
{
    public int helperID = 1;
    public int helperLv = 0;
    public long helperLvNext = 0;
    public long helperAtk = 0;
    
    private Manager manager;
    private float defPosX;
    private float defPosY;//定位置の座標保持
    private bool helperActive = false;

    //実行後または
    public void HelperAwake() {
        manager = GameObject.Find ("Manager").GetComponent<Manager>();
        defPosX = transform.position.x;
        defPosY = transform.position.y;
        helperActive = true;
        helperAtk = manager.entityHelperList.sheets [0].list [helperID - 1].Atk;
        StatusFormat ();
    }

    private void StatusFormat() {
        // Replays level-ups starting from the base attack. For a saved level of 5, the loop runs 4
        // times: it drops the level to 1 on the first pass, and LvUpCount raises it back to 5,
        // compounding attack at each step. Levels 0 and 1 keep the base attack.
        if (helperLv > 1) {
            int lvSt = (helperLv - 1);
            for (int i = 0; i < lvSt; i++) {
                if(i == 0) { helperLv = 1; }
                helperAtk = LvUpCount ();
            }
        }
        NextExpSet ();
    }

    //レベルアップ用の処理
    public void HelperLvUp() {
        // A level-up needs a level below 1000, money of at least helperLvNext, and the helper
        // unlocked, meaning helperBuyID is at or above helperID.
        if (helperLv < 1000) {
            if (manager.btlManager.money >= helperLvNext) {
                if(manager.btlManager.helperBuyID >= helperID) {
                    manager.btlManager.money -= helperLvNext;
                    manager.btlManager.CoinTextRefresh();
                    helperAtk = LvUpCount ();
                    NextExpSet ();
                    TextRefresh ();
                    manager.DataSave ();
                    manager.soundManager.SEPlay (11, 0.3f);   //レベルアップ音         
                }
            }
        }
    }

    private long LvUpCount() {
        helperLv++;
        int orgAtkRatio = 1;
        double atk = LvAtkRatioCount (orgAtkRatio, helperLv);
        return (long)atk;
    }

    /// <summary>
    /// Returns the attack gained by one more level, computed from the current attack. Because
    /// tapLVc then exceeds helperLv, this call sets the multiplier badge, and it also sets the hint
    /// text when it runs last.
    /// </summary>
    public long NextHelperAtkCount() {
        int orgAtkRatio = 1;
        int lv = helperLv + 1;
        double atk = LvAtkRatioCount (orgAtkRatio, lv);
        return (long)atk - helperAtk;
    }

    //レベルアップ補正に関する攻撃力倍率の変動
    private long LvAtkRatioCount(int atkRatio, int tapLVc) {
        // New attack = old × 1.01 × multiplier + level × 10. The multiplier is 2 at levels 20, 40,
        // 60, 80 and each hundred past 100, 10 at level 100, and 1 otherwise; level 40 from 500
        // gives 1410. The hint is cleared here and then rewritten by whichever block below
        // applies.
        manager.btlManager.helperNextAtkRateUpText[helperID - 1].text = string.Empty;
        int preUpLv = 0;
        if (tapLVc >= 20 && tapLVc < 100 && tapLVc % 20 == 0) {
            atkRatio = 2;
        } else if(tapLVc <80) {
            // The hint names the next multiple of 20; level 37 gives 40.
            preUpLv = ((tapLVc / 20) * 20) + 20;
            manager.btlManager.helperNextAtkRateUpText[helperID - 1].text ="★Lv" + preUpLv + "で魅力2倍アップ★";
        }

        // Level 100 multiplies by 10; from 80 to 99 the hint points to 100.
        if (tapLVc == 100) {
            atkRatio = 10;
        } else if (tapLVc >=80 && tapLVc <100) {
            preUpLv = 100;
            manager.btlManager.helperNextAtkRateUpText[helperID - 1].text ="★Lv" + preUpLv + "で魅力10倍アップ★";
        }

        if (tapLVc > 100 && tapLVc % 100 == 0) {
            atkRatio = 2;
        } else if (tapLVc >= 100 && tapLVc < 1000) {
            // The hint names the next hundred: level 250 gives 300, and level 100 gives 200.
            preUpLv = ((tapLVc / 100) * 100) + 100;
            manager.btlManager.helperNextAtkRateUpText[helperID - 1].text ="★Lv" + preUpLv + "で魅力2倍アップ★";
        }
        double atk = helperAtk * 1.01 * atkRatio + tapLVc * 10;

        if (atk > manager.longMaxNum) {
            atk = manager.longMaxNum;
        }

        // Only a level above the current one, as NextHelperAtkCount passes, changes the badge. It
        // is shown with the multiplier when that is above 1 and hidden at 1.
        if (tapLVc > helperLv && atkRatio > 1) {
            manager.btlManager.helperAtkRateObj[helperID - 1].SetActive(true);
            manager.btlManager.helperAtkRateText[helperID - 1].text = atkRatio.ToString();
        } else if(tapLVc > helperLv && atkRatio == 1) {
            manager.btlManager.helperAtkRateObj[helperID - 1].SetActive(false);
        }
        
        return (long)atk;
    }
    
    public void NextExpSet() {
        // Cost is 100n + n³ + n² − 2, where n is the level, or the level minus one above level 1.
        // Levels 1 and 2 cost 100, level 3 costs 210, and level 0 gives −2.
        helperLvNext = 100 * helperLv + helperLv * helperLv * helperLv + helperLv * helperLv - 2;
        
        if (helperLv > 1) {
            int baseLv = helperLv - 1;
            helperLvNext = 100 * (baseLv) + baseLv * baseLv * baseLv + baseLv * baseLv - 2;
        }
    }

    public void TextRefresh() {
        manager.btlManager.helperAtkText[helperID - 1].text = string.Format ("{0:#,0}", helperAtk);
        manager.btlManager.helperLvText[helperID - 1].text = helperLv.ToString();
        manager.btlManager.helperNextText[helperID - 1].text = string.Format ("{0:#,0}", helperLvNext);
        manager.btlManager.helperAddAtkText[helperID - 1].text = "+" + NextHelperAtkCount ().ToString();
        // The helper next in line to unlock shows its release price instead of a level-up cost.
        if (manager.btlManager.helperBuyID == helperID - 1) {
            manager.btlManager.helperNextText[helperID - 1].text = string.Format ("{0:#,0}", manager.btlManager.helperReleasePrice);
        }
    }

    //*helper挙動用の処理
    public IEnumerator HelpAction()
    {
        helperActive = true;

        // The battle flag is checked before and after the one-second move, so a battle that ends
        // mid-move sends the helper home without striking.
        if (manager.btlManager.btlOn) {
            float tweenTime = 1.0f;
            iTween.MoveTo (gameObject, iTween.Hash (
                "x", -2.0f + Random.Range(0f,1.0f),
                "y", manager.btlManager.enemyObj.transform.position.y -2.0f + Random.Range(0f,1.75f),
                "time", tweenTime,
                "easetype", iTween.EaseType.easeInOutBack
                ));
            iTween.RotateTo (gameObject, iTween.Hash (
                "z", Random.Range(-17.5f,17.5f),
                "time", tweenTime,
                "easetype", iTween.EaseType.easeInOutBack
                ));
            yield return new WaitForSeconds(tweenTime);
            if (manager.btlManager.btlOn) {
                // This is false if HelpBack ran during the move, which cancels the strike.
                if (helperActive) {
                    manager.btlManager.enemyHPDown (helperAtk);
                    manager.btlManager.BtlTextCreate (manager.btlManager.enemyObj, 0.5f, 1f, 0.6f, 0.8f, 0.2f, 0f, 1f, helperAtk.ToString ());
                    manager.btlManager.CoinAdd ();
                    manager.btlManager.atkTotal += helperAtk;
                    manager.soundManager.SEPlay (helperID, 0.3f);          //打撃音を再生
                }
                if (manager.btlManager.btlOn) {
                    tweenTime = 1.3f;
                    StartCoroutine (HelpBack (tweenTime));
                    yield return new WaitForSeconds (tweenTime);
                } else {
                    StartCoroutine (HelpBack (0.5f));
                }
            } else {
                StartCoroutine (HelpBack (0.5f));
            }
        } else {
            StartCoroutine (HelpBack (0.5f));
        }
    }
    
    //戦闘中もしくは移動開始時にヘルパーを元の位置に戻す処理
    public IEnumerator HelpBack(float tweenTime)
    {
        helperActive = false;
        // The string form stops only HelpAction runs started by name, which is how the loop below
        // starts them.
        StopCoroutine("HelpAction");          //挙動処理を停止
        iTween.Stop (gameObject);             //アニメーションを停止
        iTween.MoveTo (gameObject, iTween.Hash (
            "x", (defPosX + Random.Range(0f,2f)),
            "y", defPosY,
            "time", tweenTime,
            "easetype", iTween.EaseType.easeInBounce
            ));
        iTween.RotateTo (gameObject, iTween.Hash (
            "z", 0,
            "time", tweenTime,
            "easetype", iTween.EaseType.easeInOutBack
            ));
        yield return new WaitForSeconds(tweenTime);
        // Polls every 0.1 seconds. HelpAction sets helperActive on its first step, which ends this
        // loop; outside battle the loop keeps waiting.
        while(!helperActive) {
            if(manager.btlManager.btlOn && !helperActive) {
                StartCoroutine("HelpAction");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
