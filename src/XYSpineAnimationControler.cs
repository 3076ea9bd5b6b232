/*
 * Drives the battle scene's Spine skeletons and particle effects for heroes and the boss, all
 * found by child name under this object, with callers reaching it through the static _instance. An
 * attack ("gongji") starts a timed coroutine that fires particles, sound, camera shake and the
 * boss hit animation, then returns the hero to "daiji", hides the panel cover and moves the scene
 * to SKILLSHOW_STAGE. The skeletonAnimation field is overwritten by every hero or boss call, so
 * the coroutines receive the instance they act on as a parameter. The success and fail methods
 * work on a separate SpineAnimation group under UPNGUILayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class XYSpineAnimationControler : MonoBehaviour {
    private SkeletonAnimation skeletonAnimation;
    private Spine.Skeleton skeleton;
    public static XYSpineAnimationControler _instance;

    /// <summary>
    /// Logs an error when Awake has not run yet but still returns the null reference, so callers
    /// must be created after this object wakes.
    /// </summary>
    public static XYSpineAnimationControler getInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("XYSpineAnimationControler is null");
        }
        return _instance;
    }

    void Awake()
    {
        // Each Awake overwrites the singleton, so the most recently awakened instance is the one
        // getInstance returns.
        _instance = this;
    }

    /// <summary>
    /// Shows the shield object "huzhao_&lt;hero&gt;" under the monster node, activating it only if
    /// it is currently inactive.
    /// </summary>
    public void playShieldAnimation(string hero)
    {
        GameObject heroObj = transform.FindChild("monster").FindChild("huzhao_"+hero).gameObject ;
        if (!heroObj.activeSelf)
        {
            heroObj.SetActive(true);
        }
    }

    public void stopShieldAnimation(string hero)
    {
        GameObject heroObj = transform.FindChild("monster").FindChild("huzhao_" + hero).gameObject;
        {
            heroObj.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the lock particle under the hero's "xuanzhong" child; stopLockAnimation is the
    /// counterpart.
    /// </summary>
    public void playLockAnimation(string hero)
    {
        Transform lockObj = this.gameObject.transform.FindChild(hero).FindChild("xuanzhong").FindChild("Particle System");
        {
            lockObj.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ignores the hero argument and deactivates the lock particle of every HeroName value, so
    /// every HeroName must have a matching child with that particle path.
    /// </summary>
    public void stopLockAnimation(string hero)
    {
        foreach (HeroName val in Enum.GetValues(typeof(HeroName)))
        {
            Transform lockObj = this.gameObject.transform.FindChild(val.ToString()).FindChild("xuanzhong").FindChild("Particle System");
            {
                lockObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resetting to the setup pose before switching keeps bones posed by the previous animation
    /// from carrying over. For "gongji" the coroutine is started before AnimationName is set, but
    /// its first step is a wait, so the new animation is already applied when it resumes.
    /// </summary>
    public void playHeroAnimation(string hero,string animateName,bool isLoop=true,bool isSkill=false)
    {
        skeletonAnimation = this.gameObject.transform.FindChild(hero).GetComponent(typeof(SkeletonAnimation)) as SkeletonAnimation;
        skeletonAnimation.skeleton.SetToSetupPose();
        if (animateName == "gongji")
        {
            StartCoroutine(playParticalAnimation(hero, skeletonAnimation, isSkill));

        }
        skeletonAnimation.loop = isLoop;
        skeletonAnimation.AnimationName = animateName;
    }

    /// <summary>
    /// Timeline: at 0.1s the hero's "shifa" particle plays, at 0.7s sound, shake and the boss hit
    /// land, and at 1.3s the hero is forced back to looping "daiji" whatever isLoop was. The
    /// parameter shadows the field so a later playBossAnimation call cannot redirect the reset.
    /// </summary>
    IEnumerator playParticalAnimation(string hero, SkeletonAnimation skeletonAnimation, bool isSkill)
    {
        if (!isSkill)
        {
            yield return new WaitForSeconds(0.1f);
            Transform gongji = this.transform.FindChild(hero).FindChild("shifa");
            gongji.FindChild("Particle System").GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.6f);
            XYSoundEffectControler.getInstance().playSound("attack");
            //屏幕震动
            this.transform.parent.FindChild("CameraForUpLayer").GetComponent<TestCameraShake>().shakeCamera(true);
            //怪受伤
            this.transform.FindChild("monster").FindChild("monster_" + Scene.getInstance().currentBoss.bossName).GetComponent<Animation>().Play("Shake2");
            this.transform.FindChild("monster").FindChild("ptgj_" + hero).FindChild("Particle System").GetComponent<ParticleSystem>().Play();

        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            Transform gongji = this.transform.FindChild(hero).FindChild("shifa");
            gongji.FindChild("Particle System").GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.6f);
            // Heroes at level 9 or above use the second sound set, e.g. hero "wukong" plays
            // "skill_wukong2".
            if (Tools.getHeroLevelWithName(hero)>=9)
            {
                XYSoundEffectControler.getInstance().playSound("skill_" + hero+"2");
            }
            else
            {
                XYSoundEffectControler.getInstance().playSound("skill_" + hero);

            }
            //屏幕震动
            this.transform.parent.FindChild("CameraForUpLayer").GetComponent<TestCameraShake>().shakeCamera(false);

            //怪受伤
            this.transform.FindChild("monster").FindChild("monster_" + Scene.getInstance().currentBoss.bossName).GetComponent<Animation>().Play("Shake1");
            // Passing hero still clears the lock effect on all heroes, since stopLockAnimation
            // loops over every HeroName.
            stopLockAnimation(hero);

            //播放技能爆击特效
            Transform beiji = this.transform.FindChild("monster").FindChild("beiji_" + hero);
            // The "beiji_<hero>" effect is optional; a hero without one simply skips it, and a
            // SpecialParticalPlay component takes precedence over the plain particle system.
            if (beiji != null)
            {
                SpecialParticalPlay special = beiji.GetComponent(typeof(SpecialParticalPlay)) as SpecialParticalPlay;
                if (special != null)
                {
                    special.Play();
                }
                else
                {
                    beiji.FindChild("Particle System").GetComponent<ParticleSystem>().Play();
                }

            }

        }
        yield return new WaitForSeconds(0.6f);
        // Runs for both attack kinds once the effects finish, which is why it sits after the
        // if/else.
        Panel.getInstance().hideCover();
        skeletonAnimation.loop = true;
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.AnimationName = "daiji";
        Scene.getInstance().changeState(STAGE.SKILLSHOW_STAGE, 1);
    }

    /// <summary>
    /// Looks up "monster_&lt;boss&gt;" and hands that exact component to the coroutine.
    /// </summary>
    public void playBossAnimation(string boss,string animationName,bool stop = false)
    {
        skeletonAnimation = this.transform.FindChild("monster").FindChild("monster_" + boss).GetComponent(typeof(SkeletonAnimation)) as SkeletonAnimation;
        StartCoroutine(bossAnimation(animationName,stop,skeletonAnimation));
    }

    public void playBossEffectAnimation(string effectName)
    {
        // The string "0" means the boss has no effect to play.
        if (effectName == "0") return;
        Transform partical = this.transform.FindChild("monster").FindChild("monster_effect_"+effectName);
        // Checks for the component by type name; objects with ParticleAndAnimation play once
        // through it, others fall back to the legacy particleSystem property with looping switched
        // off.
        if (partical.GetComponent(typeof(ParticleAndAnimation).ToString())!=null)
        {
            partical.GetComponent<ParticleAndAnimation>().PlayOnce();
        }
        else
        {
            partical.particleSystem.Play();
            partical.particleSystem.loop = false;
        }

       
    }

    /// <summary>
    /// With stop the animation is left non-looping on its final frame; otherwise the boss returns
    /// to "daiji" 1.1s after the call.
    /// </summary>
    public IEnumerator bossAnimation(string animationName,bool stop,SkeletonAnimation skeletonAnimation)
    {
         // The 0.1s delay runs before the switch, on the boss skeleton that playBossAnimation
         // found and handed in, so a hero animation in that window does not retarget it.
         yield return new WaitForSeconds(0.1f);
        skeletonAnimation.AnimationName = animationName;
        if (stop)
        {
            skeletonAnimation.loop = false;
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
            skeletonAnimation.skeleton.SetToSetupPose();
            skeletonAnimation.AnimationName = "daiji";
        }
    }

    /// <summary>
    /// Each hero plays "shengli" with the default isLoop true, so they keep looping.
    /// </summary>
    public void playGameOverAnimation()
    {
        playHeroAnimation("wukong", "shengli");
        playHeroAnimation("tangseng", "shengli");
        playHeroAnimation("shaseng", "shengli");
        playHeroAnimation("bajie", "shengli");
        playHeroAnimation("xiaobailong", "shengli");

        // Scales this object toward 1.02 over 0.3s and back repeatedly, because pingPong keeps
        // reversing the tween.
        Hashtable ht = new Hashtable();
        ht.Add("scale", new Vector3(1.02f,1.02f,1.02f));
        ht.Add("looptype", iTween.LoopType.pingPong);
        ht.Add("time", 0.3f);
        ht.Add("easetype", iTween.EaseType.easeInOutExpo);
        iTween.ScaleTo(transform.gameObject,ht);

    }

    /// <summary>
    /// The hero name is the text after the first underscore of each child name, e.g. "spine_wukong"
    /// gives "wukong"; without an underscore IndexOf returns -1 and the whole name is used.
    /// </summary>
    public void showSuccessAnimation()
    {
        Transform spineAnimation = GameObject.Find("UPNGUILayer").transform.FindChild("SpineAnimation");
        for (int i=0;i<spineAnimation.childCount;i++)
        {
            Transform child = spineAnimation.GetChild(i);
            child.gameObject.SetActive(true);
            string _hero = child.name.Substring(child.name.IndexOf("_") + 1);
            int level = Tools.getHeroLevelWithName(_hero);
           
            // Level 9–18 loads "<hero>2" and 19 or more loads "<hero>3", e.g. level 12 loads
            // "LocalSpine/wukong2/wukong2"; Reset is needed for the component to rebuild from the
            // new data asset.
            if (level >= 9 && level <19)
            {
                _hero += "2";
                child.GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("LocalSpine/" + _hero + "/" + _hero);
                child.GetComponent<SkeletonAnimation>().Reset();
               
            }
            else if (level >= 19)
            {
                _hero += "3";
                child.GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("LocalSpine/" + _hero + "/" + _hero);
                child.GetComponent<SkeletonAnimation>().Reset();
            }
           

        }
    }

    public void hideSuccessAnimation()
    {
        Transform spineAnimation = GameObject.Find("UPNGUILayer").transform.FindChild("SpineAnimation");
        for (int i = 0; i < spineAnimation.childCount; i++)
        {
            Transform child = spineAnimation.GetChild(i);
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike the success variant, only the "2" skin is swapped in at level 9 or above, and each
    /// skeleton is reset and set to "daiji".
    /// </summary>
    public void showFailAnimation()
    {
        Transform spineAnimation = GameObject.Find("UPNGUILayer").transform.FindChild("SpineAnimation");
        for (int i = 0; i < spineAnimation.childCount; i++)
        {
            Transform child = spineAnimation.GetChild(i);
            child.gameObject.SetActive(true);
            string _hero = child.name.Substring(child.name.IndexOf("_") + 1);
            int level = Tools.getHeroLevelWithName(_hero);
            if (level >= 9)
            {
                _hero += "2";
                child.GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("LocalSpine/" + _hero + "/" + _hero);
                child.GetComponent<SkeletonAnimation>().Reset();
            }

            child.GetComponent<SkeletonAnimation>().skeleton.SetToSetupPose();
            child.GetComponent<SkeletonAnimation>().AnimationName = "daiji";

        }
    }

    /// <summary>
    /// Both result screens only need their SpineAnimation children deactivated, so the success
    /// routine is reused.
    /// </summary>
    public void hideFailAnimation()
    {
        hideSuccessAnimation();
    }

    /// <summary>
    /// Uses the same non-strong shake (false) as a skill attack.
    /// </summary>
    public void shakeScreen()
    {
        transform.parent.FindChild("CameraForUpLayer").GetComponent<TestCameraShake>().shakeCamera(false);
    }
}
