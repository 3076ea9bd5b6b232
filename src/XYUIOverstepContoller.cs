/*
 * Shows the out-of-moves dialog during a level, with the remaining counts of up to three level
 * goals, and offers either to buy more moves or to give up. init must run first, because it finds
 * the panel, records how many purchases were already made and binds both buttons. A purchase goes
 * through onAddFiveStep, which pays in yuanbao when the balance allows. Otherwise it opens a
 * real-money pop-up whose callback credits the pack's yuanbao and calls onAddFiveStep again to
 * retry. The times, money and payCode fields carry state between the click, the pop-up and the
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class XYUIOverstepContoller : MonoBehaviour
{
  /// <summary>
  /// Number of move purchases already made in this dialog, never above 3. It is shown as
  /// "(times/3)" and sets the price of the next purchase.
  /// </summary>
  private int times;
  /// <summary>
  /// Yuanbao price of the next purchase, recomputed whenever times changes.
  /// </summary>
  private int money;
  private Transform panel;
  /// <summary>
  /// Charging pack chosen when the balance is short. It is kept so that addFiveStepCallback credits
  /// the same pack the pop-up offered.
  /// </summary>
  private PayImmediateType payCode;

  public void init(int _times)
  {
    this.panel = this.transform.FindChild("OverStep");
    this.panel.gameObject.SetActive(true);
    XYTalkingData.getInstance().XYCustomEvent("UI_NoStep", null);
    this.times = _times;
    // XYParameterControler.isFB picks both which progress the level number comes from and which
    // table is read below, so the two always agree.
    int currentLevel = LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB);
    if (XYParameterControler.isFB)
    {
      FbLevel fbLevel = DataSource.mapFbLevel[currentLevel];
      Transform child = this.panel.FindChild("LastGoal");
      // A goal whose goal1_num is zero or less is not used by the level, so its slot is hidden.
      // Otherwise the slot shows the goal sprite and the current count held by Panel.
      if (fbLevel.goal1_num > 0)
      {
        child.FindChild("goal1").FindChild("head").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(fbLevel.atlas, fbLevel.goal1);
        child.FindChild("goal1").FindChild("goal1Num").GetComponent<UILabel>().text = Panel.getInstance().Goal1_n.ToString();
      }
      else
        child.FindChild("goal1").gameObject.SetActive(false);
      if (fbLevel.goal2_num > 0)
      {
        child.FindChild("goal2").FindChild("head").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(fbLevel.atlas, fbLevel.goal2);
        child.FindChild("goal2").FindChild("goal2Num").GetComponent<UILabel>().text = Panel.getInstance().Goal2_n.ToString();
      }
      else
        child.FindChild("goal2").gameObject.SetActive(false);
      if (fbLevel.goal3_num > 0)
      {
        child.FindChild("goal3").FindChild("head").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(fbLevel.atlas, fbLevel.goal3);
        child.FindChild("goal3").FindChild("goal3Num").GetComponent<UILabel>().text = Panel.getInstance().Goal3_n.ToString();
      }
      else
        child.FindChild("goal3").gameObject.SetActive(false);
    }
    else
    {
      // Fills the same three goal slots as the FB branch, but reads them from DataSource.levelMap.
      DataLevel dataLevel = DataSource.levelMap[currentLevel];
      Transform child = this.panel.FindChild("LastGoal");
      if (dataLevel.goal1_num > 0)
      {
        child.FindChild("goal1").FindChild("head").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(dataLevel.atlas, dataLevel.goal1);
        child.FindChild("goal1").FindChild("goal1Num").GetComponent<UILabel>().text = Panel.getInstance().Goal1_n.ToString();
      }
      else
        child.FindChild("goal1").gameObject.SetActive(false);
      if (dataLevel.goal2_num > 0)
      {
        child.FindChild("goal2").FindChild("head").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(dataLevel.atlas, dataLevel.goal2);
        child.FindChild("goal2").FindChild("goal2Num").GetComponent<UILabel>().text = Panel.getInstance().Goal2_n.ToString();
      }
      else
        child.FindChild("goal2").gameObject.SetActive(false);
      if (dataLevel.goal3_num > 0)
      {
        child.FindChild("goal3").FindChild("head").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(dataLevel.atlas, dataLevel.goal3);
        child.FindChild("goal3").FindChild("goal3Num").GetComponent<UILabel>().text = Panel.getInstance().Goal3_n.ToString();
      }
      else
        child.FindChild("goal3").gameObject.SetActive(false);
    }
    this.panel.FindChild("XYButtonAdd5Step").FindChild("Label").GetComponent<UILabel>().text = "(" + this.times + "/3)";
    // The price rises with each purchase and stops at three steps: times 0 gives 10 + 10 * 1 = 20,
    // times 1 gives 30, and times 2 and 3 both give 40.
    this.money = 10 + 10 * (this.times + 1 > 3 ? 3 : this.times + 1);
    // While the timer gift is active the price is scaled by 0.8 and truncated to an integer, so 20
    // becomes 16 and 40 becomes 32.
    if (LocalData.getInstance().isTrigerTimerGift())
      this.money = (int) ((double) this.money * 0.800000011920929);
    // On normal-progress levels up to 10 a fixed label replaces the price, matching the free
    // branch in onAddFiveStep.
    if (LocalData.getInstance().getCurrentLevel(false) <= 10)
      this.panel.FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = "免费";
    else
      this.panel.FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = string.Concat((object) this.money);
    // Assigning onClick with = replaces any earlier handler, so calling init again does not stack
    // handlers.
    UIEventListener.Get(this.panel.FindChild("XYButtonAdd5Step").gameObject).onClick = new UIEventListener.VoidDelegate(this.onAddFiveStep);
    UIEventListener.Get(this.panel.FindChild("XYButtonGiveUp").gameObject).onClick = new UIEventListener.VoidDelegate(this.onGiveUp);
  }

  /// <summary>
  /// Giving up hands straight to Panel.onFail with an empty argument and changes none of this
  /// controller's state.
  /// </summary>
  private void onGiveUp(GameObject obj)
  {
    Panel.getInstance().onFail(string.Empty);
  }

  private void onAddFiveStep(GameObject obj)
  {
    // At the cap no purchase is attempted; only a pop-up message is shown.
    if (this.times == 3)
    {
      XYAnimationControler.getInstance().showPopAnimation("可购买的次数为0！");
    }
    else
    {
      // On early levels the moves are added without payment, and times is not increased.
      if (LocalData.getInstance().getCurrentLevel(false) <= 10)
      {
        Scene.getInstance().onAddFiveStep();
        this.panel.gameObject.SetActive(false);
      }
      else if (XYPayControler.payYuanbao((Transform) null, this.money))
      {
        // Runs after the yuanbao payment succeeds. The purchase is recorded with a 1-based count,
        // so the first purchase is logged as number 1 with its price.
        TDGAItem.OnPurchase("第" + (object) (this.times + 1) + "次增加步数", 1, (double) this.money);
        XYTalkingData.getInstance().XYCustomEvent("UI_NoStep_Buy0_" + (object) this.times, (Dictionary<string, object>) null);
        // Raises times without passing 3, then refreshes the counter label and prices the next
        // purchase with the same formula.
        this.times = this.times + 1 > 3 ? 3 : this.times + 1;
        this.panel.FindChild("XYButtonAdd5Step").FindChild("Label").GetComponent<UILabel>().text = "(" + (object) this.times + "/3)";
        this.money = 10 + 10 * (this.times + 1 > 3 ? 3 : this.times + 1);
        this.panel.FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = string.Concat((object) this.money);
        XYAnimationControler.getInstance().showPopAnimation("恭喜您，购买成功！");
        // Moves are added only after payment and bookkeeping are done, and then the dialog is
        // hidden.
        Scene.getInstance().onAddFiveStep();
        this.panel.gameObject.SetActive(false);
      }
      else
      {
        // The shortfall is the price minus the balance; a price of 30 with a balance of 12 gives
        // 18. That shortfall picks the charging pack whose contents text the pop-up shows.
        int diffyuanbao = this.money - LocalData.getInstance().getYuanbaoNum();
        this.payCode = XYPayControler.getPayImmediateType(diffyuanbao);
        DataCharging dataCharging = DataSource.mapCharging[(int) this.payCode];
        XYTalkingData.getInstance().XYCustomEvent("UI_NoStep_Pop1_" + (object) this.times, (Dictionary<string, object>) null);
        this.panel.root.FindChild("ParticalPanel").FindChild("XYUI_PopInfo").GetComponent<XYPopFrame>().init("元宝不足，直接购买元宝？", dataCharging.contents, this.payCode, new PayCallbackDelegate(this.addFiveStepCallback));
      }
    }
  }

  /// <summary>
  /// Runs when the real-money pop-up finishes, and does nothing on failure. On success it credits
  /// the stored pack's rewardNum, parsed as an integer, then re-enters onAddFiveStep so the retried
  /// yuanbao payment adds the moves.
  /// </summary>
  private void addFiveStepCallback(string _payCode, bool isSuccess)
  {
    if (!isSuccess)
      return;
    XYTalkingData.getInstance().payRMBSuccess(_payCode, false);
    XYTalkingData.getInstance().XYCustomEvent("UI_NoStep_Pop1_buy" + (object) this.times, (Dictionary<string, object>) null);
    int num = int.Parse(DataSource.mapCharging[(int) this.payCode].rewardNum);
    LocalData.getInstance().addYuanbaoNum(num);
    this.onAddFiveStep((GameObject) null);
  }
}
