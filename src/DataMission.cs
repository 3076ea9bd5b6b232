/// <summary>
/// Plain record of settable mission properties with an empty constructor; the field conteng is a
/// string, and all other fields are integers.
/// </summary>
public class DataMission
{
	public DataMission ()
	{
	}
	
	public int missionId{get;set;}
	public string conteng{get;set;}
	public int amount{get;set;}
	public int rewardId{get;set;}
	public int rewardNum{get;set;}
	public int starLevel{get;set;}
	public int gowhere{get;set;}
	public int missionType{get;set;}
	public int missionTarget{get;set;}
	public int probability{get;set;}
}
