/*
 * Spawns three wall-piece sprites as siblings of this object, placed at a given object's position,
 * then each frame moves them down and left while spinning them. A piece is destroyed once it
 * passes y -350, and the component removes itself after all three are gone. initWallBreaks has to
 * fill wallArr before the first Update; otherwise all three entries are null and the component
 * destroys itself at once.
 */
using UnityEngine;

public class WallFallAnimation : MonoBehaviour {

    /// <summary>
    /// 墙体
    /// </summary>
    private GameObject wallBreak;

    private UI2DSprite spRender;

    string wallBreakName = "WallInBreaks";
    string wallAtlasName = "RescueDoorBreak";

    private GameObject[] wallArr = new GameObject[3];

    /// <summary>
    /// 初始化墙体
    /// </summary>
    /// <param name="wa"></param>
    public void initWallBreaks(GameObject wa)
    {
        wallBreak = new GameObject(wallBreakName);
        wallBreak.transform.parent = transform.parent;
        wallBreak.transform.localPosition =wa.transform.localPosition;
        wallBreak.transform.localScale = Vector3.one;
        wallBreak.transform.eulerAngles = Vector3.zero;
        // The parent was just created and has no children, so the three pieces are always built
        // here.
        if (wallBreak.transform.childCount == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject wallB = new GameObject(wallBreakName + i);
                wallB.transform.parent = wallBreak.transform;
                spRender = wallB.AddComponent<UI2DSprite>();

                wallB.transform.localPosition = Vector3.zero;

                wallB.transform.localScale = Vector3.one *0.3f;
                wallB.transform.eulerAngles = Vector3.zero;
                wallArr[i] = wallB;
                
            }
        }
        for (int i = 0; i < 3; i++)
        {

            // Pieces are read back by child index, in the same order as wallArr.
            spRender = wallBreak.transform.GetChild(i).GetComponent<UI2DSprite>();
            //设置显示层数 
            spRender.depth = 3;
            if (spRender == null)
            {
                spRender = wallBreak.AddComponent<UI2DSprite>();
            }
            // Each piece takes the sprite named after the atlas plus its index, for example
            // RescueDoorBreak0.
            spRender.sprite2D = ResControler.getInstance().getSprite(wallAtlasName, wallAtlasName + i);
            
 

        }
      
        
    }
	// Update is called once per frame
	void Update () {

        //渗漏动画
        for (int i = 0; i < 3; i++)
        {

            // A piece already destroyed is skipped and the others go on falling; once all three
            // are gone the component removes itself.
            if ( wallArr[i] == null)
            {
                continue ;
            }
                // Per frame, piece 0 moves by (0, -10), piece 1 by (-20, -20) and piece 2 by (-40,
                // -30). Starting from y 0, they pass -350 after 35, 18 and 12 frames.
                wallArr[i].transform.localPosition = wallArr[i].transform.localPosition - new Vector3(20 * i, 10 * (i + 1), 0);
                wallArr[i].transform.eulerAngles = wallArr[i].transform.eulerAngles - new Vector3(10, 10, 10 * (i + 1));

            
            if (wallArr[i].transform.localPosition.y <= -350)
            {

                  // Unity destroys the object at the end of the frame, so the null checks find it
                  // gone only from the next frame on.
                  Destroy(wallArr[i]);
            }
        }
        if ( wallArr[0] == null)
        {
            if ( wallArr[1] == null)
            {
                if ( wallArr[2] == null)
                {
                    // Only this component is removed; the WallInBreaks parent object stays in the
                    // scene.
                    Destroy(gameObject.GetComponent(typeof(WallFallAnimation)));
                }
            }
        }
      
	}
}
