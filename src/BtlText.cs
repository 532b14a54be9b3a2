/*
 * Turns a battle text object into a coin popup, either after a delay through the DestroyToCoin
 * coroutine or at once through DestroyToCoinAct. The objActive flag, set in Awake and cleared on
 * conversion, stops the delayed path from converting an object twice. The popup shows '+' and the
 * amount held in coinAddNum, rises, fades, and is removed after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BtlText : MonoBehaviour
{
    public GameObject coinObj = null;
    private GameObject canvasMainObj = null;
    private Manager manager;
    private long coinAddNum = 0;
    private bool objActive = false;

    // Awake is called when the script instance is being loaded.
    void Awake ()
    {
        manager = GameObject.Find ("Manager").GetComponent<Manager>();
        canvasMainObj = GameObject.Find("Canvas_Main");
        objActive = true;   
    }

    //指定秒数後にインスタンスを削除する処理
    public IEnumerator DestroyToCoin(float actTime, long coinNum)
    {
        coinAddNum = coinNum;

        yield return new WaitForSeconds (actTime);
        if (objActive) {
            DestroyToCoinAct(coinAddNum);
        }
    }

    //オブジェクトをコインに変換
    public void DestroyToCoinAct(long coinNum)
    {
        objActive = false;
        // From here on the amount shown is coinAddNum, whatever value the caller passed.
        coinNum = coinAddNum;

        GameObject instObj = Instantiate (coinObj, transform.position, Quaternion.Euler (0, 0, 0)) as GameObject;
        instObj.rigidbody2D.velocity = new Vector2(transform.rigidbody2D.velocity.x,10);
        //Coin数の代入
        foreach(Transform child in instObj.transform) { 
            if(child.name == "Coin_Text") { 
                child.GetComponent<Text>().text = "+" + coinNum.ToString();
            } 
        } 
        
        //親オブジェクトの決定
        instObj.transform.SetParent(canvasMainObj.transform, true);
        // The delay matches the 1.5-second fade, so the popup is removed as it turns invisible.
        Destroy (instObj, 1.5f);
        iTween.FadeTo (instObj, iTween.Hash(
            "alpha",   0,
            "time",    1.5f
            ));
        Destroy (gameObject);
    }
}
