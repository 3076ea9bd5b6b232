/*
 * Rotates a camera about its own x axis from vertical drags and keeps the running total in
 * rotateAngle, which is saved through LocalData and decides which ground pieces and sky objects
 * are active. Drag distance becomes angle in moveLenToRotate. On release, recent per-frame deltas
 * are averaged into a fling speed that slidingUpdate decays, unless the angle is outside
 * RotateMin..RotateMax, in which case DelayRotation steps it back. On a first game, a scripted
 * rotation plays while input is blocked and then opens the sign UI. Update calls only the touch
 * path; UpdatePc handles the mouse in the same way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneRotate : MonoBehaviour
{
    private bool hasFocus = false;
    public bool HasFocus
    {
        get { return hasFocus; }
        // Any change of focus ends the current drag and fling: touched and bSliding are cleared,
        // speed samples are dropped, and breakSignal makes a running DelayRotation loop exit.
        set
        {
            hasFocus = value;

            touched = false;
            breakSignal = true;
            bSliding = false;
            clearSlidingSpeed();
        }
    }

    public Transform cameraObject;

    public GameObject m3DGroundPrefab;
    private Transform m3DGround;


    public GameObject[] skyArr;
    public GameObject cloud1;
    public GameObject cloud2;

    private int count = 0;

    /// <summary>
    /// The range 0..630 is where the angle may rest; past either end, drags slow down and release
    /// springs the angle back.
    /// </summary>
    private float RotateMin = 0f;  //single 区。

    private float RotateMax = 630f; //single 区
    /// <summary>
    /// Accumulated degrees. Raising it goes with rotating the camera negatively about
    /// Vector3.right, as setRoation and FBRotate show.
    /// </summary>
    private float rotateAngle = 0f;

    /// <summary>
    /// 每一秒钟转多少度。
    /// </summary>
    private float rotateSpeed = 3;

	void Awake()
	{
        // Created in Awake so m3DGround exists before Start looks up its children.
        GameObject ground = Instantiate(m3DGroundPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
        ground.name = "3DGround";
		m3DGround = ground.transform;
	}

	// Use this for initialization
	void Start () {
       
        m3DGround.FindChild("Ground2").gameObject.SetActive(false);
        m3DGround.FindChild("Ground3").gameObject.SetActive(false);
        m3DGround.FindChild("Ground4").gameObject.SetActive(false);
        m3DGround.FindChild("Ground5").gameObject.SetActive(false);

        hasFocus = true;

        if (LocalData.getInstance().isFirstGame())
        {
            DateTime timenow = System.DateTime.Now;
            // Seconds counted from the day of year plus the time of day; for example, day 2 at
            // 01:00:05 gives 172800 + 5 + 0 + 3600 = 176405.
            int fewSecond = timenow.DayOfYear * 24 * 3600 + timenow.Second + timenow.Minute * 60 + timenow.Hour * 3600;
            LocalData.getInstance().setFirstGameTime(fewSecond);
            tipsRotate();
        }
        else
        {
            // On later runs the saved angle is restored instead of playing the tip rotation.
            setRoation(LocalData.getInstance().getAngle());
        }

    }
    /// <summary>
    /// FB分享的旋转
    /// </summary>
    public void FBRotate()
    {
        float toAngle = 100;
        // The camera is turned by the difference so it matches the new angle: from 300, fromAngle
        // is 200, and rotating +200 about right lowers the angle to 100.
        float fromAngle = rotateAngle - toAngle;

        rotateAngle = toAngle;

        updateGroundObjectRotateAngle();
       cameraObject.RotateAround(cameraObject.position, Vector3.right, fromAngle);
    }
    private bool checkAngleInNormalRange()
    {

        return rotateAngle >= RotateMin && rotateAngle <= RotateMax;
    }

    #region 

    /// <summary>
    /// 速度过时减法
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="k"></param>
    /// <returns></returns>
    private float speedDamping(float speed, float k)
    {
        // Moves speed toward zero by k per call and snaps it to zero once it is within k: 25 with
        // k 10 becomes 15, then 5, then 0.
        if (Mathf.Abs(speed) > k)
        {
            speed += (speed > 0 ? -k : k);
        }
        else
        {
            speed = 0;
        }
        return speed;
    }

    #endregion


    private float moveLenToRotate(float movelen)
    {
        

        // Outside the resting range a drag moves twice as far per pixel, and perAngle is clamped
        // to 180 degrees beyond either end.
        float multiMove = rotateAngle < RotateMax && rotateAngle > RotateMin ? 1 : 2;
        float SingleMin = RotateMin - 180f;
        float SingleMax = RotateMax + 180f;
        float perAngle = Mathf.Clamp(rotateAngle - 0.017453292f * rotateSpeed * movelen * multiMove, SingleMin, SingleMax);

        // The difference is tripled after the clamp, so the clamp limits perAngle rather than the
        // final angle. Inside the range, a 100 px drag gives 0.017453292 * 3 * 100 ≈ 5.24,
        // returned as about 15.7 degrees; at -170, the clamp to -180 makes it 30.
        float resultToPerAngle = rotateAngle - perAngle;
        resultToPerAngle *= 3;
        return resultToPerAngle;
    }

    /// <summary>
    /// 计算滑动时的速度
    /// </summary>
    private Queue queueAngle = new Queue();
    private Queue queueTime = new Queue();

    /// <summary>
    /// SSM is the speed below which a fling stops, QueueMax is how many frame samples are kept, and
    /// QSF divides an overshoot into spring-back steps.
    /// </summary>
    private readonly float SSM = 4f;
    private readonly int QueueMax = 10;
    private readonly int QSF = 20;

    private void updateRotateSpeedData(float deltaTime, float rotateAngle)
    {
        // Both queues stay in lockstep, each holding one entry per frame for at most the last ten
        // frames.
        queueTime.Enqueue(deltaTime);
        queueAngle.Enqueue(rotateAngle);
        if (queueAngle.Count > QueueMax)
        {
            queueTime.Dequeue();
            queueAngle.Dequeue();
        }
    }


    private void clearSlidingSpeed()
    {
        queueAngle.Clear();
        queueTime.Clear();
    }
    private float slidingSpeed = 0;

    /// <summary>
    /// 计算一定个数的滑动平均速度
    /// </summary>
    private float calcSlidingSpeed()
    {
        // Average speed is total angle over total time, and the queues are drained while it is
        // computed: ten samples of 2 degrees over 0.02 s each give 20 / 0.2 = 100 degrees per
        // second.
        int count = queueAngle.Count;
        float time = 0;
        slidingSpeed = 0;
        for (int i = 0; i < count; i++)
        {
            slidingSpeed += (float)queueAngle.Dequeue();
            time += (float)queueTime.Dequeue();
        }
        slidingSpeed /= time;
        return slidingSpeed;
    }

    private bool bSliding = false;
    private void slidingUpdate()
    {
        if (bSliding && Mathf.Abs(slidingSpeed) > SSM)
        {
			// Damping is 10 per frame inside the range and 400 outside it, so a fling past the
			// limits dies almost at once.
			slidingSpeed = speedDamping(slidingSpeed, checkAngleInNormalRange() ? 10 : 400);
            cameraObject.RotateAround(cameraObject.position, Vector3.right, slidingSpeed * Time.deltaTime);
			rotateAngle -= slidingSpeed * Time.deltaTime;
            updateFog();
			updateGroundObjectRotateAngle();

            // When the fling fades out beyond a limit, the spring-back step is the overshoot over
            // QSF: at 650, (650 - 630) / 20 = 1 degree per tick.
            if (Mathf.Abs(slidingSpeed) < SSM)
            {
                bSliding = false;

                if (rotateAngle > RotateMax)
                {
                    slidingSpeed = (rotateAngle - RotateMax) / QSF;
                    StartCoroutine(DelayRotation(1f));
                }
                if (rotateAngle < RotateMin)
                {
                    slidingSpeed = (rotateAngle - RotateMin) / QSF;
                    StartCoroutine(DelayRotation(1f));
                }
            }
        }
    }

    private void updateFog()
    {
    }

    private void UpdateMobile()
    {
        if (hasFocus)
        {
            if (Input.touchCount > 0)
            {

                float rotateX = 0;

                if (Input.touchCount > 0 && !touched)
                {
                    // A Began touch only records the start position and returns, so movement is
                    // measured from the next frame on.
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        touched = true;
                        breakSignal = true;
                        bSliding = false;
                        clearSlidingSpeed();

                        touchDeltaPosition = Input.GetTouch(0).position;
                        Debug.Log("Down\t Time de:  touchDeltaPosition" + touchDeltaPosition);
                        return;
                    }
                }

                if (!touched)
                {
                    return;
                }

                Vector2 currentPos = Input.GetTouch(0).position;
                rotateX = currentPos.y - touchDeltaPosition.y;
                touchDeltaPosition = currentPos;
                float finalDeltaAngle = 0;
                // checkMoveLimit can block the move, but a zero sample is still recorded below, so
                // blocked frames lower the fling speed.
                if (checkMoveLimit(rotateX))
                {
                    finalDeltaAngle = moveLenToRotate(rotateX);
                    rotateAngle -= finalDeltaAngle;
                    updateFog();
					cameraObject.RotateAround(cameraObject.position, Vector3.right, finalDeltaAngle);
					updateGroundObjectRotateAngle();
                }
                updateRotateSpeedData(Time.deltaTime, finalDeltaAngle);
            }

            if (Input.touchCount > 0 && touched)
            {
                // On release outside the range the angle springs back; inside it, the averaged
                // drag speed becomes a fling.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    breakSignal = false;
                    touched = false;
                    Debug.Log("Up\t Time touched = false; de:  touchDeltaPosition" + touchDeltaPosition);
                    if (!checkAngleInNormalRange())
                    {
                        if (rotateAngle > RotateMax)
                        {
                            slidingSpeed = (rotateAngle - RotateMax) / QSF;
                        }
                        else
                        {
                            slidingSpeed = (rotateAngle - RotateMin) / QSF;
                        }
                        StartCoroutine(DelayRotation(1f));
                    }
                    else
                    {
                        slidingSpeed = calcSlidingSpeed();
                        bSliding = true;
                    }
                }
            }
        }

        slidingUpdate();
        skyUpdate();
    }



    private void setRoation(float angle)
    {
        rotateAngle = angle;
        updateFog();
        // The rotation is relative to the camera's current orientation, so it lines up with
        // rotateAngle only when the camera starts at angle 0, as it does when called from Start.
        cameraObject.RotateAround(cameraObject.position, Vector3.right, -rotateAngle);
        updateGroundObjectRotateAngle();
    }

    private void UpdatePc()
    {
        if (hasFocus)
        {
            if (Input.GetMouseButton(0))
            {
                float rotateX = 0;

                // With the mouse there is no touched flag: pressing the button resets state in the
                // same frame, and movement is then measured from the press position.
                if (Input.GetMouseButtonDown(0))
                {
                    breakSignal = true;
                    bSliding = false;

                    clearSlidingSpeed();

                    touchDeltaPosition = Input.mousePosition;
                }

                Vector2 currentPos = Input.mousePosition;
                rotateX = currentPos.y - touchDeltaPosition.y;
                touchDeltaPosition = currentPos;

                float finalDeltaAngle = 0;
                if (checkMoveLimit(rotateX))
                {
                    finalDeltaAngle = moveLenToRotate(rotateX);
                    rotateAngle -= finalDeltaAngle;
                    updateFog();
					cameraObject.RotateAround(cameraObject.position, Vector3.right, finalDeltaAngle);
					updateGroundObjectRotateAngle();
                }
                updateRotateSpeedData(Time.deltaTime, finalDeltaAngle);

            }

            if (Input.GetMouseButtonUp(0))
            {
                breakSignal = false;

                if (!checkAngleInNormalRange())
                {
                    if (rotateAngle > RotateMax)
                    {
                        slidingSpeed = (rotateAngle - RotateMax) / QSF;
                    }
                    else
                    {
                        slidingSpeed = (rotateAngle - RotateMin) / QSF;
                    }
                    StartCoroutine(DelayRotation(1f));
                }
                else
                {
                    slidingSpeed = calcSlidingSpeed();
                    bSliding = true;
                }
            }
        }

        slidingUpdate();
        skyUpdate();


    }

    private void skyUpdate()
    {
        count++;

        // Each 180-degree band shows skyArr[index], and int truncation sends -179..0 to index 0.
        // changeAngle runs from -90 to 90 within a band.
        int indexAngle =(int)( rotateAngle / 180);
        float changeAngle = rotateAngle - indexAngle*180 - 90;


        Color color = skyArr[indexAngle].renderer.material.color;
        // In the second half of a band the current sky fades out over the next one: at 315, index
        // is 1 and changeAngle is 45, so skyArr[1] gets alpha 0.5 and skyArr[2] alpha 1.
        if (changeAngle > 0)
        {
            skyArr[indexAngle].renderer.material.color = new Color(color.r,color.g,color.b, (90f - changeAngle) / 90f);
            skyArr[indexAngle + 1].renderer.material.color = new Color(color.r, color.g, color.b,1);
        }
        else
        {
            skyArr[indexAngle].renderer.material.color = new Color(color.r, color.g, color.b, 1);
        }
        //云朵在下方时需要淡化
        if (rotateAngle > 270 && rotateAngle<360)
        {
               changeAngle = rotateAngle - 270 ;
            cloud1.renderer.material.color = new Color(color.r, color.g, color.b, (90f - changeAngle) / 90f);
            cloud2.renderer.material.color = new Color(color.r, color.g, color.b, (90f - changeAngle) / 90f);
        }

    }


    private Vector2 touchDeltaPosition;
    private bool breakSignal;
    private bool touched = false;

    public AnimationCurve curve;


    //Update is called once per frame
    void Update()
    {


        UpdateMobile();
    }



    IEnumerator DelayRotation(float state)
    {
        // Each 0.01 s step moves the angle slidingSpeed degrees toward the range, until it is back
        // inside or a new touch or focus change sets breakSignal.
        while (!checkAngleInNormalRange())
        {
            if (breakSignal)
            {
                break;
            }

            cameraObject.RotateAround(cameraObject.position, Vector3.right, slidingSpeed);
            rotateAngle -= slidingSpeed;
            updateGroundObjectRotateAngle();
            yield return new WaitForSeconds(0.01f);
        }

        // After the loop, slidingUpdate runs again with five times the step: a step of 1 becomes
        // 5, which is above SSM, and damping of 10 then drops it to 0 in one frame.
        slidingSpeed *= 5;
        bSliding = true;
    }



    private void updateGroundObjectRotateAngle()
    {
        bool changed = false;
		// Every angle change passes through here, so the saved angle always follows the latest
		// position.
		LocalData.getInstance().setAngle(rotateAngle);
        // Bands are 180 degrees wide and offset by 50, and each one shows an adjacent pair:
        // Ground0+1, 1+2, 2+3, 3+4 and 4+5. An angle of exactly 50, or one outside -130..770,
        // matches no band, so the pieces and the sky stay as they are.
        if (rotateAngle >= -130f && rotateAngle < 50f)
        {
	        m3DGround.FindChild("Ground2").gameObject.SetActive(false);
            m3DGround.FindChild("Ground3").gameObject.SetActive(false);

            m3DGround.FindChild("Ground1").gameObject.SetActive(true);
            m3DGround.FindChild("Ground0").gameObject.SetActive(true);
            m3DGround.FindChild("Ground4").gameObject.SetActive(false);
            m3DGround.FindChild("Ground5").gameObject.SetActive(false);
            changed = true;

        }
        else if (rotateAngle > 50f && rotateAngle <= 230f)
        {
            m3DGround.FindChild("Ground0").gameObject.SetActive(false);
            m3DGround.FindChild("Ground4").gameObject.SetActive(false);
            m3DGround.FindChild("Ground3").gameObject.SetActive(false);
            m3DGround.FindChild("Ground5").gameObject.SetActive(false);

            m3DGround.FindChild("Ground1").gameObject.SetActive(true);
            m3DGround.FindChild("Ground2").gameObject.SetActive(true);

            changed = true;
        }
        else if (rotateAngle > 230f && rotateAngle <= 410)
        {
            m3DGround.FindChild("Ground4").gameObject.SetActive(false);
            m3DGround.FindChild("Ground1").gameObject.SetActive(false);
            m3DGround.FindChild("Ground0").gameObject.SetActive(false);
            m3DGround.FindChild("Ground5").gameObject.SetActive(false);

            m3DGround.FindChild("Ground2").gameObject.SetActive(true);
            m3DGround.FindChild("Ground3").gameObject.SetActive(true);

            changed = true;
        }
        else if (rotateAngle > 410f && rotateAngle <= 590f)
        {
            m3DGround.FindChild("Ground2").gameObject.SetActive(false);
            m3DGround.FindChild("Ground1").gameObject.SetActive(false);
            m3DGround.FindChild("Ground0").gameObject.SetActive(false);
            m3DGround.FindChild("Ground5").gameObject.SetActive(false);


            m3DGround.FindChild("Ground3").gameObject.SetActive(true);
            m3DGround.FindChild("Ground4").gameObject.SetActive(true);
            changed = true;
        }
        else if (rotateAngle > 590f && rotateAngle <= 770f)
        {
            m3DGround.FindChild("Ground2").gameObject.SetActive(false);
            m3DGround.FindChild("Ground1").gameObject.SetActive(false);
            m3DGround.FindChild("Ground0").gameObject.SetActive(false);
            m3DGround.FindChild("Ground3").gameObject.SetActive(false);


            m3DGround.FindChild("Ground4").gameObject.SetActive(true);
            m3DGround.FindChild("Ground5").gameObject.SetActive(true);
            changed = true;
        }


        if (changed)
        {
            // The two sky objects for the band are enabled; for example, 300 gives skyArr[1] and
            // skyArr[2].
            int indexAngle = (int)(rotateAngle / 180);
            for (int i = 0; i < skyArr.Length; i++)
          {
                skyArr[i].SetActive(false);
            }
            skyArr[indexAngle].SetActive(true);
            skyArr[indexAngle + 1].SetActive(true);
        }
    }


    private bool checkMoveLimit(float moveLeng)
    {

        // Dragging down raises the angle, so downward drags stop once the angle is more than 15
        // past RotateMax, and upward drags stop below RotateMin.
        if (moveLeng < 0 && rotateAngle > RotateMax + 15)
        {
            return false;
        }
        if (moveLeng > 0 && rotateAngle < RotateMin)
        {
            return false;
        }

        return true;
    }

    public void tipsRotate()
    {
        // A cover object is shown and hasFocus is set to false, so touches are ignored while the 9
        // s scripted rotation plays.
        GameObject obj = GameObject.Find("GiveUp").transform.FindChild("RotateCover").gameObject;
        obj.SetActive(true);
        hasFocus = false;
        StartCoroutine(DoTipsRotate(cameraObject, 9f, curve));
    }

    public IEnumerator DoTipsRotate( Transform obj, float time, AnimationCurve rotateCurve ,Action onComplete = null)
    {

        float startTime =0;
        float lastAngle = 0;
        float doubleMaxAngle = 650f;
        // The angle first jumps to 650, and the camera is turned 650 about the left axis, which is
        // the same as -650 about right.
        rotateAngle = doubleMaxAngle;
        updateGroundObjectRotateAngle();
        obj.RotateAround(obj.position, Vector3.left, doubleMaxAngle);
        Vector3 axis = Vector3.right ;
        while (startTime < time)
        {
            // Lerp clamps the curve's value to 0..1; a curve value of 0.5 gives an angle of 325,
            // so rotateAngle becomes 325. lastAngle holds the previous lerp value, so each frame
            // rotates only by the size of the change.
            float angle = Mathf.Lerp(doubleMaxAngle, 0, rotateCurve.Evaluate(startTime));
            rotateAngle = doubleMaxAngle - Mathf.Abs(angle);
            angle -= lastAngle;
            lastAngle = angle + lastAngle;
            obj.RotateAround(obj.position, axis, Mathf.Abs(angle));
            updateGroundObjectRotateAngle();
            startTime += Time.deltaTime;
            yield return null;
        }

        Debug.Log("complete");

        // A supplied onComplete replaces the default ending, which restores focus, marks the first
        // game as done, hides the cover and opens the sign panel.
        if (onComplete != null)
        {
            onComplete();
        }
        else
        {
            hasFocus = true;

            LocalData.getInstance().trigeFirstGame();
            GameObject cover = GameObject.Find("GiveUp").transform.FindChild("RotateCover").gameObject;
            cover.SetActive(false);
	        XYParameterControler.showedSignPanel = true;
			XYUIMainPanelControler.getInstance().showUI(UITypes.Sign);
        }
	}
}
