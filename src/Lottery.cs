/*
 * Draws random rewards from data tables. lottery() first tries each locked skill whose six-draw
 * window covers the running draw count, awarding it without a roll on the window's last draw; if
 * no skill is won, it makes a weighted pick from the goods table. lotteryGoldBox() rolls each
 * gold-box entry on its own. Both methods increment their LocalData counter before reading it, so
 * the new count chooses the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Lottery
{
		/// <summary>
		/// bSkill separates a skill reward from a goods reward; num and pic are filled only for
		/// goods.
		/// </summary>
		public class LotteryRet
		{
				public bool bSkill;
				public int  id;
				public int  num;
				public string pic;
		}

		public static bool checkSkillGet( int  skillId )
		{
				//已经获得
				return !LocalData.getInstance().checkSkillLockBySkillId(skillId);
		}
		 
		/// <summary>
		/// With limit 10 the window covers draws 10 through 15.
		/// </summary>
		public static bool checkSkillInLotteryRange( int lotteryNum , int limit)
		{
				return lotteryNum >= limit && lotteryNum < limit + 6;
		}

    /// <summary>
    /// probability is out of 10000: with a value of 250, a roll of 0..9999 wins when it is below
    /// 250, a 2.5% chance.
    /// </summary>
    public static bool lotterySkill( DataLotterySkill skill )
    {               
        int val = UnityEngine.Random.Range( 0, 10000 );
        if( val < skill.probability )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Weights stack into bands. With weights 3000 and 5000, rolls 0-2999 pick the first entry,
    /// 3000-7999 the second, and 8000-9999 return null.
    /// </summary>
    public static DataLotteryGoods lotteryGoods( List<DataLotteryGoods> list )
    {
        int val = UnityEngine.Random.Range( 0, 10000 );

        int cur = 0;
        int last = 0;
        foreach (DataLotteryGoods goods in list)
        {
            last += goods.probability;
            if( val >= cur && val < last )
            {
                return goods;
            }
            else
            {
                cur += goods.probability;
            }
        }

        return null;
    }
	public static List<LotteryRet> lotteryGoldBox ()
	{
				LocalData.getInstance ().addGoldBoxNum ();
				List<DataGoldBox> listGB = DataSource.mapGoldBox [LocalData.getInstance ().getGoldBoxNum ()];
				List<LotteryRet> listRet = new List<LotteryRet> ();
				// Each entry rolls independently, so the list may hold no rewards, one, or
				// several.
				foreach (DataGoldBox gb in listGB) {
						if (Tools.getRandom (100) / 100f <= gb.probability) { 
								int  num = gb.randomFloor - 1 + Tools.getRandom ( gb.randomUpper -  gb.randomFloor + 1);
								
								LotteryRet ret = new LotteryRet ();
								ret.id = gb.propId;
								ret.num = num;
								ret.pic = gb.icon;
								listRet.Add (ret);
						}
						
				}
				
				return listRet;
		}

    public static LotteryRet lottery()
    {        
        LotteryRet retInfo = new LotteryRet();

        LocalData.getInstance().addLotteryOnce();
        foreach (KeyValuePair<int, DataLotterySkill> kv in DataSource.lotterySkillMap)
        {
            // Skills are tried in dictionary order and the first one won returns. When the count
            // equals lotteryNum+5, the skill is awarded without a roll.
            if (checkSkillGet(kv.Key) == false &&
                checkSkillInLotteryRange(LocalData.getInstance().getLotteryNum(), kv.Value.lotteryNum) == true)
            {
                //最后一次保底
                if (LocalData.getInstance().getLotteryNum() == kv.Value.lotteryNum + 5)
                {
                    retInfo.bSkill = true;
                    retInfo.id = kv.Value.skillId;
                    return retInfo;
                }
                else
                {
                    //检查该技能出现概率是否出
                    if (lotterySkill(kv.Value) == true)
                    {
                        retInfo.bSkill = true;
                        retInfo.id = kv.Value.skillId;
                    
                        return retInfo;
                    }
                }
            }
        }

        List<DataLotteryGoods> listGoods = DataSource.lotteryGoodsMap[LocalData.getInstance().getLotteryNum()];

        DataLotteryGoods goods = lotteryGoods(listGoods);
        if (goods != null)
        {
            // Adding one to the upper bound makes randomUpper itself a possible amount.
            int num = UnityEngine.Random.Range(goods.randomFloor, goods.randomUpper + 1);

            retInfo.bSkill = false;
            retInfo.id = goods.propId;
            retInfo.num = num;
						retInfo.pic = goods.icon;
            return retInfo;

        }
        return null;
    }
}
