/*
 * Holds the state of one board cell and drives its on-screen object. It is the base class for
 * Element and Monster, and its virtual hooks (click, drag, hurt, explosion) return neutral values
 * here. A cell starts empty from the constructor and becomes occupied through init. falling is
 * then called repeatedly to step its GameObject toward the slot given by x,y, and on arrival the
 * cell copies itself into a fresh object in Scene.nodeDatas. Explosion plays sound and particles
 * at Scene.buttons[x,y], reports to Scene, then destroys the GameObject and resets the cell
 * through destroy. Positions use 90 units per cell, with column y on the screen's x axis and row x
 * on its y axis.
 */
using UnityEngine;
using System.Collections;

public class Node {
	//the node is Empty?
	public  bool isEmpty{get;set;}
	//can be selected?
	public  bool canBeSelected{ get;set;}
	//is current selected one?
	public  bool isCurrent{ get;set;}
	//is selected in all selected nodes?
	public  bool isSelected{ get;set;}
	//can be light?
	public  bool isLight{ get;set;}
	//can move?
	public  bool canMove{ get;set;}
	//each node's blood amount
	public  int blood{ get;set;}
	/// <summary>
	/// Set when the node takes damage. addMengmengStep clears it and skips one growth step.
	/// </summary>
	public	bool isHurted{ get;set;}
	public	bool isHintSelected{ get;set;}
	//is in moving
	public bool isMoving{ get;set;}
	//is locked by someone
	public bool isLocked{get;set;}
	//is locked by a unfinish animation,or by scripts
	public bool isLocked2{get;set;}
	//x,y is the position;
	public int x{ get;set;}
	public int y{ get;set;}
	//the object resource's name
	public string mAtlas{ get;set;}
	public string mSprite{ get;set;}
	//the monster or element's id
	public long id{ get;set;}
	//the monster id in a elements node
	public long sId{get;set;}
	//if node is a element ,has locked a node
	public Node aNode{get;set;}
	//if this is a hero,has sprite id
	public int pid{ get;set;}
	/// <summary>
	/// The scene object this data drives. copy shares this reference rather than cloning it, and
	/// destroy only drops the reference without destroying the object.
	/// </summary>
	public GameObject node{ get;set;}
	public int oneExp{ get;set;}
	//if this is a element ,has a mounster in it
	public Node innerNode{ get;set;}
	//monster's style circle or diamond;
	public int monsterStyle{ get;set;}
	public bool isSkillUsed{ get;set;}
	//the element node's attack
	public int attack{ get;set;}
	//if the node can throw a skill
	public int skillStyle{ get;set;}
	//the node's skill distance,0 is no skill,-1 is throw no space to throw
	public int skillDistValue{ get;set;}
	//skillForce
	public int skillForce{ get;set;}
	//the node's color type,it can be different from its id
	public int colorType{ get;set;}
	//the element's ai type,
	public string aiType{ get;set;}
	//the monster's packdage break interval
	public int aiInterval{ get;set;}
	//the monster mengmeng's throw skull style;
	public int mengmengStep{ get;set;}
	//the element is in diamondArr;
	public bool isInDiamondArr{ get;set;}
	public bool isEncircle{get;set;}
	/// <summary>
	/// Damage value passed to Scene.explosion. copy fills it from the source's blood, and destroy
	/// and toDestroy zero it.
	/// </summary>
	public int attackBlood{ get; set;}
    //copy but not active
    private Transform particalSys;

    /// <summary>
    /// A new node starts empty and unlocked; init must be called before it counts as occupied.
    /// </summary>
    public Node()
    {
        this.isEmpty = true;
        this.isLocked = false;
    }
	
	/// <summary>
	/// Marks the node occupied and clears transient flags; colorType -1 means no color until a
	/// subclass sets one. isLocked2, x, y, blood and id are left as they were.
	/// </summary>
	public virtual void init(int mtype = 0){
		isEmpty = false;
		isLight = false;
		isHurted = false;
		isSelected = false;
		isMoving = false;
		isLocked = false;
		isEncircle = false;
		aNode = null;
		isHintSelected = false;
		isSkillUsed = false;
		colorType = -1;
		skillStyle = 0;
		skillDistValue = 0;
		skillForce = 0;
	}

	/// <summary>
	/// 得到含有ID的宝石答案 old
	/// </summary>
	/// <returns>The current identifier.</returns>
	public long getCurrentId(){
		// The checks use the exact runtime type, so a class derived from Element or Monster falls
		// through to the error log. A surround-type Monster reports the id of its innerNode;
		// anything else logs and returns its own id.
		if(this.GetType()==typeof(Element)){
			return id;
		}
		if(this.GetType()==typeof(Monster) ){
			Monster monster = (Monster)this;
			if(monster.aiType == AIType.surround.ToString()){
				return innerNode.id;
			}
		}
		Debug.LogError("the current id is not dead right:"+id);
		return id;
	}

	/// <summary>
	/// Advances the growth counter once per call. Traced from blood 1: the first call sets blood 2
	/// and step 2, the next sets blood 3 and step 3, and later calls give steps 4, 5 and 6. At 6
	/// the step drops back to 3 and two skulls are thrown at random unlocked elements, so from then
	/// on every third call throws. A pending isHurted flag cancels one call instead.
	/// </summary>
	public void addMengmengStep(){
		if( isHurted){
			isHurted = false;
			return;
		}

		if(aiType == AIType.nodead.ToString()){
			//根据当前的血量，来变大一下
			if(blood == 1){
				blood=2;
				// Replace swaps every '1' in the sprite name, and the new sprite is loaded from
				// the same atlas.
				mSprite = mSprite.Replace("1","2");
				node.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas,mSprite);
				mengmengStep = 2;
			}else if(blood == 2){
				blood=3;
				mSprite = mSprite.Replace("2","3");
				node.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas,mSprite);
				mengmengStep = 3;
			}else if(blood == 3){
				mengmengStep ++;
			}
		}

		if(mengmengStep == 6){
			mengmengStep = 3;
			XYAnimationControler.getInstance().showCuteMonsterThrowSkullAnimation(this,Scene.getInstance().getRandomUnLockedElement());
			XYAnimationControler.getInstance().showCuteMonsterThrowSkullAnimation(this,Scene.getInstance().getRandomUnLockedElement());
		}
	}
	
	
	public virtual void initWithData(Transform parent,long id,int _x,int _y,bool isMap= false){
	}
	
	public override string ToString(){
		// Prints id, x and y joined with no separator after the x,y label, followed by the flags
		// and the runtime type.
		return "x,y:"+id + x+y+",isEmpty"+isEmpty+",canMove"+canMove+",ismoving"+isMoving+",canBeselected" + canBeSelected+",isselected"+isSelected+",iscurrent"+isCurrent+",type:"+",pid"+pid+"skillStyle"+skillStyle+GetType();
	}
	
	/// <summary>
	/// Copies visible and gameplay state from _node; falling uses it to move a piece into its new
	/// slot. The GameObject, innerNode and the cached particle transform are shared references.
	/// attackBlood is taken from the source's blood, not its attackBlood. isLocked2, sId, aNode,
	/// isEncircle, isHintSelected, isSkillUsed, attack and mengmengStep are not copied.
	/// </summary>
	public virtual void copy(Node _node){
		
		this.node = _node.node;
		this.isEmpty = _node.isEmpty;
		this.canBeSelected = _node.canBeSelected;
		this.isCurrent = _node.isCurrent;
		this.isSelected = _node.isSelected;
		this.isLight = _node.isLight;
		this.oneExp = _node.oneExp;
		this.canMove = _node.canMove;
		this.blood = _node.blood;
		this.attackBlood = _node.blood;
		this.isHurted = _node.isHurted;
		this.id = _node.id;

		this.skillDistValue = _node.skillDistValue;
		this.skillStyle = _node.skillStyle;
		this.skillForce = _node.skillForce;

		this.isMoving = _node.isMoving;
		this.isLocked = _node.isLocked;
		this.x = _node.x;
		this.y = _node.y;
		this.mAtlas = _node.mAtlas;
		this.mSprite = _node.mSprite;
		this.pid = _node.pid;
		this.colorType = _node.colorType;
		this.innerNode = _node.innerNode;
		this.aiType = _node.aiType;
		this.monsterStyle = _node.monsterStyle;
		
		this.particalSys = _node.particalSys;
	}
	
	/// <summary>
	/// Returns the cell to the empty state without destroying its GameObject; the explosion paths
	/// destroy node before calling it. Unlike init, it leaves canMove true, sets skillDistValue to
	/// -1 and zeroes x and y. isLocked, innerNode and aiType are kept.
	/// </summary>
	public virtual void destroy(){
		this.canBeSelected= false;
		this.canMove = true;
		this.isCurrent= false;
		this.isEmpty= true;
		this.isSelected= false;
		this.blood= 0;
		this.attackBlood= 0;
		this.node = null;
		this.isMoving = false;
		this.isHurted = false;
		this.isLocked2 = false;
		if(this.pid != 0) {
			this.pid = 0;
		}
		this.colorType = -1;
		this.skillDistValue = -1;
		this.x = 0;
		this.y = 0;
		this.isEncircle = false;
		this.sId = -1;
		this.aNode = null;
		this.isHintSelected = false;
		this.isSkillUsed = false;
		this.monsterStyle = -1;
		this.oneExp = 0;
	}
	
	public virtual void initDiamondKey(Transform parent,int _id, int _x,int _y){
		
	}
	
	public virtual bool onClick(){
		return false;
	}
	public virtual void someoneOnClick(int _colorType){
		
	}
	public virtual int onDrag(int lastx ,int lasty,int last2x,int last2y){
		return -1;
	}
	public virtual int explosion(){
		return -1;
	}
	public virtual int hurt(int hurt){
		return -1;
	}
	public virtual void light(bool isShake = true){
	}
	public virtual void unLight(bool isAnimate = false){
	}
	public virtual void changeBombSkillCover(SkillDistValue skillDistValue){
		// The skill overlay sprite is looked up in the node's atlas by the enum's numeric value.
		node.transform.Find("SkillSprite").gameObject.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas, ((int)skillDistValue).ToString());
	}
	public virtual bool canFalling(){
		bool isCanFalling = false;
		// Only an occupied, movable node that is not already in motion may start falling.
		if(isEmpty == false && canMove &&isMoving==false){
			isCanFalling = true;
		}
		return isCanFalling;
	}
	public virtual bool canBeFill(int i,int j){
		bool isCanBeFilled= false;
		// A slot can take a falling piece when it is unlocked and either empty or still holding a
		// piece that is itself moving out.
		if((isEmpty && isLocked == false)||(isEmpty == false&&isMoving&&isLocked==false)){
			isCanBeFilled = true;
		}
        return isCanBeFilled;
	}
	
	/// <summary>
	/// Called once per step for a moving node whose x,y hold its destination, while i,j is the slot
	/// it is leaving; when the two match it returns at once. Each call moves the GameObject 11
	/// units per axis toward the target, skipping an axis with less than 11 left. Once the
	/// remaining |dx|+|dy| is under 22 it snaps into place. Example: with dx 0 and dy -25 one call
	/// steps to dy -14, and the next call snaps.
	/// </summary>
	public virtual void falling(int i,int j,float baseCoorx,float baseCoory){
          if ( isEmpty == false && isMoving)
        {
            int x0, y0;
            x0 = this.x;
            y0 = this.y;
            if (x0 == i && y0 == j)
            {
                return;
            }
            if (node == null)
            {
                Debug.LogError("node is null x,y" + x + "_" + y + ToString());
            }
            Vector3 from = node.transform.localPosition;
            // The target depends only on x,y and the base coordinates, at 90 units per cell.
            Vector3 to = new Vector3(baseCoorx + y0 * 90f, baseCoory + x0 * 90f, 0);
            float vx = 11;
            float vy = 11;
            float dx = to.x - from.x;
            float dy = to.y - from.y;
            //X轴，Y轴方向的速度过大会导致闪屏
            if (Mathf.Abs(dx) < 11)
            {
                vx = 0f;
            }
            if (Mathf.Abs(dy) < 11)
            {
                vy = 0f;
            }
            //让宝石的速度保持统一
            if (Mathf.Abs(dx) + Mathf.Abs(dy) < 22)
            {
                node.transform.localPosition = to;
                // The arriving piece is rebuilt as a fresh object of the same exact type in
                // Scene.nodeDatas[x0,y0]. Any other type copies into whatever object already sits
                // in that slot.
                if (this.GetType().ToString() == typeof(Element).ToString())
                {
                    Scene.nodeDatas[x0, y0] = new Element();
                }
                else if (this.GetType().ToString() == typeof(Monster).ToString())
                {
                    Scene.nodeDatas[x0, y0] = new Monster();
                }
                // isMoving is cleared before copy so the node stored in the new slot is settled;
                // the copy is then unlocked and given its slot coordinates. Monsters skip the
                // landing animation.
                this.isMoving = false;
                Scene.nodeDatas[x0, y0].copy(this);
                Scene.nodeDatas[x0, y0].isLocked = false;
                Scene.nodeDatas[x0, y0].x = x0;
                Scene.nodeDatas[x0, y0].y = y0;
                if (node.transform.localPosition == to)
                {   //the entity has stopped ,stop the animation
                    if (this.GetType() != typeof(Monster))
                    {
                        PlayAnimation(AnimationType.Down.ToString(), false);
                    }
                }
                // Only when i is below 10 is this source node reset through destroy; otherwise it
                // keeps its data.
                if (i < 10)
                {
			        this.destroy();
                }
            }
            else
            {
                //both x and y dorp to the index vertical;
                Vector3 toNext = new Vector3(from.x + Mathf.Sign(dx) * vx, from.y + Mathf.Sign(dy) * vy, 0f);
                // A hidden GameObject is shown once its next position is at or below the board's
                // top edge, row count times 90 plus GameConst.baseCoor.y, so pieces spawned above
                // the board appear as they enter.
                if (!node.activeSelf)
                {
                    float selfBasey = Scene.nodeDatas.GetLength(0) * 90f + GameConst.baseCoor.y;
                    if (toNext.y <= selfBasey)
                    {
		                node.SetActive(true);
                    }
                }
                node.transform.localPosition = toNext;
            }
        }
	}
	
	public virtual void PlayShrinkAnimation(float _delay =0){
		// Shrinks the GameObject to zero over 0.1 s after _delay. iTween then calls
		// NodeShrinkAnimationEnd on the animation controller with this node as its parameter; a
		// null node only logs.
		Hashtable args=new Hashtable();
		args.Add("looptype","none");
		args.Add("oncomplete","NodeShrinkAnimationEnd");
		args.Add ("oncompletetarget",XYAnimationControler.getInstance().gameObject);
		args.Add ("oncompleteparams",this);
		
		args["scale"] = Vector3.zero;
		args["time"] = 0.1f;
		args["delay"] = _delay;
		if(node!= null){
			iTween.ScaleTo(node,args);
		}else{
			Debug.LogError("node at " + x + ""+y +"is null");
		}
	}
	
	public virtual void PlayExplosionAnimation(){
		XYSoundEffectControler.getInstance().playSound("elementmiss");
		// A colorType outside 1 to 6 takes the immediate path. Scene is notified at once, and an
		// exact Element still triggers Scene.explosion, with the large blast particle when
		// colorType is 0. The node is then destroyed without waiting for particles.
		if(this.colorType<1|| this.colorType >6){
			Debug.LogError("非元素球爆炸");
			Scene.getInstance().animationExplosionEndCallback(colorType);
			if(this.GetType()==typeof(Element)){
				if(colorType == 0){//显示magic普通爆炸动画
					Scene.buttons[x,y].transform.FindChild("baozha_da").particleSystem.Play();
				}
				Scene.getInstance().explosion(x,y,attackBlood);
			}
			Object.Destroy(node);
			destroy();
			return;
		}
		// The particle child of the board button is looked up once and cached; copy carries the
		// cache over to the node in the new slot.
		if(particalSys == null){
			particalSys = Scene.buttons[x,y].transform.FindChild(AnimationType.ParticleSystem.ToString());
		}
		if(!particalSys.gameObject.activeSelf){
			particalSys.gameObject.SetActive(true);
		}
		//得到爆炸值
		Scene.getInstance().explosion(x,y,attackBlood);
		// A Single-style skill plays the small blast and finishes at once. Other styles hand the
		// node to particleSystemTest, and this method does not finish them.
		if(skillStyle == (int)SkillStyle.Single){
			Scene.buttons[x,y].transform.FindChild(AnimationType.baozha_xiao.ToString()).particleSystem.Play();
			ParticalAnimationEnd();
		}else{
			particalSys.GetComponent<particleSystemTest>().Play(this,false);
		}
		
	}
	
	public virtual void ParticalAnimationEnd(){

		// Hides the cached particle object, tells Scene which color exploded, destroys the
		// GameObject and resets the cell; particalSys must already be set.
		particalSys.gameObject.SetActive(false);
		Scene.getInstance().animationExplosionEndCallback(this.colorType);
		GameObject.Destroy(node);
		destroy();
	}
	
	public void explosionGameOver(){
		// Spawns the end-of-game effect prefab under this cell's button, 45 units above its centre
		// and scaled by 640, and plays it with this node.
		GameObject prefab = Resources.Load("Prefab/XYEffect_chuxian_pantao",typeof(GameObject)) as GameObject;
		GameObject effectNode = Object.Instantiate(prefab) as GameObject;
		effectNode.transform.parent = Scene.buttons[x,y].transform;
		effectNode.transform.localPosition = Vector3.zero + new Vector3(0,45,0);
		effectNode.transform.localScale = Vector3.one * 640;
		effectNode.GetComponent<XYParticleAnimationEditor>().play(this,3500,true);
	}
	
	public virtual void PlayAnimation(string animate,bool loop=false){
		// Without an Animation component it only logs. loop chooses the Loop or Once wrap mode
		// after Play starts the clip.
		if(node.GetComponent(typeof(Animation)) != null){
			node.GetComponent<Animation>().Play(animate);
			if(loop){
				node.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			}else{
				node.GetComponent<Animation>().wrapMode = WrapMode.Once;
			}
		}else{
			Debug.LogError("the component animation is null " +ToString());
		}
	}
	
	public virtual void stopAnimation(){
		node.GetComponent<Animation>().Stop();
		// Also restores the scale and rotation an animation may have changed.
		node.transform.localScale = Vector3.one;
		node.transform.localEulerAngles= Vector3.zero;
	}
	
	public virtual bool isElement(){
		// Counts colorType 1 to 5 as an element, while PlayExplosionAnimation's particle path
		// accepts 1 to 6.
		if(colorType >0 && colorType <6){
			return true;
		}
		return false;
	}
	public virtual void eat(Node benode){
	}
	
	/**
	 * 让宝石平行下
	 */
	public virtual void reSetPosition(bool isSkill= false){
		// The target uses 90 units per cell with no base offset. With isSkill the node jumps
		// there; otherwise iTween moves it over 1 s with easeInOutExpo.
		float time = 1;
		if(isSkill){
			node.transform.localPosition = new Vector3(y*90f,x*90f,0);
		}else{
		Hashtable args=new Hashtable();
		args.Add("position",new Vector3(y*90f,x*90f,0));
		args.Add("time",time);
		args.Add("islocal",true);
		args.Add("looptype",iTween.LoopType.none);
		args.Add("easetype",iTween.EaseType.easeInOutExpo);
		iTween.MoveTo(node,args);
		}
	}
	
	public virtual void playFrameAnimation(string _mAtlas,bool isLoop){
		// Adds the sprite animation component by type name when it is missing, then loads the
		// frames for _mAtlas. Looping plays at 5 fps, and play-once sets framerate 0. Empty or
		// missing frames leave the settings unchanged.
		if(node.GetComponent(typeof(UI2DSpriteAnimation)) == null){
			node.AddComponent(typeof(UI2DSpriteAnimation).ToString());
		}
		UI2DSpriteAnimation sa = node.GetComponent<UI2DSpriteAnimation>();
		sa.frames = ResControler.getInstance().getAnimationFrames(_mAtlas);
		if(sa.frames != null && sa.frames.Length>0){
			if(isLoop){
				sa.playSelect = UI2DSpriteAnimation.modePlay.playLoop;
				sa.framerate = 5;
			}else{
				sa.playSelect = UI2DSpriteAnimation.modePlay.playOnce;
				sa.framerate = 0;
			}
		}
	}
	
	public virtual void stopFrameAnimation() {
		// Halts the frame animation by setting framerate to 0 and leaves the component attached.
		if (node.GetComponent (typeof(UI2DSpriteAnimation)) != null) {
						UI2DSpriteAnimation sa = node.GetComponent<UI2DSpriteAnimation> ();
						Debug.Log ("stopAnimate");
						sa.framerate = 0;
		}
	}
	/// <summary>
	/// Resets another node in place. Unlike destroy, it sets canMove false, unlocks the node, drops
	/// innerNode and sets aiType to empty, but keeps x, y and the other flags that destroy clears.
	/// </summary>
	public void toDestroy(Node node){
	node.canBeSelected= false;
	node.canMove = false;
	node.isCurrent= false;
	node.isEmpty= true;
	node.isSelected= false;
	node.blood= 0;
	node.node = null;
	node.isLocked = false;
	node.isHurted = false;
	node.innerNode = null;
	if(node.pid != 0) {
		node.pid = 0;
	}
	node.colorType = -1;
	node.skillDistValue = -1;
	node.aiType = AIType.empty.ToString();
	node.monsterStyle = -1;
	node.oneExp = 0;
	node.attackBlood = 0;
	}

    public virtual void onDaojuClick(DaojuID _id,Node priorNode = null)
    {}
}
