/*
 * Drag-scrolled strip of seven slots named after the Color enum. Start finds the child named like
 * this object, caches slot positions, starts at slot 3 and hooks the buttons of occupied slots.
 * Each frame the mouse state goes to OnMouseClick. Holding moves the strip and steps the index
 * after heroSlideDistance; release runs any queued button action and snaps to a slot from 1 to 5.
 * The tint fades to the colour of 6 minus the index.
 */
using UnityEngine;
using System;
public class HeroSlideShow : MonoBehaviour {
	/// <summary>
	/// Values 0 to 6 match slot child names and heroObject indexes; Left and Right have no tint.
	/// </summary>
	public enum Color{
		Left = 0,
		Purple,
		Red,
		Green,
		Blue,
        Yellow,
		Right
	}
	Transform[] heroObject =new Transform[7];
	Vector3[] heroObjectPos = new Vector3[7];
    /// <summary>
    /// Drag distance from the current slot at which the index steps while the button is pressed.
    /// </summary>
    private float heroSlideDistance=800.0f;
	private delegate void updelegate();
	/// <summary>
	/// Action queued by a button press, run and cleared on the next release.
	/// </summary>
	updelegate upde;

	/// <summary>
	/// Direction of the latest drag, -1 or 1; release uses it to choose whether to advance.
	/// </summary>
	int change;
	int heroIndexPos;
	public int _heroIndexPos { get
		{
		return this.heroIndexPos;
		}
		set{
			// Clamped so the index always addresses the seven-element arrays.
			heroIndexPos = Mathf.Clamp (value,0,6);
		}
	}
	float distance;
	public float _distance {
		get {
			return this.distance;
		}
		set {
			this.distance = value;
		}
	}
	bool isMove;
	public bool _isMove {
		get {
			return this.isMove;
		}
		set {
			this.isMove = value;
		}
	}
    Transform slideObject;
    void gradientColor(Color color)
    {
        // The TweenColor is added on first use. Each call then restarts a three-second linear fade
        // from a faint shade to the full colour.
        if (color == Color.Left || color == Color.Right)
        {
            return;
        }
        TweenColor tweener = this.gameObject.GetComponent<TweenColor>();
        if (tweener == null)
        {
            tweener = this.gameObject.AddComponent<TweenColor>();
        }
        switch (color)
        {
            case Color.Purple:
                tweener.from = new UnityEngine.Color(144.0f / 255.0f, 76.0f / 255.0f, 229.0f / 255.0f,50.0f/255.0f);
                tweener.to = new UnityEngine.Color(120.0f / 255.0f, 25.0f / 255.0f, 227.0f / 255.0f, 1);
                break;
            case Color.Red:
                tweener.from = new UnityEngine.Color(240.0f / 255.0f, 101.0f / 255.0f, 101.0f / 255.0f, 50.0f / 255.0f);
                tweener.to = new UnityEngine.Color(1.0f, 0, 0, 1);
                break;
            case Color.Green:
                tweener.from = new UnityEngine.Color(109.0f / 255.0f, 202.0f / 255.0f, 109.0f / 255.0f, 50.0f / 255.0f);
                tweener.to = new UnityEngine.Color(0, 1.0f, 0, 1);
                break;
            case Color.Blue:
                tweener.from = new UnityEngine.Color(94.0f / 255.0f, 191.0f / 255.0f, 1.0f, 50.0f / 255.0f);
                tweener.to = new UnityEngine.Color(0.0f, 0, 1.0f, 1);
                break;
            case Color.Yellow:
                tweener.from = new UnityEngine.Color(196.0f / 255.0f, 201.0f / 255.0f, 114.0f / 255.0f, 50.0f / 255.0f);
                tweener.to = new UnityEngine.Color(1.0f, 1.0f, 0.0f, 1);
                break;
            default:
                return;
        }
        tweener.duration = 3.0f;
        tweener.method = UITweener.Method.Linear;
        tweener.PlayForward();
    }
    void Start()
    {
        _isMove = false;
        slideObject = this.transform.Find(this.name);
        slideObject.gameObject.SetActive(true);
        slideObject.localPosition = Vector3.zero;
        _heroIndexPos = 3;
        // 6 minus 3 is also 3, so this tint matches the one used after drags.
        gradientColor((Color)_heroIndexPos);
        for (int i = 0; i < 7; i++)
        {
            // Declared inside the loop, so each closure captures its own slot's name.
            string nameColor = Enum.GetName(typeof(Color), i);
            heroObject[i] = slideObject.Find(Enum.GetName(typeof(Color), i));
            heroObjectPos[i] = heroObject[i].localPosition;
            if (heroObject[i].childCount > 0)
            {
                for (int j = 0; j < 3; j++)
                {
                    GameObject btn = heroObject[i].GetChild(j).Find("Mark/Click").gameObject;
                    // Only the press is handled here; the action waits for release.
                    UIEventListener.Get(btn).onPress = delegate(GameObject obj, bool isPressed)
                    {
                        if (isPressed)
                            clickDelegate(obj, nameColor);
                    };
                }
            }
        }
    }
    public void clickDelegate(GameObject obj,string color)
    {
        // Shows the pressed sprite, named as the button name in lower case plus l, and queues
        // upDelegate for release.
        obj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("BugTeamMenu", obj.name.ToLower() + "l");
        upde = delegate()
           {
               upDelegate(obj,color);
           };
    }
    public void upDelegate(GameObject obj,string color)
    {
        // Restores the sprite, hides the strip, half-fades this object's sprite and opens
        // HeroFosterUI.
        obj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("BugTeamMenu", obj.name.ToLower());
        slideObject.gameObject.SetActive(false);
        this.gameObject.GetComponent<UI2DSprite>().color = new UnityEngine.Color(1, 1, 1, 0.5f);
        (this.transform.root.Find("HeroFosterUI") as Transform).gameObject.SetActive(true);
    }
	void Update () {	
		onOperation ();
	}
    public void onOperation()
    {
        if (ismouseAtScreen() == false)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            OnMouseClick(true);
        }
        if(Input.GetMouseButtonUp(0))
        {
            OnMouseClick(false);
        }
    }
    //鼠标移动向左change = -1
	//鼠标移动向右change = 1
    public void OnMouseClick(bool isPress)
    {
        if (isPress)
        {
			_isMove = true;
            // Moves above 1 are ignored. Moves beyond 0.3 either way translate at twice the rate
            // of smaller ones.
            float diff = Input.GetAxis("Mouse X");
            if (diff == 0 || Mathf.Abs(diff) > 1.0f)
            {
				return;
            }
            if (diff < 0.0f)
            {
                if(_heroIndexPos <= 0){
					return;
				}
				change = -1;
                if (diff >= -0.3f)
                {
                    slideObject.Translate(new Vector3(0.071428575f*diff,0 ,0),Space.Self);
                }
                else if (diff >= -1.0f)
                {
					slideObject.Translate(new Vector3(0.14285715f*diff,0 ,0),Space.Self);
                }
				//天蓝  向左滑
				if(heroObjectPos[_heroIndexPos].x - slideObject.localPosition.x >= heroSlideDistance)
                {
					Debug.Log(_heroIndexPos+"OnMouseClick"+isPress);
					_heroIndexPos = _heroIndexPos+change;
					slideObject.localPosition = heroObjectPos[_heroIndexPos];
					gradientColor((Color)(6 - _heroIndexPos));
                }
            }
            if (diff > 0.0f)
            {
				if(_heroIndexPos >= 6){
					return;
				}
				change = 1;
                if (diff <= 0.3f)
                {
                    slideObject.Translate(0.071428575f * diff , 0, 0);
                }
                else if (diff <= 1.0f)
                {
                    slideObject.Translate(0.14285715f * diff , 0,0);
                }
				//正黄  向右滑
				if(slideObject.localPosition.x - heroObjectPos[_heroIndexPos].x >= heroSlideDistance)
				{
					Debug.Log(_heroIndexPos+"OnMouseClick1"+isPress);
					_heroIndexPos = _heroIndexPos+change;
					slideObject.localPosition = heroObjectPos[_heroIndexPos];
					gradientColor((Color)(6 - _heroIndexPos));
				}
            }
        }
        else
        {
			_isMove = false;
            if (upde != null)
            {
                Debug.Log(upde);
                upde();
                upde = null;
            }
			// Release never rests on slot 0 or 6. An end index, or a strip beyond slot 1 or slot
			// 5, snaps there.
			if(_heroIndexPos == 0 || slideObject.localPosition.x < heroObjectPos[1].x){
                slideObject.localPosition = heroObjectPos[1];
				_heroIndexPos = 1;
				gradientColor((Color)(6 - _heroIndexPos));
				return;
			}
			if(_heroIndexPos == 6 || slideObject.localPosition.x > heroObjectPos[5].x){
                slideObject.localPosition = heroObjectPos[5];
				_heroIndexPos = 5;
				gradientColor((Color)(6 - _heroIndexPos));
				return;
			}
			_distance = slideObject.localPosition.x - heroObjectPos[_heroIndexPos].x;
			// Otherwise the strip advances one slot in the drag direction only when it is over 400
			// units past the current slot that way; shorter drags snap back. Example: index 2,
			// change 1 and distance 450 give index 3.
			if(((_distance > 0 && _distance > 400 && change == 1)|| (_distance< 0 && _distance <-400  && change ==-1 ))){
                slideObject.localPosition = heroObjectPos[_heroIndexPos + change];
				_heroIndexPos = _heroIndexPos + change;
			}else{
                slideObject.localPosition = heroObjectPos[_heroIndexPos];
			}
			gradientColor((Color)(6 - _heroIndexPos));
        }
    }
    private bool ismouseAtScreen()
    {
        // Checked only mid-drag; leaving the screen forces a release so the strip snaps into
        // place.
        if (slideObject != null && _isMove == true)
        {
            Vector3 mpos = Input.mousePosition;
            if (mpos.x < 0 || mpos.y < 0 || mpos.x - Screen.width > 0 || mpos.y - Screen.height > 0)
            {
                OnMouseClick(false);
                return false;
            }
        }
        return true;
    }

}
