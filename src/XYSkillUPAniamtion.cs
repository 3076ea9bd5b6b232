/*
 * Plays a two-step Spine skill-upgrade effect over a background. init swaps in the current-level
 * skeleton with the "daiji" animation. A coroutine then waits one second, fires the particle
 * system, swaps to the target-level skeleton with "shengli", and hides both objects after two more
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class XYSkillUPAniamtion : MonoBehaviour
{
    public GameObject BG;
    // Use this for initialization
    public void init(GameObject _BG, string name, int level = 2)
    {
        BG = _BG;
        BG.SetActive(true);
        gameObject.SetActive(true);
        string preName = name;
        // The starting skeleton is the level below the target: level 2 starts on name and ends on
        // name+"2"; level 3 starts on name+"2" and ends on name+"3".
        if (level == 3)
        {
            preName = name + "2";
        }
        GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("LocalSpine/" + preName + "/" + preName);
        // Reset is needed after replacing skeletonDataAsset so the new skeleton is rebuilt before
        // the animation name is set.
        GetComponent<SkeletonAnimation>().Reset();
        GetComponent<SkeletonAnimation>().AnimationName = "daiji";
        preName = name + level;
        StartCoroutine(changeAnimation(preName));
    }

    IEnumerator changeAnimation(string name)
    {
        yield return new WaitForSeconds(1);
        transform.FindChild("ParticleSystem").particleSystem.Play();
        GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("LocalSpine/" + name + "/" + name);
        GetComponent<SkeletonAnimation>().Reset();
        GetComponent<SkeletonAnimation>().AnimationName = "shengli";
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
        // BG is hidden together with this object; it is the one passed to the most recent init.
        BG.SetActive(false);
    }

    void Start()
    {
    }
}
