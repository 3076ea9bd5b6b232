/*
 * Shows the settings panel with music and sound toggles and, for one device type, an About panel.
 * init animates the panel open, sets each toggle's look from the saved state and binds the
 * toggles. Each toggle flips the saved value and swaps both its button sprite and its overlay
 * sprite. The music toggle also switches music in the sound controller, while the sound toggle
 * only changes the saved flag.
 */
using UnityEngine;

public class XYUISetting : MonoBehaviour
{
    /// <summary>
    /// Overlay child of the music button; the clickable button with its background sprite is the
    /// parent.
    /// </summary>
    private Transform bgm;
    private Transform sound;
    /// <summary>
    /// Sprite names for the overlay icon, while b_on and b_off name the button backgrounds. Each is
    /// loaded from the "UI/" path under the same name.
    /// </summary>
    private string on = "setting_on";
    private string off = "setting_off";
    private string b_on = "B_red";
    private string b_off = "B_purple";

    public void init()
    {
        TweenScale tween = this.GetComponent<TweenScale>();
        // Setting scale to zero and resetting the tween replays the open animation on every call.
        this.transform.localScale = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();
        this.gameObject.SetActive(true);
        UIEventListener.Get(this.transform.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClose);
        this.bgm = this.transform.FindChild("ButtonBGM").FindChild("Overlay");
        this.sound = this.transform.FindChild("ButtonSound").FindChild("Overlay");
        // The first look follows the saved state, so the panel matches settings changed elsewhere.
        if (LocalData.getInstance().isBGMOn())
        {
            this.bgm.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_on, this.b_on);
            this.bgm.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.on, this.on);
        }
        else
        {
            this.bgm.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_off, this.b_off);
            this.bgm.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.off, this.off);
        }
        if (LocalData.getInstance().isSoundOn())
        {
            this.sound.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_on, this.b_on);
            this.sound.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.on, this.on);
        }
        else
        {
            this.sound.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_off, this.b_off);
            this.sound.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.off, this.off);
        }
        // Listeners are bound on the parents, so a click anywhere on the button toggles it.
        UIEventListener.Get(this.bgm.parent.gameObject).onClick = new UIEventListener.VoidDelegate(this.BGMOn);
        UIEventListener.Get(this.sound.parent.gameObject).onClick = new UIEventListener.VoidDelegate(this.soundOn);
        // The return value is discarded here.
        MsgNotifyMgr.getMobileCode();
        Debug.Log("mobileType:" + XYParameterControler.dnoType);
        // Only DNOType.ct shows the About button; for other types it is hidden and has no handler
        // bound.
        if (XYParameterControler.dnoType == DNOType.ct)
        {
            this.transform.FindChild("ButtonAbout").gameObject.SetActive(true);
            UIEventListener.Get(this.transform.FindChild("ButtonAbout").gameObject).onClick = new UIEventListener.VoidDelegate(this.about);
        }
        else
            this.transform.FindChild("ButtonAbout").gameObject.SetActive(false);
    }

    private void onClose(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(this.gameObject);
    }

    public void about(GameObject obj)
    {
        // The UserId entry is hidden every time About opens, and clicking anywhere on the panel
        // closes it through closeAbout.
        this.transform.FindChild("About").gameObject.SetActive(true);
        this.transform.FindChild("About").FindChild("UserId").gameObject.SetActive(false);
        UIEventListener.Get(this.transform.FindChild("About").gameObject).onClick = new UIEventListener.VoidDelegate(this.closeAbout);
    }

    public void closeAbout(GameObject obj)
    {
        // obj is the About panel itself, because that is where the listener is bound.
        obj.SetActive(false);
    }

    public void soundOn(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("button", 0.0f);
        // The direction comes from the saved flag, so the panel keeps no toggle state of its own.
        if (LocalData.getInstance().isSoundOn())
        {
            LocalData.getInstance().setSoundOn(false);
            this.sound.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_off, this.b_off);
            this.sound.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.off, this.off);
        }
        else
        {
            this.sound.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_on, this.b_on);
            this.sound.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.on, this.on);
            LocalData.getInstance().setSoundOn(true);
        }
    }

    public void BGMOn(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("button", 0.0f);
        if (LocalData.getInstance().isBGMOn())
        {
            LocalData.getInstance().setBGMOn(false);
            // Music is stopped in the sound controller as well as saved, so the change takes
            // effect at once.
            XYSoundEffectControler.getInstance().setBGMOn(false);
            this.bgm.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_off, this.b_off);
            this.bgm.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.off, this.off);
        }
        else
        {
            XYSoundEffectControler.getInstance().setBGMOn(true);
            LocalData.getInstance().setBGMOn(true);
            this.bgm.parent.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.b_on, this.b_on);
            this.bgm.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + this.on, this.on);
        }
    }
}
