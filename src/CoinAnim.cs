/*
 * Flies a set of child coin objects from a start to an end local position. All coins appear at the
 * start, then launch one after another 0.08 s apart with a pickup sound, each moving toward the
 * target over 0.4 s. inProcess rejects a new run until the last coin arrives; that arrival fires
 * the callback and hides every coin. StartEndPos entries hold preset endpoint pairs selectable by
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StartEndPos
{
    public Transform startPos;
    public Transform endPos;
}
public class CoinAnim : MonoBehaviour
{
    UICoinObj[] coinObjs;
    bool inProcess;
    public StartEndPos[] startEndPos;
    void Start()
    {
        // Includes inactive children so hidden coins are found; StartAnim needs this lookup to
        // have run.
        coinObjs = GetComponentsInChildren<UICoinObj>(true);
    }
    public void ResetCoins()
    {
        // The null check covers ResetCoins being called before Start has run.
        if (coinObjs != null)
        {
            foreach (var c in coinObjs)
            {
                c.gameObject.SetActive(false);
            }
        }
        inProcess = false;
    }
    public Vector3 GetPosStart(int i)
    {
        return startEndPos[i].startPos.localPosition;
    }
    public void StartAnim(Vector3 startPos, Vector3 endPos, System.Action callback = null)
    {

        if (!inProcess)
        {
            inProcess = true;
            StartCoroutine(MainRoutine(startPos, endPos, callback));
        }

    }
    public void StartAnim(int i, System.Action callback)
    {
        if (!inProcess)
        {
            inProcess = true;
            StartCoroutine(MainRoutine(startEndPos[i].startPos.localPosition, startEndPos[i].endPos.localPosition, callback));
        }
    }

    IEnumerator MainRoutine(Vector3 startPos, Vector3 targetPos, System.Action callback,float delay = 0.08f)
    {
        foreach (var c in coinObjs)
        {
            c.gameObject.SetActive(true);
            c.transform.localPosition = startPos;
        }
        for (int i = 0; i < coinObjs.Length; i++)
        {
            yield return new WaitForSeconds(delay);
            StartCoroutine(CoinAnimInnerRoutine(i, targetPos, callback));
            SoundsManager.Instance.PlayClip(AudioClipType.CoinPickup);
        }
    }

    IEnumerator CoinAnimInnerRoutine(int i, Vector3 targetPos, System.Action callback, float delay = 0.4f)
    {
        float elapsedTime = 0;
        while (elapsedTime < delay)
        {
            // Lerps from the current position with t = elapsed / 0.4, so each coin eases out; the
            // snap after the loop makes sure it lands exactly.
            coinObjs[i].transform.localPosition = Vector3.Lerp(coinObjs[i].transform.localPosition, targetPos, (elapsedTime / (delay)));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        coinObjs[i].transform.localPosition = targetPos;
        // Completion is keyed to the last coin because it launches last and every coin takes the
        // same time.
        if (i == coinObjs.Length - 1)
        {
            inProcess = false;
            if (callback != null)
            {
                callback();
            }
            foreach (var c in coinObjs)
            {
                c.gameObject.SetActive(false);
            }
        }
    }

}
