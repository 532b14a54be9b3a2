/*
 * Drives one helper. It rebuilds attack from a table base value and a saved level, sells level-ups
 * for battle money, fills its shop row, and in battle makes three fixed half-second moves, strikes
 * once, then returns over 1.4 seconds. HelperAwake must run first to find the Manager. HelpAction
 * and HelpBack hand off through helperActive, which HelpBack clears and a restarted HelpAction
 * sets again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Helper_2 : MonoBehaviour
{
    public int helperID = 2;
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
        // Rebuilds attack by replaying level-ups. For a saved level of 4, the loop runs 3 times,
        // resets the level to 1 on the first pass, and LvUpCount brings it back to 4. Levels 0 and
        // 1 keep the table attack.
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
        // A level-up needs a level under 1000, money covering helperLvNext, and helperBuyID at or
        // above helperID, which marks this helper as unlocked.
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
        // Raising the level first makes tapLVc equal to helperLv, so this call leaves the badge
        // alone.
        helperLv++;
        int orgAtkRatio = 1;
        double atk = LvAtkRatioCount (orgAtkRatio, helperLv);
        return (long)atk;
    }

    /// <summary>
    /// Returns the attack one more level would add to the current attack. Since tapLVc exceeds
    /// helperLv here, this call drives the multiplier badge, and the hint text when it runs last.
    /// </summary>
    public long NextHelperAtkCount() {
        int orgAtkRatio = 1;
        int lv = helperLv + 1;
        double atk = LvAtkRatioCount (orgAtkRatio, lv);
        return (long)atk - helperAtk;
    }
    
    //レベルアップ補正に関する攻撃力倍率の変動
    private long LvAtkRatioCount(int atkRatio, int tapLVc) {
        // New attack = old × 1.01 × multiplier + level × 10. The multiplier is 2 at 20, 40, 60, 80
        // and each hundred past 100, 10 at level 100, and 1 elsewhere; level 60 from 1000 gives
        // 2620. The hint is cleared first and then rewritten by the matching block.
        manager.btlManager.helperNextAtkRateUpText[helperID - 1].text = string.Empty;
        int preUpLv = 0;
        if (tapLVc >= 20 && tapLVc < 100 && tapLVc % 20 == 0) {
            atkRatio = 2;
        } else if(tapLVc <80) {
            // Hint for the next multiple of 20; level 45 gives 60.
            preUpLv = ((tapLVc / 20) * 20) + 20;
            manager.btlManager.helperNextAtkRateUpText[helperID - 1].text ="★Lv" + preUpLv + "で魅力2倍アップ★";
        }
        
        // Level 100 multiplies by 10; from 80 to 99 the hint names 100.
        if (tapLVc == 100) {
            atkRatio = 10;
        } else if (tapLVc >=80 && tapLVc <100) {
            preUpLv = 100;
            manager.btlManager.helperNextAtkRateUpText[helperID - 1].text ="★Lv" + preUpLv + "で魅力10倍アップ★";
        }
        
        if (tapLVc > 100 && tapLVc % 100 == 0) {
            atkRatio = 2;
        } else if (tapLVc >= 100 && tapLVc < 1000) {
            // From 100 to 999 the hint names the next hundred; level 100 gives 200.
            preUpLv = ((tapLVc / 100) * 100) + 100;
            manager.btlManager.helperNextAtkRateUpText[helperID - 1].text ="★Lv" + preUpLv + "で魅力2倍アップ★";
        }
        double atk = helperAtk * 1.01 * atkRatio + tapLVc * 10;
        
        if (atk > manager.longMaxNum) {
            atk = manager.longMaxNum;
        }
        
        // Only a level above the current one changes the badge. It is shown with the multiplier
        // above 1 and hidden at 1.
        if (tapLVc > helperLv && atkRatio > 1) {
            manager.btlManager.helperAtkRateObj[helperID - 1].SetActive(true);
            manager.btlManager.helperAtkRateText[helperID - 1].text = atkRatio.ToString();
        } else if(tapLVc > helperLv && atkRatio == 1) {
            manager.btlManager.helperAtkRateObj[helperID - 1].SetActive(false);
        }
        
        return (long)atk;
    }
    
    public void NextExpSet() {
        // Cost is 100n + n³ + n² − 2, with n the level, or the level minus one above level 1.
        // Levels 1 and 2 cost 100, level 4 costs 334, and level 0 gives −2.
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
        // While this helper is the next to unlock, its cost field shows the release price.
        if (manager.btlManager.helperBuyID == helperID - 1) {
            manager.btlManager.helperNextText[helperID - 1].text = string.Format ("{0:#,0}", manager.btlManager.helperReleasePrice);
        }
    }
    
    public IEnumerator HelpAction()
    {
        helperActive = true;
        
        // Outside battle it only heads home, and HelpBack's polling loop restarts it once battle
        // begins.
        if (!manager.btlManager.btlOn) {
            StartCoroutine (HelpBack (0.5f));
            yield break;
        }
        
        float tweenTime = 0.5f;
        iTween.MoveTo (gameObject, iTween.Hash (
            "x", 5.46f,
            "y", 0.5f,
            "time", tweenTime,
            "easetype", iTween.EaseType.easeOutCirc
            ));
        iTween.RotateTo (gameObject, iTween.Hash (
            "z", Random.Range(-10.5f,10.5f),
            "time", tweenTime,
            "easetype", iTween.EaseType.easeInBounce
            ));
        yield return new WaitForSeconds (tweenTime);
        tweenTime = 0.5f;
        iTween.MoveTo (gameObject, iTween.Hash (
            "x", 3.0f,
            "y", -2.0f,
            "time", tweenTime,
            "easetype", iTween.EaseType.easeOutCirc
            ));
        yield return new WaitForSeconds(tweenTime);
        tweenTime = 0.5f;
        iTween.MoveTo (gameObject, iTween.Hash (
            "x", 2.46f,
            "y", 0.5f,
            "time", tweenTime,
            "easetype", iTween.EaseType.easeOutCirc
            ));
        yield return new WaitForSeconds (tweenTime);
        
        // The flag is checked again after the moves and after the strike, so a battle that ends
        // sends the helper home at once.
        if (!manager.btlManager.btlOn) {
            StartCoroutine (HelpBack (0.5f));
            yield break;
        }
        
        // This is false if HelpBack ran during the moves, which skips the strike.
        if (helperActive) {
            manager.btlManager.enemyHPDown (helperAtk);
            manager.btlManager.BtlTextCreate (
                gameObject, 0.5f, 1f, 0.6f, 0.8f, 0.2f, -1f, 1f, helperAtk.ToString ());
            manager.btlManager.CoinAdd ();
            manager.btlManager.atkTotal += helperAtk;
            manager.soundManager.SEPlay (helperID, 0.3f);          //打撃音を再生
        }
        
        
        if (!manager.btlManager.btlOn) {
            StartCoroutine (HelpBack (0.5f));
            yield break;
        }
        
        tweenTime = 1.4f;
        StartCoroutine (HelpBack (tweenTime));
        yield return new WaitForSeconds (tweenTime);    //戦闘後に再挙動にかかる時間
    }
    
    //戦闘中もしくは移動開始時にヘルパーを元の位置に戻す処理
    public IEnumerator HelpBack(float tweenTime)
    {
        helperActive = false;
        // The string form stops only HelpAction runs started by name, as the loop below starts
        // them.
        StopCoroutine("HelpAction");          //挙動処理を停止
        iTween.Stop (gameObject);             //アニメーションを停止
        iTween.MoveTo (gameObject, iTween.Hash (
            "x", defPosX,
            "y", (defPosY + Random.Range(-6.0f,-3.0f)),
            "time", tweenTime,
            "easetype", iTween.EaseType.easeInOutCubic
            ));
        iTween.RotateTo (gameObject, iTween.Hash (
            "z", 0,
            "time", tweenTime,
            "easetype", iTween.EaseType.easeInBounce
            ));
        yield return new WaitForSeconds(tweenTime);
        // Polls every 0.1 seconds. A restarted HelpAction sets helperActive on its first step,
        // ending the loop; outside battle the loop keeps waiting.
        while(!helperActive) {
            if(manager.btlManager.btlOn && !helperActive) {
                StartCoroutine("HelpAction");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
