/// <summary>
/// Plain record of settable boss properties with an empty constructor; rewardId and rewardNum are
/// strings, and no field is computed or validated.
/// </summary>
public class DataBoss
{
	public DataBoss ()
	{
	}
	
	public int id{get;set;}
	public int level{get;set;}
	public int blood{get;set;}
	public int order{get;set;}
	public int defenceColorType{get;set;}
	public int monsterId{get;set;}
	public int step{get;set;}
	public int specialstep{get;set;}
	public string rewardId{get;set;}
	public string rewardNum{get;set;}
	public string bossname{get;set;}
	public int direction{get;set;}
	public string gameDub{get;set;}
	public string bossEffect{get;set;}
}
