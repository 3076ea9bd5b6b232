/// <summary>
/// Plain record of a charging entry's settable properties with an empty constructor; nothing is
/// validated.
/// </summary>
public class DataCharging
{
	public DataCharging ()
	{
	}
	
	public int ChargingID{get;set;}
	public string NameCN{get;set;}
	public string NameEN{get;set;}
	public int price{get;set;}
	public string contents{get;set;}
	public string rewardId{get;set;}
	public string rewardNum{get;set;}
}
