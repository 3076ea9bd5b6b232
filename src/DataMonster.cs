/// <summary>
/// Plain record of settable monster properties. canMove is a bool and aiType a string; the reward
/// counts are integers that are never checked.
/// </summary>
public class DataMonster
{
	public DataMonster ()
	{
	}	
	
	public int id{get;set;}
	public int monstyle{get;set;}
	public string atlas{get;set;}
	public string icon{get;set;}
	public int blood{get;set;}
	public bool canMove{get;set;}
	public string aiType{get;set;}
	public int pantaoNum{get;set;}
	public int xiandanNum{get;set;}
	public int ingotNum{get;set;}
	public int chuiziNum{get;set;}
	public int keyNum{get;set;}
}
