/// <summary>
/// Plain record of settable hero properties with an empty constructor; nothing is computed or
/// checked.
/// </summary>
public class DataHero
{
	public DataHero ()
	{
	}
	
	public int id{get;set;}
	public string name{get;set;}
	public int herostyle{get;set;}
	public int elementid{get;set;}
	public int skillId{get;set;}
	public string heropic{get;set;}
	public int colorType{get;set;}
	public int innerIndex{get;set;}
}
