/*
 * Spawns one effectObj at this object's position and shakes its scale by sixteen times the
 * spawner's own scale for 0.25 seconds. It then destroys both the copy and the spawner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Effect2 : MonoBehaviour
{
    public GameObject effectObj = null;

    void Start ()
    {
        StartCoroutine(EffectAct());
    }

    IEnumerator EffectAct()
    {
        float tweenTime = 0.25f;

        GameObject instEfObj = Instantiate (effectObj,
                               new Vector2(transform.position.x, transform.position.y),
                               transform.rotation) as GameObject;
        iTween.ShakeScale(instEfObj, iTween.Hash(
                                     "x", transform.localScale.x * 16,
                                     "y", transform.localScale.y * 16,
                                     "time", tweenTime
                                     ));
        // Waiting the full tween time lets the shake finish before the copy is removed.
        yield return new WaitForSeconds(tweenTime);
        Destroy(instEfObj);
        Destroy(gameObject);
    }
}
