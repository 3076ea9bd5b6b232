/*
 * Drives the in-level HUD: init finds the panel's child objects by name, loads up to three goals,
 * the move count and the playfield tint from level data, and passes the goal list on. During play,
 * objectDestroyCallback counts down the goal matching a destroyed object's id, the goal setters
 * update labels and play completion effects, and all goals at zero trigger onSuccess; the Moves_n
 * setter may flag a bonus box. onFail and onSuccess set isGameOver, send event reports and hand
 * off to other UI or the Scene. Awake sets the static instance behind getInstance.
 */
using UnityEngine;
using System.Collections.Generic;


public class Panel : MonoBehaviour
{
	  /// <summary>
	  /// Animators for the three goal icons; when a goal completes, the particle system in its
	  /// children plays and its integer State parameter is set to the goal's number (1, 2 or 3).
	  /// </summary>
	  public Animator goalFinishAnimator1;
    public Animator goalFinishAnimator2;
    public Animator goalFinishAnimator3;
    /// <summary>
    /// Set by onFail and onSuccess and cleared by init. It stops a second success, suppresses box
    /// drops, and lets negative move counts reach the label once play has ended.
    /// </summary>
    private bool isGameOver;
    /// <summary>
    /// Assigned in Awake, so it refers to the Panel that woke most recently.
    /// </summary>
    private static Panel _instance;
    /// <summary>
    /// Raised by checkDropBox when a box wins the roll; this class only sets it and never clears
    /// it.
    /// </summary>
    public bool needDropBox;
    
    private GameObject goals;
    private GameObject goal1;
    private GameObject goal1_num;
    private GameObject goal1_ok;
    private GameObject goal2;
    private GameObject goal2_num;
    private GameObject goal2_ok;
    private GameObject goal3;
    private GameObject goal3_num;
    private GameObject goal3_ok;
    private GameObject moves_num;
    /// <summary>
    /// Limits box drops to one per level: init clears it and checkDropBox sets it on a successful
    /// roll.
    /// </summary>
    private bool dropedBox;
    
    private GameObject BloodBar;
    private GameObject bloodBarLabel;
    private GameObject cover;
    /// <summary>
    /// Denominator for both blood bar fills, so it is set through BloodSum before BloodRemain or
    /// BloodRemain2 is assigned.
    /// </summary>
    private int bloodSum;
    private int bloodRemain;
    /// <summary>
    /// Fractional remaining value that drives the main bar fill, kept apart from the integer
    /// bloodRemain shown in the label.
    /// </summary>
    private float bloodRemain2;
    
    /// <summary>
    /// Remaining goal counts. The setters stop changing a count once it reaches zero, which is why
    /// init writes these fields directly.
    /// </summary>
    private int goal1_n;
    private int goal2_n;
    private int moves_n;
    

    public Panel()
    {
    }
    
    /// <summary>
    /// Logs an error and returns null until some Panel has run Awake, so callers must handle null.
    /// </summary>
    public static Panel getInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("panel instance is null");
            return null;
        }
        return _instance;
    }

    public int BloodSum
    {
        set { this.bloodSum = value; }
        get { return this.bloodSum; }
    }
    
    public int BloodRemain
    {
        // Updates the red child slider and the "remain/sum" label. A negative value empties the
        // red slider, but the label still shows the negative number: -5 with sum 120 gives fill 0
        // and "-5/120", while 30 gives fill 0.25 and "30/120".
        set {
            this.bloodRemain = value;
            if(bloodRemain < 0)
            {
                bloodBarLabel.GetComponent<UILabel>().text = bloodRemain + "/" + bloodSum;
                BloodBar.transform.FindChild("bossBlood_red").GetComponent<UISlider>().value = 0f;
            }
            else
            {
                BloodBar.transform.FindChild("bossBlood_red").GetComponent<UISlider>().value = (float)bloodRemain / (float)bloodSum;
                bloodBarLabel.GetComponent<UILabel>().text = bloodRemain + "/" + bloodSum;
            }
        }
        
        
        get { return this.bloodRemain; }
    }
    
    public float BloodRemain2
    {
        // Drives the fill of the BloodBar's own slider rather than the red child, and clamps at
        // zero from below; for example, 45.5 with sum 182 fills a quarter.
        set {
            this.bloodRemain2 = value;
            
            if(bloodRemain2 < 0f)
            {
                BloodBar.GetComponent<UISlider>().value = 0;
            }
            else
            {
                BloodBar.GetComponent<UISlider>().value =  bloodRemain2 / bloodSum;
            }
        }
        get { return this.bloodRemain2; }
    }
    
    
    
    public void showBloodBar()
    {
       if (!BloodBar.activeSelf)
       {
           BloodBar.SetActive(true);
       }
    }
    
    public void hideBloodBar()
    {
        // Hiding the bar also hides its label, but showBloodBar does not show the label again;
        // call showBloodLabel for that.
        if (BloodBar.activeSelf)
        {
            BloodBar.SetActive(false);
            hideBloodLabel();
        }
    }
    
    public void showBloodLabel()
    {
        if (!bloodBarLabel.activeSelf)
        {
            bloodBarLabel.SetActive(true);
        }
    }
    
    public void hideBloodLabel()
    {
        if (bloodBarLabel.activeSelf)
        {
            bloodBarLabel.SetActive(false);
        }
    }
    
    /// <summary>
    /// Sets the main slider back to the integer bloodRemain ratio, overriding any fill left by
    /// BloodRemain2.
    /// </summary>
    public void attackOver()
    {
        BloodBar.GetComponent<UISlider>().value =  (float)bloodRemain / (float)bloodSum;
    }
    
    /// <summary>
    /// Object id counted by the matching goal; a zero id means the goal matches nothing in
    /// objectDestroyCallback.
    /// </summary>
    public long goal1_ID
    {
        get; set;
    }

    public long goal2_ID { get; set; }

    public long goal3_ID { get; set; }
    

    public int Goal1_n
    {
        get { return goal1_n; }
        // Once the count is zero, any assignment is ignored. Repeated decrements therefore stop at
        // zero, and the completion effects fire at most once per level. The new value is stored
        // even when the goal is hidden; only the visuals depend on goal1 being active.
        set
        {
            if(goal1_n == 0){
                return;
            }
            goal1_n = value;
            if (goal1.activeSelf)
            {
                // Reaching zero or below clamps the count to zero. It then shakes the screen,
                // plays the completion sound and particles, sets animator State to 1, and swaps
                // the number label for the tick.
                if (goal1_n <= 0)
                {
                    goal1_n = 0;
                    XYSpineAnimationControler.getInstance().shakeScreen();
                    XYSoundEffectControler.getInstance().playSound("goalcomplete");
                    goalFinishAnimator1.gameObject.GetComponentInChildren<ParticleSystem>().Play();
                    goalFinishAnimator1.SetInteger("State",1);
                    goal1_num.SetActive(false);
                    goal1_ok.SetActive(true);
                    XYAnimationControler.getInstance().PlayTipsAnimation(goal1.transform.FindChild("goal1").gameObject,"GoalGet");
                    
                }
                else
                {
                    // A count still above zero plays the same tip animation and shows the new
                    // number.
                    XYAnimationControler.getInstance().PlayTipsAnimation(goal1.transform.FindChild("goal1").gameObject,"GoalGet");
                     goal1_num.GetComponent<UILabel>().text = goal1_n.ToString();

                }
            }
                       
        }
    }
    public int Goal2_n
    {
        get { return goal2_n; }
        // Same rules as Goal1_n, using the goal2 objects and animator State 2.
        set
        {
            if(goal2_n == 0){
                return;
            }
            goal2_n = value;
            if (goal2.activeSelf)
            {
                if (goal2_n <= 0)
                {
                    goal2_n = 0;

                    goal2_num.SetActive(false);
                    XYSpineAnimationControler.getInstance().shakeScreen();
                    XYSoundEffectControler.getInstance().playSound("goalcomplete");
                    goal2_ok.SetActive(true);
                    goalFinishAnimator2.gameObject.GetComponentInChildren<ParticleSystem>().Play();
                    goalFinishAnimator2.SetInteger("State",2);
                    XYAnimationControler.getInstance().PlayTipsAnimation(goal2.transform.FindChild("goal2").gameObject,"GoalGet");
                }
                else
                {
                    XYAnimationControler.getInstance().PlayTipsAnimation(goal2.transform.FindChild("goal2").gameObject,"GoalGet");
                    goal2_num.GetComponent<UILabel>().text = goal2_n.ToString();
                }
            }   
                       
        }
    }
    /// <summary>
    /// Backing store for Goal3_n, kept as a private auto property where goals 1 and 2 use fields.
    /// </summary>
    private int goal3_n{ get; set; }
    public int Goal3_n
    {
        get { return goal3_n; }
        // Same rules as Goal1_n, using the goal3 objects and animator State 3.
        set
        {
            if(goal3_n == 0){
                return;
            }
            goal3_n = value;
            if (goal3.activeSelf)
            {
                if (goal3_n <= 0)
                {
                    goal3_n = 0;
                    goal3_num.SetActive(false);
                    XYSpineAnimationControler.getInstance().shakeScreen();
                    XYSoundEffectControler.getInstance().playSound("goalcomplete");
                    goalFinishAnimator3.gameObject.GetComponentInChildren<ParticleSystem>().Play();
                    goalFinishAnimator3.SetInteger("State",3);
                    XYAnimationControler.getInstance().PlayTipsAnimation(goal3.transform.FindChild("goal3").gameObject,"GoalGet");
                    goal3_ok.SetActive(true);
                }
                else
                {
                    XYAnimationControler.getInstance().PlayTipsAnimation(goal3.transform.FindChild("goal3").gameObject,"GoalGet");
                    goal3_num.GetComponent<UILabel>().text = goal3_n.ToString();
                }
            }
             
        }
    }
    public int Moves_n
    {
        get { return moves_n; }
        // Stores the value first. While play continues, a negative count is logged and the label
        // is left as it was; otherwise the count goes through checkDropBox and onto the label.
        // Assigning 10, 4 or 1 rolls for a box each time until one has dropped.
        set
        {

            moves_n = value;
            if (moves_n < 0 && !isGameOver)
            {
                Debug.LogError("move less  0:"+moves_n);;
            }
            else
            {   
                checkDropBox(moves_n);
                moves_num.GetComponent<UILabel>().text = moves_n.ToString();
            } 
        }
    }
	
	
	
	/// <summary>
	/// Rolls for a bonus box only when the move count is exactly 10, 4 or 1, no box has dropped
	/// this level, and play is not over. If every goal is already at zero, it skips the roll.
	/// </summary>
	public void checkDropBox(int moves)
	{
		if(moves == 10 || moves == 4 || moves == 1)
		{
			if(moves!= 0 && !dropedBox && !isGameOver)
			{
                if (Goal1_n <= 0 && Goal2_n <= 0 && Goal3_n <= 0)
                {
                    //三个目标都没有了，不应该随机宝箱吧
                    return;
                }
				
				int _level = LocalData.getInstance().getCurrentLevel(false);
				
//				random open or not
				
				double probability;
                // The level uses firstPro when it equals the highest level reached and probability
                // otherwise; both are read from mapGoldBoxDrop by level number.
                if (_level == LocalData.getInstance().getCurrentMaxLevel())
                {
                    probability = DataSource.mapGoldBoxDrop[_level].firstPro;
                }
                else
                {
                    probability = DataSource.mapGoldBoxDrop[_level].probability;
                }
				
				// Scales the random integer to a fraction and compares it with the probability. A
				// roll of 37 gives p = 0.37, which drops a box when the probability is 0.37 or
				// more.
				float p = (float)Tools.getRandom(100)/100f;
				if(p <= probability)
				{
					dropedBox = true;
					needDropBox = true;
				}
			}
		}
	}

    /// <summary>
    /// Only the first goal whose nonzero id matches is decremented, so if two goals share an id,
    /// only the first counts down. The success check runs after every call, matched or not, and
    /// isGameOver stops onSuccess from running twice. A goal that init hid keeps its last count; on
    /// a fresh Panel that count is zero and does not block success.
    /// </summary>
    public void objectDestroyCallback(long _id)
    {
        if (goal1_ID != 0 && goal1_ID == _id)
        {
            Goal1_n -= 1;
        }
        else if (goal2_ID != 0 && goal2_ID == _id)
        {
            Goal2_n -= 1;
        }
        else if (goal3_ID != 0 && goal3_ID == _id)
        {
            Goal3_n -= 1;
        }

        if (Goal1_n <= 0 && Goal2_n <= 0 && Goal3_n <= 0 && !isGameOver)
        {
            onSuccess();
        }
    }
    
    /// <summary>
    /// Must run before the setters and the show and hide methods, since it finds every child object
    /// they use by fixed names under this transform.
    /// </summary>
    public void init(int level)
    {
        dropedBox = false;
        
//		change the playfield png
		string _playfPng = "playfield_2";
        transform.FindChild("PlayField").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(_playfPng,_playfPng);
        
        
		// Resets per-level state so a Panel reused across levels can succeed and drop a box again.
		isGameOver = false;
		BloodBar = transform.FindChild("PlayField").FindChild("LayerDaoju").FindChild("BloodBar").gameObject;
        bloodBarLabel = BloodBar.transform.FindChild("BloodLabel").gameObject;
        // The blood bar and its label start hidden on each level.
        BloodBar.SetActive(false);
        bloodBarLabel.SetActive(false);

        cover = transform.FindChild("PlayField").FindChild("LayerDaoju").FindChild("transparentcover").gameObject;

        goals = transform.FindChild("moves").gameObject;
        goal1 = goals.transform.FindChild("goal1").gameObject;
        goal1_num = goal1.transform.FindChild("goal1_num_D").FindChild("goal1_num").gameObject;
        goal1_ok = goal1.transform.FindChild("goal1_num_D").FindChild("goal1_ok").gameObject;
        goal2 = goals.transform.FindChild("goal2").gameObject;
        goal2_num = goal2.transform.FindChild("goal2_num_D").FindChild("goal2_num").gameObject;
        goal2_ok = goal2.transform.FindChild("goal2_num_D").FindChild("goal2_ok").gameObject;
        goal3 = goals.transform.FindChild("goal3").gameObject;
        goal3_num = goal3.transform.FindChild("goal3_num_D").FindChild("goal3_num").gameObject;
        goal3_ok = goal3.transform.FindChild("goal3_num_D").FindChild("goal3_ok").gameObject;
        moves_num = goals.transform.FindChild("moves_num").gameObject;
        
        List<GoalData> _dataList = new List<GoalData>();
        
        // FB levels and normal levels come from different tables, but the panel is filled the same
        // way from both.
        if(XYParameterControler.isFB)
        {
            FbLevel currentLevel = DataSource.mapFbLevel[level];
			
			Color playfieldColor = Color.blue;
			int background = 0;
			background = currentLevel.background;
			// The background index chooses the playfield tint; 1 and any unlisted value give
			// opaque white.
			switch(background)
			{
			case 1: playfieldColor = new Color(1f,1f,1f,1f);break;
			case 2: playfieldColor = new Color(1f,0.8f,0.67f,1f);break;
			case 3: playfieldColor = new Color(0.4117647f,0.67843f,1f,1f);break;
			case 4: playfieldColor = new Color(1f,0.635294f,0.81176470588f,1f);break;
			default: playfieldColor = new Color(1f,1f,1f,1f);break;
			}
			transform.FindChild("PlayField").GetComponent<UI2DSprite>().color = playfieldColor;
			
            
            
            // A goal with no required count is hidden. Otherwise its id, sprite and count are
            // loaded, and it is added to the list for the goal controller.
            if (currentLevel.goal1_num <= 0)
            {
                goal1.SetActive(false);
            }
            else
            {
                goal1_ID = currentLevel.goal1id;
                goal1.transform.FindChild("goal1").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(currentLevel.atlas ,currentLevel.goal1);
                // Writes the field rather than Goal1_n. The setter ignores assignments while the
                // count is zero, as it is on a fresh Panel, and plays the tip animation otherwise.
                goal1_n = currentLevel.goal1_num;
                goal1_num.GetComponent<UILabel>().text = goal1_n.ToString();
                goal1_ok.SetActive(false);
                
                
                GoalData _goal1 = new GoalData();
                _goal1.num = goal1_n;
                _goal1.atlas = currentLevel.atlas;
                _goal1.sprite = currentLevel.goal1;
                _dataList.Add(_goal1);
            }
            
            if (currentLevel.goal2_num <= 0)
            {
                goal2.SetActive(false);
            }
            else
            {
                goal2_ID = currentLevel.goal2id;
                goal2.transform.FindChild("goal2").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(currentLevel.atlas, currentLevel.goal2);
                goal2_n = currentLevel.goal2_num;
                goal2_num.GetComponent<UILabel>().text = goal2_n.ToString();
                goal2_ok.SetActive(false);



                GoalData _goal2 = new GoalData();
                _goal2.num = goal2_n;
                _goal2.atlas = currentLevel.atlas;
                _goal2.sprite = currentLevel.goal2;
                _dataList.Add(_goal2);
            }

            if (currentLevel.goal3_num <= 0)
            {
                goal3.SetActive(false);
            }
            else
            {
                goal3_ID = currentLevel.goal3id;
                goal3.transform.FindChild("goal3").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(currentLevel.atlas, currentLevel.goal3);
                goal3_n = currentLevel.goal3_num;
                goal3_num.GetComponent<UILabel>().text = goal3_n.ToString();
                goal3_ok.SetActive(false);

                GoalData _goal3 = new GoalData();
                _goal3.num = goal3_n;
                _goal3.atlas = currentLevel.atlas;
                _goal3.sprite = currentLevel.goal3;
                _dataList.Add(_goal3);
            }
            
            // Written directly so that loading the level neither rolls for a box nor logs; the
            // label is set after both branches.
            moves_n = currentLevel.moveStep;
        }
        else
        {
           // Same steps as the FB branch, but reading from levelMap.
           DataLevel currentLevel = DataSource.levelMap[level];
			
			Color playfieldColor = Color.blue;
			int background = 0;
			background = currentLevel.background;
			
			switch(background)
			{
			case 1: playfieldColor = new Color(1f,1f,1f,1f);break;
			case 2: playfieldColor = new Color(1f,0.8f,0.67f,1f);break;
			case 3: playfieldColor = new Color(0.4117647f,0.67843f,1f,1f);break;
			case 4: playfieldColor = new Color(1f,0.635294f,0.81176470588f,1f);break;
			default: playfieldColor = new Color(1f,1f,1f,1f);break;
			}
			
			transform.FindChild("PlayField").GetComponent<UI2DSprite>().color = playfieldColor;
			
            if (currentLevel.goal1_num <= 0)
            {
                goal1.SetActive(false);
            }
            else
            {
                goal1_ID = currentLevel.goal1id;
                goal1.transform.FindChild("goal1").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(currentLevel.atlas ,currentLevel.goal1);
                goal1_n = currentLevel.goal1_num;
                goal1_num.GetComponent<UILabel>().text = goal1_n.ToString();
                goal1_ok.SetActive(false);
                GoalData _goal1 = new GoalData();
                _goal1.num = goal1_n;
                _goal1.atlas = currentLevel.atlas;
                _goal1.sprite = currentLevel.goal1;
                
                
                _dataList.Add(_goal1);
            }
            
            if (currentLevel.goal2_num <= 0)
            {
                goal2.SetActive(false);
            }
            else
            {
                goal2_ID = currentLevel.goal2id;
                goal2.transform.FindChild("goal2").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(currentLevel.atlas, currentLevel.goal2);
                goal2_n = currentLevel.goal2_num;
                goal2_num.GetComponent<UILabel>().text = goal2_n.ToString();
                goal2_ok.SetActive(false);



                GoalData _goal2 = new GoalData();
                _goal2.num = goal2_n;
                _goal2.atlas = currentLevel.atlas;
                _goal2.sprite = currentLevel.goal2;
                _dataList.Add(_goal2);
            }

            if (currentLevel.goal3_num <= 0)
            {
                goal3.SetActive(false);
            }
            else
            {
                goal3_ID = currentLevel.goal3id;
                goal3.transform.FindChild("goal3").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(currentLevel.atlas, currentLevel.goal3);
                goal3_n = currentLevel.goal3_num;
                goal3_num.GetComponent<UILabel>().text = goal3_n.ToString();
                goal3_ok.SetActive(false);
                GoalData _goal3 = new GoalData();
                _goal3.num = goal3_n;
                _goal3.atlas = currentLevel.atlas;
                _goal3.sprite = currentLevel.goal3;
                _dataList.Add(_goal3);
            }
            moves_n = currentLevel.moveStep;
        }


        // Passes only the shown goals, in goal order, to the goal controller under the root's
        // UIGoals/Ceiling.
        transform.root.FindChild("UIGoals").FindChild("Ceiling").GetComponent<XYUIGoalControler>().init(_dataList);
        moves_num.GetComponent<UILabel>().text = moves_n.ToString();



    }

    /// <summary>
    /// Turns background music on if the saved setting says so, then registers this object as the
    /// shared instance.
    /// </summary>
    void Awake()
    {
        if (LocalData.getInstance().isBGMOn())
        {
            XYSoundEffectControler.getInstance().setBGMOn(true);
        }

        _instance = this;
    }

    void Update()
    {

    }

    void Start()
    {

    }





    public void onGiveUp()
    {
        onFail();
    }

    /// <summary>
    /// Ends play and reports the failure. The cause is "noSteps" when no moves remain and
    /// "usergiveup" otherwise, and a nonempty _cause overrides both. Each goal key joins the slot
    /// name with the goal's sprite name and carries that goal's remaining count.
    /// </summary>
    public void onFail(string _cause="")
    {
        isGameOver = true;

        Dictionary<string, System.Object> _map = new Dictionary<string, System.Object>();

        // The level number is read with the FB flag, so the event name and the table lookup below
        // use the same mode.
        string _level = LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB).ToString();
        string _cause2;

        string _goal1 = "";
        string _goal2 = "";
        string _goal3 = "";

        if (XYParameterControler.isFB)
        {
            FbLevel _flevel = DataSource.mapFbLevel[LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB)];
            _goal1 = _flevel.goal1;
            _goal2 = _flevel.goal2;
            _goal3 = _flevel.goal3;
        }
        else
        {
            DataLevel _dlevel = DataSource.levelMap[LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB)];
            _goal1 = _dlevel.goal1;
            _goal2 = _dlevel.goal2;
            _goal3 = _dlevel.goal3;
        }

        if (Moves_n <= 0)
        {
            _cause2 = "noSteps";
        }
        else
        {
            _cause2 = "usergiveup";

        }

        if (!string.IsNullOrEmpty(_cause))
        {
            _cause2 = _cause;
        }

        _map.Add("cause", _cause2);
        _map.Add("goal1" + _goal1, Goal1_n);
        _map.Add("goal2" + _goal2, Goal2_n);
        _map.Add("goal3" + _goal3, Goal3_n);

        _map.Add("rePantao", Scene.getInstance().currentRewardPantao);
        _map.Add("reRenshenguo", Scene.getInstance().currentRewardXiandan);
        _map.Add("reYuanbao", Scene.getInstance().currentRewardYuanbao);
        _map.Add("remainBlood", Scene.getInstance().getRemainBlood());
        _map.Add("rewardKey", Scene.getInstance().currentRewardKey);

        XYTalkingData.getInstance().XYCustomEvent("fail_" + _level, _map);
        XYTalkingData.getInstance().onMissionFail(_level, _cause2);

        //先关闭不该存在的界面
        XYUIEventControler.getInstance().UIOverStepHide();
        XYUIEventControler.getInstance().UIPauseHide();

        // The fail screen is shown only after the overstep and pause screens are hidden.
        XYUIEventControler.getInstance().UIFailShow();


    }

    public void onSuccess()
    {
        // Ends play, reports the rewards and hands over to Scene.Success; the reported pantao
        // reward adds the remaining moves.
        isGameOver = true;
        Debug.LogError("You success ,GameOver");

        Dictionary<string, System.Object> _map = new Dictionary<string, System.Object>();
        string _level = LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB).ToString();

        // Extra chuizi: 2 when a normal level equals the highest level reached, and 1 when the FB
        // level taken modulo 200, minus (fbLevel - 1) * 10, equals the highest FB level. For
        // example, FB level 215 with fbLevel 2 gives 15 - 10 = 5, which earns 1 if the max is 5.
        int _extraChuizi = 0;
        if (XYParameterControler.isFB)
        {
        	if (LocalData.getInstance().getCurrentFBLevel() % 200 - (XYParameterControler.fbLevel - 1) * 10 == LocalData.getInstance().getCurrentMaxFBLevel())
            {
                _extraChuizi++;
            }
        }
        else
        {
        	if(LocalData.getInstance().getCurrentMaxLevel() == LocalData.getInstance().getCurrentLevel(false))
        	{
        		_extraChuizi += 2;
        	}
        }

        _map.Add("moves", Moves_n.ToString());
		_map.Add("rewardPantao", Scene.getInstance().currentRewardPantao + Moves_n);
		_map.Add("rewardRenshenguo", Scene.getInstance().currentRewardXiandan);
		_map.Add("rewardChuizi", (Scene.getInstance().currentRewardChuizi + _extraChuizi).ToString());
        _map.Add("rewardYuanbao", Scene.getInstance().currentRewardYuanbao);
        _map.Add("rewardKey", Scene.getInstance().currentRewardKey);
        _map.Add("noSteps", Scene.getInstance().overStepTimes.ToString());

        XYTalkingData.getInstance().XYCustomEvent("success_"+_level, _map);
        XYTalkingData.getInstance().onMissionComplate(_level);

        Scene.getInstance().Success();
    }

    /// <summary>
    /// The transparent cover is found in init, so showCover and hideCover depend on init having
    /// run.
    /// </summary>
    public void showCover()
    {
        cover.SetActive(true);
    }

    public void hideCover()
    {
        cover.SetActive(false);
    }
}
