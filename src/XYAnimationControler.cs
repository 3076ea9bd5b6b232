/*
 * Drives the board and UI effects of the game: tile throws, explosions, item effects, reward
 * pop-ups, chest openings and fly-to-icon moves, mostly by starting coroutines or iTween tweens on
 * this component. Each tween names its completion handler as a string and targets this object, so
 * a public entry method sets up the tween and a callback in the same class finishes the work,
 * often by replacing a cell in Scene.nodeDatas, destroying the old tile and calling
 * Scene.changeState to move the turn on. Scene, Panel and GameConst hold the shared state: the
 * board and button grids, the selected queue, item nodes, blood values and GameConst.nodeArr,
 * which collects lit tiles for the pointer sequences. Many lookups go by object name or hierarchy
 * path, so those names must match the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;
using PropsType = LocalData.OTHERSENUM;


public class XYAnimationControler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the scene's component; the static DiamondAnimationShow aside, other classes
    /// reach this controller's instance methods through it or getInstance.
    /// </summary>
    public static XYAnimationControler _instance;

    /// <summary>
    /// Root of the atlas-unlock pop-up; playTujianAnimation fills two sprite renderers under it and
    /// shows it for three seconds.
    /// </summary>
    public GameObject UIBOOM;

    private void Awake()
    {
        // Registered in Awake, which Unity runs before Start, so other objects can reach the
        // instance from their own Start.
        _instance = this;
    }

    public XYAnimationControler()
    {

    }

    /// <summary>
    /// Gets the instance
    /// </summary>
    public static XYAnimationControler getInstance()
    {
        // Returns the instance registered in Awake; if none exists yet, it builds one with new and
        // logs an error.
        if (_instance == null)
        {
            _instance = new XYAnimationControler();
            Debug.LogError("XYAnimationControler is instantiation");
        }

        return _instance;
    }

    /// <summary>
    /// Diamonds the animation show.
    /// </summary>
    /// <param name="diamond">Diamond.</param>
    /// <param name="isPlay">If set to <c>true</c> is play.</param>
    public static void DiamondAnimationShow(Node diamond, bool isPlay)
    {
        // The frames are reloaded from the node's atlas in both branches. true loops them at 5
        // frames a second with unLight(false); false sets play-once at framerate 0 with
        // light(true).
        UI2DSpriteAnimation animation = diamond.node.GetComponent<UI2DSpriteAnimation>();
        animation.frames = ResControler.getInstance().getAnimationFrames(diamond.mAtlas);

        if (isPlay)
        {
            animation.playSelect = UI2DSpriteAnimation.modePlay.playLoop;
            diamond.unLight(false);
            animation.framerate = 5;
        }
        else
        {
            animation.playSelect = UI2DSpriteAnimation.modePlay.playOnce;
            diamond.light(true);
			animation.framerate = 0;
        }
    }
	/// <summary>
	/// Bosses the throw monster animation.
	/// </summary>
	/// <param name="destNode">Destination node.</param>
	public void bossThrowMonsterAnimation(Node destNode)
    {
        // Defers the throw by 0.01 s through throwMonsterAnimation instead of running it in the
        // current frame.
        StartCoroutine(throwMonsterAnimation(destNode));
    }

    public IEnumerator throwMonsterAnimation(Node destNode)
    {
        yield return new WaitForSeconds(0.01f);
        showThrowMonsterAnimation(destNode);  
    }

    public void showCuteMonsterThrowSkullAnimation(Node startNode,Node destNode)
    {
        Hashtable args = new Hashtable();
        //防止连环爆
        if (destNode == null || destNode.isEmpty || destNode is Monster||destNode.isLocked)
        {
            // A missing, empty, already-monster or locked target cancels the throw and hands
            // control straight back to MONSTER_AI_STAGE, so the AI turn still moves on.
            Debug.LogError("appear empty Monster");
            Scene.getInstance().changeState(STAGE.MONSTER_AI_STAGE, 1);
            return;
        }
        // The lock makes a second call of this method reject the same target while the avatar is
        // in flight; showThrowMonsterAnimation does not test isLocked. The end callback clears it
        // only on the attach path.
        destNode.isLocked = true;
        GameObject throwMonster =  Instantiate(Scene.nodePrefab) as GameObject;
        // Both end callbacks find the flying avatar by this name under PlayField/LayerNode, so the
        // name and those lookups must stay in step.
        throwMonster.name = "objAiAvatar";
        UI2DSprite sprite = throwMonster.GetComponent<UI2DSprite>();

        // The monster id 20009 is fixed here; the boss variant reads the id from Scene's current
        // boss instead.
        DataMonster monsterData = DataSource.monsterMap[20009];
        sprite.sprite2D = ResControler.getInstance().getSprite(monsterData.atlas, monsterData.icon);
        sprite.depth = 4;

        throwMonster.transform.parent = transform.FindChild("PlayField").FindChild("LayerNode");
        throwMonster.transform.localPosition = startNode.node.transform.localPosition;
        // Starts at zero scale so that the shared args grow it to one while it moves, both over 1
        // s.
        throwMonster.transform.localScale = Vector3.zero;
        throwMonster.transform.eulerAngles = Vector3.zero;

        args.Add("looptype", "none");
        args.Add("easeType", iTween.EaseType.easeInBounce);
        args.Add("time", 1f);
        args.Add("position", destNode.node.transform.localPosition);
        args.Add("oncomplete", "cuteMonsterThrowEndCallback");
        // Each tween update calls bossThrowMonsterUpdateCallback with the target node, which
        // replays its "Tips" animation during the flight.
        args.Add("onupdate", "bossThrowMonsterUpdateCallback");
        args.Add("onupdateparams", destNode);
        args.Add("onupdatetarget", gameObject);
        args.Add("islocal", true);
        args.Add("oncompleteparams", destNode);
        args.Add("oncompletetarget", gameObject);
        args.Add("scale", Vector3.one);

        // The same hash drives both tweens: ScaleTo reads "scale" and MoveTo reads "position",
        // each local, so the avatar grows and travels from the start tile to the target together.
        iTween.ScaleTo(throwMonster, args);
        iTween.MoveTo(throwMonster, args);
    }

    public void cuteMonsterThrowEndCallback(Node destNode)
    {
        // Stops the Tips animation the flight kept replaying, then removes the avatar and builds
        // monster 20009 in the target's cell under the same parent.
        if (destNode.node.GetComponent(typeof(Animation)) != null)
        {
            destNode.node.GetComponent<Animation>().Stop();
        }
        else
        {
            Debug.LogError("destNode not play tips animation" + destNode.ToString());
        }
        GameObject throwMonster = transform.FindChild("PlayField").FindChild("LayerNode").Find("objAiAvatar").gameObject;
        // DestroyImmediate removes the avatar now rather than at the end of the frame, so a later
        // lookup of "objAiAvatar" in the same frame does not return it.
        DestroyImmediate(throwMonster);
        Monster monster = new Monster();
        monster.initWithData(destNode.node.transform.parent, 20009, destNode.x, destNode.y, false);
        // The grid cell now holds the new monster. An attach-type monster unlocks the old node and
        // eats it; any other type destroys the old tile object and node directly. Unlike the boss
        // version, this callback makes no stage change.
        Scene.nodeDatas[destNode.x, destNode.y] = monster;

        //判断消失的节点是否包含boss
        if (monster.aiType == AIType.attach.ToString())
        {
            //解锁定
            destNode.isLocked = false;
            //吃消失的节点
            monster.eat(destNode);
        }
        else
        {
            //释放资源
            Destroy(destNode.node);
            destNode.destroy();
        }
    }

    /// <summary>
    /// Shows the throw monster animation.
    /// </summary>
    /// <param name="destNode">Destination node.</param>
    public void showThrowMonsterAnimation(Node destNode)
    {
        //防止动画时对象被移除
        Hashtable args = new Hashtable();
        // The same guard as the cute-monster throw, minus the isLocked test: a missing, empty or
        // monster target returns control to MONSTER_AI_STAGE at once.
        if (destNode == null || destNode.isEmpty || destNode is Monster)
        {
            Debug.Log("appear empty Monster");
			Scene.getInstance().changeState(STAGE.MONSTER_AI_STAGE,1);
            return;
        }
		destNode.isLocked = true;
        GameObject throwMonster = Instantiate(Scene.nodePrefab) as GameObject;
        throwMonster.name = "objAiAvatar";
        UI2DSprite sprite = throwMonster.GetComponent<UI2DSprite>();

        // The avatar uses the current boss's monster data and starts at GameConst.monsterPosition
        // rather than at a board tile.
        DataMonster monsterData = DataSource.monsterMap[Scene.getInstance().currentBoss.monsterId];
        sprite.sprite2D = ResControler.getInstance().getSprite(monsterData.atlas, monsterData.icon);
		sprite.depth = 4;
        throwMonster.transform.parent = transform.FindChild("PlayField").FindChild("LayerNode");
        throwMonster.transform.localPosition = GameConst.monsterPosition;
        throwMonster.transform.localScale = Vector3.zero;
        throwMonster.transform.eulerAngles = Vector3.zero;

        args.Add("looptype", "none");
        args.Add("easeType", iTween.EaseType.easeInBounce);
        args.Add("time", 1f);
        args.Add("position", destNode.node.transform.localPosition);
		// iTween resolves this callback by its name string on this object, so renaming
		// bossThrowMonsterEndCalback means changing this string too; destNode reaches it through
		// oncompleteparams.
		args.Add("oncomplete","bossThrowMonsterEndCalback");
        args.Add("onupdate", "bossThrowMonsterUpdateCallback");
        args.Add("onupdateparams", destNode);
        args.Add("onupdatetarget", gameObject);
		args.Add("islocal",true);
		args.Add("oncompleteparams",destNode);
		args.Add("oncompletetarget",gameObject);
		args.Add("scale",Vector3.one);

        iTween.ScaleTo(throwMonster, args);
        iTween.MoveTo(throwMonster, args);
    }
	/// <summary>
	/// Bosses the throw monster endcalback.
	/// </summary>
	/// <param name="destNode">Destination node.</param>
	public void bossThrowMonsterEndCalback(Node destNode)
	{
        //清除播放的能源节点动画
        if (destNode.node.GetComponent(typeof(Animation)) != null)
        {
            destNode.node.GetComponent<Animation>().Stop();
        }
        else
        {
            Debug.LogError("destNode not play tips animation" + destNode.ToString());
        }
		GameObject throwMonster = transform.FindChild("PlayField").FindChild("LayerNode").Find("objAiAvatar").gameObject;
		DestroyImmediate(throwMonster);
		Monster monster = new Monster();
		// Builds the current boss's monster with the target's parent and coordinates, then stores
		// it in Scene.nodeDatas so that the grid sees the monster from now on.
		monster.initWithData(destNode.node.transform.parent,Scene.getInstance().currentBoss.monsterId,destNode.x,destNode.y,false);
		Scene.nodeDatas[destNode.x,destNode.y] = monster;
        
		//判断消失的节点是否包含boss
		if(monster.aiType==AIType.attach.ToString())
		{
			//解锁定
			destNode.isLocked = false;
			//吃消失的节点
			monster.eat(destNode);
		}
		else
		{
			//释放资源
			Destroy(destNode.node);
			destNode.destroy();
		}
		// Both branches reach this line, so the boss throw returns the turn to MONSTER_AI_STAGE
		// once the landing is handled.
		Scene.getInstance().changeState(STAGE.MONSTER_AI_STAGE,1);
	}

    public void bossThrowMonsterUpdateCallback(Node node)
    {
        // Called on every tween update; an emptied node or a missing tile object skips the replay
        // instead of touching an absent object.
        if (node.isEmpty || node.node == null)
        {
            return;
        }
        node.PlayAnimation("Tips");
    }
	/// <summary>
	/// Plaies the explore animation.
	/// </summary>
	/// <param name="dur">Dur.</param>
	public void playExploreAnimation(int dur=1)
	{
		// dur scales the gap between shrink starts: each dequeue waits dur × 0.05 s, so dur 1 with
		// 10 selected nodes takes about 0.5 s.
		StartCoroutine(exploreAnimation(dur));
	}

    /// <summary>
    /// Explores the animation.
    /// </summary>
    /// <param name="dur">Dur.</param>
	IEnumerator exploreAnimation(int dur)
	{
		// The queue is read live, so nodes added while the coroutine runs are also shrunk; the
		// loop ends as soon as the queue is empty at its check.
		while(Scene.getInstance().selectedQueue.Count>0)
		{
			yield return new WaitForSeconds(dur * 0.05f);
			//播放收缩动画
			var curNode = Scene.getInstance().selectedQueue.Dequeue() as Node;
			curNode.PlayShrinkAnimation(0);
		}
	}
	/// <summary>
	/// Nodes the shrink animation start.
	/// </summary>
	public void NodeShrinkAnimationEnd(Node node)
	{
		// Starts the node's explosion effect once its shrink has ended.
		node.PlayExplosionAnimation();
	}
	/// <summary>
	/// 播放消除动画（下阶段开始）
	/// </summary>
	public void playXiaochuAnimation(int x,int y,string name)
	{
		// name picks which child of the button at (x, y) is shown; xiaochuAnimation shows it for
		// one second.
		StartCoroutine(xiaochuAnimation(x,y,name));
	}
	/// <summary>
	/// Xiaochu animation.
	/// </summary>
	/// <returns>The animation.</returns>
	public IEnumerator xiaochuAnimation(int x,int y,string name)
	{
		// Shows the child, waits 1 s and hides it again; the child is looked up a second time
		// after the wait rather than kept.
		Scene.buttons[x,y].transform.FindChild(name).gameObject.SetActive(true);
		yield return new WaitForSeconds(1);
		Scene.buttons[x,y].transform.FindChild(name).gameObject.SetActive(false);
	}
	/// <summary>
	/// Ons the trigger daoju hulu end.
	/// </summary>
    /// <param name="obj">Object.</param>
	public void onTrigerDaojuHuluEnd(GameObject obj)
	{
        Debug.Log("hulu end");
		// Clears Scene's item-node list before destroying the effect object.
		Scene.getInstance().daojuNode.Clear();
		Destroy(obj);
	
        // GameObject.Find only returns active objects, so TXbaohulu must still be active when this
        // runs.
        UnityEngine.GameObject.Find("TXbaohulu").SetActive(false);
	}
	/// <param name="destOjb">Destination object.</param>
	public void onPlayDaojulinglongtaAnimation(object[] destOjb)
	{
		// moves counts the target elements and is then reused as a countdown across the pointers.
		int moves = destOjb.Length;
		// The effect stays for 1 s plus 0.1 s per element, but at least 2 s: 5 elements give 1.5
		// s, raised to 2 s, and 15 give 2.5 s. Invoke then calls onStopDaojulinglongtaAnimation by
		// name.
		float len = moves * 0.1f + 1.0f > 2.0f ? moves * 0.1f + 1.0f : 2.0f;
		Invoke ("onStopDaojulinglongtaAnimation", len);
		GameObject prefab = Resources.Load("Prefab/XYEffect_point", typeof(GameObject)) as GameObject;
		// Each entry is cast to Element by the foreach.
		foreach (Element ele in destOjb) {
			// The countdown drops before use, so with 3 elements the pointers carry moves 2, 1 and
			// 0 with delays 0.1, 0.2 and 0.3 s. All of them fly for 0.8 s, so the one carrying 0
			// lands last.
			moves--;

			XYSoundEffectControler.getInstance().playSound ("stepfly");
			GameObject obj = Instantiate (prefab) as GameObject;
			obj.transform.parent = ele.node.transform.parent;

			// Every pointer starts from the same fixed local point, scaled by 640, and flies to 45
			// units above its element.
			obj.transform.localPosition = new Vector3(52f,709,3f);
			obj.transform.localScale = Vector3.one * 640.0f;
			obj.SetActive (true);

			obj.name = "point_" + ele.x + ele.y;
			Hashtable args = new Hashtable ();
			args.Add ("time",0.8f);
			args.Add ("position",ele.node.transform.localPosition + new Vector3(0,45,0));
			args.Add ("delay",(destOjb.Length - moves) * 0.1f);
			args.Add ("islocal",true);
			args.Add ("looptype",iTween.LoopType.none);
			args.Add ("easetype",iTween.EaseType.linear);
			args.Add ("oncomplete","flyToNodeEnd");
			args.Add ("oncompletetarget",gameObject);

			// The completion parameters carry the countdown, the element and the pointer, so
			// flyToNodeEnd can destroy the right pointer and know whether it is the last.
			Hashtable para = new Hashtable ();
			para.Add ("moves",moves);
			para.Add ("node",ele);
			para.Add ("point",obj);
			args.Add ("oncompleteparams",para);

			iTween.MoveTo (obj,args);
		}
		// The tower effect is turned on after all pointers are launched;
		// onStopDaojulinglongtaAnimation finds it by name to turn it off.
		GameObject.Find ("UPNGUILayer").transform.FindChild ("TXlinglongta").gameObject.SetActive (true);
	}

	public void flyToNodeEnd(Hashtable args)
	{
		// Each landing destroys its pointer, lights its node and appends it to GameConst.nodeArr.
		Node node = args ["node"] as Node;
		int moves = (int)args["moves"];
		GameObject point = args ["point"] as GameObject;
		Destroy (point);

		node.light (true);
		GameConst.nodeArr.Add (node);

		// Only the pointer launched last carries 0, so Scene's second-stage handler runs once,
		// after the final landing.
		if (moves == 0) {
			Scene.getInstance ().onDaojuLinglongtaClick2 ();
		}


	}
	public void onStopDaojulinglongtaAnimation()
	{
		// Runs after the Invoke delay set in onPlayDaojulinglongtaAnimation; both lookups by name
		// need their objects to be active.
		Scene.getInstance().daojuNode.Clear();
		GameObject.Find ("TXlinglongta").SetActive (false);
		GameObject.Find ("LayerDaoju").transform.FindChild ("DaojuParticle").gameObject.SetActive (false);
	}
	/// <param name="destNode">Destination node.</param>
	public void monsterEatEndcallback(Node destNode)
	{
		//AI吃掉节点
		Destroy (destNode.node);
		destNode.destroy();
		destNode.isLocked = false;

		// Once the eaten tile is gone and its node unlocked, the game moves on to PREPAER_STAGE1.
		Scene.getInstance ().changeState (STAGE.PREPAER_STAGE1, 1);
	}
    /// <summary>
    /// 奖励动画效果
    /// </summary>
    /// <param name="node">Node.</param>
    public void prizeScaleTweenAnimation(GameObject node)
    {
        // The first step of a three-step chain: grow to 3×3 in 0.3 s, then scaleTweenCallBack
        // moves the object and DestroyCallback removes it.
        Hashtable args = new Hashtable();

        args.Add("looptype", "none");
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("scale", new Vector3(3f, 3f, 1));
        args.Add("time", 0.3f);
        args.Add("oncomplete", "scaleTweenCallBack");
        args.Add("oncompleteparams", node);
        args.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(node, args);
    }

    public void scaleTweenCallBack(GameObject node)
    {
        Hashtable args = new Hashtable();

        args.Add("looptype", "none");
        args.Add("easeType", iTween.EaseType.linear);
        // islocal is not set, so this moves in world space, 80 left and 80 up from the current
        // world position, over 0.3 s.
        args.Add("position", node.transform.position + new Vector3(-80f, 80f, 0));
        args.Add("time", 0.3f);
        args.Add("oncomplete", "DestroyCallback");
        args.Add("oncompleteparams", node);
        args.Add("oncompletetarget", gameObject);
        iTween.MoveTo(node, args);
    }

    public void DestroyCallback(GameObject node)
    {
        Destroy(node);
    }

    public void HideCallback(GameObject sprite)
    {
        // Clears the sprite, blanks a sibling "Num" label when one exists and destroys the first
        // child, leaving the object itself in place.
        sprite.GetComponent<UI2DSprite>().sprite2D = null;
        if (sprite.transform.parent.FindChild("Num") != null)
        {
            sprite.transform.parent.FindChild("Num").GetComponent<UILabel>().text = String.Empty;
        }
        if (sprite.transform.childCount > 0)
        {
            Destroy(sprite.transform.GetChild(0).gameObject);
        }
    }

    public void scale_upTweenAnimation(GameObject obj, bool isDestroy = false, bool isGameOver = false)
    {
        Vector3 scale;
        float timelength;
        // The game-over pop grows to 3× in 0.8 s; the normal one grows to 1.5× in 1.5 s.
        if (isGameOver)
        {
            scale = Vector3.one * 3.0f;
            timelength = 0.8f;
        }
        else {
            scale = Vector3.one * 1.5f;
            timelength = 1.5f;
        }
        Hashtable args = new Hashtable();

        args.Add("looptype", "none");
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("scale",scale);
        args.Add("islocal", true);
        args.Add("time", timelength);
        // Only the scale tween carries a completion, so the destroy or hide runs when the scaling
        // ends, not when the rise ends.
        if (isDestroy)
        {
            args.Add("oncomplete", "DestroyCallback");
            args.Add("oncompletetarget", gameObject);
            args.Add("oncompleteparams", obj);
        }
        else
        {
            args.Add("oncomplete", "HideCallback");
            args.Add("oncompletetarget", gameObject);
            args.Add("oncompleteparams", obj);
        }

        // The rise is a separate tween of 30 local units up over 0.8 s, so in the normal case it
        // finishes before the 1.5 s scale does.
        Hashtable args1 = new Hashtable();
        args1.Add("looptype", "none");
        args1.Add("easetype", iTween.EaseType.linear);
        args1.Add("position", obj.transform.localPosition + new Vector3(0, 30, 0));
        args1.Add("islocal", true);
        args1.Add("time", 0.8f);

        iTween.ScaleTo(obj, args);
        iTween.MoveTo(obj, args1);
    }

   public void guideMoveAnimation(GameObject obj,Vector3[] path)
   {
        // Half a second per path point, so 4 points take 2 s at a linear pace.
        float time = 0.5f * path.Length;
        Hashtable args = new Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("path", path);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("time", time);
        args.Add("islocal", true);
        args.Add("movetopath", false);
        iTween.MoveTo(obj, args);
   }

   public void guidePointAnimation(GameObject obj)
   {
        Hashtable args = new Hashtable();
        // Loops from the starting scale to 1.3 every 1.5 s, with no completion callback.
        args.Add("looptype", iTween.LoopType.loop);
        args.Add("scale", new Vector3(1.3f, 1.3f, 1.3f));
        args.Add("easetype", iTween.EaseType.easeInBack);
        args.Add("time", 1.5f);
        args.Add("islocal", true);
        iTween.ScaleTo(obj, args);
   }

   public void playDaojuHuangjinshengAnimation()
   {
        // Shows or hides the effect found by path under UpScene; GameObject.Find needs UpScene to
        // be active.
        GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild("monster").FindChild("XYEffect_daoju_huangjinsheng").gameObject.SetActive(true);
   }

   public void stopDaojuHuangjinshengAnimation()
   {
        GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild("monster").FindChild("XYEffect_daoju_huangjinsheng").gameObject.SetActive(false);
   }

	public void playDaojuBajiaoshanAnimation()
	{
		transform.FindChild ("ParticalPanel").FindChild ("XYEffect_daoju_bajiaoshan").gameObject.SetActive (true);
		// The effect is active for 2 s in total; the stage moves to PREPAER_STAGE1 after the first
		// second, while the effect is still showing.
		StartCoroutine (stopDaojuBajiaoshanAnimation());
	}

	private IEnumerator stopDaojuBajiaoshanAnimation()
	{
		yield return new WaitForSeconds (1.0f);
		Scene.getInstance ().changeState (STAGE.PREPAER_STAGE1, 1);
		yield return new WaitForSeconds (1.0f);
		transform.FindChild ("ParticalPanel").FindChild ("XYEffect_daoju_bajiaoshan").gameObject.SetActive (false);
	}
    /// <summary>
    /// 播放提示动画
    /// </summary>
    /// <param name="obj">Object.</param>
    public void PlayTipsAnimation(GameObject obj,string animation="GoalGet",bool loop=false)
    {
        // Plays the named clip, then sets the component's wrap mode to loop or once; an object
        // without an Animation component only logs an error.
        if (obj.GetComponent(typeof(Animation)) != null)
        {
            obj.GetComponent<Animation>().Play(animation);
            if (loop)
            {
                obj.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            }
            else
            {
                obj.GetComponent<Animation>().wrapMode = WrapMode.Once;
            }
        }
        else
        {
            Debug.LogError("the component animation is null " + obj.ToString());
        }
    }

    public void PlayBossDropAnimation(int id,int num)
    {
        DataProps _data = DataSource.propMap[id];
        switch ((PropsType)_data.type)
        {
            case PropsType.XIANDAN:
                break;
            case PropsType.YUANBAO:
                break;
            case PropsType.PANTAO:
                break;
            case PropsType.CHUIZI:
                break;
        }
    }

    public void showCoverAnimation(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void hideCoverAnimation(GameObject obj)
    {
        // Hides obj after 1.5 s through waitTime; showCoverAnimation shows it at once.
        StartCoroutine(waitTime(1.5f,obj));
    }

    public IEnumerator waitTime(float waitTime,GameObject obj)
    {
        yield return new WaitForSeconds(waitTime);
        obj.SetActive(false);
    }

    public void hideCoverAnimation2(GameObject left,GameObject right,float time)
    {
        Hashtable args = new Hashtable();
        Hashtable args1 = new Hashtable();
        args.Add("islocal", true);
        args1.Add("islocal", true);
        // The left panel goes to x −360 and the right to +360 in local space over the same time,
        // which moves them apart from the centre.
        args.Add("position", new Vector3(-360f, 0, 0));
        args1.Add("position", new Vector3(360f, 0, 0));
        args.Add("loop", "none");
        args1.Add("loop", "none");
        args.Add("easetype", iTween.EaseType.linear);
        args1.Add("easetype", iTween.EaseType.linear);
        args1.Add("time", time);
        args.Add("time", time);

        iTween.MoveTo(left, args);
        iTween.MoveTo(right, args1);
    }

    public void playComboAnimation(GameObject obj)
    {
        // Plays the default clip on loop; stopComboAnimation stops it after 2 s and clears the
        // sprite.
        obj.GetComponent<Animation>().Play();
        obj.GetComponent<Animation>().wrapMode = WrapMode.Loop;
    }

    public void stopComboAnimation(GameObject obj)
    {
        StartCoroutine(stopCombo(obj));
    }

    public IEnumerator stopCombo(GameObject obj)
    {
        yield return new WaitForSeconds(2f);
        obj.GetComponent<Animation>().Stop();
        obj.GetComponent<UI2DSprite>().sprite2D = null;
    }
    /// <summary>
    /// 移动到屏幕外
    /// </summary>
    /// <param name="obj">Object.</param>
    public void comboEnd1(GameObject obj)
    {
        Hashtable args = new Hashtable();
        args.Add("islocal", true);
        // Slides 350 local units to the right in 0.3 s, then comboEnd2 clears its sprite.
        args.Add("position", obj.transform.localPosition + new Vector3(350f, 0, 0));
        args.Add("loop", "none");
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("time", 0.3f);
        args.Add("oncomplete", "comboEnd2");
        args.Add("oncompletetarget", gameObject);
        args.Add("oncompleteparams", obj);

        iTween.MoveTo(obj, args);
    }

    public void comboEnd2(GameObject obj)
    {
        obj.GetComponent<UI2DSprite>().sprite2D = null;
    }

    public void showPopAnimation(string text)
    {
        // The frame is found by path from the hierarchy root, filled with the text and hidden
        // after 1 s.
        GameObject obj = transform.root.FindChild("GuidePanel").FindChild("PopFrame").gameObject;
        obj.SetActive(true);
        obj.GetComponentInChildren<UILabel>().text = text;
        StartCoroutine(waitForHide(obj,1f));
    }

    public IEnumerator waitForHide(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
    }

    #region Blood Animation
    public void playBloodBarAnimation(int count,bool isDaoju = false)
    {
        StartCoroutine(playBloodBar(count,isDaoju));
    }

    /// <summary>
    /// Plaies the blood bar.
    /// </summary>
    /// <returns>The blood bar.</returns>
    /// <param name="count">Count.</param>
    public IEnumerator playBloodBar(int count,bool isDaoju = false)
    {
        // Example: with BloodRemain2 at 100, BloodRemain at 60 and count 4, diff is 40 and the
        // step is 10, so the bar reads 90, 80, 70 and 60 at 0.05 s intervals.
        var diff = Panel.getInstance().BloodRemain2 - Panel.getInstance().BloodRemain;
        var intervalDiff = diff / count;
        for (int i = 0; i < count; ++i)
        {
            yield return new WaitForSeconds(0.05f);
            Panel.getInstance().BloodRemain2 -= intervalDiff;
        }
		yield return new WaitForSeconds(0.05f);
        // Snapping to BloodRemain afterwards removes any remainder the step division left.
        Panel.getInstance().BloodRemain2 = Panel.getInstance().BloodRemain;
        if(isDaoju)
        {
            // Only item damage triggers the boss check here, after the bar has caught up. With no
            // boss the bar is 0 but the explosions' end moves the stage on, as after a normal move.
            if( Panel.getInstance().BloodRemain2 <= 0f && Scene.getInstance().currentBoss != null)
            {
                Scene.getInstance().operateBoss(isDaoju);
            }
            
        }
    }
    #endregion    
    /// <summary>
    /// Plays the game over animation.
    /// </summary>
    /// <param name="moves">Moves.</param>
    /// <param name="nodeDatas">Node datas.</param>
    public void playGameOverExplosionAnimation(int moves, Node[,] nodeDatas)
    {
        // The list must be emptied first, because pointToNodeEnd starts the explosion when the
        // list reaches moves, and leftovers from an earlier run would start it early.
        GameConst.nodeArr.Clear();
        StartCoroutine(gameOverExplosion(moves, nodeDatas));
    }

    /// <summary>
    /// Gets the random element.
    /// </summary>
    /// <returns>The random element.</returns>
    /// <param name="num">Number.</param>
    /// <param name="nodeDatas">Node datas.</param>
    public List<Node> getRandomElement(int num,Node[,] nodeDatas)
    {
        // With fewer elements than num, this logs an error and returns an empty list.
        var list=XYAIControler.getInstance().getElementList(nodeDatas);
        List<Node> tempList = new List<Node>();
        if (list.Count < num) {
            Debug.LogError (" element list is less than "+num);
        } else {
            // Indices 1 to Count are drawn, num of them, and each is used one lower to index list.
            var randomNum = Tools.getRandomNums (list.Count, num);
            for (int i = 0; i< randomNum.Count; i++) {
                tempList.Add (list [randomNum [i] - 1]);
            }
        }

        return tempList;
    }

    /// <summary>
    /// Gameovers the explosion.
    /// </summary>
    /// <returns>The explosion.</returns>
    /// <param name="moves">Moves.</param>
    /// <param name="nodeDatas">Node datas.</param>
    public IEnumerator gameOverExplosion(int moves, Node[,] nodeDatas)
    {
        GameObject prefab =Resources.Load("Prefab/XYEffect_point",typeof(GameObject)) as GameObject;
        // One pointer a move, and no more pointers than the board holds elements.
        moves = Mathf.Min(moves, XYAIControler.getInstance().getElementList(nodeDatas).Count);
        List<Node> nodeList=getRandomElement(moves,nodeDatas);
        // One pointer every 0.4 s; the loop stops early once Panel's move counter reaches zero,
        // and each pointer fired spends one move.
        for (int i = 0; i < moves; i++)
        {
            yield return new WaitForSeconds(0.4f);
            XYSoundEffectControler.getInstance().playSound("stepfly");
            if (Panel.getInstance().Moves_n == 0)
            {
                break;
            }
            Panel.getInstance().Moves_n--;
            Node node = nodeList[i];
			GameObject obj = Instantiate (prefab) as GameObject;
			obj.transform.parent = node.node.transform.parent;

			// Each pointer starts from the same fixed local point, scaled by 640.
			obj.transform.localPosition = new Vector3(-35f,1069,3f);
			obj.transform.localScale = Vector3.one * 640.0f;
			obj.SetActive (true);
			
			obj.name = "point_" + node.x + node.y;
			// Every pointer gets the same total moves, which pointToNodeEnd compares with the
			// count of landed nodes.
			pointToNode (obj,node,moves);
        }
    }

	/// <summary>
	/// Points to node.
	/// </summary>
	/// <param name="point">Point.</param>
	/// <param name="node">Node.</param>
	/// <param name="moves">Moves.</param>
	public void pointToNode(GameObject point,Node node,int moves)
	{
		Hashtable args = new Hashtable ();
		args.Add ("time",0.8f);
		// Flies in 0.8 s to 45 units above the node.
		args.Add ("position",node.node.transform.localPosition + new Vector3(0,45,0));
		args.Add ("islocal",true);
        args.Add("looptype", iTween.LoopType.none);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("oncomplete", "pointToNodeEnd");
        args.Add("oncompletetarget", gameObject);
        Hashtable data = new Hashtable();
        data.Add("moves", moves);
        data.Add("node", node);

        args.Add("oncompleteparams", data);
		iTween.MoveTo (point,args);

	}


    /// <summary>
    /// Called when a point reaches its node.
    /// </summary>
    /// <param name="args">Args.</param>
    public void pointToNodeEnd(Hashtable args)
	{
		Node node = args["node"] as Node;
        int moves = (int) args["moves"];
		// Finds the pointer by its "point_"+x+y name under the node's parent and hides it rather
		// than destroying it.
		node.node.transform.parent.FindChild ("point_"+node.x +node.y).gameObject.SetActive (false);
		node.light(true);
        GameConst.nodeArr.Add(node);
        // When the landed count reaches moves, the explosion starts over the whole
        // GameConst.nodeArr list.
        if (GameConst.nodeArr.Count >= moves) {
			StartCoroutine(startExplosion(GameConst.nodeArr));
		}



    }

    /// <summary>
    /// Starts the explosion.
    /// </summary>
    /// <returns>The explosion.</returns>
    /// <param name="nodeArray">Node array.</param>
    public IEnumerator startExplosion(ArrayList nodeArray)
    {
        // Works on the list passed in, GameConst.nodeArr itself: each node is hidden by zero
        // scale, its sound plays and its particles start, 0.05 s apart.
        for(var i=0;i<nodeArray.Count;i++)
        {
            Node node = nodeArray[i] as Node;
            node.node.transform.localScale= Vector3.zero;
            XYSoundEffectControler.getInstance().playSound("elementmiss");
            NodeShrinkEnd(node);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Nodes the shrink animation end.
    /// </summary>
    public void NodeShrinkEnd(Node node)
    {
        // The particles come from the "ParticleSystem" child of the matching button, and Play
        // receives the node and true.
        Scene.buttons[node.x,node.y].transform.FindChild("ParticleSystem").gameObject.SetActive(true);
        Scene.buttons[node.x, node.y].transform.FindChild("ParticleSystem").GetComponent<particleSystemTest>().Play(node, true);
    }
    public void playDropBoxAnimation()
    {
        // The effect is created under Panel/PlayField/LayerNode with its prefab transform kept;
        // dropBoxToPanel then uses it as the box's starting point.
        GameObject wealth = XYInstiate("Prefab/XYEffect_panel_caishenjiadao", GameObject.Find("Panel").transform.FindChild("PlayField").FindChild("LayerNode"));
        
        wealth.GetComponent<ParticleAndAnimation>().PlayOnce();
        XYSoundEffectControler.getInstance().playSound("moneygod");
        wealth.transform.name = "caishenjiadao";
        StartCoroutine(dropBoxToPanel(wealth));
    }

    public IEnumerator dropBoxToPanel(GameObject starter)
    {
        yield return new WaitForSeconds(1.0f);
        // After 1 s, a gold-box sprite appears at the position of the effect.
        GameObject node = Instantiate(Scene.nodePrefab) as GameObject;
        node.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("goldbox", "goldbox4");
        node.transform.parent = starter.transform.parent;
        node.transform.localPosition = starter.transform.localPosition;
        node.transform.name = "tempBox";
        // Draws one random element and redraws a frame later until it has a live, unlocked,
        // settled tile.
        Node destNode = getRandomElement(1, Scene.nodeDatas).ToArray()[0];
        while (destNode.node == null || destNode.isLocked || destNode.isEmpty || destNode.isMoving)
        {
            yield return null;
            destNode = getRandomElement(1, Scene.nodeDatas).ToArray()[0];
        }
        // The callback receives a new Node carrying only the target's x, y and tile object.
        Node tempDestNode = new Node();
        tempDestNode.x = destNode.x;
        tempDestNode.y = destNode.y;
        tempDestNode.node = destNode.node;

        Hashtable hs = new Hashtable();
        hs.Add("looptype", "none");
        hs.Add("easeType", iTween.EaseType.easeInBounce);
        hs.Add("time", 2f);
        // The box grows and bounces onto the target in 2 s.
        hs.Add("position", destNode.node.transform.localPosition);
        hs.Add("oncomplete", "dropBoxToPanelEndCallback");
        hs.Add("islocal", true);
        hs.Add("oncompleteparams", tempDestNode);
        hs.Add("oncompletetarget", gameObject);
        hs.Add("scale", Vector3.one);
        iTween.ScaleTo(node, hs);
        iTween.MoveTo(node, hs);
        // Waits 5 s, well past the 2 s flight, before destroying the original node object and the
        // effect.
        yield return new WaitForSeconds(5f);
        destNode.destroy();
        DestroyImmediate(starter);
    }

    public void dropBoxToPanelEndCallback(Node destNode)
    {
        // Removes the box sprite, puts monster 20022 into the target cell, destroys the old tile
        // object at once and returns to PLAY_STAGE.
        Transform parent = GameObject.Find("Panel").transform.FindChild("PlayField").FindChild("LayerNode");
        DestroyImmediate(parent.FindChild("tempBox").gameObject);
        Monster monster = new Monster();
        monster.initWithData(parent,20022, destNode.x, destNode.y, false);
        Scene.nodeDatas[destNode.x, destNode.y] = monster;
        //释放资源
        DestroyImmediate(destNode.node);
        destNode.destroy();
        Scene.getInstance().changeState(STAGE.PLAY_STAGE, 1);
    }
    public void goldBoxXiaochuAnimation(int x, int y)
    {
        // isOpeningBox stays true until boxOpened finishes, about 8 s later.
        Scene.getInstance().isOpeningBox = true;
        // Both effects are created through XYInstiate: the first sits on the button at (x, y) and
        // the second on ParticalPanel.
        GameObject goldBoxMiss = XYInstiate("Prefab/XYEffect_panel_goldboxMiss", Scene.buttons[x, y].transform);
        goldBoxMiss.particleSystem.Play();
        GameObject boxOpen = XYInstiate("Prefab/XYEffect_panel_open_baoxiang", GameObject.Find("Panel").transform.FindChild("ParticalPanel"));
        boxOpen.particleSystem.Play();
        XYSoundEffectControler.getInstance().playSound("goldbox");
        StartCoroutine(boxOpened(boxOpen));
    }

    public IEnumerator boxOpened(GameObject boxOpen)
    {
        yield return new WaitForSeconds(4f);
        // Five slots on the row at y 187, with x at 0, −70, 70, −210 and 210.
        Vector3[] position = new Vector3[5];
        position[0] = new Vector3(0,187,0);
        position[1] = new Vector3(-70,187,0);
        position[2] = new Vector3(70,187,0);
        position[3] = new Vector3(-210, 187, 0);
        position[4] = new Vector3(210, 187, 0);

        List<GameObject> items = new List<GameObject>();
        List<Lottery.LotteryRet> lotterys = Lottery.lotteryGoldBox();
        // With 1 or 3 items they go to the centre, then −140, then +140. With 2 or 4 they use the
        // slots from index 1: −70, 70, −210, 210. With 5, three go to 0, −70 and 70, and two go to
        // 210 and 310. Any other count shows nothing, but the rewards below are still added.
        switch (lotterys.Count)
        {
            case 1:
            case 3:
                for (int i = 0; i < lotterys.Count; i++)
                {
                    GameObject boxItem = XYInstiate("Prefab/XYUI_BoxItem", boxOpen.transform.parent);
                    items.Add(boxItem);
                    if (i == 2)
                    {
                        boxItem.transform.localPosition = position[0] + new Vector3(140, 0, 0);
                    }
                    else if (i == 1)
                    {
                        boxItem.transform.localPosition = position[0] + new Vector3(-140, 0, 0);
                    }
                    else
                    {
                        boxItem.transform.localPosition = position[0];
                    }
                    boxItem.GetComponentInChildren<UILabel>().text = lotterys[i].num.ToString();
                    boxItem.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + lotterys[i].pic, lotterys[i].pic);
                }
                break;
            case 2:
            case 4:
                for (int i = 0; i < lotterys.Count; i++)
                {
                    GameObject boxItem = XYInstiate("Prefab/XYUI_BoxItem", boxOpen.transform.parent);
                    items.Add(boxItem);
                    boxItem.transform.localPosition = position[i + 1];
                    boxItem.GetComponentInChildren<UILabel>().text = lotterys[i].num.ToString();
                    boxItem.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + lotterys[i].pic, lotterys[i].pic);
                }
                break;
            case 5:

                for (int i = 0; i < 3; i++)
                {
                    GameObject boxItem = XYInstiate("Prefab/XYUI_BoxItem", boxOpen.transform.parent);
                    items.Add(boxItem);
                    boxItem.transform.localPosition = position[i];
                    boxItem.GetComponentInChildren<UILabel>().text = lotterys[i].num.ToString();
                    boxItem.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + lotterys[i].pic, lotterys[i].pic);
                }

                for (int i = 3; i < 5; i++)
                {
                    GameObject boxItem = XYInstiate("Prefab/XYUI_BoxItem", boxOpen.transform.parent);
                    items.Add(boxItem);
                    boxItem.transform.localPosition = position[4] + (i - 3) * new Vector3(100, 0, 0);
                    boxItem.GetComponentInChildren<UILabel>().text = lotterys[i].num.ToString();
                    boxItem.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + lotterys[i].pic, lotterys[i].pic);
                }
                break;
        }

        // Every drawn reward is added, whatever was displayed.
        for (int i = 0; i < lotterys.Count; i++)
        {
            Scene.getInstance().addRewardWithId(lotterys[i].id, lotterys[i].num);
        }
        // The items stay for 4 s, then they and the open effect are destroyed and the flag is
        // cleared.
        yield return new WaitForSeconds(4f);
        foreach (GameObject item in items)
        {
            DestroyImmediate(item);
        }
        DestroyImmediate(boxOpen);
        Scene.getInstance().isOpeningBox = false;
    }

    public GameObject XYInstiate(string path, Transform parent)
    {
        // Loads the prefab from Resources and instantiates it at the root.
        GameObject boomPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        GameObject boom = Instantiate(boomPrefab) as GameObject;
        Hashtable hs = new Hashtable();
        // A fresh root object's world values equal its local ones, so reading them before
        // parenting and writing them back as local values afterwards keeps the prefab's own
        // offset, scale and rotation relative to the new parent.
        hs.Add("localScale", boom.transform.localScale);
        hs.Add("localPosition", boom.transform.position);
        hs.Add("localRotation", boom.transform.rotation);
        boom.transform.parent = parent;
        boom.transform.localPosition = (Vector3)hs["localPosition"];
        boom.transform.localScale = (Vector3)hs["localScale"];
        boom.transform.localRotation = (Quaternion)hs["localRotation"];
        return boom;
    }



    public void PlayYinyangpingAnimation(Node node)
    {
        StartCoroutine(YinyangpingAnimation(node));
    }
    /// <summary>
    /// Yinyangpings the animation.
    /// </summary>
    /// <returns>The animation.</returns>
    public IEnumerator YinyangpingAnimation(Node node)
    {
        GameObject cover;
        // A skillStyle other than 2 gets a new "SkillSprite" cover child one depth above the tile.
        // Style 2 reuses the existing cover and adds a sprite-animation component if it has none.
        if (node.skillStyle != 2)
        {
            //创建一个技能覆盖块
            cover = Instantiate(Scene.nodePrefab) as GameObject;
            cover.transform.parent = node.node.transform;
            cover.tag = "SkillSprite";
            cover.name = cover.tag;
            cover.transform.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			cover.transform.localPosition = GameConst.skillCoverLocalPosition;
			cover.transform.localScale = Vector3.one * 0.85f;
			cover.transform.eulerAngles = Vector3.zero;

            cover.GetComponent<UI2DSprite>().depth = node.node.GetComponent<UI2DSprite>().depth + 1;
        }
        else
        {
            cover = node.node.transform.FindChild("SkillSprite").gameObject;
            if (cover.GetComponent<UI2DSpriteAnimation>() == null) {
                cover.AddComponent<UI2DSpriteAnimation>();
            }
        }
        // The lower-case colour name prefixes the "bomb" and "change" sprite names in the tile's
        // atlas.
        String color = ((ColorType)node.colorType).ToString().ToLower();
        Debug.Log("Color:" + color);
        String atlas = node.mAtlas;
        cover.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(atlas, "empty");
        float timelength = 2;
        int frameRate = 7;
        int frame = 1;
        // anis[0] to anis[5] hold sprites "1" to "6" and anis[6] holds "empty", so frame works as
        // a 1-based index from 1 to 7.
        Sprite[] anis = new Sprite[7];
        for (int i = 1; i < anis.Length; i++)
        {
            anis[i - 1] = ResControler.getInstance().getSprite(node.mAtlas, i.ToString());
        }
        anis[6] = ResControler.getInstance().getSprite(node.mAtlas, "empty");
        Sprite[] eleAnis = new Sprite[2];
        eleAnis[0] = ResControler.getInstance().getSprite(atlas, color + "bomb");
        eleAnis[1] = ResControler.getInstance().getSprite(atlas, color + "change");

        //设置显示的动画图片
        float timeScale = Time.time;
        timelength += timeScale;
        float mUpdate = timeScale;
        while (timeScale < timelength)
        {
            timeScale += Time.deltaTime;
            if (mUpdate < timeScale)
            {
                mUpdate += 1f / frameRate;
                frame = Tools.getRandom(7);
                // Frame 7 shows the tile's change sprite under the empty cover; any other frame
                // shows the bomb sprite under the cover sprite of that number.
                if (frame == 7)
                {
                    node.node.GetComponent<UI2DSprite>().sprite2D = eleAnis[1];
                }
                else
                {
                    node.node.GetComponent<UI2DSprite>().sprite2D = eleAnis[0];
                }
                cover.GetComponent<UI2DSprite>().sprite2D = anis[frame - 1];
            }
            yield return null;
        }
        // Hero id = (colour order − 1) × 3 + a random offset, so colour order 2 gives 3 plus the
        // draw.
        int heroId = (Tools.getHeroOrderWithColor((ColorType)node.colorType) - 1) * 3 + Tools.getRandom(3);
        // The level is raised to at least 10 before use, so skillId = hero skillId + level − 1 is
        // at least the hero's skillId + 9.
        int level = LocalData.getInstance().getHeroLevel(heroId);
        level = level > 10 ? level : 10;//只获得技能
        int skillId = DataSource.getHeroDataWithId(heroId).skillId + level - 1;
        
        Transform parent = node.node.transform.parent;
        // The old tile object is destroyed, and the node is rebuilt as the chosen skill under the
        // same parent and in the same cell.
        Destroy(node.node);
        node.initWithData(parent, skillId, node.x, node.y, false);
        // For a rebuilt style-2 node, the first child, or a new SkillSprite cover, shows its
        // skillDistValue sprite.
        if (node.skillStyle == 2)
        {
            if (node.node.transform.childCount > 0)
            {
                cover = node.node.transform.GetChild(0).gameObject;
            }
            else
            {
                cover = Instantiate(Scene.nodePrefab) as GameObject;
                cover.transform.parent = node.node.transform;
                cover.tag = "SkillSprite";
                cover.name = cover.tag;
                cover.transform.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
				cover.transform.localPosition = GameConst.skillCoverLocalPosition;
				cover.transform.localScale = Vector3.one * 0.85f;
				cover.transform.eulerAngles = Vector3.zero;


				cover.GetComponent<UI2DSprite>().depth = node.node.GetComponent<UI2DSprite>().depth + 1;
            }
            cover.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(atlas,node.skillDistValue.ToString());
        }
        // Hides the TXyinyangping effect found two levels up under LayerButton, clears the panel
        // and returns to PLAY_STAGE.
        GameObject TXyinyangping = node.node.transform.parent.parent.FindChild("LayerButton").FindChild("TXyinyangping").gameObject;
        TXyinyangping.SetActive(false);
        Scene.getInstance().clearThePanel();
        Scene.getInstance().changeState(STAGE.PLAY_STAGE, 1);
    }

    public void PlayFlyToBagAnimation(GameObject flyer)
    {
        // The three fly targets are the bag button under MainPanel and the "yuanbao" and "baozi"
        // children.
        fly(flyer, transform.FindChild("MainPanel").FindChild("B_bag").gameObject);
    }

    public void PlayFlyToIngotAnimation(GameObject flyer)
    {
        fly(flyer, transform.FindChild("yuanbao").gameObject);
    }

    public void PlayFlyToTiliAnimation(GameObject flyer)
    {
        fly(flyer, transform.FindChild("baozi").gameObject);
    }

    public void fly(GameObject flyer,GameObject destObj)
    {
        // Stops any coroutines running on the flyer's UI2DSprite before the move starts.
        flyer.GetComponent<UI2DSprite>().StopAllCoroutines();
        float time = 0.5f;
		Vector3 pos = destObj.transform.position;
        Hashtable args = new Hashtable();
        // Moves in world space to the world position of destObj in 0.5 s, then flyOver deactivates
        // the flyer.
        args.Add("position", pos);
        args.Add("islocal", false);
        args.Add("looptype", iTween.LoopType.none);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("time", time);
        args.Add("oncomplete", "flyOver");
        args.Add("oncompletetarget", gameObject);
        args.Add("oncompleteparams", flyer);

        iTween.MoveTo(flyer, args);
    }

    /// <summary>
    /// iTween reaches this callback by name on this object, so it can stay private.
    /// </summary>
    private void flyOver(GameObject obj)
    {
        obj.SetActive(false);
    }
    /// <summary>
    /// Shows the tujian animation.
    /// </summary>
    /// <param name="data">Data.</param>
    public void shwoTujianAnimation(DataAtlas data)
    {
        // Sets the new-atlas flags on XYParameterControler before the pop-up starts.
        XYParameterControler.hasNewAtlas = true;
		XYParameterControler.newAtlasId = data.style;
		StartCoroutine(playTujianAnimation(data));
    }
    /// <summary>
    /// Plaies the tujian animation.
    /// </summary>
    /// <returns>The tujian animation.</returns>
    /// <param name="data">Data.</param>
    private IEnumerator playTujianAnimation(DataAtlas data)
    {
        var animate = UIBOOM;
		Sprite BG = null;	
		Sprite icon = null;
		String lock_l = "TJ_lockB";
		String lock_s = "TJ_lockS";
		// Style 3 shows the big lock with the entry's own picture; style 4 shows the small lock
		// with the monster's icon; any other style leaves both sprites null.
		if(data.style == 3)
		{
            BG = ResControler.getInstance().getSprite("UI/"+lock_l, lock_l);
            icon = ResControler.getInstance().getSprite("UI/"+data.pic, data.pic);
		}
		else if(data.style == 4)
		{
			DataMonster mosnter = DataSource.monsterMap[data.atlasID];
            BG = ResControler.getInstance().getSprite("UI/"+lock_s, lock_s);
            icon = ResControler.getInstance().getSprite(mosnter.atlas, mosnter.icon);
		}



       
        animate.transform.FindChild("boom4").FindChild("TJ_honghaier").GetComponent<SpriteRenderer>().sprite = icon;
        animate.transform.FindChild("suo").FindChild("TJ_lockB").GetComponent<SpriteRenderer>().sprite = BG;

        // The pop-up shows for 3 s, then hides, and the success UI opens.
        animate.SetActive(true);
        yield return new WaitForSeconds(3);
        animate.SetActive(false);
        Scene.getInstance().showSuccessUI(true);
    }
}
