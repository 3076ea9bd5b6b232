/// <summary>
/// Row of the shop table. moneyStyle 1 is paid with real money, 2 with ingots.
/// </summary>
public class DataShop
{
	public DataShop ()
	{
	}
	public int shopID{get;set;}
	public int editId{get;set;}
	public string editName{get;set;}
	public string icon{get;set;}
	public string description{get;set;}
	public int moneyStyle{get;set;}
	public int totalprice{get;set;}
	public int saleNum{get;set;}
	public int unitprice{get;set;}
	public string rewardId{get;set;}
	public string rewardNum{get;set;}
}
