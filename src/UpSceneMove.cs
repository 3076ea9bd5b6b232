/*
 * Scrolls the upper scene as parallax layers. reStart sizes the layers to the camera once and then
 * enables FixedUpdate. Move starts a walk of fixed length that shifts the first four layers at
 * rates set by offsetRatio. It swaps their halves through SwitchLeftRight each time a layer has
 * moved one screen width, and MoveEnd puts the heroes back into their idle animation. Layer 3 also
 * drifts on every fixed step, even while nothing is moving.
 */
using UnityEngine;


public class UpSceneMove : MonoBehaviour {
	public Camera mCamera;
	/// <summary>
	/// Sized for five layers, so layersN must not have more than five names.
	/// </summary>
	Transform[] layers = new Transform[5];
	public string[] layersN = new string[] {"LayerForeground","LayerMidground","LayerThirdground","LayerFourthground","LayerBackground"};


	float startPosX;          // 图片起始位置（左）
	float scaleX;
	float MaxOffset;             // 设定偏移量最大值
	float[] offset = new float[4];
	public float[] offsetRatio = new float[4]; //越往后背景，往前移动越慢

	float moveSpeed;        // 设定移动速度
	public float moveLegth = -3f;
	public float movePrecision=-0.01f;
	
	public bool isDebug;
	bool isMoveing;
    float curOffset;
    float pictureRealWidth;
	bool isReStarted;



	Transform monster= null;

	/// <summary>
	/// Background size is in world units: sprite pixels divided by 100. scaleX stretches the layers
	/// so that the background spans the camera's full width.
	/// </summary>
	void l_Start() {
		for (int i =0; i<layersN.Length; i++) {
			layers[i] = GameObject.Find(layersN[i]).transform;
		}

		float pictureWidth = layers[layers.Length - 1].FindChild("BG").GetComponent<SpriteRenderer>().sprite.rect.width / 100;
		float pictureHeight = layers[layers.Length - 1].FindChild("BG").GetComponent<SpriteRenderer>().sprite.rect.height / 100;
		// 记录图片起始位置（左）
		startPosX = -mCamera.orthographicSize * mCamera.aspect;
		float posY = mCamera.orthographicSize - pictureHeight;

		// 设定缩放比例
		scaleX = (mCamera.orthographicSize * mCamera.aspect * 2) / pictureWidth;
		curOffset = 0;
		
		// 偏移量重置0
		for (int i = 0 ; i < offset.Length; i++) {
			offset[i] = 0;
		} 
		
		// 第一层（底下的背景图）不需偏移
		offsetRatio[0] = 1;
		// One screen width. When a layer's offset reaches this, its halves are swapped.
		MaxOffset = mCamera.orthographicSize * mCamera.aspect * 2;
		layers[layers.Length - 1].localPosition = new Vector3(startPosX,posY, layers[layers.Length - 1].localPosition.z);

        pictureRealWidth = pictureWidth;
		
		//设置右标签
		layers [0].FindChild("Right").localPosition = new Vector3 (pictureRealWidth, layers [0].FindChild ("Right").localPosition.y, layers [0].FindChild ("Right").localPosition.z);
		layers [1].FindChild("Right").localPosition = new Vector3 (pictureRealWidth, layers [1].FindChild ("Right").localPosition.y, layers [1].FindChild ("Right").localPosition.z);
		layers [2].FindChild("Right").localPosition = new Vector3 (pictureRealWidth, layers [2].FindChild ("Right").localPosition.y, layers [2].FindChild ("Right").localPosition.z);
		layers [3].FindChild("Right").localPosition = new Vector3 (pictureRealWidth, layers [3].FindChild ("Right").localPosition.y, layers [3].FindChild ("Right").localPosition.z);
		
		for (int i = 0; i < layers.Length; i++) {
			layers[i].localPosition = new Vector3(startPosX, layers[i].localPosition.y, layers[i].localPosition.z);
			
			layers[i].localScale = new Vector3(scaleX, layers[i].localScale.y, layers[i].localScale.z);
		}
	}
	
	void FixedUpdate() {
		// 暂停判断
        if (!isReStarted)
            return;

		// Layer 3 drifts on every step. During a move SetPosition shifts it as well, so it then
		// advances twice per step.
		if (layers [3] != null) {

			offset [3] += movePrecision * offsetRatio[3];
			if (Mathf.Abs (offset [3]) >= MaxOffset) {
				layers [3].GetComponent<SwitchLeftRight>().SwitchLR (pictureRealWidth);
				// movePrecision is negative, so adding MaxOffset brings the offset back toward
				// zero after the swap.
				offset [3] += MaxOffset;
			}
			layers[3].localPosition = new Vector3(layers[3].localPosition.x + movePrecision * offsetRatio[3], layers[3].localPosition.y, layers[3].localPosition.z);
		}

		if (isMoveing) {
			// 为每一层添加偏移量
		    curOffset += movePrecision;
			if (monster != null) {
				monster.localPosition = new Vector3 (monster.localPosition.x + movePrecision,0,0);
				
			}
			offset [0] += movePrecision;
			offset [1] += movePrecision * offsetRatio[1];
			offset [2] += movePrecision * offsetRatio[2];
			offset [3] += movePrecision * offsetRatio[3];


			for (int i = 0; i < layers.Length-1; i++) {
				// 描述超出设定的范围时，恢复初始位置
					if (Mathf.Abs (offset [i]) >= MaxOffset) {

						layers[i].GetComponent<SwitchLeftRight>().SwitchLR (pictureRealWidth);
						offset [i] += MaxOffset;
					}
			}
			// 为每一层设定偏移后的位置
			 SetPosition(movePrecision);
			// With movePrecision -0.01 and moveLegth -3, a move lasts about 300 fixed steps.
			if(curOffset <= moveLegth)
			{
                curOffset = 0;
				MoveEnd ();
			}
		}
	}

	/// <summary>
	/// Runs the setup only once, and later calls do nothing.
	/// </summary>
	public void reStart (){
		if (!isReStarted) {
			l_Start();
			isReStarted = true;
		}
	}
	public void MoveEnd(){
		isMoveing = false;

		if (monster != null) {
				// The monster that walked in with the scene is snapped back to its local origin.
				monster.localPosition = Vector3.zero;
				}
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("wukong", "daiji", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("bajie", "daiji", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("shaseng", "daiji", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("xiaobailong", "daiji", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("tangseng", "daiji", true, false);
	}
	// 运动是否已结束
	public  bool isMoveEnd() {
		return !isMoveing;
	}
	// 控制运动开始的标志位设定为true
	public void Move(Transform _monster =null,bool isFirst =false) {
        if (isMoveing)
            return;
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("wukong", "yidong", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("bajie", "yidong", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("shaseng", "yidong", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("xiaobailong", "yidong", true, false);
		XYSpineAnimationControler.getInstance ().playHeroAnimation ("tangseng", "yidong", true, false);
		if (isFirst) {
			monster = _monster;
			monster.gameObject.SetActive (true);
		}
		else{
			monster = null;
		}
		isMoveing = true;
	}
	
	// 为每一层设定偏移后的位置
	public void SetPosition(float offset) {
		for (int i = 0; i < layers.Length-1; i++) {
			layers[i].localPosition = new Vector3(layers[i].localPosition.x + offset * offsetRatio[i], layers[i].localPosition.y, layers[i].localPosition.z);
			}
	}
}
