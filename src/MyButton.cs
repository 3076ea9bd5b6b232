using UnityEngine;

/// <summary>
/// Grid position of a board button plus an id that starts at 0.
/// </summary>
public class ButtonCoor  {
	
	public ButtonCoor (int x , int y)
	{
		this.x = x;
		this.y = y;
		id = 0;
	}
	
	public int x {
		set;
		get;
	}
	
	public int y {
		set;
		get;
	}
	
	public long id
	{
		get;set;
	}
}
/// <summary>
/// Board button that draws a LineRenderer from itself to a neighbouring selected tile and scrolls
/// the line's texture.
/// </summary>
public class MyButton : MonoBehaviour {
	
	// xy coordinates and color id
	public ButtonCoor coor = new ButtonCoor (0, 0);
	
	// is the line connected to the button and active
	private bool isLineActive;
	
	// the offset used to animate the line texture
	private Vector2 lineRenderTextureOffset = Vector2.zero;
	
	
	public MyButton(int x , int y )
	{
		this.x = x;
		this.y = y;
	}
	public int x {
		set;
		get;
	}
	
	public int y {
		set;
		get;
	}
	
	void Start() {		
		// by default we want the connecting line to be inactive
		isLineActive = false;		
	}
	
	public void ShowConnectLine(int destx,int desty) {
		// show the line only the first time this is called
		if (isLineActive) {
			return;
		}
				
		isLineActive = true;
			
		//get direction around
		int direction1 = destx - x;
		int direction2 = desty - y;
		float coor = 90f;
		// 135 units reaches one row up (90) from the start point at 45, and 45 is the same row;
		// the same row's x is 0 or ±90 units.
		float mulitCoor = (coor  + coor/2);
		float smallCoor = coor/2;
		int lineDepth = 1;
		// Only chains of 6 to 9 use the stage2 texture; shorter and longer chains use stage1. The
		// name check avoids loading the texture again.
		if (Scene.ClickRecordTop < 6) {
			if(((GetComponent<LineRenderer>().materials[0]).GetTexture("_MainTex")).name != "selection_line_stage1")
			{
				(GetComponent<LineRenderer>().materials[0]).SetTexture("_MainTex", (Texture)Resources.Load("selection_line_stage1"));				
			}
		} else if (Scene.ClickRecordTop >= 6 && Scene.ClickRecordTop < 10) {
			if(((GetComponent<LineRenderer>().materials[0]).GetTexture("_MainTex")).name != "selection_line_stage2")
			{
				(GetComponent<LineRenderer>().materials[0]).SetTexture("_MainTex", (Texture)Resources.Load("selection_line_stage2"));				
			}			
		} else if (Scene.ClickRecordTop >= 10 && Scene.ClickRecordTop < 16) {
			if(((GetComponent<LineRenderer>().materials[0]).GetTexture("_MainTex")).name != "selection_line_stage1")
			{
				(GetComponent<LineRenderer>().materials[0]).SetTexture("_MainTex", (Texture)Resources.Load("selection_line_stage1"));				
			}			
		} else {
			if(((GetComponent<LineRenderer>().materials[0]).GetTexture("_MainTex")).name != "selection_line_stage1")
			{
				(GetComponent<LineRenderer>().materials[0]).SetTexture("_MainTex", (Texture)Resources.Load("selection_line_stage1"));				
			}				
			
		}
		
		
		if (direction1 == 1) {
			if (direction2 == 1) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (coor, mulitCoor, lineDepth));

			} else if (direction2 == 0) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (0f, mulitCoor, lineDepth));

			} else if (direction2 == -1) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (-coor, mulitCoor, lineDepth));

			}
		} else if (direction1 == 0) {
			if (direction2 == 1) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (coor, smallCoor, lineDepth));

			} else if (direction2 == 0) {
				// A target on its own cell draws nothing, so the next call may draw the line.
				isLineActive = false;
				
			} else if (direction2 == -1) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (-coor, smallCoor, lineDepth));

			}
		} else if (direction1 == -1) {

			if (direction2 == 1) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (coor, -smallCoor, lineDepth));

			} else if (direction2 == 0) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (0f, -smallCoor, lineDepth));

			} else if (direction2 == -1) {
				GetComponent<LineRenderer>().SetPosition (1, new Vector3 (-coor, -smallCoor, lineDepth));

			}
		}

	}
	
	

	public void HideConnectLine() {
		// hide the line only if it is not hidden already
		if (!isLineActive) {	
			return;
		}		
		isLineActive = false;
		// The end point returns to (0,45,-1), back to the start point, so the line is not visible.
		GetComponent<LineRenderer>().SetPosition (1, new Vector3 (0f, 45f, -1));
	}
	
	public void AnimateConnectLine() {
		// only animate if the line is active
		if (isLineActive) {			
			// move the texture offset along the x-axis
			// and loop the value between 0 and 1
			// using the mod function
			lineRenderTextureOffset.x = (lineRenderTextureOffset.x - 0.03f) % 1;
			
			// update material to reflect change
			GetComponent<LineRenderer>().material.SetTextureOffset ("_MainTex", lineRenderTextureOffset);
		}
	}
	
	
	void Update () {
		AnimateConnectLine ();
	}
}
