/*
 * Monster is a board piece whose behaviour branches on the aiType string and monsterStyle number
 * copied from its DataSource.monsterMap entry. initWithData picks the sprite, and localInit
 * creates the scene object at 90 units per grid cell and copies the stats. When aiType is
 * surround, click, drag, explosion, light and unLight are forwarded to innerNode. hurt lowers
 * blood, swaps the sprite, and on death plays a style-specific effect and reports through
 * Scene.objectDestroyCallback. eat picks attach, arroundEat, onceEat or multiEat, and each one
 * rewrites Scene.nodeDatas so the grid cells point at the right nodes.
 */
using System;
using System.Linq;
using UnityEngine;
using LitJson;
using System.Collections;
public class Monster : Node
{
	/// <summary>
	/// A new Monster starts marked empty and unlocked, and hurt and someoneOnClick do nothing while
	/// isEmpty is still true.
	/// </summary>
	public Monster ()
	{
		isEmpty = true;
		isLocked = false;
	}
	
	public override void initWithData (Transform parent, long _id, int _x, int _y, bool isMap = false)
	{
		DataMonster data = DataSource.monsterMap [_id];
		// Entries with the "empty" atlas return before localInit, so no GameObject is created and
		// no grid fields are set.
		if (data.atlas == "empty") {
			return;
		}

		// The random grass name is kept for this monster only; the shared DataSource entry
		// keeps its own icon for the next monster and the atlas.
		string icon = data.icon;
		if (icon.Contains ("grass")) {
			icon = Tools.produceRandomGressName (LocalData.getInstance ().getCurrentGress ());
		}
		mAtlas = data.atlas;
		mSprite = icon;	

		localInit (parent, data, _x, _y, isMap);				

	}
	private void localInit (Transform parent, DataMonster data, int _x, int _y, bool isMap = false)
	{
		base.init (0);
		x = _x;
		y = _y;
		id = data.id;
		blood = data.blood;
		canMove = data.canMove;
		canBeSelected = false;
		isInDiamondArr = false;
		aiType = data.aiType;
		aiInterval = 2;
		monsterStyle = data.monstyle;
		node = (GameObject)GameObject.Instantiate (Scene.nodePrefab, Vector3.zero, Quaternion.identity);
		node.transform.parent = parent;
		node.transform.localEulerAngles = Vector3.zero;
		// A movable monster placed on the map starts eight rows higher and is flagged as moving.
		// For example, cell x=2, y=3 is placed at (270, 900) instead of (270, 180).
		if (isMap && canMove) {
			node.transform.localPosition = new Vector3 (y * 90, (x + 8) * 90, 0);
			isMoving = true;
		} else {
			node.transform.localPosition = new Vector3 (y * 90, x * 90, 0);
		}
		node.transform.localScale = new Vector3 (1, 1, 1);
		node.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (mAtlas, mSprite);
		node.transform.name = "Monster_" + id + "_" + x + "_" + y;

		// aiType is a string, so each check compares it against the enum member's name.
		if (aiType == AIType.arroundEat.ToString () || aiType == AIType.multiEat.ToString ()) {
			this.playFrameAnimation (mAtlas, true);
		}
		
		//YachiGuai is nodead type of monster

		if (aiType == AIType.nodead.ToString ()) {
			mengmengStep = 3;
		}
		// The Animation component on the instantiated prefab is removed for every monster,
		// including those that just started a frame animation above.
		GameObject.Destroy (node.GetComponent (typeof(Animation)));
		
	}
	public override void falling (int i, int j, float baseCoorx, float baseCoory)
	{
		// Immobile monsters ignore falling and keep their cell.
		if (canMove) {
			base.falling (i, j, baseCoorx, baseCoory);
		}
	}
	public override bool onClick ()
	{
		// Only surround monsters are clickable, and the click result comes from the wrapped inner
		// node.
		if (aiType == AIType.surround.ToString ()) {
			isSelected = true;
			return innerNode.onClick ();
		}
		return false;
	}
	public override void someoneOnClick (int _colorType)
	{
		if (!this.isEmpty) {
			//lighten surround animal
			//white the color type matches _colorType
			if (this.innerNode != null) {
				// A Universal colour matches any inner node. A non-matching inner node that is
				// already selected keeps its current colour.
				if (this.innerNode.colorType == _colorType || _colorType == (int)ColorType.Universal) {
					this.innerNode.isCurrent = true;
					this.innerNode.node.GetComponent<UI2DSprite> ().color = Color.white;
				} else {
					if (!this.innerNode.isSelected) {
						//dark the color type does not match _colorType
						this.innerNode.isCurrent = false;
						this.innerNode.node.GetComponent<UI2DSprite> ().color = new Color (0.6f, 0.6f, 0.6f, 0.65f);
					}
				}						
			}

			// Style 2 keeps its own colour, while every other non-empty monster is dimmed to 60%
			// grey at 65% alpha.
			if (monsterStyle == 2) {
				return;
			}
									
			this.node.GetComponent<UI2DSprite>().color = new Color (0.6f, 0.6f, 0.6f, 0.65f);						
		}
	}
	public override int onDrag (int lastx, int lasty, int last2x, int last2y)
	{
		if (aiType == AIType.surround.ToString ()) {
			int ret = innerNode.onDrag (lastx, lasty, last2x, last2y);
			
			// A drag result of 1 marks this monster selected and any other result clears the flag.
			// Non-surround monsters always return -1.
			if (ret == 1) {
				isSelected = true;
			} else {
				isSelected = false;
			}
			return ret;
		}
		return -1;
	}
	public override int explosion ()
	{
		if (aiType == AIType.surround.ToString ()) {
			// A surround monster takes two explosions. The first changes each "2" in the sprite
			// name to "1", and the second destroys it and puts innerNode back into the grid cell.
			if (blood == 2) {
				mSprite = mSprite.Replace ("2", "1");
				node.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (mAtlas, mSprite);
				blood = 1;
			} else {
				GameObject.Destroy (node);
				innerNode.unLight (false);
				Scene.nodeDatas [x, y] = innerNode;
				Scene.getInstance ().objectDestroyCallback (id, true);
			}
		} else {
			// Other monsters take 10 damage per explosion, and the method returns 1 in every case.
			hurt (10);
		}


		return 1;
	}
	public override int hurt (int _hurt)
	{
		int ret = -1;
		if (aiType == AIType.surround.ToString ()) {
			return ret;			
		}
		
		if (!this.isEmpty) {
			// A blood of -1 marks a monster that cannot be hurt, so the call returns -1 without
			// changes.
			if (blood == -1) {
				return ret;
			}
			blood -= _hurt;
			isHurted = true;
			
			//per the req, YachiGuai can never be dead.
			if (aiType == AIType.nodead.ToString ()) {
				// Blood is clamped at 1 and the sprite is rebuilt from it. For example, blood 3
				// hit for 5 gives -2, which is clamped to 1 and shows "yachiguai1".
				if (blood < 1) {
					blood = 1;
				}
				mSprite = "yachiguai" + blood.ToString ();
				node.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (mAtlas, mSprite);
				return -1;
			}
			if (blood <= 0) {
				// Styles 1, 12 and 3 spawn an effect 45 units above the cell button at scale 640,
				// lasting 3500 ms. They then destroy the monster and return -1, skipping the
				// shared cleanup below.
				if (monsterStyle == 1 || monsterStyle == 12) {
					GameObject prefab;
					if(monsterStyle == 1)
						prefab = Resources.Load("Prefab/XYEffect_chuxian_yuanbao", typeof(GameObject)) as GameObject;
					else
						prefab = Resources.Load("Prefab/XYEffect_chuxian_key", typeof(GameObject)) as GameObject;

					GameObject effectNode = GameObject.Instantiate(prefab) as GameObject;
					effectNode.transform.parent = Scene.buttons[x, y].transform;
					effectNode.transform.localPosition = Vector3.zero + new Vector3(0, 45, 0);
					effectNode.transform.localScale = Vector3.one * 640;	
					XYParticleAnimationEditor pae = effectNode.GetComponent<XYParticleAnimationEditor>();
					pae.play(this, 3 * 1000 + 500, true);	
					Scene.getInstance ().objectDestroyCallback (id, true);
					destroy();
					return -1;				
				} else if (monsterStyle == 3) {
					GameObject prefab = Resources.Load("Prefab/XYEffect_chuxian_pantao", typeof(GameObject)) as GameObject;
					GameObject effectNode = GameObject.Instantiate(prefab) as GameObject;
					effectNode.transform.parent = Scene.buttons[x, y].transform;
					effectNode.transform.localPosition = Vector3.zero + new Vector3(0, 45, 0);
					effectNode.transform.localScale = Vector3.one * 640;	
					XYParticleAnimationEditor pae = effectNode.GetComponent<XYParticleAnimationEditor>();
					pae.play(this, 3 * 1000 + 500, true);	
					Scene.getInstance ().objectDestroyCallback (id, true);
					destroy();
					return -1;					
				} else if (monsterStyle == 6) {
					//play kulou's xiaochu animation
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_kulou");
				} else if (monsterStyle == 8) {
					XYSoundEffectControler.getInstance().playSound("branchdamage", 0f);
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_shitou");
				} else if (monsterStyle == 7) {
					XYSoundEffectControler.getInstance().playSound("treedamage", 0f);
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_shuzhuang");
				} else if (monsterStyle == 9) {
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_xigua");
				} else if (aiType == AIType.arroundEat.ToString ()) {
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_zhizhuwang");
				} else if (aiType == AIType.multiEat.ToString ()) {
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_zhizhu");
				} else if (monsterStyle == 11) {
					// The mission is credited once a box.
					Tools.fulfilMission (MissionType.UseBaoxiang, 1);

					XYAnimationControler.getInstance().goldBoxXiaochuAnimation(x, y);	
				} else if (monsterStyle == 14) {
					XYAnimationControler.getInstance().playXiaochuAnimation(x, y, "xiaochu_yuni");
				} else if (monsterStyle == 13) {
					// Style 13 reports the destruction with false and replaces its cell with a new
					// Element at the same parent and coordinates. Its node is removed at once.
					Scene.getInstance ().objectDestroyCallback (id, false);
					Element node = new Element ();	
					//10482: default empty element
					node.initWithData (this.node.transform.parent, 10482, x, y);
					Scene.nodeDatas [x, y] = node;
					MonoBehaviour.DestroyImmediate (this.node);
					return -1;
				}
				
				// The remaining styles fall through to here after their animation, so the node is
				// destroyed and the destruction reported once.
				GameObject.Destroy (node);
				Scene.getInstance ().objectDestroyCallback (id, true);
						
				//put a new element in old monster's arr's index
				if (aiType == AIType.attach.ToString()) {
					// An attach monster releases the node it covered, resetting that node's scale
					// and rotation and handing the grid cell back to it.
					innerNode.node.transform.localScale = Vector3.one;
						innerNode.node.transform.localEulerAngles = Vector3.zero;	
						Scene.nodeDatas[x, y] = innerNode;		
						innerNode.unLight (false);	
				} else {
					destroy ();	
				}
				
			} else {				
				// Sprite names carry the blood count, so the old value is replaced with the new
				// one. For example, blood 3 hit for 1 turns the "3" in the name into "2".
				mSprite = mSprite.Replace ((blood + _hurt).ToString (), blood.ToString ());
				node.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (mAtlas, mSprite);
				
			}
			// Any damage applied to a non-empty, non-nodead monster ends with 0 unless an earlier
			// branch returned -1.
			ret = 0;
		}
				
		return ret;
	}
	

	public override bool canFalling ()
	{
		return base.canFalling ();
	}
	
	public override void unLight (bool isAnimate)
	{		
		if (aiType == AIType.surround.ToString ()) {
			innerNode.unLight (false);
			innerNode.isSelected = false;
			return;
		}	
		
		// unLight restores the base sprite that light replaced with its "l"-suffixed version.
		node.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (mAtlas, mSprite);
		
	}
	public override void light (bool isshake = true)
	{
		if (aiType == AIType.surround.ToString ()) {
			innerNode.light (true);
			return;
		}
		string spriteName = mSprite + "l";
		node.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (mAtlas, spriteName);
	}
	
	public override void destroy ()
	{
		// isInDiamondArr is cleared before the base teardown.
		isInDiamondArr = false;
		base.destroy ();
	}
	
	public override void eat (Node destNode)
	{
		// aiType values without an eat behaviour leave destNode untouched.
		if (aiType == AIType.multiEat.ToString ()) {
			multiEat (destNode);
		} 
		else if (aiType == AIType.onceEat.ToString ()) {
			onceEat (destNode);
		} else if (aiType == AIType.arroundEat.ToString ()) {
			arroundEat (destNode);
		} else if (aiType == AIType.attach.ToString()) {
			attach (destNode);
		}
	}
	//add attach callback
	void attach(Node inode){
		// Depth 1 draws the monster over the node it covers. The monster takes that node's cell
		// and keeps the node as innerNode.
		node.GetComponent<UI2DSprite> ().depth = 1;
		Scene.nodeDatas [inode.x, inode.y] = this;
		x = inode.x;
		y = inode.y;
			
		//do not move inode to node.parent
		inode.node.transform.localScale = Vector3.one;
		inode.node.transform.localEulerAngles = Vector3.zero;
		innerNode = inode;
	}

	void arroundEat(Node destNode){
		//handle multi eat animation to eat all arround little fishes
		destNode.isLocked = true;
		//eat the element that located terrible arround monster
		//and do not move -_-
		Monster monster = new Monster ();
		// A new monster with the same id is spawned on the eaten node's cell, so this monster
		// spreads without moving.
		monster.initWithData (destNode.node.transform.parent, id, destNode.x, destNode.y);			
		Scene.nodeDatas [destNode.x, destNode.y] = monster;
		
		//destroy little fish
		GameObject.Destroy (destNode.node);
		destNode.destroy ();
		destNode.isLocked = false;
	}

	/// <summary>
	/// The monster moves into the eaten node's cell. The node is kept as innerNode, but its
	/// GameObject is destroyed.
	/// </summary>
	void onceEat(Node destNode){
		//inner node
		Scene.nodeDatas [destNode.x, destNode.y] = this;
		
		x = destNode.x;
		y = destNode.y;
		innerNode = destNode;
		
		//destroy the eaten food
		GameObject.Destroy (destNode.node);
		destNode = null;
	}

	void multiEat(Node destNode){
		//reverse this with destNode, maybe a delay is necessary
		destNode.isLocked = true;

		//reverse both coordinates 			
		int _x = x;
		int _y = y;
		this.x = destNode.x;
		this.y = destNode.y;
		destNode.x = _x;
		destNode.y = _y;

		//Go move to somewhere along with destNodes.	
		Hashtable args = new Hashtable();
		args.Add("position", new Vector3(y * 90, x * 90, 0));				
		args.Add("time", 0.5f);
		args.Add("islocal", true);
		args.Add("looptype", iTween.LoopType.none);
		args.Add("easetype", iTween.EaseType.easeInOutExpo);
		// When the move ends, monsterEatEndcallback runs on the XYAnimationControler object with
		// destNode as its parameter.
		args.Add("oncomplete", "monsterEatEndcallback");
		args.Add("oncompleteparams", destNode);
		args.Add("oncompletetarget", XYAnimationControler.getInstance().gameObject);
		iTween.MoveTo(node, args);
		
		//Important, clear double node coordinate
		Scene.nodeDatas [destNode.x, destNode.y] = destNode;
		Scene.nodeDatas [x, y] = this;
	}
	
}
