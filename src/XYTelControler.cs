/*
 * Pops up a panel with a scale-in tween and, when its "Sure" button is clicked, hides it and
 * restores the main panel's click events and scene rotation.
 */
using UnityEngine;

public class XYTelControler : MonoBehaviour {
	void Start () {
	}

    public void init()
    {
        TweenScale tween = GetComponent<TweenScale>();

        transform.localScale = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();

        gameObject.SetActive(true);

        // Assigning onClick replaces any earlier handler, so repeated init calls do not stack
        // close callbacks.
        UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = close;
    }

    public void close(GameObject obj)
    {
        this.gameObject.SetActive(false);
        XYUIMainPanelControler.getInstance().bindClickEvent();
        XYUIMainPanelControler.getInstance().enableTheRotateScene();
    }
}
