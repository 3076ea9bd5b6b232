/// <summary>
/// Plain record of three integer lottery-skill fields; nothing is checked.
/// </summary>
public class DataLotterySkill
{
	public DataLotterySkill ()
	{
	}
	
	public int skillId{get;set;}
	public int lotteryNum{get;set;}
	public int probability{get;set;}
}
