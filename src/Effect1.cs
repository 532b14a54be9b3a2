/*
 * Spawns four copies of effectObj around this object, one every 0.1 seconds. Each copy is briefly
 * shake-scaled and then removed, and the spawner destroys itself at the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Effect1 : MonoBehaviour
{
    public GameObject effectObj = null;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(EffectAct());
    }

    IEnumerator EffectAct()
    {
        GameObject[] instEfObj = new GameObject[4];
        float tweenTime = 1.0f, randRange = 4.25f, posAdd = 2f;
        for (int i = 0; i < instEfObj.Length; i++) {
            //50%=0.5fの座標生成
            float randX = Random.Range (-randRange, randRange);
            float randY = Random.Range (-randRange, randRange);
            // The X offset is pushed 0.5 away from the centre, so no copy lands within 0.5 of it
            // horizontally. For example, -1.2 becomes -1.7 and 0 becomes 0.5.
            if(randX >=0) {
                randX += 0.5f;
            } else {
                randX += -0.5f;
            }
            // A copy above the centre is lifted by 5.5 and one below it by 1.5.
            if(randY >=0) {
                randY += 5.5f;
            } else {
                randY += 1.5f;
            }
            instEfObj[i] = Instantiate (effectObj,
                           new Vector2(transform.position.x + randX, transform.position.y + randY),
                           transform.rotation) as GameObject;
            iTween.ShakeScale (instEfObj[i], iTween.Hash(
                "x", instEfObj[i].transform.localScale.x * 1.1f,
                "y", instEfObj[i].transform.localScale.y * 1.1f,
                "time", tweenTime
            ));
            yield return new WaitForSeconds(0.1f);
            // The one-second shake is cut off, because the copy is destroyed 0.2 seconds later.
            Destroy(instEfObj[i], 0.2f);
        }
        Destroy(gameObject);
    }
}
