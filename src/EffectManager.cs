/*
 * Creates battle effects by instantiating the btlEffect prefab at index efNum at the enemy's
 * position. It uses the Manager found by name in Awake, and efNum must be a valid index.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    //Btl演出のエフェクト格納用ゲームオブジェクト
    public GameObject[] btlEffect = null;
    private Manager manager;

    // Awake is called when the script instance is being loaded.
    void Awake ()
    {
        manager = GameObject.Find ("Manager").GetComponent<Manager>();
    }

    public void EffectCreate(int efNum, int charaID, int selectSkill, int selectTarget)
    {
        GameObject instEfObj = Instantiate (btlEffect[efNum], 
                               manager.btlManager.enemyObj.transform.position,
                               transform.rotation) as GameObject;
    }
}
