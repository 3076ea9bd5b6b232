/// <summary>
/// Plain record of gold-box properties; probability is a double, and nothing is checked.
/// </summary>
public class DataGoldBox
{
	public DataGoldBox ()
	{
	}
	
	public int openNum{get;set;}
	public int propId{get;set;}
	public int randomFloor{get;set;}
	public int randomUpper{get;set;}
	public double probability{get;set;}
	public string icon{get;set;}
}
