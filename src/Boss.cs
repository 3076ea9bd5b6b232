/*
 * Holds one boss's combat settings, copied field by field from a DataBoss record at construction.
 * Only currentStep is left out of that copy, so it starts at 0 and is the one value meant to
 * change during play.
 */
using UnityEngine;

public class Boss {

    public Boss(DataBoss dboss)
    {
        id = dboss.id;
        level = dboss.level;
        blood = dboss.blood;
        order = dboss.order;
        defenceColorType = dboss.defenceColorType;
        monsterId = dboss.monsterId;
        // The record's step value is stored as intervalStep. specialStep further down is a
        // separate field.
        intervalStep = dboss.step;
        // The display name is the record name with the order number appended as text. For example,
        // order 3 gives the name followed by "3".
        bossName = dboss.bossname + dboss.order;
        rewardId = dboss.rewardId;
        rewardNum = dboss.rewardNum;
        gameSound = dboss.gameDub;
        specialStep = dboss.specialstep;
        bossEffect = dboss.bossEffect;
    }

    public int id { get; set; }

    public int level { get; set; }

    public int blood { get; set; }

    public int order { get; set; }

    public int defenceColorType { get; set; }

    public int monsterId { get; set; }

    public int intervalStep { get; set; }

    public int specialStep { get; set; }

    public string bossName { get; set; }

    public string rewardId { get; set; }

    public string rewardNum { get; set; }

    public int currentStep { get; set; }

    public string gameSound { get; set; }

    public string bossEffect { get; set; }
}
