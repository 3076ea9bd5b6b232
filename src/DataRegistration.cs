/// <summary>
/// Plain record of registration properties; valuegold is a string, not a number.
/// </summary>
public class DataRegistration
{
	public DataRegistration ()
	{
	}
	
	public int id{get;set;}
	public string name{get;set;}
	public int rewardId{get;set;}
	public int rewardNum{get;set;}
	public string rewardPic{get;set;}
	public string valuegold{get;set;}
}
