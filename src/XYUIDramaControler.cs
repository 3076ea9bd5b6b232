/*
 * Plays a story sequence as a coroutine. After one second the background fades in over one second.
 * Each DramaData entry then appears as a speaker label, with its text split across child labels
 * Text0, Text1 and so on, one entry per second. Lines stack downward from y 83, and the page is
 * cleared when they reach the bottom. After the last entry the End button appears, and clicking it
 * hides the panel and switches to the tutorial stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;
public class XYUIDramaControler : MonoBehaviour {
    public void init(List<DramaData> dataList)
    {
        gameObject.SetActive(true);
        StartCoroutine(showDrama(dataList));
    }



    public IEnumerator showDrama(List<DramaData> dataList)
    {
        yield return new WaitForSeconds(1);
        Keyframe[] ks = new Keyframe[2];
        ks[0] = new Keyframe(0, 0);
        ks[1] = new Keyframe(1, 1);
        AnimationCurve fadeoutCurve = new AnimationCurve(ks);
        transform.FindChild("BG").GetComponent<UI2DSprite>().FadeIn(1, fadeoutCurve);
        yield return new WaitForSeconds(1);

        GameObject prefab = Resources.Load("Prefab/XYUIDrama", typeof(GameObject)) as GameObject;

        int count = 0;
        float positionY = 83.0f;
        for (int j = 0; j < dataList.Count; j++)
        {
            DramaData data = dataList[j];
            string speaker = data.talker;
            string content = data.contents;
            // Line count is content length plus 3 divided by 23, rounded up; 40 characters give
            // 43, one full line plus a remainder, so 2 lines.
            count = (content.Length + 3) / 23 + (((content.Length + 3) % 23) > 0 ? 1 : 0);

            GameObject drama = Instantiate(prefab) as GameObject;
            drama.transform.parent = this.transform;
            drama.transform.localPosition = new Vector3(0, positionY, 0);
            drama.transform.localScale = Vector3.one;
            drama.name = "Drama_" + j;
            drama.GetComponent<UILabel>().text = speaker;
            if (data.talkerColor == 1)
            {
                drama.GetComponent<UILabel>().color = new Color(0,1,0,1);
            }
            else
            {
                drama.GetComponent<UILabel>().color = new Color(1, 0, 0, 1);
            }
            
             


            int lastIndex = 0;
            int index = 0;
            for (int i = 0; i < count; i++)
            {
                positionY -= 45;
                // Page full: destroys the earlier Drama_ objects, moves the current speaker back
                // to y 83 and continues below the i+1 lines already written for it.
                if (positionY <= -550)
                {
                    positionY = 83;
                    for (int k = 0; k < j; k++)
                    {
                        Transform oldDrama = transform.FindChild("Drama_" + k);
                        if (oldDrama != null)
                        {
                            Destroy(oldDrama.gameObject);
                        }
                    }
                    transform.FindChild("Drama_" + j).localPosition = new Vector3(0, positionY, 0);
                    positionY -= (i + 1) * 45;
                }
                UILabel label = drama.transform.FindChild("Text"+i).GetComponent(typeof(UILabel)) as UILabel;
                lastIndex = index;
                if (i == 0)
                {
                    index = 20;
                }
                else
                {
                    index += 23;
                }

                if (index > content.Length)
                {
                    index = content.Length;
                }
                label.text = content.Substring(lastIndex, index - lastIndex);
                
            }


            yield return new WaitForSeconds(1);
        }

        transform.FindChild("End").gameObject.SetActive(true);
        UIEventListener.Get(transform.FindChild("End").gameObject).onClick = End;
    }

    public void End(GameObject obj)
    {
        Debug.Log("End");
        gameObject.SetActive(false);
        Scene.getInstance().changeState(STAGE.TUTORIAL_STAGE, 1);
    }

}
