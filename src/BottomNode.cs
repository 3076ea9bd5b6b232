/*
 * A Monster subclass that starts empty and unlocked. It does nothing on clicks, lighting or
 * unlighting, always reports 0 from explosion, and passes damage straight to the base Monster.
 */
using UnityEngine;

public class BottomNode : Monster {

    public BottomNode()
    {
        isEmpty = true;
        isLocked = false;
    }

    public override void initWithData(Transform parent, long id, int _x, int _y, bool isMap)
    {
        base.initWithData(parent, id, _x, _y, isMap);
    }

    public override void someoneOnClick(int _colorType)
    {
    }


    public override void unLight(bool isAnimate)
    {
    }

    public override void light(bool isshake)
    {
    }

    public override int explosion()
    {
        return 0;
    }

    public override int hurt(int _hurt)
    {
        return base.hurt(_hurt);
    }
}
