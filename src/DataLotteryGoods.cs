/// <summary>
/// Plain record of lottery goods properties; unlike DataGoldBox, probability is an int.
/// </summary>
public class DataLotteryGoods
{
	public DataLotteryGoods ()
	{
	}
	
	public int lotteryNum{get;set;}
	public int propId{get;set;}
	public int randomFloor{get;set;}
	public int randomUpper{get;set;}
	public int probability{get;set;}
	public string icon{get;set;}
}
