/// <summary>
/// Plain record of prop properties with an empty constructor; nothing is validated.
/// </summary>
public class DataProps
{
	public DataProps ()
	{
	}
	public int editId{get;set;}
	public string NameEN{get;set;}
	public string editName{get;set;}
	public string icon{get;set;}
	public int type{get;set;}
	public int price{get;set;}
	public string description{get;set;}
}
